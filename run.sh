#!/usr/bin/env bash
# bash run.sh test:  install what is missing, start PostgreSQL, load the .sql files into a fresh
#                    database, build and run the tests.
# bash run.sh start: the same, keeping the database when it exists, then serve the screen on
#                    127.0.0.1:8080 (fastcgi-mono-server4 behind nginx) and print its address.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
PACKAGES="mono-devel postgresql"
[ "${1:-}" = start ] && PACKAGES="$PACKAGES mono-fastcgi-server4 nginx-light"
MISSING=$(for p in $PACKAGES; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$MISSING" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $MISSING >/dev/null
fi
# A server killed with the last session may leave its socket's lock behind: drop it and try again.
service postgresql start >/dev/null || { rm -f /var/run/postgresql/.s.PGSQL.*; service postgresql start >/dev/null; }

# The database and password come from the one database setting, in web/web.config.
SETTING=$(grep -o 'key="DbName" value="[^"]*"' web/web.config)
DB=$(echo "$SETTING" | grep -o 'Database=[^;"]*' | cut -d= -f2)
PASSWORD=$(echo "$SETTING" | grep -o 'Password=[^;"]*' | cut -d= -f2)
psql_() { su postgres -c "psql -q -v ON_ERROR_STOP=1 $*"; }
[ "${1:-}" = start ] || psql_ "-c 'DROP DATABASE IF EXISTS $DB WITH (FORCE)'"
if ! psql_ "-tAc \"SELECT 1 FROM pg_database WHERE datname = '$DB'\"" | grep -q 1; then
  psql_ "-c \"ALTER USER postgres PASSWORD '$PASSWORD'\" -c 'CREATE DATABASE $DB'"
  for f in stubs/registry.sql src/UID02102A.sql; do psql_ "-d $DB" < "$f"; done
fi

if [ "${1:-}" = start ]; then
  dotnet build src -o web/bin -nologo -v q
  pkill -f fastcgi-mono-server4 || true
  nohup fastcgi-mono-server4 /applications=/:"$ROOT/web" /socket=tcp:127.0.0.1:9000 > /tmp/uid02102a-fastcgi.log 2>&1 &
  sed "s#WEBDIR#$ROOT/web#" web/nginx.conf > /etc/nginx/sites-enabled/uid02102a
  service nginx restart >/dev/null
  echo "Open http://127.0.0.1:8080/UID02102A.aspx?ZZLiveBlock=DEMO"
else
  dotnet test tests -nologo
fi
