#!/bin/sh
# Builds everything, starts the Salesforce API stand-in (port 11100, known session id
# demo-session) and ZalleRia.exe with the CTI adapter stand-in from stubs/ selected and the
# stand-in's origin among the Salesforce origins.
set -e
cd "$(dirname "$0")"
dotnet build EnterpriseApplications.sln -nologo -v q
OUT=002_BrowserConnector/bin/Debug/net48
cp stubs/bin/Debug/net48/Stubs.exe "$OUT/"
sed -i '/name="AdapterType"/,/<\/setting>/ s|<value>.*</value>|<value>Stubs.CtiAdapterStub, Stubs</value>|' "$OUT/ZalleRia.exe.config"
sed -i '/name="SalesforceOrigins"/,/<\/setting>/ s|<value>.*</value>|<value>http://localhost:11100</value>|' "$OUT/ZalleRia.exe.config"
mono stubs/bin/Debug/net48/Stubs.exe 11100 demo-session &
SALESFORCE=$!
trap 'kill $SALESFORCE' EXIT
cd "$OUT"
MONO_IOMAP=all xvfb-run -a -s "-noreset" mono ZalleRia.exe
