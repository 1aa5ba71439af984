#!/usr/bin/env bash
# Builds everything and runs the tests: the tests that host the communication service, or start a service under
# mono-service, run in test processes of their own (one group each), so no group waits on another's ports or load.
# The report tests need an X display (DISPLAY), the database tests MariaDB on 127.0.0.1 (stubs/MariaDB/setup.sh).
set -euo pipefail
cd "$(dirname "$0")"
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1 MONO_IOMAP=all

groups=("FullyQualifiedName~Melvitia.Tests.CommService"
        "FullyQualifiedName~Melvitia.Tests.Autodownloader|FullyQualifiedName~Melvitia.Tests.Desktop"
        "FullyQualifiedName~Melvitia.Tests.DataLink")
rest="FullyQualifiedName!~Melvitia.Tests.CommService&FullyQualifiedName!~Melvitia.Tests.Autodownloader&FullyQualifiedName!~Melvitia.Tests.Desktop&FullyQualifiedName!~Melvitia.Tests.DataLink"
# The tests run on the built assembly (no MSBuild nodes); a test that hangs is stopped and named instead of holding the run.
dotnet build Melvitia.sln -nodeReuse:false
run_tests() {
  timeout -k 30 900 dotnet test tests/bin/Debug/net48/Melvitia.Tests.dll --filter "$1" \
    --blame-hang-timeout 5m --blame-hang-dump-type none --results-directory /tmp/Melvitia.TestResults
}
run_tests "$rest"
for g in "${groups[@]}"; do run_tests "$g"; done
