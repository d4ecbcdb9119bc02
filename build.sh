#!/usr/bin/env bash
# Builds the VELSATO library, the demo, the stand-ins in stubs/ and the tests.
set -euo pipefail
cd "$(dirname "$0")"
gcc -shared -fPIC -O2 -Wall -o stubs/usbintf/libVELSATOUsbIntf.so stubs/usbintf/usbintf.c
gcc -shared -fPIC -O2 -Wall -o stubs/gdi/libVELSATOGdi.so stubs/gdi/gdi.c /usr/lib/libgdiplus.so.0
dotnet build VELSATO.slnx -nologo -v q
