#!/usr/bin/env bash
# Starts, stops and tests the bond bid site: PostgreSQL with the schema and sample data, the client site
# and the admin site (same files, IsAdminUser on) served by fastcgi-mono-server4 behind nginx on 127.0.0.1.
#   bash site.sh start   build, load the database, start both sites and print their URLs
#   bash site.sh stop    stop the sites (and PostgreSQL when this script started it)
#   bash site.sh test    start, run the tests, stop
set -eu
cd "$(dirname "$0")"
ROOT=$(pwd)
RUN=${BONDBID_RUN:-/tmp/bondbid}
CLIENT_PORT=${CLIENT_PORT:-8091}
ADMIN_PORT=${ADMIN_PORT:-8092}
export MONO_IOMAP=all

build() {
    dotnet build FT/FT.csproj -nologo -v q
}

start_db() {
    if ! pg_lsclusters -h | grep -q '^15 *main .*online'; then
        pg_ctlcluster 15 main start
        touch "$RUN/pg_started"
    fi
    su postgres -c "psql -qtAc \"select 1 from pg_roles where rolname = 'bondbid'\"" | grep -q 1 \
        || su postgres -c "psql -qc \"create role bondbid login password 'bondbid'\""
    su postgres -c "psql -qtAc \"select 1 from pg_database where datname = 'bondbid'\"" | grep -q 1 \
        || su postgres -c "psql -qc 'create database bondbid owner bondbid'"
    PGPASSWORD=bondbid psql -q -h 127.0.0.1 -U bondbid -d bondbid -v ON_ERROR_STOP=1 -f db/schema.sql -f db/sample.sql >/dev/null
}

make_admin_root() {
    rm -rf "$RUN/admin"
    mkdir -p "$RUN/admin"
    for sEntry in bin src UserControls Scripts Files stubs; do
        ln -s "$ROOT/$sEntry" "$RUN/admin/$sEntry"
    done
    sed 's/key="IsAdminUser" value="false"/key="IsAdminUser" value="true"/' web.config > "$RUN/admin/web.config"
}

start_sites() {
    cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $RUN/nginx-body;
    fastcgi_temp_path $RUN/nginx-fastcgi;
    server {
        listen 127.0.0.1:$CLIENT_PORT;
        root $ROOT;
        location / { include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_pass 127.0.0.1:9091; }
    }
    server {
        listen 127.0.0.1:$ADMIN_PORT;
        root $RUN/admin;
        location / { include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_pass 127.0.0.1:9092; }
    }
}
CONF
    setsid fastcgi-mono-server4 --applications=/:"$ROOT" --socket=tcp:127.0.0.1:9091 > "$RUN/client-site.log" 2>&1 &
    echo $! > "$RUN/client-site.pid"
    setsid fastcgi-mono-server4 --applications=/:"$RUN/admin" --socket=tcp:127.0.0.1:9092 > "$RUN/admin-site.log" 2>&1 &
    echo $! > "$RUN/admin-site.pid"
    nginx -c "$RUN/nginx.conf"
    for nPort in "$CLIENT_PORT" "$ADMIN_PORT"; do
        for i in $(seq 1 120); do
            if curl -s -o /dev/null "http://127.0.0.1:$nPort/Files/TermsConditions.htm"; then break; fi
            sleep 1
        done
    done
}

start() {
    mkdir -p "$RUN"
    build
    start_db
    make_admin_root
    start_sites
    echo "Client site: http://127.0.0.1:$CLIENT_PORT/stubs/SignIn.aspx?UserId=C1001&GroupId=G01&ReturnUrl=/src/frmBondBidTransactionNew.aspx%3FBondCode%3DNHAI2026%26BidMode%3D1"
    echo "Admin site:  http://127.0.0.1:$ADMIN_PORT/stubs/SignIn.aspx?UserId=ADMIN1&GroupId=&ReturnUrl=/src/frmBondBidTransactionNew.aspx%3FBondCode%3DNHAI2026%26BidMode%3D1"
}

stop() {
    [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -s stop 2>/dev/null || true
    for sSite in client-site admin-site; do
        [ -f "$RUN/$sSite.pid" ] && kill -- -"$(cat "$RUN/$sSite.pid")" 2>/dev/null || true
        rm -f "$RUN/$sSite.pid"
    done
    if [ -f "$RUN/pg_started" ]; then
        pg_ctlcluster 15 main stop || true
        rm -f "$RUN/pg_started"
    fi
}

case "${1:-}" in
    start) start ;;
    stop) stop ;;
    test)
        trap stop EXIT
        start
        set +e
        CLIENT_URL="http://127.0.0.1:$CLIENT_PORT" ADMIN_URL="http://127.0.0.1:$ADMIN_PORT" \
            dotnet test tests/BondBid.Tests.csproj -nologo | tee "$RUN/test.log"
        nResult=${PIPESTATUS[0]}
        sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' "$RUN/test.log" | tail -1
        exit $nResult
        ;;
    *) echo "usage: bash site.sh start|stop|test" >&2; exit 2 ;;
esac
