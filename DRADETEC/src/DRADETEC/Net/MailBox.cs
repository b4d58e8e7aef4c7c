/*
 * Represents one folder of an ImapClient. It keeps the server-side name in IMAP modified UTF-7 as
 * EncodeName, decodes it for display, and holds message counts and a cached list of MailData_Imap
 * entries. Each operation builds a session object and sends it through the owner's SendCommand,
 * usually inside a CompoundCommand together with the session owner.Commands.HaveMailbox returns
 * for this mailbox. Refresh sends that session and drops the cached list when UIDValidity changes
 * or the message count no longer matches. All Append overloads lead to one Stream version, which
 * reports progress through DataForward.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using DRADETEC.Net;
using DRADETEC.Writer;
using Imap.FlagCommands;

namespace DRADETEC.Net
{
	/// <summary>
	/// フォルダー情報を含んだクラスです。
	/// </summary>
	public partial class Mailbox
	{
		/// <summary>
		/// One run of characters that are either all printable ASCII or all outside it; JISWord is
		/// true for the second kind.
		/// </summary>
		private class ExString
		{
			private string textcode;
			private bool isjis;

			public string Code
			{
				get { return textcode; }
				private set { textcode = value; }
			}

			public bool JISWord
			{
				get { return isjis; }
				private set { isjis = value; }
			}

			/// <summary>
			/// 先頭から、日本語かどうか同じ文字が続く間の文字列を抽出します
			/// </summary>
			public static ExString GetString(ref string code)
			{
				// Consumes characters from the front of code until the class changes and leaves
				// the rest in code. "ab日本" yields "ab" with JISWord false and leaves "日本". It
				// returns null only when code is empty.
				ExString exStr = null;

				while (code.Length != 0)
				{
					string str = code.Substring(0, 1);
					// A character is two-byte when it lies outside printable ASCII.
					bool isDoubleByte = str[0] < 0x20 || str[0] > 0x7e;
					if (exStr == null)
					{
						exStr = new ExString { Code = str, JISWord = isDoubleByte };
					}
					else
					{
						if (exStr.JISWord != isDoubleByte)
						{
							return exStr;
						}

						exStr.Code += str;
					}

					code = code.Substring(1);
				}

				return exStr;
			}
		}

		//フォルダー名
		private string folderName;
		//フォルダーフラグ
		private MailBoxFlags flags;
		//フォルダー間の区切り文字 
		private char separator;
		/// <summary>符号化済みフォルダー名</summary>
		private string codeFolderName;

		//メール存在数
		private int existMailCount;
		//未読メール数
		private int notReadMailCount;
		//UIDの有効性の値
		private int uidValidity;

		/// <summary></summary>
		private List<string> arguids;
		/// <summary></summary>
		private List<MailData_Imap> mailDataList;
		
		/// <summary>
		/// メールボックスを作成するImapClientオブジェクト
		/// </summary>
		private ImapClient owner;
		/// <summary>
		/// データ転送の通知を非同期で行うか
		/// </summary>
		private bool handle;

		/// <summary>UTF-16 のエンコーディング</summary>
		private static Encoding Encode16 = Encoding.GetEncoding("utf-16");

		/// <summary>
		/// フォルダー名を取得します
		/// </summary>
		internal string RawName
		{
			get { return folderName; }
			private set { folderName = value; }
		}
		/// <summary>
		/// 選択中のフォルダーに設定されているフラグを取得します。
		/// </summary>
		public MailBoxFlags Flags
		{
			get { return flags; }
			private set { flags = value; }
		}

		/// <summary>
		/// メールボックスの区切り文字を取得します。
		/// </summary>
		internal char Separator
		{
			get { return separator; }
			private set { separator = value; }
		}
		/// <summary>
		/// 復号化されたフルパスを取得します
		/// </summary>
		public string FullName
		{
			// Decoded again on every read, so it always follows the current EncodeName.
			get { return DecodeUtf7(EncodeName); }
		}

		/// <summary>
		/// 符号化された名前を取得します
		/// </summary>
		public string EncodeName
		{
			get { return codeFolderName; }
			internal set { codeFolderName = value; }
		}

		/// <summary>
		/// 符号化済みファイル名から、ディレクトリを抽出して返します
		/// </summary>
		public string Name
		{
			get
			{
				// Split the decoded path on the separator (the script shows this name); an empty
				// name gives one empty element, so null is never returned.
				string[] splts = FullName.Split(Separator);

				if (0 < splts.Length)
				{
					// With separator '/', "A/B/C" gives "C".
					return splts[splts.Length - 1];
				}
				else
				{
					return null;
				}
			}
		}
		/// <summary>
		/// フォルダーの存在するメールの件数を取得します。
		/// </summary>
		public int ExistsCount
		{
			get
			{
				// Each read sends the HaveMailbox session again through Refresh, so each access
				// costs a server round trip.
				Refresh();
				return existMailCount;
			}
			internal set { existMailCount = value; }
		}

		/// <summary>
		/// フォルダーにある新しいメールの件数を取得します。
		/// </summary>
		public int RecentCount
		{
			get
			{
				Refresh();
				return notReadMailCount;
			}
			internal set { notReadMailCount = value; }
		}

		/// <summary>
		/// 現在、それらがこの値である限り、メールボックスのメッセージのUIDは有効です。
		/// </summary>
		public int UIDValidity
		{
			get { return uidValidity; }
			internal set { uidValidity = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		internal string[] FlagNames
		{
			get { return arguids.ToArray(); }
			// The setter copies the given names into a new list, so later changes to the caller's
			// array do not show here.
			set { arguids = new List<string>(); arguids.AddRange(value); }
		}

		/// <summary>
		/// メールボックスに関連付けられているデータを返します。
		/// </summary>
		public MailData_Imap[] MailDatas
		{
			get
			{
				// Refresh may have dropped the cache, in which case the mail data is fetched
				// again; callers get a copy of the array.
				Refresh();

				if (mailDataList == null)
				{
					mailDataList = new List<MailData_Imap>();
					mailDataList.AddRange(GetMails());
				}

				return mailDataList.ToArray();
			}
		}

		/// <summary>
		/// このメールボックスを作成した ImapClientオブジェクトを取得、設定します
		/// </summary>
		internal ImapClient Client
		{
			get { return owner; }
			set { owner = value; }
		}

		/// <summary>
		/// このメールボックスの配下に存在するメール ボックスを取得して返します。
		/// </summary>
		public Mailbox[] SubMailbox
		{
			get
			{
				return Client.GetSubMailboxes(this);
			}
		}

		/// <summary>
		/// メールボックスの購読状態を取得／設定します
		/// </summary>
		public bool Subscribe
		{
			get 
			{
				// Each read sends a subscribed-list request through the client; the setter sends
				// subscribe or unsubscribe and does not check the reply.
				return (Client.IsSubscribed(this));
			}

			set
			{
				ImapSessionBase command;

				if (value)
				{
					command = new SubscribeCommand(this);
				}
				else
				{
					command = new UnsubscribeCommand(this);
				}

				Client.SendCommand(command);
			}
		}
		#region コンストラクタ

		internal Mailbox()
		{
		}
		#endregion

		/// <summary>
		/// このMailboxオブジェクトを文字列にして返します
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// For example, "INBOX" followed by its flags in parentheses.
			return string.Format("{0} ({1})", FullName, Flags);
		}

		/// <summary>
		/// IMAPサーバーに指定のメールボックスを選択して、
		/// 各プロパティの値を更新します
		/// </summary>
		private void Refresh()
		{
			//認識の保存
			int prevUidValidity = UIDValidity;

			// UIDValidity and the counts are compared before and after this send, so the session
			// is expected to update them.
			ImapSessionBase cmd = owner.Commands.HaveMailbox(this);

			//コマンドを送信
			owner.SendCommand(cmd);

			//前回MailDataから変更がないかチェック
			if (prevUidValidity != UIDValidity)
			{
				// A new UIDValidity means the cached UIDs can no longer be trusted.
				mailDataList = null;
			}

			// For example, 10 cached entries against 11 reported messages drops the cache, and
			// MailDatas then fetches all 11 again.
			if (mailDataList != null && mailDataList.Count != existMailCount)
			{
				mailDataList = null;
			}
		}

		/// <summary>
		/// 指定の検索条件でメールを探索します
		/// </summary>
		public MailData_Imap[] SearchMailData(params SearchKeyBase[] searchkey)
		{
			ImapSessionBase haveCmd = owner.Commands.HaveMailbox(this);

			SearchCriteria searchCommand = new SearchCriteria(searchkey);
			CompoundCommand command = new CompoundCommand(false, true, new ImapSessionBase[] { haveCmd, searchCommand });

			owner.SendCommand(command);

			// No search result yields an empty array rather than null.
			if (searchCommand.SearchResult == null)
			{
				return new MailData_Imap[] { };
			}

			Predicate<MailData_Imap> search = delegate(MailData_Imap m)
			{
				return Array.Exists(searchCommand.SearchResult, delegate(string u) { return u == m.UID; });
			};

			// Matching is by UID string against MailDatas, which refreshes the cache itself, so
			// only mails present in that list are returned.
			return Array.FindAll(MailDatas, search);
		}

		/// <summary>
		/// MailBoxオブジェクト内のデータを取得します
		/// </summary>
		private MailData_Imap[] GetMails()
		{
			ImapSessionBase haveCmd = owner.Commands.HaveMailbox(this);
			// The range runs from 1 to the count stored by the last Refresh; a count of 0 still
			// sends the command.
			FetchMailDataCommand fetch = new FetchMailDataCommand(1, existMailCount);
			CompoundCommand command = new CompoundCommand(false, true, new ImapSessionBase[] { haveCmd, fetch });
			owner.SendCommand(command);

			List<MailData_Imap> list = new List<MailData_Imap>();

			if (fetch.Uids != null)
			{
				for (int uidCount = 0; uidCount < fetch.Uids.Length; uidCount++)
				{
					// Uids, Sizes and CtIds are parallel arrays read at the same index.
					list.Add(new MailData_Imap(fetch.Uids[uidCount], fetch.Sizes[uidCount], fetch.CtIds[uidCount], this));
				}
			}

			return list.ToArray();
		}

		/// <summary> メールボックスの名前を変更します。 </summary>
		/// <returns></returns>
		public bool Rename(string name)
		{
			// The argument is the whole new path; it becomes the new EncodeName and the
			// replacement prefix for the children.
			string path = EncodeUtf7(name);

			ImapSessionBase haveCmd = owner.Commands.HaveMailbox(this);
			RenameCommand renameCommand = new RenameCommand(this, path);

			CompoundCommand command = new CompoundCommand(false, true, new ImapSessionBase[] { haveCmd, renameCommand });
			owner.SendCommand(command);

			if (command.NO || command.Error)
			{
				return false;
			}

			//changeMailboxList
			if (this.EncodeName == "INBOX")
			{
				// Under IMAP, renaming INBOX moves its messages and leaves INBOX in place, so the
				// list is cleared and re-read instead of being edited.
				Client.Refresh();
			}
			else
			{
				Client.RenameChildMailboxes(this, path);
			}

			// Set only after RenameChildMailboxes, which still needs the old name to find and cut
			// the children's prefix.
			EncodeName = path;

			return true;
		}

		/// <summary>
		/// フォルダーを削除します
		/// </summary>
		/// <returns></returns>
		public bool Delete()
		{
			if (SubMailbox.Length != 0)
			{
				// A mailbox that still has sub-mailboxes is not deleted, and nothing is sent.
				return false;
			}

			DeleteCommand order = new DeleteCommand(this);

			owner.SendCommand(order);

			if (order.NO || order.Error)
			{
				return false;
			}

			// The client's list is cleared, and the HaveMailbox session for this mailbox is sent
			// once more; its result is not checked.
			owner.Refresh();
			ImapSessionBase haveCmd = owner.Commands.HaveMailbox(this);
			owner.SendCommand(haveCmd);

			return true;
		}

		/// <summary>
		/// エンコード
		/// </summary>
		internal static string EncodeUtf7(string strResult)
		{
			List<ExString> exStrList = new List<ExString>();
			string code = strResult;

			// GetString takes at least one character per call while code is not empty, so the loop
			// ends.
			while (!code.Length.Equals(0))
			{
				ExString exString = ExString.GetString(ref code);
				if (exString != null)
				{
					exStrList.Add(exString);
				}
			}

			string encodeName = string.Empty;
			foreach (ExString str in exStrList)
			{
				if (!str.JISWord)
				{
					// A literal "&" is written as "&-", so "a&b" becomes "a&-b".
					encodeName = encodeName + str.Code.Replace("&", "&-");
				}
				else
				{
					// Other runs become "&" + Base64 + "-"; "日本" encodes to "&ZeVnLA-".
					encodeName = encodeName + "&" + Convertoru16(str.Code) + "-";
				}
			}

			return encodeName;
		}

		/// <summary>
		/// u16の文字コードをBase64に変換して
		/// </summary>
		private static string Convertoru16(string str)
		{
			//文字列をバイトデータに変換
			byte[] bytes = Encode16.GetBytes(str);

			//バイトオーダー
			for (int index = 0; index < bytes.Length - 1; index += 2)
			{
				// The UTF-16 encoding yields little-endian bytes; swapping each pair gives the
				// big-endian order modified UTF-7 uses.
				byte reposit = bytes[index];
				bytes[index] = bytes[index + 1];
				bytes[index + 1] = reposit;
			}

			//Base64にエンコード
			string nameStr = Convert.ToBase64String(bytes);
			// Modified UTF-7 uses ',' instead of '/' and drops '=' padding, so "ZeVnLA==" becomes
			// "ZeVnLA".
			nameStr = nameStr.Replace('/', ',');

			while (nameStr[nameStr.Length - 1] == '=')
			{
				nameStr = nameStr.Substring(0, nameStr.Length - 1);
			}

			return nameStr;
		}

		/// <summary>
		/// デコード
		/// </summary>
		/// <param name="encodeName"></param>
		internal static string DecodeUtf7(string encodeName)
		{
			// Matches "&", any characters other than '-', then "-"; text outside such runs passes
			// through unchanged.
			Regex regex = new Regex("&(?<code>[^\\-]*)\\-");

			string data = regex.Replace(encodeName, delegate(Match match)
			{
					string value = match.Groups["code"].Value;

					if (value.Length == 0)
					{
						// "&-" stands for a literal "&".
						return "&";
					}

					while (value.Length % 4 != 0)
					{
						// Padding is restored before decoding; "ZeVnLA" (6 characters) becomes
						// "ZeVnLA==".
						value += "=";
					}

					value = value.Replace(',', '/');
					byte[] bytes = Convert.FromBase64String(value);

					for (int index = 0; index < bytes.Length - 1; index += 2)
					{
						// Swaps back from big-endian to the little-endian order the UTF-16
						// encoding expects.
						byte reposit = bytes[index];
						bytes[index] = bytes[index + 1];
						bytes[index + 1] = reposit;
					}

					return Encode16.GetString(bytes);
			});

			return data;
		}

		/// <summary>
		/// メール追加時のデータ転送を通知します
		/// </summary>
		public event DataForwardHandler DataForward;
		/// <summary></summary>
		private void OnDataForward(DataForwardArgs e)
		{
			if (DataForward != null)
			{
				// HandleDataForward sets handle before calling here, so progress from Append is
				// dispatched with BeginInvoke, one call per subscriber, without waiting for it.
				if (handle)
				{
					foreach (DataForwardHandler handler in DataForward.GetInvocationList())
					{
						handler.BeginInvoke(this, e, null, null);
					}
				}
				else
				{
					DataForward(this, e);
				}
			}

		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		public bool Append(IMailWriter mailwriter, MailFlags mailflags)
		{
			// Every Append overload ends in the Stream version; missing flags become
			// MailFlags.none and an empty array of extra flags.
			return Append(mailwriter.GetData(), mailflags, new string[] {});
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="mailwriter"></param>
		/// <param name="flags"></param>
		/// <returns></returns>
		public bool Append(IMailWriter mailwriter, params string[] flags)
		{
			return Append(mailwriter.GetData(), MailFlags.none, flags);
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="mailwriter"></param>
		/// <returns></returns>
		public bool Append(IMailWriter mailwriter)
		{
			return Append(mailwriter.GetData(), MailFlags.none, new string[] {});
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="mailwriter"></param>
		/// <param name="mailflags"></param>
		/// <param name="flags"></param>
		/// <returns></returns>
		public bool Append(IMailWriter mailwriter, MailFlags mailflags, params string[] flags)
		{
			return Append(mailwriter.GetData(), mailflags, flags);
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="data"></param>
		/// <param name="mailflags"></param>
		/// <returns></returns>
		public bool Append(byte[] data, MailFlags mailflags)
		{
			return Append(data, mailflags, new string[]{ });
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="data"></param>
		/// <param name="flags"></param>
		public bool Append(byte[] data, params string[] flags)
		{
			return Append(data, MailFlags.none, flags);
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public bool Append(byte[] data)
		{
			return Append(data, MailFlags.none, new string[]{});
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="data"></param>
		/// <param name="mailflags"></param>
		/// <param name="flags"></param>
		/// <returns></returns>
		public bool Append(byte[] data, MailFlags mailflags, params string[] flags)
		{
			MemoryStream stream = new MemoryStream(data);
			return Append(stream, mailflags, flags);
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="mailflags"></param>
		/// <returns></returns>
		public bool Append(Stream stream, MailFlags mailflags)
		{
			return Append(stream, mailflags, new string[]{});
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="flags"></param>
		/// <returns></returns>
		public bool Append(Stream stream, params string[] flags)
		{
			return Append(stream, MailFlags.none ,flags);
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		public bool Append(Stream stream)
		{
			return Append(stream, MailFlags.none, new string[]{});
		}

		/// <summary>
		/// メールボックスに新しいメールを追加します。
		/// </summary>
		/// <param name="stream">メールデータ</param>
		/// <param name="mailflags">設定するメールフラグ</param>
		/// <param name="flags">設定するフラグ</param>
		/// <returns>成功すれば true</returns>
		public bool Append(Stream stream, MailFlags mailflags, params string[] flags)
		{
			List<string> mailFlaglist = new List<string>();
			// Standard flags from MailFlags come first, followed by the caller's extra flag
			// strings.
			mailFlaglist.AddRange(MailData_Imap.FlagsToStrings(mailflags));
			mailFlaglist.AddRange(flags);

			AppendCommand append = new AppendCommand(this, mailFlaglist.ToArray(), stream);
			// The handler is attached only for this one send and removed once SendCommand returns,
			// so progress is reported only for this append.
			append.DataForwarded += HandleDataForward;

			Client.SendCommand(append);

			append.DataForwarded -= HandleDataForward;

			if (append.NO || append.Error)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// コマンドからのデータ転送の通知を受け取ります
		/// </summary>
		internal void HandleDataForward(object sender, DataForwardArgs e)
		{
			handle = true;
			// The data is re-wrapped so that subscribers see this Mailbox as the sender, not the
			// command.
			this.OnDataForward(new DataForwardArgs(e.DataLength, e.TotalLength));
		}
	}
}
