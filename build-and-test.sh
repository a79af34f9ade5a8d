#!/usr/bin/env bash
# Builds every part and runs all tests under Mono; exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build NorviVia.slnx -c Release
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/NorviVia.Tests/bin/Release/net48/NorviVia.Tests.dll
