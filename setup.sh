#!/usr/bin/env bash
# Idempotent machine setup: packages, MariaDB with the schema (loaded once), Xvfb, the outside-world stand-in.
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
mariadb -e "CREATE USER IF NOT EXISTS 'merchant'@'localhost' IDENTIFIED BY 'merchant';
  CREATE USER IF NOT EXISTS 'merchant'@'127.0.0.1' IDENTIFIED BY 'merchant';
  GRANT ALL ON merchantu.* TO 'merchant'@'localhost'; GRANT ALL ON merchantu.* TO 'merchant'@'127.0.0.1';"
# The database is made only once: the program's data stays between starts.
if ! mariadb -e "USE merchantu" 2>/dev/null; then
  mariadb -e "CREATE DATABASE merchantu CHARACTER SET utf8mb4"
  mariadb merchantu < db/schema.sql
  mariadb merchantu < stubs/outside.sql
fi

# Xvfb
if ! pgrep -x Xvfb >/dev/null; then
  (for fd in /proc/$BASHPID/fd/*; do n=${fd##*/}; [ "$n" -gt 2 ] && eval "exec $n>&-" 2>/dev/null; done
   exec setsid Xvfb :99 -screen 0 1280x1024x24) >/dev/null 2>&1 < /dev/null &
  sleep 1
fi

# The outside-world stand-in: a local CA and a certificate for the hosts the code names, trusted by the
# system and Mono; the hosts point at this machine; the stand-in is built and (re)started.
hosts="api.mercadolibre.com liverpool-prod.mirakl.net coppel.mirakl.net totalplaymx-prod.mirakl.net
  marketplace.walmartapis.com selfservice.claroshop.com elektra.mysellercenter.com sellercenter-api.linio.com.mx
  ws.fedex.com api-prod.moova.io ienvios.app pos-sales.example"
certs=stubs/Outside/certs
mkdir -p "$certs"
if [ ! -f "$certs/outside.pfx" ] || [ "$(cat "$certs/hosts" 2>/dev/null)" != "$hosts" ]; then
  [ -f "$certs/ca.key" ] || openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Merchant local CA" \
    -keyout "$certs/ca.key" -out "$certs/ca.crt" 2>/dev/null
  san="DNS:localhost,IP:127.0.0.1$(for h in $hosts; do printf ',DNS:%s' "$h"; done)"
  openssl req -newkey rsa:2048 -nodes -subj "/CN=outside" -keyout "$certs/outside.key" -out "$certs/outside.csr" 2>/dev/null
  printf 'subjectAltName=%s\n' "$san" > "$certs/ext.cnf"
  openssl x509 -req -in "$certs/outside.csr" -CA "$certs/ca.crt" -CAkey "$certs/ca.key" -CAcreateserial -days 3650 \
    -extfile "$certs/ext.cnf" -out "$certs/outside.crt" 2>/dev/null
  openssl pkcs12 -export -in "$certs/outside.crt" -inkey "$certs/outside.key" -out "$certs/outside.pfx" -passout pass:outside
  echo "$hosts" > "$certs/hosts"
fi
if ! cmp -s "$certs/ca.crt" /usr/local/share/ca-certificates/merchant-local-ca.crt; then
  # Mono's stores file a certificate under its subject, which every checkout's local CA shares: the old one
  # leaves them before the new one comes in.
  rm -f /usr/local/share/ca-certificates/merchant-local-ca.crt && update-ca-certificates >/dev/null 2>&1
  cp "$certs/ca.crt" /usr/local/share/ca-certificates/merchant-local-ca.crt
  update-ca-certificates >/dev/null 2>&1
fi
for h in $hosts; do grep -q "^127.0.0.1 $h\$" /etc/hosts || echo "127.0.0.1 $h" >> /etc/hosts; done

dotnet build stubs/Outside/Outside.csproj -nologo -v q -c Release >/dev/null
pkill -f "^dotnet bin/Release/net10.0/Outside.dll" 2>/dev/null || true
sleep 0.5
# Started with no descriptor but the standard ones, so it holds no lock or pipe of its caller's.
(cd stubs/Outside && for fd in /proc/$BASHPID/fd/*; do n=${fd##*/}; [ "$n" -gt 2 ] && eval "exec $n>&-" 2>/dev/null; done
 exec setsid dotnet bin/Release/net10.0/Outside.dll) > stubs/Outside/outside.log 2>&1 < /dev/null &
for i in $(seq 1 60); do curl -s -o /dev/null http://127.0.0.1/_mundo/x/y && break; sleep 0.5; done
