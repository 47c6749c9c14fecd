#!/bin/bash
# Stand-in for the USB charger on its serial port: socat makes a pseudo-terminal pair, the
# program's end is linked as PORT, and each line of LINES is sent once a second, ended by
# LF CR; the last line then repeats (as the charger keeps reporting) until the script is
# killed (TERM/INT/HUP), which stops socat and removes the link.
# Usage: charger.sh LINES [PORT]     (PORT defaults to /dev/ttyUSB0)
set -u
lines=${1:?usage: charger.sh LINES [PORT]}
port=${2:-/dev/ttyUSB0}
[ -r "$lines" ] && grep -q . "$lines" || { echo "charger.sh: no lines in $lines" >&2; exit 2; }
if [ -e "$port" ] && [ ! -L "$port" ]; then echo "charger.sh: $port is not a link" >&2; exit 2; fi
rm -f "$port"
dir=$(mktemp -d) || exit 2
peer=$dir/peer
socat_pid= sender_pid=
cleanup() {
	[ -n "$sender_pid" ] && kill "$sender_pid" 2>/dev/null
	[ -n "$socat_pid" ] && kill "$socat_pid" 2>/dev/null
	wait 2>/dev/null
	[ -L "$port" ] && rm -f "$port"
	rm -rf "$dir"
}
trap cleanup EXIT
trap 'exit 0' TERM INT HUP
socat pty,raw,echo=0,link="$peer" pty,raw,echo=0,link="$port" </dev/null &
socat_pid=$!
for _ in $(seq 50); do [ -L "$peer" ] && [ -L "$port" ] && break; sleep 0.1; done
[ -L "$port" ] || { echo "charger.sh: socat did not create $port" >&2; exit 1; }
# The sender runs apart so that a write blocked on a full pty (nobody reading PORT) cannot
# hold up the traps. Its 1 s pause is a read on its own pty end, which also drains anything
# the program sends.
(
	trap - EXIT TERM INT HUP
	exec 3<>"$peer" || exit 1
	send() { printf '%s\n\r' "$1" >&3 || exit 1; read -r -t 1 -d '' -u 3 _; }
	while IFS= read -r line || [ -n "$line" ]; do
		line=${line%$'\r'}
		[ -n "$line" ] && { last=$line; send "$line"; }
	done < "$lines"
	while :; do send "$last"; done
) &
sender_pid=$!
wait "$sender_pid"
