using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// ブロックの内側だけで使う変数を表します。
	/// </summary>
	public class PInnerVariable : PVariable
	{
		readonly VariableList innerVariables;

		/// <summary>
		/// Slot of this variable in its block's value array; -1 while it has none.
		/// </summary>
		internal int aok = -1;

		public PInnerVariable(string name, PType type, VariableList innerVariables)
			: base(name, type)
		{
			this.innerVariables = innerVariables;
		}

		/// <summary>この変数を持つブロックの変数一覧を取得します。</summary>
		public VariableList InnerVariables
		{
			get { return innerVariables; }
		}

		public override VariableKind Kind
		{
			get { return VariableKind.Inner; }
		}

		public override bool IsAllocated
		{
			get { return aok != -1; }
		}

		public override string DisplayMode
		{
			get { return base.DisplayMode + "変数"; }
		}
	}
}
