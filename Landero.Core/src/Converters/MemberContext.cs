using Rules;

namespace Converters {
	/// <summary>
	/// 種類の名前に続く括弧の中で、設定項目へ値を与える句を読む間の文脈です。
	/// 宣言などはすべて外側の文脈に任せます。
	/// </summary>
	class MemberContext : StatementScope {
		internal MemberContext(IVariableStore parent) : base(parent) {
		}
		/// <summary>
		/// 値の句を読むときに使う外側の文脈を取得します。
		/// </summary>
		internal IVariableStore GetVariableStore() {
			return parentScope;
		}
	}
}
