#!/bin/bash
# Starts the mail servers the Landero.Network.Mail tests use, on 127.0.0.1 only:
# dovecot IMAP (LANDERO_IMAP_PORT, 10143) and POP3 (LANDERO_POP3_PORT, 10110), and an aiosmtpd SMTP
# server (LANDERO_SMTP_PORT, 10025) that delivers into dovecot's Maildir. One account
# LANDERO_MAIL_USER / LANDERO_MAIL_PASSWORD (taro / secret). State lives in LANDERO_MAIL_DIR.
# Idempotent: a server whose port already answers is left alone. Run as root.
set -e
export LANDERO_MAIL_DIR=${LANDERO_MAIL_DIR:-/tmp/landero-mail}
export LANDERO_SMTP_PORT=${LANDERO_SMTP_PORT:-10025}
export LANDERO_POP3_PORT=${LANDERO_POP3_PORT:-10110}
export LANDERO_IMAP_PORT=${LANDERO_IMAP_PORT:-10143}
export LANDERO_IMAPS_PORT=${LANDERO_IMAPS_PORT:-10993}
export LANDERO_MAIL_USER=${LANDERO_MAIL_USER:-taro}
export LANDERO_MAIL_PASSWORD=${LANDERO_MAIL_PASSWORD:-secret}
here=$(cd "$(dirname "$0")" && pwd)
dir=$LANDERO_MAIL_DIR

answers() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

missing=
for p in dovecot-imapd dovecot-pop3d python3-aiosmtpd openssl; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  # Keep the package's own dovecot (all interfaces, standard ports) from starting.
  policy=
  if [ ! -e /usr/sbin/policy-rc.d ]; then
    printf '#!/bin/sh\nexit 101\n' > /usr/sbin/policy-rc.d && chmod +x /usr/sbin/policy-rc.d && policy=1
  fi
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
  if [ -n "$policy" ]; then rm -f /usr/sbin/policy-rc.d; fi
fi

box="$dir/maildir/$LANDERO_MAIL_USER"
mkdir -p "$dir/dovecot/run" "$box/tmp" "$box/new" "$box/cur"
chown 65534:65534 "$dir/maildir" "$box" "$box/tmp" "$box/new" "$box/cur"
echo "$LANDERO_MAIL_USER:{PLAIN}$LANDERO_MAIL_PASSWORD" > "$dir/dovecot/users"
if [ ! -s "$dir/cert.pem" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=127.0.0.1 \
    -keyout "$dir/key.pem" -out "$dir/cert.pem" 2>/dev/null
fi
sed -e "s#@MAIL_DIR@#$dir#g" -e "s#@IMAP_PORT@#$LANDERO_IMAP_PORT#g" \
    -e "s#@IMAPS_PORT@#$LANDERO_IMAPS_PORT#g" -e "s#@POP3_PORT@#$LANDERO_POP3_PORT#g" \
    "$here/dovecot.conf" > "$dir/dovecot.conf"
cp "$here/smtpd.py" "$dir/smtpd.py"

if ! answers "$LANDERO_IMAP_PORT" || ! answers "$LANDERO_POP3_PORT"; then
  /usr/sbin/dovecot -c "$dir/dovecot.conf"
fi
if ! answers "$LANDERO_SMTP_PORT"; then
  setpriv --reuid=65534 --regid=65534 --clear-groups \
    nohup /usr/bin/python3 "$dir/smtpd.py" > "$dir/smtpd.log" 2>&1 &
  echo $! > "$dir/smtpd.pid"
fi

for port in "$LANDERO_IMAP_PORT" "$LANDERO_POP3_PORT" "$LANDERO_SMTP_PORT"; do
  for i in $(seq 60); do answers "$port" && break; sleep 0.5; done
  answers "$port" || { echo "mail server on port $port did not start" >&2; exit 1; }
done
echo "mail servers: SMTP $LANDERO_SMTP_PORT, POP3 $LANDERO_POP3_PORT, IMAP $LANDERO_IMAP_PORT on 127.0.0.1"
