#!/usr/bin/env bash
# Builds the VELSATO library, the demo, the stand-ins in stubs/ and the tests.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build VELSATO.slnx -nologo -v q
