#!/bin/sh
# Stand-in for the installer's setup step: writes the values the programs read from
# HKLM\SOFTWARE\Fenlanix Communications\{Fenlanix Updater,HeadSetup}\Configs into Mono's
# file-backed registry ($MONO_REGISTRY_PATH, default /etc/mono/registry; key folders are lower case).
# It also places what the installer places: the product configs, and the runtime installer
# <CommonProgramFiles>\Fenlanix\CapricornUpdate\vcredist_2005.exe (CommonProgramFiles is "" on Mono; the file
# is the installer stand-in bin/InstallerStandIn.exe). Usage: setup.sh [port of stubs/server/serve.sh, default 8765] [install folder, default ../../bin/]
port="${1:-8765}"
dest="${2:-$(cd "$(dirname "$0")/../.." && pwd)/bin/}"
url="http://127.0.0.1:$port/"
base="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/fenlanix communications"
writekey() {
    k="$1"; shift
    mkdir -p "$k" || exit 1
    { echo "<values>"
      while [ $# -gt 1 ]; do echo "<value name=\"$1\" type=\"string\">$2</value>"; shift 2; done
      echo "</values>"; } > "$k/values.xml.tmp" && mv "$k/values.xml.tmp" "$k/values.xml"
}
# the installed version is kept once there (an application update installs another)
version="$(tr -d '\n' 2>/dev/null < "$base/fenlanix updater/configs/values.xml" | sed -n 's|.*"CurrentVersion"[^>]*>\([^<]*\)<.*|\1|p')"
writekey "$base/fenlanix updater/configs" UpdateURL "$url" AppUpdateURL "${url}App/" HSUUpdateURL "$url" CurrentVersion "${version:-1.0.0.0}" \
    InstallnData "1033 01 00 01 01" DestinationDir "$dest" SDFUUpdateStatus 00
writekey "$base/headsetup/configs" HSUUpdateURL "$url" InstallnData "1033 01 00 01 01" DestinationDir "$dest"
# the product configs the installer places (BelmeTro/data/ProductConfigs -> PDS\ProductConfigs in LocalApplicationData)
cfg="${XDG_DATA_HOME:-$HOME/.local/share}/Fenlanix/Fenlanix Updater/PDS/ProductConfigs"
mkdir -p "$cfg" && cp "$(dirname "$0")/../../BelmeTro/data/ProductConfigs/"*.dat "$cfg/" || exit 1
# the forced upgrade options the installer places (NotiFu/data -> LocalApplicationData); kept once there
fu="$cfg/../../sdfu_fu_options.xml"
[ -f "$fu" ] || cp "$(dirname "$0")/../../NotiFu/data/sdfu_fu_options.xml" "$fu" || exit 1
# the update service's event log source, registered at install (Mono's local event log: a folder per
# log and source); else two of the service's threads creating it at once make one fail
case "$MONO_EVENTLOG_TYPE" in local:*) mkdir -p "${MONO_EVENTLOG_TYPE#local:}/SDFUNewLog1/SDFUNewLog1" "${MONO_EVENTLOG_TYPE#local:}/SDFUNewLog1/SDFU1" ;; esac
mkdir -p /Fenlanix/CapricornUpdate && cp "${dest}InstallerStandIn.exe" /Fenlanix/CapricornUpdate/vcredist_2005.exe || exit 1
echo "registry set: $url, DestinationDir $dest; product configs in $cfg"
