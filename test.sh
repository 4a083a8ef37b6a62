#!/usr/bin/env bash
# Sets the machine up, builds everything and runs the xunit tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
./setup.sh
dotnet build stubs/PresentationFramework/PresentationFramework.csproj -nologo -v q -c Release
dotnet build tests/MerchantTests.csproj -nologo -v q -c Release
out=tests/bin/Release/net48
cp stubs/PresentationFramework/bin/Release/net48/PresentationFramework.dll "$out/"
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)
export DISPLAY=:99
mkdir -p tests/run && cd tests/run
run() { mono "$runner/xunit.console.exe" "../../$out/MerchantTests.dll" -parallel none -noshadow "$@"; }
[ $# -gt 0 ] && { run "$@"; exit; }
# Each test class runs in a process of its own (Magick.NET's native library and Mono's libgdiplus each bring their
# own GLib and fontconfig, and one process can't hold both once both are loaded), on a freshly loaded database.
rc=0
for clase in $(grep -ho "public class [A-Za-z]*Tests\b" ../*.cs | awk '{print $3}'); do
  mariadb -e "DROP DATABASE merchantu; CREATE DATABASE merchantu CHARACTER SET utf8mb4"
  mariadb merchantu < ../../db/schema.sql && mariadb merchantu < ../../stubs/outside.sql
  run -class "MerchantTests.$clase" || rc=1
done
exit $rc
