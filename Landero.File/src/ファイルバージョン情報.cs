/*
 * Reads a file's version resource once, in the constructor, through
 * FileVersionInfo.GetVersionInfo, and exposes its fields as read-only properties with
 * script-facing names. The values are a snapshot: a later change to the file is not seen until a
 * new instance is made. For a file without a version resource, the text properties are null and
 * the numeric parts are 0.
 */
using System;
using System.Diagnostics;
using Landero;

namespace プロデル.ファイル操作機能
{
	[種類(DocUrl="/file/fileversioninfo.htm")]
	public class ファイルバージョン情報 : ILanderoClass
	{
		private System.Diagnostics.FileVersionInfo _fileVersionInfo;
		
		public ファイルバージョン情報(String フルパス)
		{
			// GetVersionInfo throws FileNotFoundException when フルパス does not name an existing
			// file, so a bad path fails here and not on a later property read.
			_fileVersionInfo = FileVersionInfo.GetVersionInfo(フルパス);
		}
		
		#region プロパティ
		public String ファイル名 {
			get { return _fileVersionInfo.FileName; }
		}
		
		public String 説明 {
			get { return _fileVersionInfo.FileDescription; }
		}
		
		public String コメント {
			get { return _fileVersionInfo.Comments; }
		}
		
		public String 会社名 {
			get { return _fileVersionInfo.CompanyName; }
		}

		public String 製品名 {
			get { return _fileVersionInfo.ProductName; }
		}

		public String 著作権 {
			get { return _fileVersionInfo.LegalCopyright; }
		}
		
		public String 商標 {
			get { return _fileVersionInfo.LegalTrademarks; }
		}
		
		public String オリジナルファイル名 {
			get { return _fileVersionInfo.OriginalFilename; }
		}

		public String 内部名 {
			get { return _fileVersionInfo.InternalName; }
		}

		public String 言語 {
			get { return _fileVersionInfo.Language; }
		}

		/// <summary>
		/// This is the text version from the resource. It can differ from the four numeric parts
		/// below, which come from the fixed version block, so バージョン need not equal
		/// メジャー番号.マイナー番号.ビルド番号.プライベート番号.
		/// </summary>
		public String バージョン {
			get { return _fileVersionInfo.FileVersion; }
		}
		
		public Int32 メジャー番号 {
			get { return _fileVersionInfo.FileMajorPart; }
		}

		public Int32 マイナー番号 {
			get { return _fileVersionInfo.FileMinorPart; }
		}

		public Int32 ビルド番号 {
			get { return _fileVersionInfo.FileBuildPart; }
		}

		public Int32 プライベート番号 {
			get { return _fileVersionInfo.FilePrivatePart; }
		}

		public String 製品バージョン {
			get { return _fileVersionInfo.ProductVersion; }
		}

		public Int32 製品メジャー番号 {
			get { return _fileVersionInfo.ProductMajorPart; }
		}

		public Int32 製品マイナー番号 {
			get { return _fileVersionInfo.ProductMinorPart; }
		}

		public Int32 製品ビルド番号 {
			get { return _fileVersionInfo.ProductBuildPart; }
		}

		public Int32 製品プライベート番号 {
			get { return _fileVersionInfo.ProductPrivatePart; }
		}

		public String プライベートビルド情報 {
			get { return _fileVersionInfo.PrivateBuild; }
		}

		public String 特殊ビルド情報 {
			get { return _fileVersionInfo.SpecialBuild; }
		}

		public Boolean デバッグ情報込み {
			get { return _fileVersionInfo.IsDebug; }
		}

		public Boolean プレリリース {
			get { return _fileVersionInfo.IsPreRelease; }
		}

		public Boolean 修正済み {
			get { return _fileVersionInfo.IsPatched; }
		}

		public Boolean プライベートビルド {
			get { return _fileVersionInfo.IsPrivateBuild; }
		}

		public Boolean 特殊ビルド {
			get { return _fileVersionInfo.IsSpecialBuild; }
		}
		
		#endregion

	}
}
