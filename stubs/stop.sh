#!/usr/bin/env bash
# Stops the stand-ins that stubs/start.sh started.
cd "$(dirname "$0")"
for pid in run/*.pid; do
    [ -e "$pid" ] && kill "$(cat "$pid")" 2>/dev/null
    rm -f "$pid"
done
if [ -e run/pcscd.started ]; then
    pkill -x pcscd
    rm -f run/pcscd.started
fi
exit 0
