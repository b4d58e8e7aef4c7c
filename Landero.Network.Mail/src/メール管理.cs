/*
 * Builds received mails from eml data that is not on a server, either from a file path or from
 * text in memory. The results carry no server data, so their 削除 returns false.
 */
using System.Text;
using 種類Attribute = Landero.種類Attribute;

namespace Landero.Network.Mail {
	/// <summary>
	/// Mail関連を扱うクラスのインスタンスを生成する
	/// </summary>
	[種類Attribute(DocUrl = "/network/mail/mailmanager.htm")]
	public class メール管理 : ILanderoStaticClass, ILanderoClass {
		/// <summary>
		/// メール情報ファイル(eml)を開いて受信メール情報を生成します。
		/// </summary>
		/// <param name="ファイル名">メール情報ファイルへのパスを文字列で指定してください。</param>
		/// <returns>成功した場合には、受信したメール情報を返します。失敗した場合にはnullを返します。</returns>
		[自分Attribute("で")]
		public 受信メール 読み込む([からAttribute]string ファイル名) {
			return new 受信メール(ファイル名);
		}

		/// <summary>
		/// メール情報ファイル(eml)を文字列から解析して受信メール情報を生成します。
		/// </summary>
		/// <param name="生データ">解析するメール情報ファイル(eml)のデータを文字列で指定します。</param>
		/// <returns>成功した場合には、受信したメール情報を返します。失敗した場合にはnullを返します。</returns>
		[自分Attribute("で")]
		public 受信メール 解析([をAttribute]string 生データ) {
			// The text becomes bytes in Encoding.Default. 受信メール rewinds this stream to keep the
			// raw bytes, so the stream must be seekable, as a MemoryStream is.
			System.IO.MemoryStream stream = new System.IO.MemoryStream(System.Text.Encoding.Default.GetBytes(生データ));
			受信メール mail = new 受信メール(stream);
			stream.Close();
			return mail;
		}
	}
}
