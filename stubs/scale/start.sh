#!/bin/bash
# Stand-in for the serial bathroom scale on COM6: socat makes a pty pair, one end linked as COM6 in
# the given directory (where the kiosk runs, since Mono opens a port name as a path) and the other as
# scale beside it, which takes the scale's frames, e.g.: printf '1805000001\r' > scale
# Builds ptyfix.so, which the kiosk needs in LD_PRELOAD to open the pty.
set -e
here=$(cd "$(dirname "$0")" && pwd)
gcc -shared -fPIC -o "$here/ptyfix.so" "$here/ptyfix.c" -ldl
mkdir -p "$1"
cd "$1"
pkill -f "link=$PWD/COM6" || true
socat pty,raw,echo=0,link=$PWD/COM6 pty,raw,echo=0,link=$PWD/scale &
for i in $(seq 20); do [ -e COM6 ] && [ -e scale ] && exit 0; sleep 0.5; done
exit 1
