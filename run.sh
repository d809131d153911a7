#!/bin/bash
# ./run.sh test: install, build, recreate the database, start the site, run all tests, stop the site.
# ./run.sh start: install, build, recreate the database and serve the site on 127.0.0.1:$PORT.
set -e
cd "$(dirname "$0")"
ROOT=$PWD
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
export MONO_IOMAP=all SITE_URL=http://127.0.0.1:$PORT/

install() {
    PACKAGES="mono-fastcgi-server4 mono-mcs nginx-light unixodbc odbc-postgresql postgresql curl"
    if ! dpkg -s $PACKAGES >/dev/null 2>&1; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $PACKAGES >/dev/null
    fi
    npm ci --no-audit --no-fund --silent
}

build() {
    mkdir -p src/Scripts
    cp node_modules/jquery/dist/jquery.min.js src/Scripts/jquery-core.min.js
    cp node_modules/jquery-ui/dist/jquery-ui.min.js src/Scripts/jquery-ui.min.js
    cp node_modules/jquery.cookie/jquery.cookie.js node_modules/jquery-validation/dist/jquery.validate.js src/Scripts/
    dotnet build src -v q --nologo
}

# (re)creates the database that src/web.config names, then loads the given SQL files
database() {
    service postgresql start >/dev/null
    su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
set client_min_messages = warning;
drop database if exists site;
drop role if exists site;
create role site login password 'site';
create database site owner site;
SQL
    for f in "$@"; do PGPASSWORD=site psql -q -v ON_ERROR_STOP=1 -h localhost -U site site -f "$f"; done
}

serve() {
    mkdir -p .run/tmp
    cat > .run/nginx.conf <<CONF
daemon off; pid nginx.pid; error_log nginx-error.log; events {}
http { access_log off; client_body_temp_path tmp; fastcgi_temp_path tmp;
  server { listen 127.0.0.1:$PORT; root $ROOT/src;
    location / { include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FCGI_PORT; } } }
CONF
    fastcgi-mono-server4 /applications=/:$ROOT/src/ /socket=tcp:127.0.0.1:$FCGI_PORT >.run/fastcgi.log 2>&1 &
    FCGI_PID=$!
    nginx -p .run/ -c nginx.conf &
    NGINX_PID=$!
    trap 'kill $NGINX_PID $FCGI_PID 2>/dev/null' EXIT
    for i in $(seq 60); do curl -sfo /dev/null "${SITE_URL}Login.aspx" && return; sleep 1; done
    echo "the site did not start" >&2; exit 1
}

case "$1" in
test)
    install; build; database db/schema.sql tests/data.sql; serve
    dotnet test tests --nologo
    ;;
start)
    install; build; database db/schema.sql; serve
    echo "serving on ${SITE_URL}Login.aspx (Ctrl-C stops it)"
    wait
    ;;
*)
    echo "usage: $0 test|start" >&2; exit 2
    ;;
esac
