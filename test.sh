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
# The tests whose code loads System.Drawing (the screens, Excel through ClosedXML, the FedEx web services through
# Mono's System.Web) run in a process of their own:
# Magick.NET's native library and Mono's libgdiplus each bring their own GLib and fontconfig, and one process
# can't hold both.
screens="-class MerchantTests.RepairsTests -class MerchantTests.RecepcionTests -class MerchantTests.ExcelTests -class MerchantTests.FedexTests"
rc=0
run $screens || rc=1
run ${screens//-class/-noclass} || rc=1
exit $rc
