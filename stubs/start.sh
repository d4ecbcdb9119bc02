#!/usr/bin/env bash
# Starts the stand-ins of the devices (after ./build.sh): pcscd with its virtual reader and the
# Mifare card in it, and the printer on 127.0.0.1:50020, which writes what it prints to
# stubs/run/printer. stubs/stop.sh stops what this started.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p run/printer
if ! pgrep -x pcscd >/dev/null; then
    pcscd
    touch run/pcscd.started
    sleep 1
fi
mono MifareCard/bin/Debug/net48/MifareCard.exe > run/card.log 2>&1 &
echo $! > run/card.pid
mono PrinterStandIn/bin/Debug/net48/PrinterStandIn.exe 50020 run/printer > run/printer.log 2>&1 &
echo $! > run/printer.pid
for i in $(seq 50); do
    (exec 3<>/dev/tcp/127.0.0.1/50020) 2>/dev/null && break
    sleep 0.2
done
sleep 1
