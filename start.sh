#!/bin/sh
# Starts the game with the stand-in of its server (stubs/Server) beside it on port 8642. The game reaches the
# server through http_proxy, set for the game's process alone; the server stops when the game closes.
here=$(dirname "$0")
for project in "$here/stubs/Server/Server.csproj" "$here/Game.csproj"; do
	built=$(dotnet build "$project" -nologo -v q 2>&1) || { echo "$built" >&2; exit 1; }
done
dotnet "$here/stubs/Server/bin/Debug/net10.0/Server.dll" 8642 >/dev/null 2>&1 &
server=$!
http_proxy=http://127.0.0.1:8642 dotnet "$here/bin/Debug/net10.0/Game.dll"
kill $server
