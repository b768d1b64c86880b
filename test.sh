#!/bin/sh
# Builds the whole solution and runs every test under Mono (see README.md).
set -e
cd "$(dirname "$0")"
dotnet build Norlebex.slnx -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
export MONO_IOMAP=all
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Release/net48/Norlebex.Tests.dll -noshadow "$@"
