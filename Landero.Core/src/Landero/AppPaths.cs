using System;
using System.IO;

namespace Landero
{
	/// <summary>
	/// 実行環境が使うフォルダの場所です。
	/// </summary>
	internal static class AppPaths
	{
		/// <summary>
		/// 利用者ごとの実行環境のフォルダ（プラグインのフォルダに書けないとき、プラグインの一覧 index.config をここに置きます）。
		/// </summary>
		internal static string LocalRuntimeDirectory
		{
			get
			{
				string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Landero");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// プラグインのフォルダに index.config が無いときに探すフォルダです（PluginLister が書けなかった一覧の置き場所と同じです）。
		/// </summary>
		internal static string IndexFolder
		{
			get { return LocalRuntimeDirectory; }
		}
	}
}
