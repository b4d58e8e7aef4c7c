using System;
using System.Text;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 文字エンコーディング（シフトJIS、UTF-8 など）を表します。スクリプトへは、変換器 (Converters.EncodingConverter)
	/// が .NET の Encoding をこれに包んで渡します。文字列としてはエンコーディングの名前です。
	/// </summary>
	[種類]
	[変換器(typeof(Converters.EncodingConverter))]
	public class 文字エンコーディング : ClassWarpper<Encoding>, IPStringConvertable
	{
		public 文字エンコーディング(Encoding encoding)
		{
			this.baseObject = encoding;
		}

		/// <summary>The name FileUtils.GetEncoding looks the encoding up by (WebName); empty for none.</summary>
		public string 内容
		{
			get { return baseObject != null ? baseObject.WebName : string.Empty; }
		}

		public override string ToString()
		{
			return 内容;
		}

		public bool ToManagedValue(Type managedType, out object result)
		{
			if (managedType == null || managedType.IsInstanceOfType(baseObject))
			{
				result = baseObject;
				return baseObject != null;
			}
			result = 内容;
			return managedType == typeof(string);
		}
	}
}
