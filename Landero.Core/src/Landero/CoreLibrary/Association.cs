/*
 * Creates, checks and removes a Windows file-type association under HKEY_CLASSES_ROOT for an
 * extension given without its dot. Register points the ".ext" key at a class key named ".ext" +
 * "file". That class key carries the display name, a shell\open\command that starts the
 * executable, and a DefaultIcon entry. IsRegistered only tests that the ".ext" key exists, and
 * Unregister deletes both trees. Every entry point first passes the extension through
 * CheckExtension, which throws on a bad character and otherwise returns true.
 */
using System;
using System.IO;
using System.Windows.Forms;
using brirevo;
using Microsoft.Win32;

namespace Landero.CoreLibrary
{
	public class 関連付け
	{
		[セキュリティ( SecureLevel.FileDialog )]
		[手順( "確認" )]
		internal bool IsRegistered( string 拡張子 )
		{
			if( !CheckExtension( 拡張子 ) )
				return false;
			// The key is looked up with a leading dot, as Register creates it.
			RegistryKey key = Registry.ClassesRoot.OpenSubKey( "." + 拡張子 );
			if( key != null )
			{
				key.Close();
				return true;
			}
			return false;
		}
		[手順( "追加" )]
		[セキュリティ( SecureLevel.FileDialog )]
		[自分( "へ" )]
		internal void Register( [を] string 拡張子, [へ] string 実行ファイル, [として] string キー名, [で] [省略("")]string アイコンファイル )
		{
			if( !CheckExtension( 拡張子 ) )
				return;
			// The placeholder is quoted so that a file path containing spaces reaches the program
			// as one argument.
			string appPath = FileUtils.YenSuffix( 実行ファイル ) + " \"%1\"";
			
			// 拡張子を使った結合キーの作成
			string ext = "." + 拡張子;
			// For extension "txt", ext is ".txt" and the class key is ".txtfile".
			string key_ext = ext + "file";

			RegistryKey rkey = Registry.ClassesRoot.CreateSubKey( ext );
			rkey.SetValue( "", key_ext );
			rkey.Close();

			RegistryKey key1 = Registry.ClassesRoot.CreateSubKey( key_ext );
			key1.SetValue( "", キー名 );

			RegistryKey key2 = key1.CreateSubKey( @"shell\open" );
			key2.SetValue( "", "開く(&O)" );

			key2 = key2.CreateSubKey( "command" );
			key2.SetValue( "", appPath );
			key2.Close();

			RegistryKey iconKey = Registry.ClassesRoot.CreateSubKey( key_ext + "\\DefaultIcon" );
			iconKey.SetValue( "", アイコンファイル );
			iconKey.Close();
		}
		[セキュリティ( SecureLevel.FileDialog )]
		[自分("から")]
		[手順( "削除" )]
		internal void Unregister( [を] string 拡張子 )
		{
			if( !CheckExtension( 拡張子 ) )
				return;
			// Deletes the keys with a leading dot, as Register creates them; throws if a key does not exist.
			Registry.ClassesRoot.DeleteSubKeyTree( "." + 拡張子 );
			Registry.ClassesRoot.DeleteSubKeyTree( "." + 拡張子 + "file" );
		}
		private bool CheckExtension( string ext )
		{
			// IndexOfAny returns -1 when no character is invalid, so an empty extension also
			// passes.
			if( ext.IndexOfAny( Path.GetInvalidFileNameChars() ) != -1 )
				throw new LanderoException( "拡張子に指定できない文字が含まれています" );
			return true;
		}
	}
}
