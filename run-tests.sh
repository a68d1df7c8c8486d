#!/bin/bash
# Builds the suite and runs its tests with xunit's console runner under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build Suite.slnx -nologo -v q -clp:ErrorsOnly
RUNNER="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
set +e
xvfb-run -a mono "$RUNNER" bin/Tests.dll -noshadow -parallel none 2>&1 | tee /tmp/sdfu-tests.out
RC=${PIPESTATUS[0]}
awk -F'[ ,:]+' '/Total: /{for(i=1;i<=NF;i++){if($i=="Total")t=$(i+1);if($i=="Failed")f=$(i+1);if($i=="Errors")e=$(i+1)}} END{print t-f-e " passed, " f+e " failed"}' /tmp/sdfu-tests.out
exit $RC
