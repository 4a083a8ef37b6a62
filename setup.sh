#!/usr/bin/env bash
# Idempotent machine setup: packages, MariaDB with the schema, Xvfb, the outside-world stand-in.
set -euo pipefail
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive
need=""
for p in mono-devel libgdiplus xvfb xauth mariadb-server ghostscript openssl imagemagick ca-certificates-mono; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -qq
  apt-get install -y -qq $need >/dev/null
fi

# MariaDB
if ! mariadb -e "select 1" >/dev/null 2>&1; then
  service mariadb start >/dev/null 2>&1 || (mysqld_safe >/dev/null 2>&1 &)
  for i in $(seq 1 30); do mariadb -e "select 1" >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb -e "DROP DATABASE IF EXISTS merchantu; CREATE DATABASE merchantu CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'merchant'@'localhost' IDENTIFIED BY 'merchant';
  CREATE USER IF NOT EXISTS 'merchant'@'127.0.0.1' IDENTIFIED BY 'merchant';
  GRANT ALL ON merchantu.* TO 'merchant'@'localhost'; GRANT ALL ON merchantu.* TO 'merchant'@'127.0.0.1';"
mariadb merchantu < db/schema.sql
[ -f stubs/outside.sql ] && mariadb merchantu < stubs/outside.sql

# Xvfb
if ! pgrep -x Xvfb >/dev/null; then
  (Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &)
  sleep 1
fi
