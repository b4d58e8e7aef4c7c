#!/usr/bin/env bash
# FTP server for the Landero.Network.FTP tests: Debian vsftpd on 127.0.0.1:21 (簡易FTPクライアント has no
# port setting), local user landero/secret, passive ports 30000-30100, explicit TLS (FTPS) optional.
# The TLS certificate (CN and SAN localhost, 127.0.0.1) is signed by a test CA made here; the CA goes into a
# Mono certificate store of its own ($dir/config, given to the tests as XDG_CONFIG_HOME), not the machine's.
# Runs as root; may be run again. The tests read LANDERO_FTP_HOST, LANDERO_FTP_TLS_HOST, LANDERO_FTP_USER,
# LANDERO_FTP_PASSWORD, LANDERO_FTP_CERTS; their defaults match this script.
set -e
dir=${LANDERO_FTP_DIR:-/tmp/landero-servers/ftp}
user=${LANDERO_FTP_USER:-landero}
password=${LANDERO_FTP_PASSWORD:-secret}
here="$(cd "$(dirname "$0")" && pwd)"

up() { (exec 3<>/dev/tcp/127.0.0.1/21) 2>/dev/null; }
if up; then echo "FTP on 127.0.0.1:21 is up"; exit 0; fi

missing=""
for p in vsftpd openssl ca-certificates-mono; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi

id "$user" >/dev/null 2>&1 || useradd -m -s /bin/bash "$user"
echo "$user:$password" | chpasswd
mkdir -p "$dir" /var/run/vsftpd/empty

if [ ! -f "$dir/ftp.pem" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Landero Test CA" \
    -keyout "$dir/ca.key" -out "$dir/ca.pem" 2>/dev/null
  openssl req -newkey rsa:2048 -nodes -subj "/CN=localhost" -keyout "$dir/ftp.key" -out "$dir/ftp.csr" 2>/dev/null
  printf 'subjectAltName=DNS:localhost,IP:127.0.0.1\n' > "$dir/ext.cnf"
  openssl x509 -req -in "$dir/ftp.csr" -CA "$dir/ca.pem" -CAkey "$dir/ca.key" -CAcreateserial -days 3650 \
    -extfile "$dir/ext.cnf" -out "$dir/ftp.pem" 2>/dev/null
  rm -f "$dir/ca.key" "$dir/ftp.csr"
  XDG_CONFIG_HOME="$dir/config" cert-sync --quiet --user "$dir/ca.pem"
fi

sed "s|/tmp/landero-servers/ftp|$dir|g" "$here/vsftpd.conf" > "$dir/vsftpd.conf"
setsid /usr/sbin/vsftpd "$dir/vsftpd.conf" </dev/null >"$dir/vsftpd.out" 2>&1 &
echo $! > "$dir/vsftpd.pid"

for i in $(seq 30); do up && break; sleep 1; done
up
echo "FTP on 127.0.0.1:21 is up ($user/$password)"
