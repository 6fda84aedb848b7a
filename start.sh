#!/usr/bin/env bash
# Starts the stand-in broker server (stubs/TDBroker) on 127.0.0.1 and the program pointed at it.
# The program is built into out/standin, whose configuration file gets the stand-in's address.
set -euo pipefail
cd "$(dirname "$0")"
port=${TD_STANDIN_PORT:-8089}
dotnet build stubs/TDBroker/TDBroker.csproj
dotnet build DotNet.OrderEntry.TDForm/DotNet.OrderEntry.TDForm.csproj -o out/standin
sed -i "s#<value>http[^<]*/v1</value>#<value>http://127.0.0.1:$port/v1</value>#" out/standin/DotNet.OrderEntry.TDForm.exe.config
mono stubs/TDBroker/bin/Debug/net48/TDBroker.exe "$port" &
trap 'kill $!' EXIT
mono out/standin/DotNet.OrderEntry.TDForm.exe
