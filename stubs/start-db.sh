#!/bin/bash
# Stand-in for the kiosk's SQL Server: a MariaDB server in sql-mode MSSQL on 127.0.0.1:3307, its data
# in stubs/.data/mariadb (ignored by git), holding the database pfsync with src/PFSync/schema.sql and
# the kiosk's user, id_user 4, with its HealthVault person and record ids.
set -e
cd "$(dirname "$0")/.."
data=$PWD/stubs/.data/mariadb
ping() { mariadb-admin --socket="$data/sock" -uroot ping >/dev/null 2>&1; }
ping && exit 0
fresh=
if [ ! -d "$data" ]; then
  mkdir -p "$data"
  mariadb-install-db --user=root --datadir="$data" --auth-root-authentication-method=normal >/dev/null
  fresh=1
fi
mariadbd --user=root --datadir="$data" --socket="$data/sock" --pid-file="$data/pid" \
  --bind-address=127.0.0.1 --port=3307 --sql-mode=MSSQL >"$data/log" 2>&1 &
for i in $(seq 30); do ping && break; sleep 1; done
if [ -n "$fresh" ]; then
  mariadb --socket="$data/sock" -uroot -e "CREATE DATABASE pfsync"
  mariadb --socket="$data/sock" -uroot pfsync < src/PFSync/schema.sql
  mariadb --socket="$data/sock" -uroot pfsync -e "INSERT INTO [user] VALUES (4, '0b6f5c1e-8d2a-4e57-9a3c-2f1d7e4b6a90', '5e2c9a47-1b3d-4f68-8c0e-7a9d3b2f1e65', '');"
fi
