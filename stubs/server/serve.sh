#!/bin/sh
# Stand-in for the update server: serves this folder on 127.0.0.1:<port> (default 8765) with
# python3's http.server. The files name http://127.0.0.1:8765/; for another port a copy with that
# port written in is served from ${TMPDIR:-/tmp}/sdfu-server-<port>.
port="${1:-8765}"
dir="$(cd "$(dirname "$0")" && pwd)"
if [ "$port" != 8765 ]; then
    out="${TMPDIR:-/tmp}/sdfu-server-$port"
    rm -rf "$out" && cp -r "$dir" "$out" || exit 1
    find "$out" \( -name '*.xml' -o -name '*.dat' \) -exec sed -i "s|127.0.0.1:8765|127.0.0.1:$port|g" {} +
    dir="$out"
fi
exec python3 -m http.server "$port" --bind 127.0.0.1 --directory "$dir"
