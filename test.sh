#!/usr/bin/env bash
# Builds every part and runs all the tests (xunit's net48 console runner under mono, in xvfb).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build All.slnx -nologo -v q
export MONO_IOMAP=all
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# -noappdomain: unloading the test domain now and then hangs Mono in its timer thread.
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -noappdomain "$@"
