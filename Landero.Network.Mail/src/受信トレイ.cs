/*
 * Holds a POP3 server's raw mail data and builds a 受信メール from each item on first access, caching
 * it by index. The list and the indexer connect only when the server is not already connected, and
 * disconnect afterwards only in that case, so a session opened with 接続 stays open.
 */
using System;
using DRADETEC.Net;

namespace Landero.Network.Mail {
	/// <summary>
	/// 受信メールの集合を表す型です。
	/// </summary>
	[種類(DocUrl = "/network/mail/receivetray.htm")]
	public class 受信トレイ : 受信メールボックス型 {
		POP3サーバ receiver;
		IMailData[] maildata;
		受信メール[] receivedMails;

		/// <summary>
		/// <see cref="Landero.Network.Mail.受信トレイ"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="receiver">メールを受信した受信サーバの値</param>
		/// <param name="maildata">受信したメールの生データの配列</param>
		internal 受信トレイ(POP3サーバ receiver, IMailData[] maildata) {
			this.receiver = receiver;
			this.maildata = maildata;
			receivedMails = new 受信メール[maildata.Length];
		}


		#region プロパティ

		/// <summary>
		/// トレイ内の受信メールの配列を取得します。
		/// </summary>
		public 受信メール[] 一覧 {
			get {
				// True when the server was not connected on entry; a connection is then opened at
				// the first uncached mail only and closed after the loop.
				bool connected = !receiver.接続中;
				for(int i = 0; i < maildata.Length; i++) {
					if(receivedMails[i] == null) {
						if(connected && !receiver.接続中) {
							receiver.接続();
						}
						受信メール m = new 受信メール(maildata[i]);
						receivedMails[i] = m;
					}
				}
				if(connected) {
					receiver.切断();
				}
				return receivedMails;
			}
		}

		/// <summary>
		/// トレイの中にある受信メールの数を取得します。
		/// </summary>
		public override int 件数 {
			get {
				return maildata.Length;
			}
		}
		#endregion

		#region インデクサ

		/// <summary>
		/// トレイの指定した位置にある受信メールへの参照を取得します。
		/// </summary>
		/// <param name="ordinal">メールの位置</param>
		/// <returns>指定した位置にあるメールへの参照</returns>
		public 受信メール this[番目 ordinal] {
			get {
				// The ordinal counts from 1, so ordinal 1 reads index 0; anything outside 1 to 件数
				// gives null.
				int index = ordinal.Index - 1;
				if(index < 0 || index >= maildata.Length) {
					return null;
				}
				if(receivedMails[index] == null) {
					bool connected = !receiver.接続中;
					if(connected) {
						receiver.接続();
					}
					receivedMails[index] = new 受信メール(maildata[index]);
					if(connected) {
						receiver.切断();
					}
				}
				return receivedMails[index];
			}
		}
		#endregion
	}
}
