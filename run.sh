#!/usr/bin/env bash
# Starts the map server replacement on a free port, runs the app (the example) with http_proxy
# pointed at it and the UNITY_* settings passed through, and stops the server when the app ends.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build LakeMap.sln -v q -nologo >&2
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
dotnet stubs/MapServer/bin/Debug/net10.0/MapServer.dll "$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
http_proxy="http://127.0.0.1:$port" dotnet example/bin/Debug/net10.0/Example.dll
