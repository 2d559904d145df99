#!/usr/bin/env bash
# Stand-in for the reader device: starts ReaderSim on a pseudo-terminal at PORT, its memory and field
# loaded from RECORDS, and keeps the terminal open between the program's commands so that the
# reader keeps its state. Builds ReaderSim.exe and libptyioctl.so (the LD_PRELOAD library that lets
# Mono's SerialPort open the terminal) into stubs/bin first; with no arguments it only builds.
#   bash stubs/reader.sh PORT RECORDS
set -e
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$here/bin"
[ "$here/bin/ReaderSim.exe" -nt "$here/ReaderSim.cs" ] || mcs -out:"$here/bin/ReaderSim.exe" "$here/ReaderSim.cs"
[ "$here/bin/libptyioctl.so" -nt "$here/ptyioctl.c" ] || gcc -shared -fPIC -o "$here/bin/libptyioctl.so" "$here/ptyioctl.c" -ldl
[ $# -ge 2 ] || exit 0
port=$1
records=$(realpath "$2")
socat pty,raw,echo=0,link="$port" EXEC:"mono $here/bin/ReaderSim.exe $records" &
socat_pid=$!
trap 'kill $socat_pid 2>/dev/null' EXIT
trap exit TERM INT
while [ ! -e "$port" ]; do sleep 0.1; done
exec 3<>"$port"
echo "reader on $port"
wait $socat_pid
