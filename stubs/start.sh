#!/usr/bin/env bash
# Starts what the program and its tests need, all on 127.0.0.1:
#   PostgreSQL 15 (cluster 15/main, port 5432) with the login role and database "pribevik";
#   Azurite, the Azure Blob Storage emulator, with its development account devstoreaccount1 at
#   http://devstoreaccount1.blob.localhost (port 80; the name is added to /etc/hosts). The Azure SDK
#   reads an address with a port as path-style (account in the path); on port 80 the addresses have
#   the account in the host name, as Azure's own do, which StorageService.GetBlobUrlWithSas expects;
#   maildev, an SMTP server (port 1025, AUTH user "mailer@pribevik.test", password "pribevik") with its web API on 1080;
#   facebook-graph/server.js, the stand-in for Facebook's Graph API (port 4010);
#   openid/server.js, the stand-in for Google's and Microsoft's OpenID Connect sign-in (port 4011).
# Runs as root. Needs Debian's postgresql and `npm ci` run in this folder (.ci/run does both). Safe to run twice.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
data="$here/.data"
mkdir -p "$data/azurite" "$data/maildev"

pg_lsclusters -h | grep -q '^15 main' || pg_createcluster 15 main
pg_ctlcluster 15 main start >/dev/null 2>&1 || true
until pg_isready -q -h 127.0.0.1 -p 5432; do sleep 0.5; done
su postgres -c "psql -qtAc \"SELECT 1 FROM pg_roles WHERE rolname='pribevik'\"" | grep -q 1 ||
  su postgres -c "psql -qc \"CREATE ROLE pribevik LOGIN PASSWORD 'pribevik'\""
su postgres -c "psql -qtAc \"SELECT 1 FROM pg_database WHERE datname='pribevik'\"" | grep -q 1 ||
  su postgres -c "createdb -O pribevik pribevik"

listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_port() { # port log
  for _ in $(seq 1 120); do listening "$1" && return; sleep 0.5; done
  echo "start.sh: nothing listens on port $1; see $data/$2" >&2; exit 1
}
start() { # port log command...
  local port=$1 log=$2; shift 2
  listening "$port" || nohup "$@" > "$data/$log" 2>&1 &
  wait_port "$port" "$log"
}
bin="$here/node_modules/.bin"
grep -q ' devstoreaccount1.blob.localhost$' /etc/hosts || echo '127.0.0.1 devstoreaccount1.blob.localhost' >> /etc/hosts
start 80 azurite.log "$bin/azurite-blob" --silent --location "$data/azurite" --blobHost 127.0.0.1 --blobPort 80 \
  --skipApiVersionCheck --loose --disableTelemetry
start 1025 maildev.log "$bin/maildev" --smtp 1025 --ip 127.0.0.1 --web 1080 --web-ip 127.0.0.1 \
  --incoming-user mailer@pribevik.test --incoming-pass pribevik --mail-directory "$data/maildev"
wait_port 1080 maildev.log
start 4010 facebook-graph.log node "$here/facebook-graph/server.js" 4010
start 4011 openid.log node "$here/openid/server.js" 4011
echo "stand-ins running: postgres 5432, azurite 80, maildev 1025/1080, facebook-graph 4010, openid 4011"
