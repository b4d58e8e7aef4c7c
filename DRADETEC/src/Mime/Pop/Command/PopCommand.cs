/*
 * Base for POP commands: it adds the CRLF line ending and the CRLF.CRLF multi-line terminator, and
 * passes both flags straight to ISessionEvents.
 */
using Mail.Transport;

namespace DRADETEC.Pop.Command
{
	abstract class PopCommand : ISessionEvents
	{

		protected const string CRLF = "\r\n";
		protected const string CRLF2 = "\r\n.\r\n";

		public PopCommand(bool LogMode, bool SendAutoContent)
			: base(LogMode, SendAutoContent)
		{
		}

	}
}
