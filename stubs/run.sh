#!/bin/sh
# Starts one of the suite's programs under Mono with what it needs from stubs/: the installer's
# registry values (stubs/setup), the update server (stubs/server, when not already running), the
# device file ($SDFU_DEVICE_FILE, else a copy of stubs/devices/devices.xml in ~/.sdfu) and an X display
# (Xvfb when none is set; for the tray monitor a system tray, trayer, when installed).
# Usage: stubs/run.sh LorneDex|monitorSDFU|NotiFu [arguments]   (port: $SDFU_PORT, default 8765)
prog="$1"; shift
root="$(cd "$(dirname "$0")/.." && pwd)"
port="${SDFU_PORT:-8765}"
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$HOME/.sdfu/registry}"
sh "$root/stubs/setup/setup.sh" "$port" >/dev/null || exit 1
# The stand-ins write new firmware versions into the device file: work on a copy of the default.
if [ -z "$SDFU_DEVICE_FILE" ]; then
    export SDFU_DEVICE_FILE="$HOME/.sdfu/devices.xml"
    [ -f "$SDFU_DEVICE_FILE" ] || cp "$root/stubs/devices/devices.xml" "$SDFU_DEVICE_FILE"
fi
if ! python3 -c "import socket,sys; socket.create_connection(('127.0.0.1', $port), 1)" 2>/dev/null; then
    sh "$root/stubs/server/serve.sh" "$port" >/dev/null 2>&1 &
    sleep 1
fi
# A process is found by its program's name (isProcessRunning) only when mono runs under that name;
# the programs start each other through these links too (stubs/process).
for p in LorneDex monitorSDFU NotiFu; do
    ln -f "$(readlink -f "$(command -v mono)")" "$root/bin/$p" 2>/dev/null || cp "$(readlink -f "$(command -v mono)")" "$root/bin/$p"
done
cd "$root/bin" || exit 1
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a -s "-screen 0 1280x1024x24" sh "$root/stubs/run.sh" "$prog" "$@"
fi
# The tray monitor's icon needs a system tray on the display.
if [ "$prog" = monitorSDFU ] && command -v trayer >/dev/null; then
    trayer --edge top --align right >/dev/null 2>&1 &
fi
exec "./$prog" "$prog.exe" "$@"
