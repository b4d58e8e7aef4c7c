/*
 * Compresses and decompresses gzip data, either file to file or byte array to byte array, copying
 * through a 1024-byte buffer until Read returns 0. Each GZipStream owns the stream it wraps, so
 * closing it also closes that stream. The gzip trailer is only written when the compressing stream
 * is closed.
 */
using System;
using System.IO.Compression;
using Landero;

namespace プロデル.ファイル操作機能
{
	[種類(DocUrl="/file/gzip.htm")]
	public class GZIP圧縮方式 : ILanderoStaticClass, ILanderoClass
	{
		[自分("で")]
		public static void 圧縮([を]String 圧縮するファイル, [へ]String 作成先)
		{
			// When 作成先 is an existing folder, the output goes inside it, named after the source
			// file plus a pooled suffix. For example, data.txt into C:\out becomes C:\out\data.txt
			// followed by that suffix, which デフレート圧縮方式 also uses.
			if (System.IO.Directory.Exists(作成先))
				作成先 = System.IO.Path.Combine(作成先, System.IO.Path.GetFileName(圧縮するファイル)+Resources.StringPool.GetString3());

			// The file to compress is opened first: a missing one leaves the destination as it was.
			System.IO.FileStream sourceStream = new System.IO.FileStream(圧縮するファイル, System.IO.FileMode.Open,
			                                                             System.IO.FileAccess.Read);
			
			GZipStream compStream = new GZipStream(new System.IO.FileStream(作成先, System.IO.FileMode.Create),
			                                       CompressionMode.Compress);
			
			byte[] buffer = new byte[1024];
			
			while (true)
			{
				int bytesRead = sourceStream.Read(buffer, 0,buffer.Length);
				if (bytesRead == 0)
				{
					break;
				}
				compStream.Write(buffer, 0, bytesRead);
			}
			
			sourceStream.Close();
			compStream.Close();
		}
		
		[自分("で")]
		public static byte[] 圧縮([を]byte[] バイナリ列)
		{
			System.IO.MemoryStream outputStream = new System.IO.MemoryStream();
			GZipStream compStream = new GZipStream(outputStream, CompressionMode.Compress);
			System.IO.MemoryStream sourceStream = new System.IO.MemoryStream(バイナリ列);
			
			byte[] buffer = new byte[1024];
			
			while (true)
			{
				int bytesRead = sourceStream.Read(buffer, 0,buffer.Length);
				if (bytesRead == 0)
				{
					break;
				}
				compStream.Write(buffer, 0, bytesRead);
			}
			
			sourceStream.Close();
			// compStream is closed before ToArray so that the buffered data and trailer are in
			// outputStream. ToArray still works after that close has also closed outputStream.
			compStream.Close();
			
			byte[] result = outputStream.ToArray();
			
			return result;
		}
		
		[自分("で")]
		public static void 解凍([を]String 書庫ファイル, [へ]String 展開先)
		{
			// For an existing folder, the output is named after the archive with its last
			// extension removed; for example, C:\in\data.txt.gz into C:\out gives C:\out\data.txt.
			if (System.IO.Directory.Exists(展開先))
				展開先 = System.IO.Path.Combine(展開先, System.IO.Path.GetFileNameWithoutExtension(書庫ファイル));

			// The archive is opened before the output is created, so a missing archive throws
			// without touching 展開先.
			GZipStream decompStream = new GZipStream(new System.IO.FileStream(書庫ファイル, System.IO.FileMode.Open,
			                                       System.IO.FileAccess.Read),
			                                       CompressionMode.Decompress);
			
			System.IO.FileStream outputStream = new System.IO.FileStream(展開先, System.IO.FileMode.Create,
			                                                             System.IO.FileAccess.Write);
			
			byte[] buffer = new byte[1024];
			
			while (true)
			{
				int bytesRead = decompStream.Read(buffer, 0,buffer.Length);
				if (bytesRead == 0)
				{
					break;
				}
				outputStream.Write(buffer, 0, bytesRead);
			}
			
			outputStream.Close();
			decompStream.Close();
		}
		
		[自分("で")]
		public static byte[] 解凍([を]byte[] 圧縮バイナリ列)
		{
			GZipStream decompStream = new GZipStream(new System.IO.MemoryStream(圧縮バイナリ列),
			                                       CompressionMode.Decompress);
			System.IO.MemoryStream outputStream = new System.IO.MemoryStream();
			
			byte[] buffer = new byte[1024];
	
			while (true)
			{
				int bytesRead = decompStream.Read(buffer, 0,buffer.Length);
				if (bytesRead == 0)
				{
					break;
				}
				outputStream.Write(buffer, 0, bytesRead);
			}
			
			// All data has been written once Read returns 0, so ToArray may come before the
			// streams are closed.
			byte[] result = outputStream.ToArray();
			
			outputStream.Close();
			decompStream.Close();
			
			return result;
		}
	}
}
