using System;

namespace Landero.Network.Mail {
	using 種類Attribute = Landero.種類Attribute;

	/// <summary>
	/// メール情報抽象クラス
	/// </summary>
	[種類Attribute(DocUrl = "/network/mail/mail.htm")]
	public abstract class メール : ILanderoClass {
		/// <summary>件名を取得したり設定したりします。</summary>
		public abstract string 件名 { get; set; }
		/// <summary>本文を取得したり、設定したりします。</summary>
		public abstract string 本文 { get; set; }
		/// <summary>メールのタイプを取得したり、設定したりします。</summary>
		public abstract string ContentType { get; set; }
		/// <summary>差出人のメールアドレスを取得したり、設定したりします。</summary>
		public abstract string 差出人 { get; set; }
		/// <summary>宛先のメールアドレス一覧を取得したり、設定したりします。</summary>
		public abstract string[] 宛先 { get; set; }
		/// <summary>CC宛先のメールアドレス一覧を取得したり、設定したりします。</summary>
		public abstract string[] CC宛先 { get; set; }
		/// <summary>BCC宛先のメールアドレス一覧を取得したり、設定したりします。</summary>
		public abstract string[] BCC宛先 { get; set; }
		/// <summary>送信日を取得したり、設定したりします。</summary>
		public abstract DateTime 送信日 { get; set; }
	}
}
