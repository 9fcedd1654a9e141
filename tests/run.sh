#!/usr/bin/env bash
# Builds the solution (the programs the README starts too) and runs every test project under Mono;
# ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
# LocalApplicationDataKV and the installer write under the user's local application data:
# under Mono that is XDG_DATA_HOME, pointed at a temporary folder here.
export XDG_DATA_HOME="${XDG_DATA_HOME:-$(mktemp -d)}"
log=$(mktemp)
dotnet build Obrobex.slnx || exit 1
run=(dotnet test Obrobex.slnx --no-build)
if [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null; then run=(xvfb-run -a "${run[@]}"); fi
"${run[@]}" 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
passed=$(grep -oE 'Passed: +[0-9]+' "$log" | awk '{s+=$2} END {print s+0}')
failed=$(grep -oE 'Failed: +[0-9]+' "$log" | awk '{s+=$2} END {print s+0}')
echo "$passed passed, $failed failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ]
