# Test SMTP server on 127.0.0.1:10025 (aiosmtpd). Accepts AUTH PLAIN/LOGIN for taro/secret
# (also mail without AUTH) and delivers each message into the Maildir that dovecot serves.
import mailbox, os, time
from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult, LoginPassword

class Deliver:
    async def handle_DATA(self, server, session, envelope):
        for rcpt in envelope.rcpt_tos:
            root = '/tmp/plugins/servers/mail/maildir/' + rcpt.split('@')[0]
            for sub in ('tmp', 'new', 'cur'):
                os.makedirs(os.path.join(root, sub), exist_ok=True)
            box = mailbox.Maildir(root, create=True)
            box.add(envelope.original_content)
        return '250 OK delivered'

def authenticate(server, session, envelope, mechanism, auth_data):
    ok = isinstance(auth_data, LoginPassword) and auth_data.login == b'taro' and auth_data.password == b'secret'
    return AuthResult(success=ok)

controller = Controller(Deliver(), hostname='127.0.0.1', port=10025,
                        authenticator=authenticate, auth_require_tls=False)
controller.start()
while True:
    time.sleep(3600)
