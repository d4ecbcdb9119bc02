#!/usr/bin/env bash
# Builds everything, starts the stand-ins the tests use, runs all tests and stops the stand-ins.
set -euo pipefail
cd "$(dirname "$0")"
./build.sh
trap stubs/stop.sh EXIT
stubs/start.sh
export VELSATO_USB_PRINTERS="S3SIM0001=127.0.0.1:50020"
XUNIT="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$XUNIT" tests/VELSATO.Tests/bin/Debug/net48/VELSATO.Tests.dll -noshadow
