#!/usr/bin/env bash
# Databases for the Landero.Data tests: PostgreSQL and MariaDB on 127.0.0.1, reached through unixODBC
# (DSN-less strings naming the drivers "PostgreSQL Unicode" and "MariaDB Unicode"), each with the
# user and database landero/landero. Runs as root; may be run again (starts what is down, creates
# what is missing). The tests read LANDERO_PG_ODBC / LANDERO_MARIADB_ODBC; their defaults match this.
set -e

pkgs="unixodbc odbcinst odbc-postgresql odbc-mariadb postgresql mariadb-server mariadb-client"
missing=""
for p in $pkgs; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi

# ODBC drivers (the Debian packages register them; a system without them gets them here).
odbcinst -q -d -n "PostgreSQL Unicode" >/dev/null 2>&1 \
  || printf '[PostgreSQL Unicode]\nDriver=psqlodbcw.so\n' | odbcinst -i -d -r >/dev/null
odbcinst -q -d -n "MariaDB Unicode" >/dev/null 2>&1 \
  || printf '[MariaDB Unicode]\nDriver=libmaodbc.so\n' | odbcinst -i -d -r >/dev/null

# PostgreSQL: Debian's cluster tools by full path (another postgres/pg_ctl may stand first on PATH).
pg_ver=$(ls /usr/lib/postgresql | sort -V | tail -1)
/usr/bin/pg_lsclusters -h | awk '$1=="'"$pg_ver"'" {print $2}' | grep -qx main || /usr/bin/pg_createcluster -p 5432 "$pg_ver" main >/dev/null
/usr/bin/pg_ctlcluster "$pg_ver" main status >/dev/null 2>&1 || /usr/bin/pg_ctlcluster "$pg_ver" main start

# MariaDB (Debian's configuration binds it to 127.0.0.1:3306)
mysqladmin --protocol=socket ping --silent >/dev/null 2>&1 || /etc/init.d/mariadb start >/dev/null

for i in $(seq 60); do
  /usr/bin/pg_isready -q -h 127.0.0.1 -p 5432 && mysqladmin -h 127.0.0.1 -P 3306 ping --silent >/dev/null 2>&1 && break
  sleep 1
done
/usr/bin/pg_isready -q -h 127.0.0.1 -p 5432
mysqladmin --protocol=socket ping --silent >/dev/null

psql() { su postgres -c "/usr/bin/psql -p 5432 -qtA -c \"$1\""; }
psql "SELECT 1 FROM pg_roles WHERE rolname='landero'" | grep -q 1 || psql "CREATE ROLE landero LOGIN PASSWORD 'landero'"
psql "SELECT 1 FROM pg_database WHERE datname='landero'" | grep -q 1 || psql "CREATE DATABASE landero OWNER landero"
mysql --protocol=socket -uroot -e "CREATE DATABASE IF NOT EXISTS landero;
  CREATE USER IF NOT EXISTS 'landero'@'127.0.0.1' IDENTIFIED BY 'landero';
  CREATE USER IF NOT EXISTS 'landero'@'localhost' IDENTIFIED BY 'landero';
  GRANT ALL ON landero.* TO 'landero'@'127.0.0.1';
  GRANT ALL ON landero.* TO 'landero'@'localhost';"
echo "PostgreSQL on 127.0.0.1:5432 and MariaDB on 127.0.0.1:3306 are up (landero/landero)"
