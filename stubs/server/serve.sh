#!/bin/sh
# Stand-in for the update server: serves a copy of this folder, in ${TMPDIR:-/tmp}/sdfu-server-<port>,
# on 127.0.0.1:<port> (default 8765) with python3's http.server. The files name http://127.0.0.1:8765/;
# the copy has the port written in. The application setup (App/Fenlanix_Updater_v<AppVersion>.exe) and
# the driver installers (DFUFiles/dpinst_*.exe) are the installer stand-in bin/InstallerStandIn.exe.
port="${1:-8765}"
dir="$(cd "$(dirname "$0")" && pwd)"
out="${TMPDIR:-/tmp}/sdfu-server-$port"
rm -rf "$out" && cp -r "$dir" "$out" || exit 1
find "$out" \( -name '*.xml' -o -name '*.dat' \) -exec sed -i "s|127.0.0.1:8765|127.0.0.1:$port|g" {} +
version="$(sed -n 's|.*<AppVersion>\(.*\)</AppVersion>.*|\1|p' "$dir/App/FenlanixUpdaterVersionInfo.xml")"
for f in "App/Fenlanix_Updater_v$version.exe" DFUFiles/dpinst_amd64.exe DFUFiles/dpinst_x86.exe; do
    cp "$dir/../../bin/InstallerStandIn.exe" "$out/$f" || exit 1
done
exec python3 -m http.server "$port" --bind 127.0.0.1 --directory "$out"
