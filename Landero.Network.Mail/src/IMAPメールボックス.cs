using System;
using System.Collections.Generic;
using DRADETEC.Net;
using 種類Attribute = Landero.種類Attribute;

namespace Landero.Network.Mail {
	/// <summary>
	/// メールボックス情報
	/// </summary>
	[種類Attribute(DocUrl = "/network/mail/imap_mailbox.htm")]
	public class IMAPメールボックス : 受信メールボックス型 {
		/// <summary>メールボックスデータ</summary>
		private DRADETEC.Net.Mailbox mailBox;
		/// <summary>IMAP接続用クラス</summary>
		private IMAPサーバ client;
		/// <summary>メールデータ</summary>
		private DRADETEC.Net.IMailData[] maildata;
		/// <summary>MailData→受信メールの変換キャッシュ</summary>
		private 受信メール[] receivedMails;

		/// <summary>
		/// The cache holds one entry per message, indexed like maildata.
		/// </summary>
		internal IMAPメールボックス(IMAPサーバ client, DRADETEC.Net.Mailbox mailBox) {
			this.client = client;
			this.mailBox = mailBox;
			maildata = mailBox.MailDatas;
			receivedMails = new 受信メール[maildata.Length];
		}

		/// <summary>
		/// このメールボックスに格納されているメールの一覧を取得します。
		/// </summary>
		public 受信メール[] 一覧 {
			get {
				// Remember whether we were disconnected, so only a connection opened here is
				// closed again.
				bool connect = !client.接続中;
				for (int i = 0; i < maildata.Length; ++i) {
					if (receivedMails[i] == null) {
						if (connect && !client.接続中) {
							client.接続();
						}
						// Each message is loaded once and cached; later reads cost no server round
						// trip.
						receivedMails[i] = new 受信メール(maildata[i]);
					}
				}
				// 切断 also drops a connection opened earlier by 接続, so keep-alive ends here.
				if (connect) { client.切断(); }
				return receivedMails;
			}
		}

		/// <summary>
		/// このメールボックスを削除します。
		/// </summary>
		[自分Attribute("を")]
		public void 消す() {
			mailBox.Delete();
		}

		/// <summary>
		/// メールボックスの名前を変更します
		/// </summary>
		/// <param name="名前">新しい名前を文字列で指定します。</param>
		[自分Attribute("を")]
		public void 変更する([へAttribute]string 名前) {
			mailBox.Rename(名前);
		}

		/// <summary>
		/// このメールボックス内のメールの数を取得します。
		/// </summary>
		public override int 件数 {
			get { return maildata.Length; }
		}

		/// <summary>
		/// 新着メールの件数を取得します。
		/// </summary>
		public int 新着件数 {
			get { return mailBox.RecentCount; }
		}

		/// <summary>
		/// 受信ボックス名を取得します。
		/// </summary>
		public string 名前 {
			get { return mailBox.Name; }
		}

		/// <summary>
		/// 受信ボックスの階層名を込みの受信ボックス名を取得します
		/// </summary>
		/// <value>例、親受信ボックス.下の階層.名前</value>
		public string 完全名 {
			get { return mailBox.FullName; }
		}

		/// <summary>
		/// 受信ボックスのコードを含めた受信ボックス名を取得します。
		/// </summary>
		public string 名称 {
			get { return mailBox.EncodeName; }
		}

		/// <summary>
		/// 購読するかどうかを取得したり設定したりします。
		/// </summary>
		public bool 購読 {
			get { return mailBox.Subscribe; }
			set { mailBox.Subscribe = value; }
		}

		/// <summary>
		/// 下の階層のボックス一覧を取得します。
		/// </summary>
		public IMAPメールボックス[] トレイ一覧 {
			get {
				DRADETEC.Net.Mailbox[] box = mailBox.SubMailbox;
				IMAPメールボックス[] mailboxbox;
				if (box != null) {
					List<IMAPメールボックス> list = new List<IMAPメールボックス>();
					foreach (DRADETEC.Net.Mailbox mb in box) {
						// A box taken without the script's connection reads its sub-boxes through a connection of their own
						// (the closed one gives no mail data).
						list.Add(client.接続中 ? new IMAPメールボックス(client, mb) : (IMAPメールボックス)client.取得(new string[] { mb.FullName }));
					}
					mailboxbox = list.ToArray();
				} else {
					mailboxbox = null;
				}
				return mailboxbox;
			}
		}

		/// <summary>
		/// 指定の番目の受信メールを取得します。
		/// </summary>
		/// <param name="ordinal">番目</param>
		public 受信メール this[番目 ordinal] {
			get {
				// 番目 counts from 1; for example the 1st maps to index 0, and an out-of-range index
				// gives null.
				int index = ordinal.Index - 1;
				if (0 > index || index >= maildata.Length) { return null; }

				if (receivedMails[index] == null) {
					// The fetch needs a live connection; one opened here is closed again
					// afterwards.
					bool connect = !client.接続中;
					if (connect) {
						client.接続();
					}
					receivedMails[index] = new 受信メール(maildata[index]);
					if (connect) { client.切断(); }
				}

				return receivedMails[index];
			}
		}
	}
}
