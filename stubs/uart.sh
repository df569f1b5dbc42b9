#!/usr/bin/env bash
# Stand-in for the UART of the HART modem: builds ptyserial.so (see ptyserial.c) and runs the given
# command with it preloaded, so that Mono's SerialPort opens the stand-in's pseudo-terminal.
set -e
here=$(cd "$(dirname "$0")" && pwd)
[ "$here/ptyserial.so" -nt "$here/ptyserial.c" ] || gcc -shared -fPIC -o "$here/ptyserial.so" "$here/ptyserial.c" -ldl
LD_PRELOAD="$here/ptyserial.so${LD_PRELOAD:+:$LD_PRELOAD}" exec "$@"
