#!/usr/bin/env bash
# Starts the server stand-in and the app on the device stand-in together; type commands on stdin.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/Device/Device.csproj -v q -nologo >/dev/null
dotnet build stubs/PortalServer/PortalServer.csproj -v q -nologo >/dev/null
dotnet run --no-build --project stubs/PortalServer -- --urls http://127.0.0.1:5243 >/tmp/portal-server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
until (echo > /dev/tcp/127.0.0.1/5243) 2>/dev/null; do sleep 0.3; done
DEVICE_DATA="${DEVICE_DATA:-$(mktemp -d)}" dotnet run --no-build --project stubs/Device
