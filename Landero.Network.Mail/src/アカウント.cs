/*
 * Ties one sending server to one receiving server and passes 送る and 受信 on to them. The receiving
 * server is chosen by プロトコル, whose setter replaces it with a new, unconfigured POP3サーバ or IMAPサーバ.
 * The constructor does this once for POP3, so setting the protocol after filling in the receiving
 * settings discards those settings.
 */
using System;
using DRADETEC.Smtp;
using 種類Attribute = Landero.種類Attribute;

namespace Landero.Network.Mail {
	/// <summary>
	/// <para>Landeroで扱うメールアカウントデータクラス</para>
	/// <para jp="JPN">Landeroで扱うメールアカウントデータクラスです。</para>
	/// </summary>
	[種類Attribute(DocUrl = "/network/mail/account.htm")]
	public class アカウント : ILanderoClass {
		/// <summary>メール受信用のデータ</summary>
		private 受信サーバ receiver;
		/// <summary>メール送信用のデータ</summary>
		private 送信サーバ sender;
		/// <summary>受信用のプロトコル</summary>
		private 受信サーバプロトコル type;

		/// <summary>
		/// <para>Landeroで扱うメールアカウントデータクラスの新しいインスタンスを初期化します。</para>
		/// <para jp="JPN">Landeroで扱うメールアカウントデータクラスの新しいインスタンスを初期化します。</para>
		/// </summary>
		public アカウント() {
			sender = new 送信サーバ();
			// 受信用のプロトコルはPOP3を既定とする
			プロトコル = 受信サーバプロトコル.POP3;
		}

		/// <summary>
		/// <para>メールを送信する</para>
		/// <para jp="JPN">メールを送信する</para>
		/// </summary>
		/// <param name="メール">送信メールを指定します</param>
		/// <returns>送信に成功した場合にはTrue、それ以外の場合にはFalseを返します。</returns>
		/// <exception cref="LanderoException">送信できない場合に発生する例外。サーバへの接続に失敗した時など。</exception>
		[動詞Attribute("送る", "送信")]
		[自分からAttribute]
		[要求動作Attribute(RequireActions.インターネットアクセス)]
		public bool 送る([をAttribute]送信メール メール) {
			try {
				if (sender.PopBeforeSMTP) {
					// With POP before SMTP, the receiving server is passed only if it is a
					// POP3サーバ. For IMAP the cast gives null, and the sending server then signs in
					// to POP3 on its own host with its own user name and password.
					return sender.Send(メール, receiver as POP3サーバ);
				} else {
					return sender.Send(メール);
				}
			} catch (CommandResponseException ex) {
				// Only the SMTP library's command error is rewrapped here, with its response
				// number and received text added; connection failures already arrive as
				// LanderoException.
				throw new LanderoException(ex.Message + Environment.NewLine + ex.ResponseNumber + ":" + ex.ReceiveMessage);
			}
		}

		/// <summary>
		/// <para>メールを受信する</para>
		/// <para jp="JPN">メールを受信する</para>
		/// </summary>
		/// <returns>受信したメール情報を返します。</returns>
		/// <exception cref="LanderoException">受信できない場合に発生する例外。サーバへの接続に失敗した時など。</exception>
		[動詞Attribute("受信", "受け取る")]
		[自分からAttribute]
		public 受信メールボックス型 受信() {
			return receiver.受信();
		}

		/// <summary>
		/// <para>受信用のサーバの情報を取得したり設定したりします</para>
		/// <para jp="JPN">受信用のサーバの情報を取得したり設定したりします。</para>
		/// </summary>
		public 受信サーバ 受信サーバ {
			get { return receiver; }
			set { receiver = value; }
		}

		/// <summary>
		/// <para>送信用のサーバの情報を取得したり設定したりします</para>
		/// <para jp="JPN">送信用のサーバの情報を取得したり設定したりします。</para>
		/// </summary>
		public 送信サーバ 送信サーバ {
			get { return sender; }
			set { sender = value; }
		}

		/// <summary>
		/// <para>プロトコルを取得したり設定したりします</para>
		/// <para jp="JPN">プロトコルを取得したり設定したりします。</para>
		/// </summary>
		/// <value>デフォルトはPOP3です</value>
		public 受信サーバプロトコル プロトコル {
			get { return type; }
			set {
				type = value;
				// Every set replaces the receiving server, even a set to the current value. A
				// value that matches neither case stores the protocol but keeps the old server.
				switch (type) {
					case 受信サーバプロトコル.POP3:
						receiver = new POP3サーバ();
						break;
					case 受信サーバプロトコル.IMAP:
						receiver = new IMAPサーバ();
						break;
				}
			}
		}
	}
}
