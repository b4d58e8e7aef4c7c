/*
 * Reads a whole file into memory and returns its bytes as a Base64 string when the target format
 * is "BASE64". Any other format name gives an empty string.
 */
using System;
using System.IO;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 指定されたファイルを指定された方法でエンコードする命令。
	/// </summary>
	[種類]
	public class エンコード : ILanderoStaticClass
	{

		[自分("で")]
		[手順("変換")]
		public string 変換([を]string value,[へ] string totype)
		{
			switch (totype)
			{
				case "BASE64":
					return EncodeFileToBase64(value);
			}
			return "";
		}

		private string EncodeFileToBase64(String filename)
		{
			FileStream bfs = new FileStream(filename,FileMode.Open,FileAccess.Read);
			byte[] cbfile = new byte[bfs.Length];
			bfs.Read(cbfile, 0, (int)bfs.Length);
			bfs.Close();
			return Convert.ToBase64String(cbfile);
		}
	}
}
