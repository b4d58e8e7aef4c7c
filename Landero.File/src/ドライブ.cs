/*
 * Reports which logical drives exist and returns details for one drive. ドライブ offers static helpers
 * that list drives and test readiness. ドライブ情報 wraps a System.IO.DriveInfo for one drive name. Most
 * of its properties query the drive again on each read. The serial number comes from the Win32
 * GetVolumeInformation call, and the size strings come from StrFormatByteSize in shlwapi.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Landero;
using Resources;

namespace プロデル.ファイル操作機能 {
	/// <summary>
	/// ドライブ名を取得するための種類です。
	/// </summary>
	[種類(DocUrl="/file/drive.htm")]
	[説明("ドライブ名を取得するための種類です。")]
	public class ドライブ : ILanderoStaticClass {
		// プロパティ
		
		/// <summary>
		/// パソコンに接続されたドライブの一覧を表します
		/// </summary>
		[説明("パソコンに接続されたドライブの一覧を表します"), 設定項目("一覧"), 要求動作(Landero.RequireActions.Get)]
		public static string[] 一覧 {
			// Queried again on each read, so drives added or removed since the last read are
			// reflected.
			get { return Directory.GetLogicalDrives(); }
		}

		// 手順
			
		/// <summary>
		/// 指定されたドライブが利用できるか調べます。
		/// </summary>
		/// <param name="ドライブ名">ドライブ文字列。</param>
		/// <returns>利用ができる場合は真、できない場合は偽。</returns>
		[自分が, 手順("利用できる", 固定 = true)]
		public static bool ドライブが利用できる([というAttribute] string ドライブ名) {
			// IsReady is false for a drive that exists but has no usable media, instead of
			// throwing.
			DriveInfo info = new DriveInfo(ドライブ名);
			return info.IsReady;
		}

		/// <summary>
		/// 指定されたドライブに関する情報を入手します。
		/// </summary>
		/// <param name="ドライブ名">ドライブ文字列。</param>
		/// <returns>取得したドライブ情報を「ドライブ情報型」として返します。</returns>
		[自分を, 動詞("取得")]
		public static ドライブ情報 取得([というAttribute] string ドライブ名) {
			// Readiness is not checked here; size and format properties of a drive that is not
			// ready throw when read.
			return new ドライブ情報(ドライブ名);
		}
	}

	/// <summary>
	/// ドライブの情報を取得するための種類です。
	/// </summary>
	[種類(DocUrl="/file/driveinfo.htm")]
	[説明("ドライブの情報を取得するための種類です。")]
	public class ドライブ情報 : ILanderoClass {
		/// <summary>
		/// All live properties read through this one DriveInfo, built once from the given name.
		/// </summary>
		private System.IO.DriveInfo driveinfo;
		string volumeName;
		uint volumeSerial = 0;

		[DllImport("kernel32.dll")]
		private static extern long GetVolumeInformation(string p0, StringBuilder p1, uint p2, ref uint p3, ref uint p4, ref uint p5, StringBuilder p6, uint p7);
		[DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
		private static extern long StrFormatByteSize(long p0, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder p1, int p2);
		[DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
		private static extern long StrFormatByteSizeW(long p0, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder p1, int p2);

		/// <summary>
		/// ドライブの初期化を行います。
		/// </summary>
		/// <param name="ドライブ名">ドライブ文字列。</param>
		public ドライブ情報(string ドライブ名) {
			driveinfo = new DriveInfo(ドライブ名);
		}

		// properties

		/// <summary>
		/// ユーザーの利用可能な空き領域のバイト数を表します。 
		/// </summary>
		public long 利用可能空き容量 {
			get { return driveinfo.AvailableFreeSpace; }
		}
		/// <summary>
		/// ドライブ上で利用可能な空き領域の合計数を、バイト単位で表します。 
		/// </summary>
		public long 空き容量 {
			get { return driveinfo.TotalFreeSpace; }
		}
		/// <summary>
		/// ドライブの全体のサイズを、バイト単位で表します。 
		/// </summary>
		public long 容量 {
			get { return driveinfo.TotalSize; }
		}
		/// <summary>
		/// ユーザーの利用可能な空き領域のバイト数の文字列表現を表します。
		/// </summary>
		public string 利用可能空き容量表記 {
			get { return ドライブ情報.数値をファイルサイズ文字列に変換(driveinfo.AvailableFreeSpace); }
		}
		/// <summary>
		/// ドライブ上で利用可能な空き領域の合計数の文字列表現を表します。
		/// </summary>
		public string 空き容量表記 {
			get { return ドライブ情報.数値をファイルサイズ文字列に変換(driveinfo.TotalFreeSpace); }
		}
		/// <summary>
		/// ドライブの全体のサイズのテキスト表記（K,G,MB)を表します。
		/// </summary>
		public string 容量表記 {
			get { return ドライブ情報.数値をファイルサイズ文字列に変換(driveinfo.TotalSize); }
		}
		/// <summary>
		/// ボリューム名を表します。 
		/// </summary>
		public string ボリューム名 {
			get { return driveinfo.VolumeLabel; }
			// Setting the label renames the volume on the drive itself.
			set { driveinfo.VolumeLabel = value; }
		}
		/// <summary>
		/// ドライブ名を表します。 
		/// </summary>
		public string 名前 {
			get { return driveinfo.Name; }
		}
		/// <summary>
		/// ドライブのシリアル番号を表します。
		/// </summary>
		public string シリアル番号 {
			get {
				// The serial is fetched afresh on every read, not cached from construction.
				this.ボリューム情報を更新();
				return volumeSerial.ToString(StringPool.GetString0());
			}
		}
		/// <summary>
		/// ドライブのフォーマット種類を表します。 
		/// </summary>
		public string フォーマット {
			get { return driveinfo.DriveFormat; }
		}
		/// <summary>
		/// ドライブの種類を表す、「ドライブ種類」型の値を表します。
		/// </summary>
		public DriveType 種類 {
			get { return driveinfo.DriveType; }
		}
		/// <summary>
		/// ドライブが使用可能かを表します。
		/// </summary>
		public bool 利用可能 {
			get { return driveinfo.IsReady; }
		}

		// methods 

		//ボリューム情報を更新する
		private void ボリューム情報を更新() {
			string root = this.driveinfo.Name;
			// Reset before the call so that a value from an earlier read is not reused.
			volumeSerial = 0;
			uint volumeMaxCLength = 0;
			StringBuilder volume = new StringBuilder(256);
			uint dummy = 0;
			StringBuilder fileSystem = new StringBuilder(256);
			// The buffer capacities tell the native call how many characters it may write into
			// each StringBuilder.
			long ret = GetVolumeInformation(root, volume, (uint)volume.Capacity, ref volumeSerial, ref volumeMaxCLength, ref dummy, fileSystem, (uint)fileSystem.Capacity);
			if (ret != 0) volumeName = volume.ToString();
		}

		[除外]
		private static string 数値をファイルサイズ文字列に変換(long size) {
			StringBuilder sb = new StringBuilder(32);
			// Sizes at or above 0x2540BE400 (10,000,000,000 bytes) go through StrFormatByteSizeW,
			// and smaller ones through StrFormatByteSize; both fill a 32-character buffer.
			if (size >= 0x2540be400L) {
				ドライブ情報.StrFormatByteSizeW(size, sb, sb.Capacity);
			} else {
				ドライブ情報.StrFormatByteSize(size, sb, sb.Capacity);
			}
			return (sb.ToString());
		}
	}
}
