#!/usr/bin/env bash
# MariaDB stands in here for the SQL Server that Melvitia.ObtaZa (part 006) stores records into.
# Installs and starts MariaDB, creates the database and its user for 127.0.0.1, and loads
# stubs/MariaDB/schema.sql (the procedures of 006_Melvitia/src/Melvitia/ObtaZa/Schema/ObtaZa.sql, for MariaDB).
# Database, user and password are those of tests/Database/ConnPars.xml; override with OBTAZA_DB/_USER/_PASSWORD.
set -euo pipefail
cd "$(dirname "$0")"
DB="${OBTAZA_DB:-obtaza}"; DBUSER="${OBTAZA_USER:-obtaza}"; PW="${OBTAZA_PASSWORD:-obtaza}"
export DEBIAN_FRONTEND=noninteractive
if ! command -v mariadb-admin >/dev/null; then
  apt-get install -y -qq --no-install-recommends mariadb-server >/dev/null
fi
mariadb-admin --silent ping >/dev/null 2>&1 || service mariadb start >/dev/null
for i in $(seq 1 60); do mariadb-admin --silent ping >/dev/null 2>&1 && break; sleep 1; done
mariadb <<SQL
CREATE DATABASE IF NOT EXISTS \`$DB\`;
CREATE USER IF NOT EXISTS '$DBUSER'@'127.0.0.1' IDENTIFIED BY '$PW';
GRANT ALL PRIVILEGES ON \`$DB\`.* TO '$DBUSER'@'127.0.0.1';
SQL
mariadb -h 127.0.0.1 -u "$DBUSER" -p"$PW" "$DB" < schema.sql
