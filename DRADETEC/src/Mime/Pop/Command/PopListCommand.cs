/*
 * Sends UIDL and then LIST, maps each message number to the unique ID from the first reply, and
 * fills three parallel arrays in the order of the LIST reply; a number absent from the UIDL reply
 * gets a null ID.
 */
using System.Collections.Generic;
using System.Text;

namespace DRADETEC.Pop.Command
{
	/// <summary>
	/// UIDL and LIST: the message numbers with their unique IDs and sizes, in server order.
	/// </summary>
	internal class PopListCommand : POP3CommandBase
	{
		public int[] Ids { get; private set; }
		public string[] Uidls { get; private set; }
		public int[] Sizes { get; private set; }

		public PopListCommand()
			: base(false)
		{
		}

		protected override bool Execute()
		{
			Dictionary<int, string> uidls = new Dictionary<int, string>();
			// A -ERR or missing status line stops before LIST and leaves the three arrays null.
			if (!IsOk(SendCommand("UIDL")))
			{
				return false;
			}
			foreach (string[] item in ReadItems())
			{
				// The indexer lets a repeated number overwrite its earlier ID rather than throw.
				uidls[int.Parse(item[0])] = item[1];
			}

			if (!IsOk(SendCommand("LIST")))
			{
				return false;
			}
			List<int> ids = new List<int>();
			List<string> uids = new List<string>();
			List<int> sizes = new List<int>();
			foreach (string[] item in ReadItems())
			{
				int id = int.Parse(item[0]);
				string uidl;
				ids.Add(id);
				uids.Add(uidls.TryGetValue(id, out uidl) ? uidl : null);
				sizes.Add(int.Parse(item[1]));
			}
			Ids = ids.ToArray();
			Uidls = uids.ToArray();
			Sizes = sizes.ToArray();
			return true;
		}

		/// <summary>
		/// The "number value" lines of a multi-line reply.
		/// </summary>
		private IEnumerable<string[]> ReadItems()
		{
			byte[] data = ReadMultiLine();
			List<string[]> items = new List<string[]>();
			if (data == null)
			{
				return items;
			}
			foreach (string line in Encoding.ASCII.GetString(data).Split(new string[] { CRLF }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				// For example "1 512" splits into {"1", "512"}; lines with fewer than two fields
				// are skipped.
				string[] item = line.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
				if (item.Length >= 2)
				{
					items.Add(item);
				}
			}
			return items;
		}
	}
}
