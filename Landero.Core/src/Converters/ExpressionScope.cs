using Landero.TypeModel;
using Rules;

namespace Converters {
	/// <summary>
	/// 対象を限って書いた文 (対象限定文) の本体を読む間の文脈です。
	/// 本体では対象の種類のメンバの名前がそのまま使えます。
	/// </summary>
	class ExpressionScope : StatementScope {
		internal PType TargetType;
		internal ExpressionScope(IVariableStore parent) : base(parent) {
		}
		/// <summary>
		/// Members of the target type, its own or inherited, count as declared inside the body, since
		/// their names are registered for it.
		/// </summary>
		public override bool IsDeclared (IPMemberInfo member) {
			if (TargetType != null && member.DeclaringType != null && TargetType.IsInherit(member.DeclaringType)) {
				return true;
			}
			return base.IsDeclared(member);
		}
	}
}
