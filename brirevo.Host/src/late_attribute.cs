/*
 * Declares two attributes that only store their constructor arguments as readonly public fields.
 */
using System;

namespace Landero {
	/// <summary>
	/// AllowMultiple lets one assembly name several files.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple=true)]
	public class AttachLibraryFileAttribute: Attribute {
		public readonly string FileName;
		public AttachLibraryFileAttribute(string filename){
			FileName = filename;
		}
	}
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct)]
	public class 順序数詞項目Attribute: Attribute {
		public readonly string[] 助数詞一覧;
		public 順序数詞項目Attribute(params string[] 助数詞一覧){
			this.助数詞一覧 = 助数詞一覧;
		}
	}
}
