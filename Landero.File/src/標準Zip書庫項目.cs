/*
 * Presents one ZipArchiveEntry as a 書庫項目型. It keeps the archive path so that the entry can later
 * be deleted from that archive.
 */
using System;
using Landero;

namespace プロデル.ファイル操作機能
{
	public class 標準Zip書庫項目 : 書庫項目型, ILanderoClass
	{
		private System.IO.Compression.ZipArchiveEntry _entry;
		private String _archivePath;
		
		public 標準Zip書庫項目(System.IO.Compression.ZipArchiveEntry entry, String archivePath)
		{
			_entry = entry;
			_archivePath = archivePath;
		}
		
		public String 名前 {
			get { return _entry.Name; }
		}
		
		public String ファイル名 {
			get { return _entry.FullName; }
		}

		public String CRC値 {
			get { return null; }
		}
		
		public long 元ファイルサイズ {
			get { return _entry.Length; }
		}

		public long 圧縮後ファイルサイズ {
			get { return _entry.CompressedLength; }
		}

		public short 圧縮率 {
			get {
				// Compressed size as a percentage of the original size, truncated: 300 of 1000
				// bytes gives 30, and an entry that grew, 1100 of 1000, gives 110. An empty entry
				// yields 0 instead of dividing by zero.
				if (_entry.Length == 0) return 0;
				return (short)(((float)_entry.CompressedLength / (float)_entry.Length) * 100);
			}
		}

		public DateTime 作成日 {
			get { return _entry.LastWriteTime.LocalDateTime; }
		}

		public String 属性 {
			get { return _entry.ExternalAttributes.ToString(); }
		}

		public String 格納モード {
			get { return null; }
		}
		
		
		[自分をAttribute]
		public void 削除()
		{
			// The entry was listed from an archive opened for reading and closed since, so the archive is opened again to delete it.
			using (var za = System.IO.Compression.ZipFile.Open(_archivePath, System.IO.Compression.ZipArchiveMode.Update)) {
				// An entry that is no longer present under that full name is skipped.
				za.GetEntry(_entry.FullName)?.Delete();
			}
		}
		
	}
}
