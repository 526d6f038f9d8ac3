#!/bin/sh
# Starts PostgreSQL for the report-service stand-in, makes its role and database where they are
# missing, and loads the table yarn_stock_consumption. Run as root (Debian's postgresql).
set -e
cd "$(dirname "$0")"
pg_isready -q -h localhost || service postgresql start
until pg_isready -q -h localhost; do sleep 1; done
runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 <<'SQL'
SELECT 'CREATE ROLE intex LOGIN PASSWORD ''intex''' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'intex')\gexec
SELECT 'CREATE DATABASE intex OWNER intex ENCODING ''UTF8'' LOCALE ''C'' TEMPLATE template0' WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = 'intex')\gexec
SQL
PGPASSWORD=intex PGCLIENTENCODING=UTF8 psql -q -v ON_ERROR_STOP=1 -h localhost -U intex -d intex -f yarn_stock_consumption.sql
