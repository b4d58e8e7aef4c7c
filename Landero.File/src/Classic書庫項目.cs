using System;
using System.Runtime.InteropServices;
using Landero;
using System.Runtime.InteropServices.ComTypes;

namespace プロデル.ファイル操作機能 {
	[種類(DocUrl="/file/filearchiverinfo.htm")]
	public class Classic書庫項目 : 書庫項目型 {
		private string name;
		private string fileName;
		private string attributes;
		private long originalSize;
		private long compressedSize;
		private short ratio;
		private DateTime createdDate;
		private string crc;
		private string storeMode;
		private ClassicFileArchiver archiver;
		private string archiveFileName;

		/// <summary>
		/// The DosDateTimeToFileTime function converts MS-DOS date and time values to a file time.
		/// </summary>
		/// <param name="wFATDate">A 16-bit MS-DOS date. The date is packed as shown in the following table.</param>
		/// <param name="wFATTime">A 16-bit MS-DOS time. The time is an unsigned 16-bit integer packed as shown in the following table.</param>
		/// <param name="lpFileTime">
		/// A pointer to a FILETIME structure to receive the converted MS-DOS date and time. The resulting file time is expressed as the number of 100-nanosecond ticks from January 1, 1601.
		/// </param>
		/// <returns>
		/// If the function succeeds, the return value is nonzero.
		/// If the function fails, the return value is zero. To get extended error information, call the GetLastError function.
		/// </returns>
		[DllImport("kernel32",SetLastError=true,CallingConvention=CallingConvention.StdCall)]
		private static extern int DosDateTimeToFileTime(ushort wFATDate, ushort wFATTime,out ulong lpFileTime);

		/// <summary>
		/// Every field is copied once in the constructor. The archiver is kept so that 削除 can act
		/// on the source archive later.
		/// </summary>
		internal Classic書庫項目(ClassicFileArchiver.ArchiveEntry item, string fileName, string archivefilename, ClassicFileArchiver manager) {
			this.crc = item.Crc.ToString();
			this.originalSize = item.CompressedSize;
			this.compressedSize = item.OriginalSize;
			this.ratio = (short)item.Version;
			ulong buf;
			DosDateTimeToFileTime(item.HostOs, item.Ratio, out buf);
			this.createdDate = DateTime.FromFileTime(Convert.ToInt64(buf)).AddHours(-9.0);
			this.name = item.FileName;
			this.fileName = fileName;
			this.attributes = item.FileDate;
			this.storeMode = item.FileTime;
			this.archiver = manager;
			this.archiveFileName = archivefilename;
		}

		public string 名前 {
			get {
				return this.name;
			}
		}

		public string ファイル名 {
			get {
				return this.fileName;
			}
		}

		public string CRC値 {
			get {
				return this.crc;
			}
		}

		public long 元ファイルサイズ {
			get {
				return this.originalSize;
			}
		}

		public long 圧縮後ファイルサイズ {
			get {
				return this.compressedSize;
			}
		}

		public short 圧縮率 {
			get {
				return this.ratio;
			}
		}

		public DateTime 作成日 {
			get {
				return this.createdDate;
			}
		}

		public string 属性 {
			get {
				return this.attributes;
			}
		}

		public string 格納モード {
			get {
				return this.storeMode;
			}
		}

		[自分を]
		public void 削除() {
			this.archiver.削除(this.archiveFileName, this.fileName);
		}
	}
}
