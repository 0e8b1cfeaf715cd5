#!/usr/bin/env bash
# Installs what is missing (Mono, MariaDB), recreates the test database, points mail.example (the SMTP host that
# Email names) at this machine, then builds and runs the tests.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

if ! (command -v mono && command -v mysqld) >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mariadb-server
fi

bash "$here/example/db.sh" exemplo_testes
grep -q ' mail\.example$' /etc/hosts || echo '127.0.0.1 mail.example' >> /etc/hosts

dotnet test "$here/tests/FrameworkWebApi.Tests.csproj"
