#!/usr/bin/env bash
# Starts the program with its stand-ins (not part of the program): socat links /tmp/ttyAPP0 (the
# program's end) to /tmp/ttyDEV0 (the unit's end), Device_Simulator stands in for the unit there,
# and pty_modem_lines_shim.so lets Mono's SerialPort open a pseudo-terminal.
# Usage: bash stubs/start.sh [the simulated unit's hardware type, default 13]
set -e
cd "$(dirname "$0")/.."
dotnet build src/Shadow_Certification.csproj -v q -nologo
dotnet build stubs/Device_Simulator/Device_Simulator.csproj -v q -nologo
gcc -shared -fPIC -o stubs/pty_modem_lines_shim.so stubs/pty_modem_lines_shim.c -ldl
export LD_PRELOAD="$PWD/stubs/pty_modem_lines_shim.so"

socat pty,raw,echo=0,link=/tmp/ttyAPP0 pty,raw,echo=0,link=/tmp/ttyDEV0 &
SOCAT_PID=$!
trap 'kill $SIMULATOR_PID $SOCAT_PID 2>/dev/null' EXIT
for i in $(seq 50); do [ -e /tmp/ttyDEV0 ] && break; sleep 0.1; done
mono stubs/Device_Simulator/bin/Debug/net48/Device_Simulator.exe /tmp/ttyDEV0 "${1:-13}" &
SIMULATOR_PID=$!

echo "Connect the window to /tmp/ttyAPP0"
mono src/bin/Debug/net48/Shadow_Certification.exe
