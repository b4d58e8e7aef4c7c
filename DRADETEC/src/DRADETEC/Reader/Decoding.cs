using System;
using System.IO;

namespace DRADETEC.Reader
{
	internal class ReaderStub
	{
		/// <summary>
		/// Decodes body text with its charset; a missing or unknown charset falls back to
		/// iso-2022-jp, the default of Japanese mail.
		/// </summary>
		internal static string DecodeText(string charset, byte[] data)
		{
			System.Text.Encoding encoding;
			try
			{
				encoding = string.IsNullOrEmpty(charset) ? MimeConstants.DefaultEncoding : System.Text.Encoding.GetEncoding(charset);
			}
			catch (ArgumentException)
			{
				encoding = MimeConstants.DefaultEncoding;
			}
			return encoding.GetString(data);
		}
	}
	/// <summary>
	/// 受信したメッセージに含まれてるファイルの情報を格納したクラス
	/// </summary>
	public class File
	{
		private MemoryStream decodedStream;
		private Transfer.ITransferEncoding encoding;
		private byte[] rawData;
		private string fileName;

		// コンストラクタ
		internal File(Stream Stream, Header.ContentType Data)
		{
			fileName = Data.FileName;

			// エンコード方式の取得
			switch (Data.Encoding.ToLower())
			{
				// 【base64】の場合は
				case "base64":
					// Base64クラスのインスタンスを代入
					encoding = new DRADETEC.Transfer.Base64Encoding();
					break;

				// 【quoted-printable】の場合は
				case "quoted-printable":
					// QPクラスのインスタンスを代入
					encoding = new DRADETEC.Transfer.QuotedPrintableEncoding();
					break;

				// Any other transfer encoding, including 7bit and 8bit, is kept as-is by
				// NullEncoding rather than rejected.
				default:
					encoding = new DRADETEC.Transfer.NullEncoding();
					break;
			}

			// ストリーム→バイナリ
			BinaryReader bin = new BinaryReader(Stream);
			// Reads the whole stream from its current position; Length above 2 GB would overflow
			// the int cast, and a stream whose Length is unsupported throws here.
			rawData = bin.ReadBytes((int)(Stream.Length));
		}

		/// <summary>
		/// ファイルに格納された最後に付けられたファイル名を返す
		/// </summary>
		public string FileName
		{
			get
			{
				return this.fileName;
			}
		}

		/// <summary>
		/// 受信したメールに同封されていたファイルが何byteなのかを取得する
		/// </summary>
		/// <remarks>
		/// このメソッドが呼び出されるまでデコード処理は遅延される
		/// </remarks>
		public int FileSize
		{
			get
			{
				EnsureDecoded();
				return (int)(this.decodedStream.Length);
			}
		}
		/// <summary>
		/// 受信したメールに同封されていたファイルの指定部分を取得する
		/// </summary>
		/// <param name="Start">取得を開始するbyte位置</param>
		/// <param name="Length">取得するbyte数</param>
		/// <returns>取得したbyteデータ</returns>
		/// <remarks>
		/// このメソッドが呼び出されるまでデコード処理は遅延される
		/// </remarks>
		public byte[] GetData(int Start, int Length)
		{
			EnsureDecoded();
			// byte配列に変換するクラス
			BinaryReader reader = new BinaryReader(this.decodedStream);
			// 読み込み始め先
			reader.BaseStream.Position = Start;
			// byte配列に格納して返す
			return (reader.ReadBytes(Length));
		}

		private void EnsureDecoded()
		{
			if (this.decodedStream == null)
			{
				this.decodedStream = new MemoryStream(this.encoding.Decode(rawData));
				// Raw data is dropped once decoded, so decoding happens at most once and the
				// encoded copy is not kept alongside the decoded one.
				rawData = null;
			}
		}

		/// <summary>
		/// 受信したファイルのデコード
		/// </summary>
		/// <param name="Path">保存する場所</param>
		/// <remarks>
		/// このメソッドが呼び出されるまでデコード処理は遅延される
		/// </remarks>
		public void FileSave(string Path)
		{
			// ヘッダー由来の名前からフォルダ部分を除いたファイル名のみを使う
			string name;
			try
			{
				// GetFileName keeps only the part after the last separator, so a header name with
				// folders cannot write outside Path; a null name stays null.
				name = System.IO.Path.GetFileName(this.fileName);
			}
			catch (System.ArgumentException)
			{
				// Invalid path characters in the header name surface as a generic error, like
				// other save failures.
				throw new System.Exception("ファイル展開エラー");
			}

			// 保存する
			FileSave(Path, name);
		}

		/// <summary>
		/// 受信したファイルのデコード
		/// </summary>
		/// <param name="Path">保存する場所</param>
		/// <param name="FileName">ファイル名</param>
		/// <remarks>
		/// このメソッドが呼び出されるまでデコード処理は遅延される
		/// </remarks>
		public void FileSave(string Path, string FileName)
		{
			// 保存場所が末端に「\」が無い場合は追加
			if (Path.Substring(Path.Length - 1, 1) != "\\")
			{
				Path += "\\";
			}

			FileStream fs = null;
			try
			{
				// ファイルを作成
				fs = new FileStream((Path + FileName), System.IO.FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fs);

				// デコードを遅延
				EnsureDecoded();

				// 書き込む
				bw.Write(this.decodedStream.ToArray());
			}
			// エラー処理
			catch (System.SystemException)
			{
				throw new System.Exception("ファイル展開エラー");
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}
		}
	}
}
