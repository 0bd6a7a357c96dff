#!/usr/bin/env bash
# Builds the API, makes the SQLite database from App_Data/schema.sql if it is missing, and
# starts fastcgi-mono-server4 behind nginx, both on 127.0.0.1. `run.sh stop` stops both.
#   PORT       the HTTP port (default 8080)
#   FCGI_PORT  the FastCGI port between nginx and mono (default 9000)
#   RUN_DIR    where pid files and logs go (default /tmp/ssc-api)
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
web="$here/src"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
RUN_DIR=${RUN_DIR:-/tmp/ssc-api}
mkdir -p "$RUN_DIR"

stop() {
    for pidfile in "$RUN_DIR/nginx.pid" "$RUN_DIR/mono.pid"; do
        [ -f "$pidfile" ] && kill "$(cat "$pidfile")" 2>/dev/null || true
        rm -f "$pidfile"
    done
}
if [ "${1:-}" = stop ]; then stop; exit 0; fi

dotnet build "$web/SSC.API.csproj" -c Release -nologo -v q
[ -f "$web/App_Data/ssc.db" ] || sqlite3 "$web/App_Data/ssc.db" < "$web/App_Data/schema.sql"

stop
export MONO_IOMAP=all
nohup fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:"$FCGI_PORT" \
    > "$RUN_DIR/mono.log" 2>&1 &
echo $! > "$RUN_DIR/mono.pid"
sed -e "s#@PORT@#$PORT#g; s#@FCGI_PORT@#$FCGI_PORT#g; s#@RUN_DIR@#$RUN_DIR#g" "$here/nginx.conf" > "$RUN_DIR/nginx.conf"
nginx -c "$RUN_DIR/nginx.conf" -p "$RUN_DIR"
echo "SSC API: http://127.0.0.1:$PORT/api/  (logs in $RUN_DIR; stop with: $0 stop)"
