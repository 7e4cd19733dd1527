#!/usr/bin/env bash
# Builds every project of the solution, then runs every test project under Mono
# (xvfb-run gives Windows Forms a display; a runner that hangs on shutting down is ended after
# ten minutes). Prints the runner's summary and "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Tools.slnx -c Release -nologo -v quiet
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
passed=0
failed=0
for dll in tests/*/bin/Release/net48/*.Tests.dll; do
    log=$(mktemp)
    timeout -k 10 600 xvfb-run -a mono "$runner" "$dll" -noshadow 2>&1 | tee "$log" || true
    summary=$(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' "$log" | tail -n 1 || true)
    rm -f "$log"
    if [ -z "$summary" ]; then
        echo "no test summary from $dll"
        failed=$((failed + 1))
        continue
    fi
    total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<< "$summary")
    errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<< "$summary")
    fails=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<< "$summary")
    skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<< "$summary")
    passed=$((passed + total - fails - skipped))
    failed=$((failed + fails + errors))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
