using System;
using System.IO;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// A folder chosen or made by the script (the folder dialog, フォルダを作成). As text it is
	/// the folder's full path.
	/// </summary>
	[種類]
	public class フォルダ情報 : ILanderoClass, IPStringConvertable
	{
		private readonly string path;

		private フォルダ情報(string path)
		{
			this.path = Path.GetFullPath(path);
		}

		/// <summary>No folder (an empty path, as a cancelled dialog leaves it) gives null. The host of the calling script is not needed here.</summary>
		public static フォルダ情報 Create(string path, IreHost host = null)
		{
			return string.IsNullOrEmpty(path) ? null : new フォルダ情報(path);
		}

		public string 内容
		{
			get { return path; }
		}

		public override string ToString()
		{
			return path;
		}

		public bool ToManagedValue(Type managedType, out object result)
		{
			result = path;
			return managedType == null || managedType == typeof(string);
		}
	}
}
