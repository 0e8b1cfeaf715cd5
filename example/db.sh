#!/usr/bin/env bash
# Starts MariaDB (the stand-in for SQL Server) when it is not running, and (re)creates the database named by $1
# from schema.sql, reachable by the user exemplo (password exemplo) that the configs name.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
database=$1

if ! mysqladmin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    (mysqld_safe --user=mysql >/dev/null 2>&1 &)
    for _ in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi

mysql -e "DROP DATABASE IF EXISTS $database; CREATE DATABASE $database CHARACTER SET utf8mb4;
    CREATE USER IF NOT EXISTS 'exemplo'@'%' IDENTIFIED BY 'exemplo'; GRANT ALL ON $database.* TO 'exemplo'@'%';"
mysql "$database" < "$here/schema.sql"
