#!/usr/bin/env bash
# Runs the given command with the game server stand-in up on the port that
# src/settings.conf names, then stops the server. Run from anywhere.
set -u
cd "$(dirname "$0")/../.."
dotnet build stubs/server -nologo -v q >/dev/null || exit 1
dotnet stubs/server/bin/Debug/net10.0/Server.dll &
pid=$!
trap 'kill $pid 2>/dev/null' EXIT
port=$(sed -n 's#^MIDlet-Jar-URL: *[a-z]*://[^:/]*:\([0-9]*\)/.*#\1#p' src/settings.conf)
for i in $(seq 100); do
  (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null && break
  sleep 0.1
done
"$@"
