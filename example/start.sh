#!/usr/bin/env bash
# Builds the example site and serves it on http://127.0.0.1:8080: fastcgi-mono-server4 behind nginx, MariaDB as
# the database (recreated from schema.sql at each start). Stop it with: bash example/stop.sh
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

if ! (command -v mono && command -v fastcgi-mono-server4 && command -v nginx && command -v mysqld) >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx-light mariadb-server
fi

dotnet build "$here/Exemplo.csproj"
bash "$here/db.sh" exemplo

pkill -f fastcgi-mono-server4 || true
(setsid fastcgi-mono-server4 /applications=/:"$here"/ /socket=tcp:127.0.0.1:9000 > /tmp/exemplo-fastcgi.log 2>&1 &)
sed "s|SITE_DIR|$here|" "$here/nginx.conf" > /etc/nginx/conf.d/exemplo.conf
nginx -s reload 2>/dev/null || nginx
for i in $(seq 30); do (echo > /dev/tcp/127.0.0.1/9000) 2>/dev/null && break; sleep 1; done

echo "The example site answers at http://127.0.0.1:8080/api/ (log: /tmp/exemplo-fastcgi.log). Stop it with: bash $here/stop.sh"
