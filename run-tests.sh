#!/bin/bash
# Builds the suite and runs its tests with xunit's console runner under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build Suite.slnx -nologo -v q -clp:ErrorsOnly
RUNNER="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
# The programs' window-message stand-in carries broadcasts to every program with a folder under
# $TMPDIR: the tests get a folder of their own.
export TMPDIR="$(mktemp -d)"
# The event log of the update service that the main program starts (as the README's service command).
export MONO_EVENTLOG_TYPE="local:$TMPDIR/eventlog"
OUT="$(mktemp)"
set +e
xvfb-run -a mono "$RUNNER" bin/Tests.dll -noshadow -parallel none 2>&1 | tee "$OUT"
RC=${PIPESTATUS[0]}
# The update service the main program started under mono-service (its lock file holds its pid).
for LOCK in "$TMPDIR"/*.lock; do [ -f "$LOCK" ] && kill "$(cat "$LOCK")" 2>/dev/null; done
awk -F'[ ,:]+' '/Total: /{for(i=1;i<=NF;i++){if($i=="Total")t=$(i+1);if($i=="Failed")f=$(i+1);if($i=="Errors")e=$(i+1)}} END{print t-f-e " passed, " f+e " failed"}' "$OUT"
exit $RC
