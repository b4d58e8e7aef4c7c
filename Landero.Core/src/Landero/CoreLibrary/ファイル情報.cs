using System;
using System.IO;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// A file chosen or named by the script (the result of the open and save dialogs). As text it is
	/// the file's full path.
	/// </summary>
	[種類]
	public class ファイル情報 : ILanderoClass, IPStringConvertable
	{
		private readonly string path;

		public ファイル情報(string path)
		{
			this.path = Path.GetFullPath(path);
		}

		/// <summary>No file (an empty path, as a cancelled dialog leaves it) gives null.</summary>
		public static ファイル情報 Create(string path)
		{
			return string.IsNullOrEmpty(path) ? null : new ファイル情報(path);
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
