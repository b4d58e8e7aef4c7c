/*
 * Token for a property name that keeps the IPPropertyInfo it was resolved to and answers with it:
 * its type is the property's value type, MemberInfo and PropertyInfo return the same object, and
 * DisplayText builds a label from the declaring type, the written text and the value type.
 */
using System;
using Landero.TypeModel;
using Landero.Model.Phrase;
using Landero.Parser;

namespace Landero.Model
{
	/// <summary>
	/// プロパティ名（設定項目）を表現します。
	/// </summary>
	public class 設定項目名字句 : 種類メンバ名字句
	{

		#region フィールド (1)

		private IPPropertyInfo prop;

		#endregion フィールド

		#region コンストラクタ (3)

		internal 設定項目名字句( string inputtext, IPPropertyInfo prop )
			: base( inputtext )
		{
			this.prop = prop;
		}

		internal 設定項目名字句( string inputtext, IPPropertyInfo prop, CodePosition position)
			: base( inputtext, position)
		{
			this.prop = prop;
			// Position is assigned again after the base constructor has received the same value,
			// so both paths end with an identical position.
			this.Position = position;
		}

		internal 設定項目名字句( string inputtext, IPPropertyInfo prop, CodeRange range )
			: base( inputtext, range )
		{
			this.prop = prop;
		}

		#endregion コンストラクタ

		#region プロパティ (2)

		public override string DisplayText
		{
			get
			{
				string type;
				// With no value type, the type suffix is left out entirely.
				if( prop.ValueType != null ) type = ":" + prop.ValueType.Name; else type = "";
				// Example: declaring type A, written text x and value type B give "Aのx:B (設定項目)";
				// with no value type the result is "Aのx (設定項目)".
				return prop.DeclaringType.Name + "の" + base.DisplayText + type + " (設定項目)";
			}
		}

		#endregion プロパティ

		#region IPhrase メンバ (2)

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.PropertyNameToken;
			}
		}

		public override PType GetPType()
		{
			// Returns null when the property has no value type, in the same case where DisplayText
			// drops its suffix.
			return prop.ValueType;
		}

		/// <summary>
		/// この複合語クラス内部のプロパティ表現を取得する
		/// </summary>
		public IPPropertyInfo PropertyInfo
		{
			get { return prop; }
		}

		public override IPMemberInfo MemberInfo
		{
			get { return prop; }
		}

		#endregion IPhrase メンバ
	}
}
