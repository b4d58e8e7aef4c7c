/*
 * Builds a Win32 resource file from an optional icon, version information and manifest. IconFile
 * parses an icon stream into its directory entries and raw image bytes, and it can rebuild a group
 * directory from them later. Win32VersionResource holds a four-part version and a fixed set of
 * string-table values, and it serializes them. Win32ResourceManager.MakeResourceFile writes the
 * icon, version and manifest resources in that order, each as a ResourceHeader followed by its
 * data. Sizes that are not known when a header is written are first written as zero and then
 * patched by seeking back, using the shared StructToBytes, PadToDword and WriteBlockLength
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Landero.Compiler
{
	/// <summary>
	/// アイコンファイル ヘッダと実際の情報を格納する
	/// </summary>
	public class IconFile
	{
		IconDirectory IconBlockHeader;
		
		/// <summary>
		/// Images and IconFileData are parallel, so index i of each describes the same image; both
		/// are only appended to, so a second Load adds its images after those of the first.
		/// </summary>
		List<IconDirectoryEntry> Images = new List<IconDirectoryEntry>();
		List<byte[]>    IconFileData = new List<byte[]>();

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public IconFile(){}

		/// <summary>
		/// イメージ数のプロパティ
		/// </summary>
		/// <value>イメージ数</value>
		public int ImageCount
		{
			// Reflects the count set during Load; before any Load the header struct is zeroed and
			// this returns 0.
			get{return IconBlockHeader.ImageCount;}
		}
		
		/// <summary>
		/// 指定イメージの配列データを返却する
		/// </summary>
		/// <param name="num">配列番号</param>
		/// <returns>指定イメージ情報とデータ</returns>
		internal byte[] GetImageData(int num)
		{
			// Throws ArgumentOutOfRangeException for an index outside 0..ImageCount-1.
			return IconFileData[num];
		}
		
		/// <summary>
		/// アイコンファイルの情報を取得する
		/// </summary>
		/// <param name="fileName">アイコンファイル名</param>
		public void Load(string fileName)
		{
			FileStream stream =null;
			
			try
			{
				stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				Load(stream);
			}
			finally
			{
				if(stream != null)
				{
					stream.Close();
				}
			}
		}
		
		/// <summary>
		/// Iconのポインタを返す
		/// </summary>
		/// <param name="icon">Icon</param>
		/// <returns>アイコンポインタ</returns>
		public IntPtr Load(System.Drawing.Icon icon)
		{
	        MemoryStream stream = new MemoryStream();
	        icon.Save(stream);
	        stream.Flush();
	        // Rewinds after Save so that parsing begins at the directory header, which must sit at
	        // position 0 because image offsets are absolute.
	        stream.Position = 0;
			
			return Load(stream);
		}
		
		/// <summary>
		/// Streamから情報を取得する
		/// </summary>
		/// <param name="stream">ストリーム</param>
		/// <returns>アイコンポインタ</returns>
		IntPtr Load(Stream stream)
		{
			BinaryReader reader =  new BinaryReader(stream);
			
			IntPtr data;
			
			byte[] buffer=null;
			
			// The directory header is read as raw bytes and marshalled through unmanaged memory
			// into IconDirectory, whose three ushort fields take 6 bytes.
			buffer=reader.ReadBytes(Marshal.SizeOf(typeof(IconDirectory)));
			
			data=Marshal.AllocHGlobal(buffer.Length);
			
			Marshal.Copy(buffer, 0, data, buffer.Length);
			
			IconBlockHeader=(IconDirectory)Marshal.PtrToStructure(data,typeof(IconDirectory));
			
			Marshal.FreeHGlobal(data);
			
			// アイコンファイルのヘッダ部分
			for(int i=0; i<IconBlockHeader.ImageCount; i++)
			{
				// Each directory entry is 16 bytes (four bytes, two ushorts, two uints) and
				// follows the header directly, one entry for each image the header counts.
				buffer=reader.ReadBytes(Marshal.SizeOf(typeof(IconDirectoryEntry)));
				
				data=Marshal.AllocHGlobal(buffer.Length);
				
				Marshal.Copy(buffer, 0, data, buffer.Length);
				
				IconDirectoryEntry img=(IconDirectoryEntry)Marshal.PtrToStructure(data,typeof(IconDirectoryEntry));
				
				Marshal.FreeHGlobal(data);
				
				Images.Add(img);
			}
			
			// ヘッダの数とアイコン配列の再構築
			IconBlockHeader.ImageCount=(ushort)Images.Count;
			
			for(int i=0; i<IconBlockHeader.ImageCount; i++)
			{
				// ImageOffset is used as an absolute stream position, so the icon must begin at
				// position 0 of the stream; both public overloads start there.
				stream.Position=Images[i].ImageOffset;
				
				int length=(int)Images[i].ImageSize;
				byte[] img_data=reader.ReadBytes(length);
				
				IconFileData.Add(img_data);
			}
			
			byte[] firstImage=IconFileData[0];
			
			if(reader != null)
			{
				reader.Close();
			}
			return data;
		}

		int GetIconDirLength()
		{
			// The group directory that BuildIconBytes emits has a 6-byte header plus 14 bytes per
			// entry; for example, 3 images give 6 + 42 = 48 bytes.
			return Marshal.SizeOf(typeof(IconDirectory))+Marshal.SizeOf(typeof(GroupIconEntry))*ImageCount;
		}
		
		/// <summary>
		/// イメージ情報のバイト列化
		/// </summary>
		/// <param name="id">リソースID</param>
		/// <returns>イメージ情報のバイト列</returns>
		internal byte[] BuildIconBytes(uint id)
		{
			IntPtr bytePtr;
			
			byte[] returnData=new byte[GetIconDirLength()];
			
			int size=Marshal.SizeOf(typeof(IconDirectory));
			
			// ブロックをByte配列化
			bytePtr=Marshal.AllocCoTaskMem(size);
			
			// The header keeps the ResourceType and the count read by Load; only the per-image
			// entries are rebuilt below.
			Marshal.StructureToPtr(IconBlockHeader,bytePtr, true);
			
			Marshal.Copy(bytePtr, returnData, 0, size);
			
			Marshal.FreeCoTaskMem(bytePtr);
			
			// アイコンイメージ配列の作成
			int header=Marshal.SizeOf(typeof(IconDirectory));
			
			for(int i=0; i<ImageCount; i++)
			{
				GroupIconEntry group = new GroupIconEntry();
				
				byte[] imgData = GetImageData(i);
				// A first byte of 40 selects the bitmap-header path; any other first byte is
				// decoded as an image.
				if(imgData[0] == 40)
				{
					// BMP形式はヘッダからプレーン数とビット数を取得する
					IntPtr imgp = Marshal.AllocHGlobal(imgData.Length);
					// Only the BitmapInfoHeader-sized prefix is copied into the unmanaged buffer
					// before it is marshalled.
					Marshal.Copy(imgData, 0, imgp, Marshal.SizeOf(typeof(BitmapInfoHeader)));
					
					BitmapInfoHeader bmp_img =(BitmapInfoHeader)Marshal.PtrToStructure(imgp,typeof(BitmapInfoHeader));
					Marshal.FreeHGlobal(imgp);
					
					// In both paths, the size, colour count, reserved byte and byte length come
					// from the file's own directory entry; only Planes and BitCount are taken from
					// the image data.
					group.Width        = Images[i].Width;
					group.Height       = Images[i].Height;
					group.ColorCount   = Images[i].ColorCount;
					group.Reserved     = Images[i].Reserved;
					group.Planes       = bmp_img.Planes;
					group.BitCount     = bmp_img.BitCount;
					group.BytesInRes   = Images[i].ImageSize;
					// Ids run id, id+1 and so on in image order, and the sum is truncated to 16
					// bits.
					group.Id           = (ushort)(id + i);
				}
				else
				{
					// それ以外の形式は画像として読み込んでビット数を取得する
					Bitmap bmp = Image.FromStream(new MemoryStream(imgData)) as Bitmap;
					
					group.Width        = Images[i].Width;
					group.Height       = Images[i].Height;
					group.ColorCount   = Images[i].ColorCount;
					group.Reserved     = Images[i].Reserved;
					group.BitCount     = (ushort)Image.GetPixelFormatSize(bmp.PixelFormat);
					group.BytesInRes   = Images[i].ImageSize;
					group.Id           = (ushort)(id + i);
				}
				
				size=Marshal.SizeOf(typeof(GroupIconEntry));
				// アイコン情報をStructからbyte配列に変換
				bytePtr=Marshal.AllocCoTaskMem(size);
				
				Marshal.StructureToPtr(group, bytePtr, true);
				
				// The entry is copied straight into returnData at the running offset.
				Marshal.Copy(bytePtr, returnData, header, size);
				
				Marshal.FreeCoTaskMem(bytePtr);
				
				header += Marshal.SizeOf(typeof(GroupIconEntry));
			}
			
			return returnData;
		}
	}
	
	/// <summary>
	/// アイコンファイルのヘッダーブロック構造体
	/// </summary>
	internal struct IconDirectory
	{
		/// <summary>
		/// 固定値0
		/// </summary>
		public ushort Reserved;

		/// <summary>
		/// リソースの種類を示す
		/// </summary>
		/// <value>1 icon, 2 cursor</value>
		public ushort ResourceType;   // Resource Type 1 for icons, 2 for cursors

		/// <summary>
		/// ファイル内のアイコン数
		/// </summary>
		public ushort ImageCount;     // How many images?
	}
	
	/// <summary>
	/// アイコンファイルの各アイコン情報
	/// </summary>
	internal struct IconDirectoryEntry
	{
		public byte Width;          // アイコンの横サイズ
		public byte Height;         // アイコンの縦サイズ
		public byte ColorCount;     // アイコンの色数
		public byte Reserved;       // 固定値としてReserved

		public ushort Planes;       // カラープレーン数
		public ushort BitCount;     // ピクセルあたりのビット数

		/// <summary>
		/// Number of bytes Load reads at ImageOffset; the same value is copied into BytesInRes.
		/// </summary>
		public uint ImageSize;      // リソースのサイズ
		/// <summary>
		/// Absolute stream position that Load seeks to for this image's bytes.
		/// </summary>
		public uint ImageOffset;    // ファイル先頭からのポジション
	}
	
	/// <summary>
	/// アイコンイメージBitmap用のHeader
	/// </summary>
	internal struct BitmapInfoHeader
	{
		public uint Size;            // ヘッダのサイズ
		public int Width;            // pixel単位の幅
		public int Height;           // pixel単位の高さ
		/// <summary>
		/// Read only by BuildIconBytes, which takes Planes and BitCount from here.
		/// </summary>
		public ushort Planes;        // プレーン数
		public ushort BitCount;      // ピクセルあたりのビット数
		public uint Compression;     // 圧縮形式
		public uint SizeImage;       // 画像のバイト数
		public int XPelsPerMeter;    // 水平解像度 1メートルあたりのpixel数
		public int YPelsPerMeter;    // 垂直解像度 1メートルあたりのpixel数
		public uint ClrUsed;         // カラーテーブルが利用しているカラーインデックスの数
		public uint ClrImportant;    // 表示に必要なカラーインデックスの数
		                             // もし全てのカラーが重要だったら、０
	}
	
	/// <summary>
	/// グループアイコンリソース用構造体
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=2)]
	internal struct GroupIconEntry
	{
		/// <summary>
		/// With Pack=2 this struct marshals to 14 bytes (4 + 2 + 2 + 4 + 2), with no padding before
		/// BytesInRes or after Id.
		/// </summary>
		public byte Width;
		public byte Height;
		public byte ColorCount;
		public byte Reserved;
		
		public ushort Planes;          // カラープレーン数
		public ushort BitCount;        // ビットマップやPNGのビットカウント。
		public uint BytesInRes;        // このアイコンの持っているバイト数
		/// <summary>
		/// Set by BuildIconBytes to the starting id plus the image index.
		/// </summary>
		public ushort Id;              // リソースID。
	}
	
	/// <summary>
	/// Win32リソースファイルの各リソースのヘッダ
	/// </summary>
	internal struct ResourceHeader
	{
		/// <summary>
		/// DataSize is the first field, so writers that learn the size later can seek back to the
		/// header start and write an int there.
		/// </summary>
		public int DataSize;
		/// <summary>
		/// The struct marshals to 32 bytes (seven ints and two shorts, no padding), and every
		/// writer stores that size here.
		/// </summary>
		public int HeaderSize;
		public int TypeId;
		public int NameId;
		public int DataVersion;
		public short MemoryFlags;
		public short LanguageId;
		public int Version;
		public int Characteristics;
	}
	
	/// <summary>
	/// ライブラリ登録時に必要なVersion Infoをセットする
	/// </summary>
	public class Win32VersionResource
	{
		/// <summary>
		/// バージョン情報リソースの先頭ブロック
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
		internal struct VS_VERSIONINFO
		{
			// Windows構造体なので、16bit型指定
			public ushort wLength;                                  // length of version info structure
			public ushort wValueLength;                             // Win32構造体の長さ
			public ushort wType;

			// VS_VERSION_INFOと言う文字列 unicode,16bit末端にはゼロを置く
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=16)] public string szKey;

			/// <summary>
			/// With szKey marshalled as 16 UTF-16 chars (32 bytes), this struct is 40 bytes;
			/// "VS_VERSION_INFO" plus its terminator exactly fills the key.
			/// </summary>
			public ushort Padding1;
		}
		
		/// <summary>
		/// 固定長のファイルバージョン情報
		/// </summary>
		internal struct VS_FIXEDFILEINFO
		{
			public uint dwSignature;
			public uint dwStrucVersion;
			public uint dwFileVersionMS;
			public uint dwFileVersionLS;
			public uint dwProductVersionMS;
			public uint dwProductVersionLS;
			public uint dwFileFlagsMask;
			public uint dwFileFlags;
			public uint dwFileOS;
			public uint dwFileType;
			public uint dwFileSubtype;
			public uint dwFileDateMS;
			public uint dwFileDateLS;
		}
		
		[StructLayout(LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
		struct Var
		{
			public short wLength;
			public short wValueLength;
			public short wType;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=22)] public byte[] szKey;
			public int padding;
			public short Value1;
			public short Value2;
		}

		struct VarFileInfo
		{
			public short wLength;
			public short wValueLength;
			public short wType;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=22)] public byte[] szKey;
			public int padding;
		}

		/// <summary>
		/// 文字列テーブル
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
		struct StringTable
		{
			// 全体のサイズ
			public short wLength;
			public short wValueLength;
			public short wType;
			
			// LanguageIDの文字列
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=16)]
			public byte[] szKey;
			
			public short padding;
		}
		
		/// <summary>
		/// バージョンの文字型で指定する文字
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
		struct StringFileInfo
		{
			// 全体のサイズ
			public short wLength;
			public short wValueLength;
			/// <summary>
			/// The key that follows holds 15 UTF-16 chars, exactly "StringFileInfo" plus its
			/// terminator, which makes the struct 36 bytes.
			/// </summary>
			public short wType;
			
			// StringFileInfoと値に入り込む
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=15)]
			public string szKey;
		}

		uint dwSignature = 0xFEEF04BD;
		uint dwStrucVersion = 0x00010000;
		/// <summary>
		/// Holds four 16-bit parts packed major-first in bits 48-63, 32-47, 16-31 and 0-15, as the
		/// Version accessors show.
		/// </summary>
		ulong dwFileVersion = 0;
		uint dwFileFlagsMask = 0x3F;
		uint dwFileFlags = 0;
		uint dwFileOS = 0x00000004;
		uint dwFileType = 0x00000001;
		uint dwFileSubtype = 0x00000000;
		uint dwFileDateMS = 0;
		
		/// <summary>
		/// The constructor seeds every key of StringFileInfoKeys with an empty string, so the typed
		/// getters and WriteTo never miss a key.
		/// </summary>
		Dictionary<string, string> StringTableValues;
		
		/// <summary>
		/// Fixes both which strings are written and their order; keys set through the indexer but
		/// absent from this list are stored but never written.
		/// </summary>
		string[] StringFileInfoKeys = {
			"Comments",
			"CompanyName",
			"FileDescription",
			"FileVersion",
			"InternalName",
			"LegalCopyright",
			"LegalTrademarks",
			"OriginalFilename",
			"ProductName",
			"ProductVersion",
			"Assembly Version",
			"RdrVersion"
		};

		/// <summary>
		/// Used both in the string-table key and in the Translation value; the resource header's
		/// language is set separately in WriteVersionInfo.
		/// </summary>
		int iLanguageID = 1041; // 日本語LangID
		int iCharSet = 1200; // Unicodeの場合は必ず1200

		/// <summary>
		/// Win32VersionResource Constructor
		/// </summary>
		public Win32VersionResource()
		{
			StringTableValues = new Dictionary<string, string>();
			
			foreach(string key in StringFileInfoKeys)
			{
				StringTableValues[key] = "";
			}
		}

		/// <summary>
		/// バージョン情報を適合した形で与える
		/// </summary>
		/// <value>バージョン情報の文字列</value>
		public string Version
		{
			get
			{
				return (dwFileVersion >> 48) + "." +
				       ((dwFileVersion >> 32) & 0xFFFF) + "." +
				       ((dwFileVersion >> 16) & 0xFFFF) + "." +
				       ((dwFileVersion >>  0) & 0xFFFF);
			}
			set
			{
				ulong[] v = new ulong[4];
				if(value != null)
				{
					string[] vs = value.Split(new char[]{'.'});
					for(int i=0; i<vs.Length; i++)
					{
						try
						{
							if(i < v.Length)
							{
								// A non-numeric part throws FormatException, which is swallowed so
								// that part stays 0; for example, "1.x.3" becomes 1.0.3.0.
								v[i] = ulong.Parse(vs[i]);
							}
						}
						catch(System.FormatException){}
					}
				}
				dwFileVersion = (v[0] << 48) +
				                (v[1] << 32) +
				                (v[2] << 16) +
				                (v[3] << 0);
				
				// FileVersion and ProductVersion are filled from the new version only while they
				// are still empty, so values set earlier win; setting Version twice leaves the
				// first copy in place.
				if(FileVersion.Length == 0)
				{
					FileVersion = Version;
				}
				
				if(ProductVersion.Length == 0)
				{
					ProductVersion = Version;
				}
			}
		}

		/// <summary>
		/// キーを指定して文字列テーブルの値を設定します。
		/// </summary>
		/// <value>文字列テーブルの値</value>
		public string this[string key]
		{
			set
			{
				// Write-only; unlike the typed properties, it stores null as given instead of
				// mapping it to an empty string.
				StringTableValues[key] = value;
			}
		}

		/// <summary>
		/// Commentsプロパティ
		/// </summary>
		/// <value>コメント</value>
		public string Comments
		{
			get{return StringTableValues["Comments"];}
			// The setters map null to an empty string, so values set through these properties are
			// never null.
			set{StringTableValues["Comments"] = (value == null ? "" : value);}
		}
		/// <summary>
		/// CompanyNameプロパティ
		/// </summary>
		/// <value>会社名</value>
		public string CompanyName
		{
			get{return StringTableValues["CompanyName"];}
			set{StringTableValues["CompanyName"] = (value == null ? "" : value);}
		}
		/// <summary>
		/// LegalCopyrightプロパティ
		/// </summary>
		/// <value>著作権表示</value>
		public string LegalCopyright
		{
			get{return StringTableValues["LegalCopyright"];}
			set{StringTableValues["LegalCopyright"] = (value == null ? "" : value);}
		}
		/// <summary>
		/// OriginalFilenameプロパティ
		/// </summary>
		/// <value>元のファイル名</value>
		public string OriginalFilename
		{
			get{return StringTableValues["OriginalFilename"];}
			set{StringTableValues["OriginalFilename"] = (value == null ? "" : value);}
		}
		/// <summary>
		/// ProductNameプロパティ
		/// </summary>
		/// <value>プロダクト名</value>
		public string ProductName
		{
			get{return StringTableValues["ProductName"];}
			set{StringTableValues["ProductName"] = (value == null ? "" : value);}
		}
		/// <summary>
		/// ProductVersionプロパティ
		/// </summary>
		/// <value>プロダクトのバージョン</value>
		public string ProductVersion
		{
			get{return StringTableValues["ProductVersion"];}
			set{StringTableValues["ProductVersion"] = (value == null ? "" : value);}
		}
		/// <summary>
		/// InternalNameプロパティ
		/// </summary>
		/// <value>内部名</value>
		public string InternalName
		{
			get{return StringTableValues["InternalName"];}
			set{StringTableValues["InternalName"] = (value == null ? "" : value);}
		}
		/// <summary>
		/// FileDescriptionプロパティ
		/// </summary>
		/// <value>ファイルの説明</value>
		public string FileDescription
		{
			get{return StringTableValues["FileDescription"];}
			set{StringTableValues["FileDescription"] = (value == null ? "" : value);}
		}
		
		/// <summary>
		/// FileLanguageプロパティ
		/// </summary>
		/// <value>リソースの言語設定</value>
		public virtual int FileLanguage
		{
			get{return iLanguageID;}
			set{iLanguageID = value;}
		}
		/// <summary>
		/// FileVersionプロパティ
		/// </summary>
		/// <value>リソースのバージョン</value>
		public virtual string FileVersion
		{
			get{return StringTableValues["FileVersion"];}
			set{StringTableValues["FileVersion"] = (value == null ? "" : value);}
		}

		/// <summary>
		/// バイナリファイルの出力
		/// </summary>
		/// <param name="writer">バイナリリソースファイルへの出力ストリーム</param>
		public void WriteTo(BinaryWriter writer)
		{
			Stream writerStream = writer.BaseStream;
			// start marks the VS_VERSIONINFO block, so its total length can be patched into
			// wLength once everything has been written.
			long start = writerStream.Position;
			
			VS_VERSIONINFO vsInfo =new VS_VERSIONINFO();
			
			vsInfo.wLength      =0;
			// 52 is the byte size of VS_FIXEDFILEINFO (13 uint fields), the value that follows
			// this header.
			vsInfo.wValueLength =52;
			vsInfo.wType        =0;
			vsInfo.szKey        ="VS_VERSION_INFO";
			
			vsInfo.Padding1 = 0;
			writer.Write(Win32ResourceManager.StructToBytes(vsInfo));
			
			// When start is 4-aligned, the 40-byte header leaves the position aligned and nothing
			// is written here.
			Win32ResourceManager.PadToDword(writer);

			VS_FIXEDFILEINFO fixedFileInfo =new VS_FIXEDFILEINFO();
			fixedFileInfo.dwSignature        = this.dwSignature;
			fixedFileInfo.dwStrucVersion     = this.dwStrucVersion;
			
			fixedFileInfo.dwFileVersionMS    =(uint) (this.dwFileVersion >> 32);
			fixedFileInfo.dwFileVersionLS    =(uint) (this.dwFileVersion & 0xFFFFFFFF);
			
			fixedFileInfo.dwProductVersionMS =(uint) (this.dwFileVersion >> 32);
			// The product version is taken from the same 64-bit version value as the file
			// version.
			fixedFileInfo.dwProductVersionLS =(uint) (this.dwFileVersion & 0xFFFFFFFF);
			fixedFileInfo.dwFileFlagsMask    =this.dwFileFlagsMask;
			fixedFileInfo.dwFileFlags        =this.dwFileFlags;
			fixedFileInfo.dwFileOS           =this.dwFileOS;
			fixedFileInfo.dwFileType         =this.dwFileType;
			fixedFileInfo.dwFileSubtype      =this.dwFileSubtype;
			fixedFileInfo.dwFileDateMS       =this.dwFileDateMS;
			fixedFileInfo.dwFileDateLS       =(this.dwFileDateMS & 0xFFFFFFFF);
			
			writer.Write(Win32ResourceManager.StructToBytes(fixedFileInfo));

			Win32ResourceManager.PadToDword(writer);
			
			// Position of the StringFileInfo block, whose length is patched after the whole string
			// table has been written.
			long sizeStringFileInfo = writerStream.Position;
			
			StringFileInfo stringFileInfo =new StringFileInfo();
			
			stringFileInfo.wLength      =0;
			stringFileInfo.wValueLength =0;
			stringFileInfo.wType        =1;
			
			stringFileInfo.szKey        ="StringFileInfo";
			
			writer.Write(Win32ResourceManager.StructToBytes(stringFileInfo));
			
			Win32ResourceManager.PadToDword(writer);

			// The string table header is written field by field: a wLength placeholder, a
			// wValueLength of 0, a wType of 1, and then the language/charset key.
			long sizeStringTable = writerStream.Position;
			
			writer.Write((short)0);
			writer.Write((short)0);
			writer.Write((short)1);
			// With the defaults the key is "041104b0", both numbers as four lowercase hex digits,
			// encoded as UTF-16.
			writer.Write(System.Text.Encoding.Unicode.GetBytes(
				string.Format("{0:x4}{1:x4}", iLanguageID, iCharSet)
			));
			Win32ResourceManager.PadToDword(writer);

			foreach(string key in StringFileInfoKeys)
			{
				string value = (string)StringTableValues[key];
				
				// Start of this String entry, used below to patch its wLength.
				long sizeStringStruct = writerStream.Position;

				writer.Write((short)0);
				// wValueLength is the UTF-16 byte count of the value without its terminator; for
				// example, "1.0" gives 6.
				writer.Write((short)System.Text.Encoding.Unicode.GetBytes(value).Length);
				writer.Write((short)1);
				writer.Write(System.Text.Encoding.Unicode.GetBytes(key));
				writer.Write((short)0);
				
				Win32ResourceManager.PadToDword(writer);

				writer.Write(System.Text.Encoding.Unicode.GetBytes(value));
				writer.Write((short)0);
				
				// The entry length is patched before the trailing padding, so it counts the
				// value's terminator but not the pad.
				Win32ResourceManager.WriteBlockLength(writer, sizeStringStruct);

				Win32ResourceManager.PadToDword(writer);
			}
			
			// Both enclosing lengths are patched only after the last entry, so each spans every
			// entry including the final padding.
			Win32ResourceManager.WriteBlockLength(writer, sizeStringTable);
			Win32ResourceManager.WriteBlockLength(writer, sizeStringFileInfo);
			
			long sizeVarFileInfo = writerStream.Position;
			
			writer.Write((short)0);
			writer.Write((short)0);
			writer.Write((short)1);
			writer.Write(System.Text.Encoding.Unicode.GetBytes("VarFileInfo"));
			writer.Write((short)0);
			
			if ((writerStream.Position % 4) != 0)
			{
				writer.Write((short)0);
			}
			
			long sizeVarNode = writerStream.Position;
			
			writer.Write((short)0);
			// A wValueLength of 4 covers the two shorts written after the key: the language, then
			// the charset.
			writer.Write((short)4);
			writer.Write((short)0);
			writer.Write(System.Text.Encoding.Unicode.GetBytes("Translation"));
			writer.Write((short)0);
			
			if ((writerStream.Position % 4) != 0)
			{
				writer.Write((short)0);
			}
			// Same pair as in the string-table key, written here as two 16-bit values, for example
			// 1041 and 1200.
			writer.Write((short)iLanguageID);
			writer.Write((short)iCharSet);
			
			// Lengths are patched innermost first, ending with the wLength of VS_VERSIONINFO at
			// start.
			Win32ResourceManager.WriteBlockLength(writer, sizeVarNode);
			Win32ResourceManager.WriteBlockLength(writer, sizeVarFileInfo);
			Win32ResourceManager.WriteBlockLength(writer, start);
		}
	}

	/// <summary>
	/// Win32リソースファイルを作成する
	/// </summary>
	public class Win32ResourceManager
	{
		/// <summary>
		/// アイコンクラスへの参照
		/// </summary>
		public IconFile Icon;
		
		/// <summary>
		/// バージョン情報クラス
		/// </summary>
		public Win32VersionResource VersionInfo;
		
		/// <summary>
		/// マニフェストを表すリソース文字列
		/// </summary>
		public string Manifest;
		
		/// <summary>
		/// Win32リソースファイルを出力する
		/// </summary>
		/// <param name="fileName">Win32Resource形式で出力するファイルのファイル名</param>
		public void MakeResourceFile(string fileName)
		{
			// FileMode.Create replaces any existing file of that name.
			FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			BinaryWriter writer = new BinaryWriter(fileStream);

			// Each part is written only when set, in the fixed order icon, version, manifest; with
			// all three null the file is left empty.
			if (this.Icon != null)
			{
				this.WriteIcons(this.Icon, writer);
			}
			
			if (this.VersionInfo != null)
			{
				this.WriteVersionInfo(this.VersionInfo, writer);
			}
			if (Manifest != null)
			{
				WriteManifest(writer);
			}
			if (writer != null)
			{
				writer.Close();
			}
			if (fileStream != null)
			{
				fileStream.Close();
			}
		}

		/// <summary>
		/// バージョン情報リソースを書き込む処理
		/// </summary>
		/// <param name="info">バージョン情報</param>
		/// <param name="writer">出力先</param>
		void WriteVersionInfo(Win32VersionResource info, BinaryWriter writer)
		{
			ResourceHeader resHeaderVersion = new ResourceHeader();

			resHeaderVersion.DataSize    = 0;
			resHeaderVersion.HeaderSize  = Marshal.SizeOf<ResourceHeader>(resHeaderVersion);
			resHeaderVersion.TypeId      = 0x10FFFF;
			resHeaderVersion.NameId      = 0x1FFFF;
			resHeaderVersion.MemoryFlags = 0x1030;
			// The resource language is fixed at 1041 here, independent of info.FileLanguage.
			resHeaderVersion.LanguageId  = 1041;

			byte[] bytes = null;
			// start is the header position; DataSize, the header's first field, is rewritten there
			// once the data is known.
			long start = writer.BaseStream.Position;
			
			bytes = StructToBytes(resHeaderVersion);
			writer.Write(bytes);

			info.WriteTo(writer);

			System.IO.Stream s=writer.BaseStream;
			long end=s.Position;
			
			s.Position=start;
			// DataSize becomes the bytes written after the 32-byte header; for example, a block
			// ending at start+732 gives 700.
			writer.Write((int) (end - start - resHeaderVersion.HeaderSize));
			s.Position=end;
		}

		/// <summary>
		/// アイコンの情報を書き込む処理
		/// iconSize setting->write icon files
		/// </summary>
		void WriteIcons(IconFile icon, BinaryWriter writer)
		{
			byte[] bytes = null;

			ResourceHeader resHeader = new ResourceHeader();

			resHeader.DataSize        = 0;
			resHeader.HeaderSize      = Marshal.SizeOf<ResourceHeader>(resHeader);
			resHeader.TypeId          = 65535;
			resHeader.NameId          = 65535;
			resHeader.MemoryFlags     = 0;
			resHeader.LanguageId      = 0;
			resHeader.Version         = 0;
			resHeader.Characteristics = 0;

			bytes = StructToBytes(resHeader);
			writer.Write(bytes);

			int imgCount = icon.ImageCount;
			
			// One header instance is reused for every image; only NameId and DataSize change on
			// each iteration.
			ResourceHeader resHeaderIcon = new ResourceHeader();
			resHeaderIcon.HeaderSize  = Marshal.SizeOf<ResourceHeader>(resHeaderIcon);
			resHeaderIcon.TypeId      = 262143;
			resHeaderIcon.MemoryFlags = 4144;
			resHeaderIcon.LanguageId  = 1041;

			for (int i = 0; i < imgCount; i++)
			{
				// The NameId for image i is 65535 + (i+1)*65536, which gives 131071 for the first
				// image and 196607 for the second.
				resHeaderIcon.NameId    = 65535 + (i + 1) * 65536;
				byte[] data = icon.GetImageData(i);
				// DataSize holds the real image length, taken before any padding below.
				resHeaderIcon.DataSize = data.Length;
				bytes=StructToBytes(resHeaderIcon);
				
				writer.Write(bytes);
				
				int dataLength = data.Length;
				
				if ((dataLength % 4) != 0)
				{
					// Array.Resize pads with zero bytes up to the next multiple of 4; for example,
					// 1130 becomes 1132, while the header still says 1130.
					Array.Resize(ref data, (dataLength + 4) - (dataLength % 4));
				}
				writer.Write(data);
			}

			ResourceHeader resHeaderIcons = new ResourceHeader();
			
			resHeaderIcons.HeaderSize  = Marshal.SizeOf<ResourceHeader>(resHeaderIcons);
			resHeaderIcons.TypeId      = 983039;
			resHeaderIcons.NameId      = 6684671;
			resHeaderIcons.MemoryFlags = 4144;
			resHeaderIcons.LanguageId  = 1041;
			
			// The group directory is built with ids counting up from 1, one for each image written
			// in the loop above.
			byte[] alldata = icon.BuildIconBytes(1);
			resHeaderIcons.DataSize    = alldata.Length;
			bytes = StructToBytes(resHeaderIcons);
			writer.Write(bytes);
			writer.Write(alldata);

			PadToDword(writer);
		}
		
		/// <summary>
		/// マニフェストファイルを埋め込む処理
		/// </summary>
		void WriteManifest(BinaryWriter writer)
		{
			ResourceHeader resHeaderIcon = new ResourceHeader();

			resHeaderIcon.DataSize        = 0;
			resHeaderIcon.HeaderSize      = Marshal.SizeOf<ResourceHeader>(resHeaderIcon);
			resHeaderIcon.TypeId          = 1638399;
			resHeaderIcon.NameId          = 131071;
			resHeaderIcon.DataVersion     = 0;
			resHeaderIcon.MemoryFlags     = 0;
			resHeaderIcon.LanguageId      = 0;
			resHeaderIcon.Version         = 0;
			resHeaderIcon.Characteristics = 0;

			long start = writer.BaseStream.Position;
			byte[] bytes = StructToBytes(resHeaderIcon);
			writer.Write(bytes);
			
			// 文字列の配列に置き換え
			byte[] manifestContents=new System.Text.UTF8Encoding(false).GetBytes(Manifest);
			
			writer.Write(manifestContents);
			
			Stream s=writer.BaseStream;
			long end=s.Position;
			
			s.Position=start;
			// This is the same patch as in WriteVersionInfo; DataSize is the manifest's byte
			// count, since only the manifest follows the header.
			writer.Write((int) (end - start - resHeaderIcon.HeaderSize));
			s.Position=end;
		}
		
		/// <summary>
		/// ブロックの長さをブロックの先頭に書き込む
		/// </summary>
		internal static void WriteBlockLength(BinaryWriter writer, long loc)
		{
			Stream s=writer.BaseStream;
			long end=s.Position;
			
			s.Position=loc;
			// Writes end - loc at loc and restores the position; only the low 16 bits are kept, so
			// a block must stay within 65535 bytes.
			writer.Write((short) (end - loc));
			s.Position=end;
		}
		
		/// <summary>
		/// 4バイト境界に揃える
		/// </summary>
		internal static void PadToDword(BinaryWriter writer)
		{
			// Writes at most two zero bytes, so it reaches a 4-byte boundary only from an even
			// position; for example, 42 goes to 44 but 43 goes to 45.
			if (writer.BaseStream.Position % 4 != 0)
			{
				writer.Write((ushort) 0);				
			}
		}
		
		/// <summary>
		/// Win32構造体のバイト化
		/// </summary>
		/// <param name="s">構造体</param>
		/// <returns>バイト列</returns>
		internal static byte[] StructToBytes(object s)
		{
			// Marshal.SizeOf on the boxed struct gives its unmanaged size; the struct is
			// marshalled into a temporary buffer and copied out, and the finally block frees the
			// buffer even if marshalling throws.
			int size = Marshal.SizeOf(s);
			IntPtr ptr = Marshal.AllocCoTaskMem(size);
			
			try
			{
				Marshal.StructureToPtr(s, ptr, true);

				byte[] returnValue = new byte[size];
				Marshal.Copy(ptr, returnValue, 0, size);

				return returnValue;
			}
			finally
			{
				Marshal.FreeCoTaskMem(ptr);
			}
		}
	}
}
