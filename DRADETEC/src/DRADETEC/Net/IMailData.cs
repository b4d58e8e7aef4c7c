using System.IO;

namespace DRADETEC.Net
{
	/// <summary>
	/// サーバー上の1通のメールを表すインターフェイスです。
	/// </summary>
	public interface IMailData
	{
		/// <summary>ヘッダーをサーバーから読み込みます。読み込めたら true を返します。</summary>
		bool ReadHeader();
		/// <summary>メール全体をサーバーから読み込みます。読み込めたら true を返します。</summary>
		bool ReadBody();
		/// <summary>サーバー上のメールを削除します。</summary>
		bool Delete();
		/// <summary>読み込んだメール全体のデータを取得します。</summary>
		Stream DataStream { get; }
	}
}
