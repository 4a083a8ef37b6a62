#!/usr/bin/env bash
# Starts the WinForms program under Mono: ./start.sh SCREEN USER_ID [USER_NAME]
set -euo pipefail
cd "$(dirname "$0")"
./setup.sh
dotnet build stubs/PresentationFramework/PresentationFramework.csproj -nologo -v q -c Release
dotnet build MerchantBLLWinForm/MerchantBLLWinForm.csproj -nologo -v q -c Release
out=MerchantBLLWinForm/bin/Release/net48
cp stubs/PresentationFramework/bin/Release/net48/PresentationFramework.dll "$out/"
export DISPLAY="${DISPLAY:-:99}"
mkdir -p run && cd run
exec mono "../$out/MerchantBLLWinForm.exe" "$@"
