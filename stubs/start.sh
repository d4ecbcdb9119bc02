#!/usr/bin/env bash
# Starts the stand-ins of the devices (after ./build.sh): pcscd with its virtual reader and the
# Mifare card in it. stubs/stop.sh stops what this started.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p run
if ! pgrep -x pcscd >/dev/null; then
    pcscd
    touch run/pcscd.started
    sleep 1
fi
mono MifareCard/bin/Debug/net48/MifareCard.exe > run/card.log 2>&1 &
echo $! > run/card.pid
sleep 1
