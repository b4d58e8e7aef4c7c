using System;
using System.Runtime.InteropServices;
using System.IO;
using brirevo;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// Wraps the shell SHFileOperation call. One static structure is shared by every call, so calls
	/// are not thread-safe, and a field set by an earlier call stays set unless it is assigned
	/// again.
	/// </summary>
	public static class FileOperation
	{
		/// <summary>
		/// 実現したいファイルの動作を指定します。
		/// </summary>
		enum FO : uint
		{
			/// <summary>
			/// 不明な操作を指定します。
			/// 意図的には指定し得ません。
			/// </summary>
			UNDEFINED = 0,

			/// <summary>
			/// ファイルの移動を指定します。
			/// </summary>
			MOVE = 1,

			/// <summary>
			/// ファイルのコピーを指定します。
			/// </summary>
			COPY = 2,

			/// <summary>
			/// ファイルの削除を指定します。
			/// </summary>
			DELETE = 3,

			/// <summary>
			/// ファイルの名前の変更を指定します。
			/// </summary>
			RENAME = 4,
		}

		/// <summary>
		/// 各ファイルの操作に対して適用されるフラグを指定します。
		/// </summary>
		enum FOF : ushort
		{
			/// <summary>
			/// 複数の格納先を指定できる場合に使用します。
			/// </summary>
			MULTIDESTFILES = 0x0001,

			/// <summary>
			/// マウスのアクティベーションを表示します。まだ実装されていません。
			/// </summary>
			CONFIRMMOUSE = 0x0002,

			/// <summary>
			/// プログレスダイアログを表示しません。
			/// </summary>
			SILENT = 0x0004,

			/// <summary>
			/// 同じファイル名のファイルがある場合に自動で名前が変更されます。
			/// </summary>
			RENAMEONCOLLISION = 0x0008,

			/// <summary>
			/// すべてのダイアログボックスに対して「はい」で応答します。
			/// </summary>
			NOCONFIRMATION = 0x0010,

			/// <summary>
			/// 新しいファイルを作成する対象の複数パスを保持するハンドルを
			/// <see cref="SHFILEOPSTRUCT.hNameMappings"/> に返します。
			/// まだ実装されていません。
			/// </summary>
			WANTMAPPINGHANDLE = 0x0020,

			/// <summary>
			/// ファイルをリサイクルビンに移動します。
			/// 可能であるのならば、このフラグを必ず使用することを
			/// 奨めます。
			/// </summary>
			ALLOWUNDO = 0x0040,

			/// <summary>
			/// ワイルドカードによるファイル名の検索を、
			/// フォルダーを除いたファイルだけに制限します。
			/// </summary>
			FILESONLY = 0x0080,

			/// <summary>
			/// アニメーション化されたダイアログボックスを表示しません。
			/// </summary>
			SIMPLEPROGRESS = 0x0100,

			/// <summary>
			/// 新しいフォルダーを作るときに、確認ダイアログボックスを表示しません。
			/// </summary>
			NOCONFIRMMKDIR = 0x0200,

			/// <summary>
			/// ユーザーインターフェイスを表示しない。
			/// </summary>
			NOERRORUI = 0x0400,

			/// <summary>
			/// セキュリティオプションをコピーしない。Windows NT のみ。
			/// </summary>
			NOCOPYSECURITYATTRIBS = 0x0800,

			/// <summary>
			/// サブフォルダーを操作しない。
			/// </summary>
			NORECURSION = 0x1000,

			/// <summary>
			/// 上記の説明ではなく、
			/// http://msdn.microsoft.com/en-us/library/windows/desktop/bb759795(v=vs.85).aspx
			/// の該当箇所を参照してください。
			/// </summary>
			NO_CONNECTED_ELEMENTS = 0x2000,

			/// <summary>
			/// 削除確認時の警告を表示します。
			/// </summary>
			WANTNUKEWARNING = 0x4000,

			/// <summary>
			/// 上記の説明ではなく、
			/// http://msdn.microsoft.com/en-us/library/windows/desktop/bb759795(v=vs.85).aspx
			/// の該当箇所を参照してください。
			/// </summary>
			NORECURSEREPARSE = 0x8000,
		}

		/// <summary>
		/// <see cref="FileOperation.SHFileOperation"/>のパラメータの複合体です。
		/// </summary>
		struct SHFILEOPSTRUCT
		{
			/// <summary>
			/// The window handle stays zero, so the shell dialogs have no owner window.
			/// </summary>
			IntPtr hwnd;

			/// <summary>
			/// どのファイル操作を実行するかを示す値。
			/// </summary>
			public FO wFunc;

			/// <summary>
			/// 操作の対象となる、1つ以上の、ワイルドカードでも指定できる格納先。
			/// </summary>
			[MarshalAs(UnmanagedType.LPWStr)]
			public string pFrom;

			/// <summary>
			/// ファイルを移動もしくはコピーした際の格納先。
			/// </summary>
			[MarshalAs(UnmanagedType.LPWStr)]
			public string pTo;

			/// <summary>
			/// 各ファイル操作に適用される様々なフラグ。
			/// <see cref="FOF"/>の組み合わせです。
			/// </summary>
			public FOF fFlags;

			bool fAnyOperationsAborted;
			IntPtr hNameMappings;

			[MarshalAs(UnmanagedType.LPWStr)]
			string lpszProgressTitle; //only used if FOF_SIMPLEPROGRESS
		}
		
		/// <summary>
		/// 操作パラメータの情報を含む構造体を受け取り、ファイル操作を実行します。
		/// 成功した場合に 0、失敗した場合にはゼロ以外を返します。
		/// </summary>
		[DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
		static extern int SHFileOperation(ref SHFILEOPSTRUCT p0);

		/// <summary>
		/// Shared by all operations; each method must set fFlags, wFunc, pFrom and pTo itself
		/// before calling.
		/// </summary>
		static SHFILEOPSTRUCT rec;
		
		public static void Copy(string from, string to, bool silent)
		{
			rec.fFlags=FOF.ALLOWUNDO|FOF.NOCONFIRMMKDIR;
			
			if(silent)
			{
				rec.fFlags|=FOF.SILENT|FOF.NOCONFIRMATION;
			}
			
			// A destination with no folder part is put under the current directory, so the shell
			// does not resolve it some other way.
			string pathTo=FileUtils.OnlyDirectory(to);
			if(pathTo.Length==0)
			{
				pathTo=FileUtils.YenSuffix(Directory.GetCurrentDirectory());
				to=pathTo+to;
			}
			
			rec.wFunc=FO.COPY;
			// pFrom and pTo are lists ending in a double null. The marshaller adds one null and
			// this adds the other, so a single path is passed.
			rec.pFrom=from+"\0";
			rec.pTo=to+"\0";
			SHFileOperation(ref rec);
		}
		
		public static void MoveToTrash(string from, bool silent)
		{
			rec.fFlags=FOF.ALLOWUNDO;
			
			if(silent)
			{
				rec.fFlags|=FOF.SILENT|FOF.NOCONFIRMATION;
			}
			rec.wFunc=FO.DELETE;
			// Cleared because the structure is shared and a previous copy may have left a
			// destination in it.
			rec.pTo="";
			rec.pFrom=from+"\0";
			SHFileOperation(ref rec);
		}
		
		public static void Delete(string from, bool silent)
		{
			rec.pFrom=from+"\0";
			
			if(silent)
			{
				// The path tested here already carries the trailing null character.
				if(Directory.Exists(rec.pFrom))
				{
					File.Delete(rec.pFrom);
					return;
				}
				else
				{
					// Without ALLOWUNDO the shell deletes the file permanently instead of moving
					// it to the recycle bin.
					rec.fFlags=FOF.SILENT|FOF.NOCONFIRMATION;
					rec.wFunc=FO.DELETE;
				}
			}
			else
			{
				// pTo is not set on this path, so it keeps whatever the last call on the shared
				// structure left in it.
				rec.fFlags=FOF.ALLOWUNDO;
				rec.wFunc=FO.DELETE;
			}
			
			SHFileOperation(ref rec);
		}
		
		public static void Rename(string from, string to, bool silent)
		{
			rec.fFlags=FOF.ALLOWUNDO;
			if(silent)
			{
				rec.fFlags|=FOF.SILENT|FOF.NOCONFIRMATION;
			}
			rec.wFunc=FO.RENAME;
			rec.pFrom=from+"\0";
			// Only the file name of the target is kept, so the rename stays in the source folder.
			// For example, from "C:\a\x.txt" and to "D:\y.txt" gives "C:\a\y.txt".
			rec.pTo=Path.Combine(Path.GetDirectoryName(from), Path.GetFileName(to))+"\0";
			SHFileOperation(ref rec);
		}
	}
}
