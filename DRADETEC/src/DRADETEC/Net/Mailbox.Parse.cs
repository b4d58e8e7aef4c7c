using System;
using System.Text.RegularExpressions;
using Caching;

namespace DRADETEC.Net
{
	public partial class Mailbox
	{
		/// <summary>
		/// Reads one LIST or LSUB reply line, e.g. <c>* LIST (\HasNoChildren) "." "INBOX"</c>.
		/// </summary>
		private static readonly Regex listLine = new Regex("^\\* (LIST|LSUB) \\((?<flags>[^)]*)\\) (NIL|\"(?<sep>\\\\?.)\") (?<name>.*?)\\s*$");

		/// <summary>
		/// LIST/LSUB の応答行からメールボックスを作ります。応答行でなければ null を返します。
		/// </summary>
		/// <param name="Text">応答行</param>
		/// <param name="cache">同じ名前の Mailbox を使い回すキャッシュ。null なら毎回作ります。</param>
		internal static Mailbox Parse(string Text, MailboxCache cache)
		{
			Match m = listLine.Match(Text);
			if (!m.Success)
			{
				return null;
			}

			string name = m.Groups["name"].Value;
			if (name.StartsWith("\"") && name.EndsWith("\"") && name.Length >= 2)
			{
				name = name.Substring(1, name.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");
			}

			Mailbox mailbox = cache == null ? new Mailbox() : cache.GetOrAddMailbox(name);
			mailbox.RawName = name;
			mailbox.EncodeName = name;
			// A NIL delimiter (a flat namespace) leaves the separator as '\0'.
			string sep = m.Groups["sep"].Value;
			mailbox.Separator = sep.Length == 0 ? '\0' : sep[sep.Length - 1];

			MailBoxFlags flags = MailBoxFlags.none;
			foreach (string flag in m.Groups["flags"].Value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				MailBoxFlags f;
				if (Enum.TryParse(flag.TrimStart('\\'), true, out f))
				{
					flags |= f;
				}
			}
			mailbox.Flags = flags;
			return mailbox;
		}
	}
}
