/*
 * Represents a parsed field-name token bound to an IPField. The token reports the field's value
 * type as its own type and the field itself as its member info, and it builds a display text from
 * these.
 */
using System;
using Landero.Parser;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Landero.RuntimeModel;
using Landero.Properties;

namespace Landero.Model {
	/// <summary>
	/// 種類変数トークンを表します。
	/// </summary>
	public class フィールド名字句 : 種類メンバ名字句 {
		IPField mFieldInfo;
		internal フィールド名字句(string value, IPField fieldInfo)
			: base(value) {
			mFieldInfo = fieldInfo;
		}
		internal フィールド名字句(string value, IPField fieldInfo, CodePosition position)
			: base(value, position) {
			mFieldInfo = fieldInfo;
			Position = position;
		}
		public override PhraseTypes PhraseType {
			get {
				return PhraseTypes.FieldNameToken;
			}
		}
		public override PType GetPType() {
			return mFieldInfo.ValueType;
		}
		public IPField FieldInfo {
			get {
				return mFieldInfo;
			}
		}
		public override IPMemberInfo MemberInfo {
			get {
				return mFieldInfo;
			}
		}
		public override string DisplayText {
			get {
				// Example: if DeclaringType.Name is 点, base.DisplayText is x and the value type is
				// 数値, the result is 点のx:数値 (種類変数). The ":type" part is dropped when ValueType is
				// null.
				string type;
				if (mFieldInfo.ValueType != null) {
					type = ":" + mFieldInfo.ValueType.Name;
				} else {
					type = "";
				}
				return mFieldInfo.DeclaringType.Name + "の" + base.DisplayText + type + " (種類変数)";
			}
		}
	}
}
