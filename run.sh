#!/bin/bash
# Builds and tests, or starts, the move-in screens (see README.md).
#   ./run.sh test    install what is missing, start PostgreSQL, load the schema, build, run every test
#   ./run.sh start   the same without the tests, then serve the start page through nginx and FastCGI
#   ./run.sh stop    stop the web server that start started
set -euo pipefail
ROOT="$(cd "$(dirname "$0")" && pwd)"
RUN="$ROOT/.run"
DB_USER=welririx
DB_PASSWORD=welririx
WEB_PORT="${WELRIRIX_PORT:-8080}"
FCGI_PORT="${WELRIRIX_FCGI_PORT:-9000}"

install_missing() {
    local missing=()
    command -v mono >/dev/null || missing+=(mono-complete)
    command -v fastcgi-mono-server4 >/dev/null || missing+=(mono-fastcgi-server4)
    command -v nginx >/dev/null || missing+=(nginx-light)
    command -v pg_ctlcluster >/dev/null || missing+=(postgresql)
    command -v curl >/dev/null || missing+=(curl)
    if [ ${#missing[@]} -gt 0 ]; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
    fi
}

psql_admin() {
    runuser -u postgres -- psql -v ON_ERROR_STOP=1 -q "$@"
}

start_database() {
    local cluster
    cluster=$(pg_lsclusters -h | awk 'NR==1 {print $1" "$2}')
    # shellcheck disable=SC2086
    pg_ctlcluster $cluster start >/dev/null 2>&1 || true
    for _ in $(seq 1 30); do
        runuser -u postgres -- pg_isready -q -h 127.0.0.1 && break
        sleep 1
    done
    psql_admin -d postgres -c "DO \$\$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = '$DB_USER') THEN CREATE ROLE $DB_USER LOGIN PASSWORD '$DB_PASSWORD'; END IF; END \$\$;"
}

# load_database NAME [fresh]: creates the database if it is missing (or anew) and loads src/Database.
load_database() {
    local name="$1" fresh="${2:-}"
    if [ -n "$fresh" ]; then
        PGOPTIONS="-c client_min_messages=warning" psql_admin -d postgres -c "DROP DATABASE IF EXISTS $name WITH (FORCE);"
    fi
    if [ -z "$(psql_admin -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$name'")" ]; then
        psql_admin -d postgres -c "CREATE DATABASE $name OWNER $DB_USER;"
    fi
    for file in "$ROOT"/src/Database/*.sql; do
        PGPASSWORD=$DB_PASSWORD psql -h 127.0.0.1 -U $DB_USER -d "$name" -v ON_ERROR_STOP=1 -q -f "$file" >/dev/null
    done
}

build() {
    dotnet build "$ROOT/Welririx.Billing.sln" -nologo -v q
}

stop_web() {
    if [ -f "$RUN/nginx.pid" ]; then kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true; rm -f "$RUN/nginx.pid"; fi
    if [ -f "$RUN/fastcgi.pid" ]; then kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true; rm -f "$RUN/fastcgi.pid"; fi
}

start_web() {
    mkdir -p "$RUN/tmp"
    stop_web
    sed -e "s#@ROOT@#$ROOT/src#g" -e "s#@RUN@#$RUN#g" -e "s#@PORT@#$WEB_PORT#g" -e "s#@FCGI@#$FCGI_PORT#g" \
        "$ROOT/nginx.conf.in" > "$RUN/nginx.conf"
    nohup fastcgi-mono-server4 "/applications=/:$ROOT/src" "/socket=tcp:127.0.0.1:$FCGI_PORT" \
        > "$RUN/fastcgi.log" 2>&1 &
    echo $! > "$RUN/fastcgi.pid"
    nginx -c "$RUN/nginx.conf"
    for _ in $(seq 1 60); do
        curl -fs -o /dev/null "http://127.0.0.1:$WEB_PORT/Default.aspx" && break
        sleep 1
    done
}

case "${1:-}" in
    test)
        install_missing
        start_database
        load_database welririx_test fresh
        build
        dotnet test "$ROOT/Welririx.Billing.sln" -nologo --no-build
        ;;
    start)
        install_missing
        start_database
        load_database welririx
        build
        start_web
        echo "The start page: http://127.0.0.1:$WEB_PORT/Default.aspx"
        echo "Stop the web server with: $0 stop"
        ;;
    stop)
        stop_web
        ;;
    *)
        echo "usage: $0 test|start|stop" >&2
        exit 2
        ;;
esac
