using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DRADETEC.Reader;
using DRADETEC.Reader.Header;
using 種類Attribute = Landero.種類Attribute;

namespace Landero.Network.Mail {
	/// <summary>
	/// 受信メール情報
	/// </summary>
	[種類Attribute(DocUrl = "/network/mail/receivemail.htm")]
	public class 受信メール : メール {
		/// <summary>受信メールデータ</summary>
		private DRADETEC.Net.IMailData mailData;
		/// <summary>添付ファイル情報</summary>
		private FileCollection attachments;
		/// <summary>ヘッダー情報</summary>
		private HeaderCollection header;
		/// <summary>メールパーサ</summary>
		private DRADETEC.Reader.MailReader mailReader;
		/// <summary>バイトデータ</summary>
		private byte[] dataByte;

		/// <summary>
		/// メールアドレス(配列)
		/// </summary>
		private string[] toAddress;
		/// <summary>
		/// CCメールアドレス(配列)
		/// </summary>
		private string[] toAddressCC;
		/// <summary>
		/// BCCメールアドレス(配列)
		/// </summary>
		private string[] toAddressBCC;
		/// <summary>送信日</summary>
		private System.DateTime dateTime;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="mailData">メールデータ</param>
		internal 受信メール(DRADETEC.Net.IMailData mailData) {
			this.mailData = mailData;
			// Header and body must both be fetched while connected; failure throws, with no
			// partial mail.
			if (!mailData.ReadHeader()) { throw new LanderoException("メールのヘッダ情報を取得できません。サーバへ接続されていない可能性があります。"); }
			if (!mailData.ReadBody()) { throw new LanderoException("メール本文を取得できません。サーバへ接続されていない可能性があります。"); }
			// The parser shares DataStream with the byte copy below, which reads it after parsing.
			mailReader = new MailReader(mailData.DataStream, false);
			SetHeader();
			attachments = mailReader.FileCollection;
			// Disposing the BinaryReader also closes DataStream.
			using (BinaryReader br = new BinaryReader(mailData.DataStream)) {
				// The cast to int limits the copy to under 2 GB.
				dataByte = br.ReadBytes((int)mailData.DataStream.Length);
			}
		}

		/// <summary>
		/// 指定したパスのファイルから受信メールを構築します
		/// </summary>
		/// <param name="filename"></param>
		public 受信メール(string filename) {
			this.mailData = null;
			mailReader = new MailReader(filename, false);
			SetHeader();
			attachments = mailReader.FileCollection;

			FileStream fileStream = System.IO.File.OpenRead(filename);
			using (BinaryReader br = new BinaryReader(fileStream)) {
				dataByte = br.ReadBytes((int)fileStream.Length);
			}
		}

		/// <summary>
		/// 指定したストリームから受信メールを構築します。
		/// </summary>
		/// <param name="stream"></param>
		public 受信メール(Stream stream) {
			this.mailData = null;
			mailReader = new MailReader(stream, false);
			SetHeader();
			attachments = mailReader.FileCollection;

			// The parser has read the stream to its end; the bytes are read again from the start.
			stream.Position = 0;
			using (BinaryReader br = new BinaryReader(stream)) {
				dataByte = br.ReadBytes((int)stream.Length);
			}
		}

		/// <summary>
		/// ヘッダを登録
		/// </summary>
		private void SetHeader()
		{
			header = mailReader.HeaderCollection;

			// The send date comes from the parsed Date header.
			dateTime = new DRADETEC.Reader.Header.DateTime(mailReader).Value;

			if (header["To"] != null) {
				toAddress = SplitAddresses(header["To"]);
			}
			if (header["Cc"] != null) {
				toAddressCC = SplitAddresses(header["Cc"]);
			}
			if (header["Bcc"] != null) {
				toAddressBCC = SplitAddresses(header["Bcc"]);
			}
		}

		/// <summary>One address of a list: up to a ',' (or a ';', which older mails of this library used) outside quotes and angle brackets.</summary>
		private static readonly Regex addressItem = new Regex(@"(?:""(?:\\.|[^""\\])*""|<[^>]*>|[^,;])+");

		/// <summary>
		/// アドレス一覧を一件ずつに分ける
		/// </summary>
		internal static string[] SplitAddresses(string list) {
			return addressItem.Matches(list).Cast<Match>().Select(address => address.Value.Trim()).ToArray();
		}

		/// <summary>
		/// メールを削除する
		/// </summary>
		/// <returns></returns>
		[自分Attribute("を")]
		public bool 削除() {
			// Mail read from a file or stream has no server copy, so deletion reports false.
			if (mailData == null) { return false; }
			return mailData.Delete();
		}

		/// <summary>
		/// 受信したメールを保存します。
		/// </summary>
		/// <param name="ファイル名">保存ファイル名</param>
		[自分Attribute("を")]
		public void 保存([へAttribute]string ファイル名, IreHost host) {
			// The host's security service must allow writing the target before the file is
			// created.
			host.GetSerivce<IPSecurityService>().Demand(ファイル名, System.IO.FileAccess.Write);

			// FileMode.Create overwrites an existing file.
			FileStream fs = new FileStream(ファイル名, FileMode.Create);
			fs.Write(dataByte, 0, dataByte.Length);
			fs.Close();
		}

		/// <summary>
		/// 受信したメールのヘッダ情報を取得します
		/// </summary>
		/// <param name="ヘッダ名">ヘッダ名、"Content-Type"や"From"のような文字列</param>
		/// <returns>ヘッダ名に対応する文字列</returns>
		[自分からAttribute]
		[補語Attribute("ヘッダ情報を")]
		[動詞Attribute("取得")]
		public string ヘッダ情報を取得([というAttribute]string ヘッダ名) {
			return header[ヘッダ名];
		}

		/// <summary>
		/// 件名を取得したり設定したりします。
		/// </summary>
		public override string 件名 {
			get { return header["Subject"]; }
			set { throw new LanderoException("設定できません。"); }
		}

		/// <summary>
		/// 本文を取得したり、設定したりします。
		/// </summary>
		public override string 本文 {
			get { return mailReader.MainText; }
			set { throw new LanderoException("設定できません。"); }
		}

		/// <summary>
		/// メールのタイプを取得したり、設定したりします。
		/// </summary>
		public override string ContentType {
			get { return mailReader.HeaderCollection["Content-Type"]; }
			set { throw new LanderoException("設定できません。"); }
		}

		/// <summary>
		/// 差出人のメールアドレスを取得したり、設定したりします。
		/// </summary>
		public override string 差出人 {
			get { return header["From"]; }
			set { throw new LanderoException("設定できません。"); }
		}

		/// <summary>
		/// 宛先のメールアドレス一覧を取得したり、設定したりします。
		/// </summary>
		public override string[] 宛先 {
			get { return toAddress; }
			set { throw new LanderoException("設定できません。"); }
		}

		/// <summary>
		/// CC宛先のメールアドレス一覧を取得したり、設定したりします。
		/// </summary>
		public override string[] CC宛先 {
			get { return toAddressCC; }
			set { throw new LanderoException("設定できません。"); }
		}

		/// <summary>
		/// BCC宛先のメールアドレス一覧を取得したり、設定したりします。
		/// </summary>
		public override string[] BCC宛先 {
			get { return toAddressBCC; }
			set { throw new LanderoException("設定できません。"); }
		}

		/// <summary>
		/// 送信日を取得したり、設定したりします。
		/// </summary>
		public override System.DateTime 送信日 {
			get { return dateTime; }
			set { throw new LanderoException("設定できません。"); }
		}

		/// <summary>
		/// メールに添付されているファイル情報の一覧を取得します。
		/// </summary>
		/// <value>添付ファイルがなかった場合には、要素0個のリストを返します。</value>
		public 添付ファイル[] 添付ファイル一覧 {
			get {
				// The value documentation promises an empty list, but a null collection gives
				// null.
				if (attachments == null) { return null; }
				添付ファイル[] rfs = new 添付ファイル[attachments.Count];
				for (int i = 0; i < attachments.Count; ++i) {
					rfs[i] = new 添付ファイル(attachments[i]);
				}
				return rfs;
			}
		}
	}
}
