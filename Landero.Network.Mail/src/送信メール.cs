/*
 * Holds the parts of a mail to send. 送信サーバ.Send reads its properties and also reads the internal
 * header and attachments fields directly. Most properties are plain storage: only the attachment
 * list checks its value, 送信日 starts at the time of construction, and custom headers only
 * accumulate.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using 種類Attribute = Landero.種類Attribute;

namespace Landero.Network.Mail {
	/// <summary>
	/// 送信メール情報クラス
	/// </summary>
	[種類Attribute(DocUrl = "/network/mail/sendmail.htm")]
	public class 送信メール : メール {
		/// <summary>メール送信者名</summary>
		private string fromAddress;
		/// <summary>追加ヘッダ情報</summary>
		internal NameValueCollection header = new NameValueCollection();
		/// <summary>宛先情報</summary>
		private string[] toAddress;
		/// <summary>CC宛先情報</summary>
		private string[] toAddressCC;
		/// <summary>BCC宛先情報</summary>
		private string[] toAddressBCC;
		/// <summary>件名</summary>
		private string subject;
		/// <summary>本文</summary>
		private string body;
		/// <summary>HTML本文</summary>
		private string htmlBody;
		/// <summary>メールMIMEタイプ</summary>
		private string contentType;
		/// <summary>送信日時</summary>
		private System.DateTime dateTime;

		/// <summary>添付ファイル情報</summary>
		internal string[] attachments;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public 送信メール() {
			// This is local time at construction. Send writes it with the machine's local offset,
			// so a mail built long before sending carries its build time unless 送信日 is set.
			this.dateTime = DateTime.Now;
		}

		/// <summary>
		/// 独自のヘッダ情報を追加
		/// </summary>
		/// <param name="ヘッダ名"></param>
		/// <param name="内容"></param>
		[自分Attribute("で")]
		[補語Attribute("ヘッダ情報へ")]
		[動詞Attribute("設定")]
		public void ヘッダ情報へ設定([というAttribute]string ヘッダ名, [をAttribute]string 内容) {
			// NameValueCollection.Add appends rather than replaces. Adding the same name twice,
			// compared without regard to case, leaves one key, and Send reads its value as both
			// values joined by a comma.
			header.Add(ヘッダ名, 内容);
		}

		/// <summary>
		/// メールの件名を取得したり設定したりします。
		/// </summary>
		public override string 件名 {
			get { return subject; }
			set { subject = value; }
		}

		/// <summary>
		/// メールの本文を取得したり、設定したりします。
		/// </summary>
		public override string 本文 {
			get { return body; }
			set { body = value; }
		}

		/// <summary>
		/// メールのHTML本文を取得したり、設定したりします。
		/// </summary>
		public string HTML本文 {
			// Setting both this and 本文 gives Send two text parts, so the mail goes out as a
			// multipart. This part's Content-Type is fixed by Send, not taken from ContentType.
			get { return htmlBody; }
			set { htmlBody = value; }
		}

		/// <summary>
		/// メールのタイプを取得したり、設定したりします。
		/// </summary>
		public override string ContentType {
			get { return contentType; }
			set { contentType = value; }
		}

		/// <summary>
		/// 差出人のメールアドレスを取得したり、設定したりします。
		/// </summary>
		public override string 差出人 {
			get { return fromAddress; }
			set { fromAddress = value; }
		}

		/// <summary>
		/// 宛先のメールアドレス一覧を取得したり、設定したりします。
		/// </summary>
		public override string[] 宛先 {
			get { return toAddress; }
			set { toAddress = value; }
		}

		/// <summary>
		/// CC宛先のメールアドレス一覧を取得したり、設定したりします。
		/// </summary>
		public override string[] CC宛先 {
			get { return toAddressCC; }
			set { toAddressCC = value; }
		}

		/// <summary>
		/// BCC宛先のメールアドレス一覧を取得したり、設定したりします。
		/// </summary>
		public override string[] BCC宛先 {
			get { return toAddressBCC; }
			set { toAddressBCC = value; }
		}

		/// <summary>
		/// 送信日を取得したり、設定したりします。
		/// </summary>
		/// <value>初期値は生成時の日時です</value>
		public override DateTime 送信日 {
			get { return dateTime; }
			set { dateTime = value; }
		}

		/// <summary>
		/// 添付ファイルの一覧を取得したり、設定したりします。
		/// </summary>
		public string[] 添付ファイル一覧 {
			get { return attachments; }
			set {
				// Every path must exist at the time of the set; the first missing one throws and
				// leaves the earlier list in place. An empty array is accepted.
				foreach (string filepath in value) {
					if (!File.Exists(filepath)) { throw new LanderoException("ファイルが見つかりません。\n" + filepath); }
				}
				attachments = value;
			}
		}
	}
}
