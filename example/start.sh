#!/usr/bin/env bash
# One command, from anywhere: builds, starts the league server stand-in on 127.0.0.1 (unless one
# already answers on the port), runs the game with stdin passed through, and stops the server on
# exit. Env: PL_PORT (5080), PL_VERBOSE=1, PL_PLAYERPREFS (see example/Program.cs).
set -euo pipefail
cd "$(dirname "$0")/.."
port="${PL_PORT:-5080}"
export PL_SERVER_URL="${PL_SERVER_URL:-http://127.0.0.1:$port}"
logs="${TMPDIR:-/tmp}"
for project in stubs/PocketLeagueServer example; do
	dotnet build "$project" -nologo -v q >"$logs/pl-build.log" 2>&1 || { cat "$logs/pl-build.log"; exit 1; }
done
answers() { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }
if ! answers; then
	set -m  # the server gets its own process group: the trap ends dotnet run and the server it runs
	dotnet run --no-build --project stubs/PocketLeagueServer -- "$port" >"$logs/pl-server.log" 2>&1 &
	server=$!
	set +m
	trap 'kill -- -"$server" 2>/dev/null || true' EXIT
	for _ in $(seq 150); do answers && break; sleep 0.2; done
	answers || { echo "the server did not answer on port $port:"; cat "$logs/pl-server.log"; exit 1; }
fi
dotnet run --no-build --project example
