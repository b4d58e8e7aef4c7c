/*
 * Wraps a PropertyBuilder together with the 仮想機械クラス that owns it. 仮想機械メソッド objects can be attached
 * as its getter and setter. The name and type are read directly from the builder.
 */
using System;
using System.Reflection.Emit;

namespace Landero.MSIL
{
	/// <summary>
	/// 仮想機械プロパティに関する操作をするクラスです。
	/// </summary>
	[種類(DocUrl = "/plugins/msil/vproperty.htm")]
	public class 仮想機械プロパティ : ILanderoClass
	{
		internal 仮想機械クラス parentClass;
		internal PropertyBuilder propBuilder;

		public 仮想機械プロパティ(PropertyBuilder propBuilder, 仮想機械クラス parentClass)
		{
			this.propBuilder = propBuilder;
			this.parentClass = parentClass;
		}

		[自分("へ"), 手順名(new string[] { "ゲッタとして", "設定" })]
		public void ゲッタを設定([を]仮想機械メソッド メソッド)
		{
			// PropertyBuilder rejects a null MethodBuilder, so the given method must already hold
			// one.
			propBuilder.SetGetMethod(メソッド.Method);
		}

		[自分("へ"), 手順名(new string[] { "セッタとして", "設定" })]
		public void セッタとして設定([を]仮想機械メソッド メソッド)
		{
			// Setting an accessor again replaces the one set before it.
			propBuilder.SetSetMethod(メソッド.Method);
		}

		/// <summary>
		/// 仮想機械プロパティの名前を取得します。
		/// </summary>
		public string 名前
		{
			get { return propBuilder.Name; }
		}

		/// <summary>
		/// 仮想機械プロパティの型を取得します。
		/// </summary>
		public Type 型
		{
			get { return propBuilder.PropertyType; }
		}
	}
}
