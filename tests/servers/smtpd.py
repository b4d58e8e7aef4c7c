# Test SMTP server on 127.0.0.1 (aiosmtpd) for Landero.Network.Mail, started by start-mail.sh.
# Accepts AUTH PLAIN/LOGIN/CRAM-MD5 for the test account (also mail without AUTH) and delivers each
# message into the Maildir that dovecot serves; an authenticated one gets a Received line naming the
# mechanism, as an MTA writes "with ESMTPA". Settings come from the same variables as start-mail.sh.
import hashlib, hmac, mailbox, os, time
from aiosmtpd.controller import Controller
from aiosmtpd.smtp import MISSING, AuthResult, LoginPassword

MAIL_DIR = os.environ.get('LANDERO_MAIL_DIR', '/tmp/landero-mail')
PORT = int(os.environ.get('LANDERO_SMTP_PORT', '10025'))
USER = os.environ.get('LANDERO_MAIL_USER', 'taro').encode()
PASSWORD = os.environ.get('LANDERO_MAIL_PASSWORD', 'secret').encode()

class Deliver:
    async def handle_DATA(self, server, session, envelope):
        for rcpt in envelope.rcpt_tos:
            root = os.path.join(MAIL_DIR, 'maildir', rcpt.split('@')[0])
            for sub in ('tmp', 'new', 'cur'):
                os.makedirs(os.path.join(root, sub), exist_ok=True)
            box = mailbox.Maildir(root, create=True)
            received = b''
            if session.authenticated:
                received = ('Received: from %s by 127.0.0.1 with ESMTPA (%s)\r\n' % (session.host_name, session.auth_data)).encode()
            box.add(received + envelope.original_content)
        return '250 OK delivered'

    async def auth_CRAM__MD5(self, server, args):
        challenge = ('<%d.%d@127.0.0.1>' % (os.getpid(), time.time_ns())).encode()
        answer = await server.challenge_auth(challenge)
        if answer is MISSING:
            return AuthResult(success=False)
        login, _, digest = answer.partition(b' ')
        expected = hmac.new(PASSWORD, challenge, hashlib.md5).hexdigest().encode()
        return AuthResult(success=login == USER and hmac.compare_digest(digest, expected), handled=False, auth_data='CRAM-MD5')

def authenticate(server, session, envelope, mechanism, auth_data):
    ok = isinstance(auth_data, LoginPassword) and auth_data.login == USER and auth_data.password == PASSWORD
    return AuthResult(success=ok, handled=False, auth_data=mechanism)

controller = Controller(Deliver(), hostname='127.0.0.1', port=PORT,
                        authenticator=authenticate, auth_require_tls=False)
controller.start()
while True:
    time.sleep(3600)
