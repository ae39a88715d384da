#!/usr/bin/env bash
# Installs and starts what GradBackend needs on a Debian machine: Mono and MariaDB,
# the database and user of src/App.config, a second database for the tests, and the schema in both.
# Running it again does no harm.
set -e
if ! command -v mono >/dev/null || ! command -v mariadbd >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete mariadb-server >/dev/null
fi
# MySql.Data 6.9 reads the collation ids that MariaDB 10.11 leaves NULL unless this is set.
printf '[mysqld]\nold_mode=NO_NULL_COLLATION_IDS\n' > /etc/mysql/mariadb.conf.d/90-gradbackend.cnf
if ! mysqladmin ping >/dev/null 2>&1; then
    service mariadb start >/dev/null
fi
mysql -e "SET GLOBAL old_mode = 'NO_NULL_COLLATION_IDS'"
for db in renmera renmera_tests; do
    mysql -e "CREATE DATABASE IF NOT EXISTS $db CHARACTER SET utf8mb4;
              CREATE USER IF NOT EXISTS 'renmera'@'localhost' IDENTIFIED BY 'renmera';
              GRANT ALL ON $db.* TO 'renmera'@'localhost';"
    mysql "$db" < "$(dirname "$0")/src/Data/Schema.sql"
done
