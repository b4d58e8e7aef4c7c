#!/usr/bin/env bash
# SSH server for the Landero.Network.SSH tests: Debian openssh-server with a configuration of its own on
# 127.0.0.1:2222, and on 127.0.0.1:22 too when that port is free (SFTPクライアント's key constructor has no
# port argument). Local user landero/secret; password and key logins. The key for key login is made here:
# $dir/id_ed25519, passphrase = the password. Runs as root; may be run again. The tests read LANDERO_SSH_HOST,
# LANDERO_SSH_PORT, LANDERO_SSH_USER, LANDERO_SSH_PASSWORD, LANDERO_SSH_KEY; their defaults match this script.
set -e
dir=${LANDERO_SSH_DIR:-/tmp/landero-servers/ssh}
user=${LANDERO_SSH_USER:-landero}
password=${LANDERO_SSH_PASSWORD:-secret}
here="$(cd "$(dirname "$0")" && pwd)"

up() { (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null; }
if up 2222; then echo "SSH on 127.0.0.1:2222 is up"; exit 0; fi

missing=""
for p in openssh-server openssh-client; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi

id "$user" >/dev/null 2>&1 || useradd -m -s /bin/bash "$user"
echo "$user:$password" | chpasswd
mkdir -p "$dir" /run/sshd

[ -f "$dir/host_ed25519_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$dir/host_ed25519_key"
# SSH.NET 2020.0.2 reads OpenSSH ed25519 keys encrypted with aes256-cbc (not ssh-keygen's default aes256-ctr).
[ -f "$dir/id_ed25519" ] || ssh-keygen -q -t ed25519 -Z aes256-cbc -N "$password" -C "$user" -f "$dir/id_ed25519"
cp "$dir/id_ed25519.pub" "$dir/authorized_keys"

sed -e "s|/tmp/landero-servers/ssh|$dir|g" -e "s|^AllowUsers .*|AllowUsers $user|" "$here/sshd_config" > "$dir/sshd_config"
up 22 || echo "Port 22" >> "$dir/sshd_config"
/usr/sbin/sshd -f "$dir/sshd_config" -E "$dir/sshd.log"

for i in $(seq 30); do up 2222 && break; sleep 1; done
up 2222
echo "SSH on 127.0.0.1:2222 is up ($user/$password, key $dir/id_ed25519)"
