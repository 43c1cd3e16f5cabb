#!/usr/bin/env bash
# Starts the game-service stand-in on 127.0.0.1 and the game's host with http_proxy pointing at it.
# Arguments go to the host, such as --platform Android.
set -e
cd "$(dirname "$0")"
dotnet build BubbleShooter.slnx -v q -nologo -clp:ErrorsOnly >&2
port=${GAME_SERVICE_PORT:-8642}
dotnet stubs/GameService/bin/Debug/net10.0/GameService.dll "$port" &
service=$!
trap 'kill $service' EXIT
sleep 1
http_proxy=http://127.0.0.1:$port dotnet example/bin/Debug/net10.0/Host.dll "$@"
