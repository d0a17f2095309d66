#!/usr/bin/env bash
# install: the Debian packages this needs. start: build, then MariaDB on a fresh database, the mail
# stand-in, Mono's FastCGI server and nginx; prints the base URL. test: start, run the tests, stop.
# stop: stops what start started.
set -euo pipefail
cd "$(dirname "$0")"
TOP=$(pwd)
SITE=$TOP/005_PeltabexSupportServices
RUN=/tmp/peltabex-run
HTTP_PORT=18080 FCGI_PORT=19000 DB_PORT=13306 SMTP_PORT=12525
BASE_URL=http://127.0.0.1:$HTTP_PORT
SUDO=$([ "$(id -u)" = 0 ] || echo sudo)

install() {
  $SUDO apt-get update -q
  DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -q mono-runtime mono-devel \
    mono-fastcgi-server4 nginx-light mariadb-server python3-aiosmtpd curl
}

stop() {
  for p in nginx fastcgi smtp mariadb; do
    [ -f $RUN/$p.pid ] || continue
    pid=$(cat $RUN/$p.pid)
    kill "$pid" 2>/dev/null || true
    for i in $(seq 60); do kill -0 "$pid" 2>/dev/null || break; sleep 0.5; done
    rm -f $RUN/$p.pid
  done
}

start() {
  dotnet build PeltabexSupportServices.slnx -nologo -v q
  stop
  rm -rf $RUN
  mkdir -p $RUN/mysql $RUN/Maildir/new $RUN/Maildir/cur $RUN/Maildir/tmp $RUN/Documents $RUN/PatchDocuments $RUN/Patches
  mariadb-install-db --user=root --datadir=$RUN/mysql --auth-root-authentication-method=normal > $RUN/mariadb.log 2>&1
  mariadbd --user=root --datadir=$RUN/mysql --socket=$RUN/mysql.sock --port=$DB_PORT \
    --bind-address=127.0.0.1 --pid-file=$RUN/mariadb.pid >> $RUN/mariadb.log 2>&1 &
  for i in $(seq 60); do mariadb-admin --socket=$RUN/mysql.sock ping >/dev/null 2>&1 && break; sleep 1; done
  mariadb --socket=$RUN/mysql.sock -e "CREATE DATABASE peltabex"
  for f in 003_DataAccessLayer/Database/*.sql; do mariadb --socket=$RUN/mysql.sock peltabex < "$f"; done
  /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:$SMTP_PORT -c aiosmtpd.handlers.Mailbox $RUN/Maildir > $RUN/smtp.log 2>&1 &
  echo $! > $RUN/smtp.pid
  fastcgi-mono-server4 /applications=/:$SITE /socket=tcp:127.0.0.1:$FCGI_PORT > $RUN/fastcgi.log 2>&1 &
  echo $! > $RUN/fastcgi.pid
  cat > $RUN/nginx.conf <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/nginx-body;
  fastcgi_temp_path $RUN/nginx-fastcgi;
  # Mono's WCF throws outside any handler on a POST without a body and the FastCGI server exits.
  map "\$request_method:\$content_length:\$http_transfer_encoding" \$post_without_body {
    default 0;
    "~^POST:0?:\$" 1;
  }
  server {
    listen 127.0.0.1:$HTTP_PORT;
    root $SITE;
    if (\$post_without_body) { return 400; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
  nginx -c $RUN/nginx.conf -e $RUN/nginx-error.log
  for i in $(seq 120); do
    curl -sf "$BASE_URL/TicketService.svc/GetRemarkList" >/dev/null && break; sleep 1
  done
  echo "$BASE_URL"
}

tests() {
  start
  rc=0
  PELTABEX_URL=$BASE_URL dotnet test tests/PeltabexSupportServices.Tests -nologo || rc=$?
  stop
  return $rc
}

case "${1:-}" in
  install) install ;;
  start) start ;;
  test) tests ;;
  stop) stop ;;
  *) echo "usage: $0 install|start|test|stop" >&2; exit 2 ;;
esac
