#!/usr/bin/env bash
# Starts the flow meter stand-in (a socat pseudo-terminal pair served by hart_device.py) and the
# program against it. Options go to hart_device.py (--device-type N, --reg255 N).
set -e
cd "$(dirname "$0")/.."
dotnet build src/RotameterTools.csproj -nologo -v q
dir=/tmp/rotameter
mkdir -p "$dir"
rm -f "$dir/ttyHART" "$dir/device"
socat pty,raw,echo=0,link="$dir/ttyHART" pty,raw,echo=0,link="$dir/device" &
pids=$!
trap 'kill $pids 2>/dev/null' EXIT
while [ ! -e "$dir/device" ] || [ ! -e "$dir/ttyHART" ]; do sleep 0.1; done
python3 stubs/hart_device.py "$dir/device" --keep "$dir/ttyHART" "$@" &
pids="$pids $!"
echo "Порт прибора: $dir/ttyHART"
bash stubs/uart.sh mono src/bin/Debug/net48/RotameterTools.exe
