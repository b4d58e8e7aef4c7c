/*
 * Returns the stored Mailbox whose RawName equals the given name, or stores and returns a new
 * empty Mailbox when none matches.
 */
using System.Collections.Generic;
using DRADETEC.Net;

namespace Caching
{
	internal class MailboxCache
	{
		private List<Mailbox> mailboxes;

		public MailboxCache()
		{
			mailboxes = new List<Mailbox>();
		}

		public Mailbox GetOrAddMailbox(string name)
		{
			Mailbox mail = mailboxes.Find(m => m.RawName == name);

			if (mail == null)
			{
				mail = new Mailbox();
				mailboxes.Add(mail);
			}

			return mail;
		}
	}
}
