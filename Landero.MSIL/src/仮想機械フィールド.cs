/*
 * Wraps an emitted FieldBuilder and reads its name and field type from the builder.
 */
using System;
using System.Reflection.Emit;

namespace Landero.MSIL
{
	[種類(DocUrl = "/plugins/msil/vfield.htm")]
	public class 仮想機械フィールド : ILanderoClass
	{
		internal FieldBuilder Field;

		public 仮想機械フィールド(FieldBuilder field)
		{
			this.Field = field;
		}

		public string 名前
		{
			get { return Field.Name; }
		}

		public Type 型
		{
			get { return Field.FieldType; }
		}
	}
}
