#!/usr/bin/env bash
# ./build.sh        builds every project into bin/
# ./build.sh test   builds and runs the tests (exits non-zero when a test fails)
# ./build.sh start  builds, starts the local server in the background and the Player in the foreground
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q -clp:ErrorsOnly
case "${1:-}" in
  test)
    packages="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
    mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" bin/Tests.dll -noshadow -parallel none
    ;;
  start)
    export STUB_SERVER="${STUB_SERVER:-http://127.0.0.1:5080}"
    (cd bin && exec mono Server.exe) > server.log 2>&1 &
    server=$!
    trap 'kill $server 2>/dev/null' EXIT
    sleep 1
    cd bin && mono Player.exe
    ;;
esac
