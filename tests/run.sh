#!/usr/bin/env bash
# Builds the solution and runs every test assembly under Mono with xunit's console runner.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build EnterpriseApplications.sln -nologo -v quiet
runner="$(dotnet nuget locals global-packages --list | sed 's/^[^:]*: *//')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
status=0
log="$(mktemp)"
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  mono "$runner" "$dll" 2>&1 | tee -a "$log" || status=1
done
awk '/Total: /{ for (i = 1; i <= NF; i++) { if ($i == "Total:") t += $(i+1); if ($i == "Failed:" || $i == "Errors:") f += $(i+1) } }
     END { printf "tests: %d passed, %d failed\n", t - f, f }' "$log"
rm -f "$log"
exit $status
