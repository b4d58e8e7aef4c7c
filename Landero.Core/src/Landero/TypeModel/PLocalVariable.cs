using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 手順内の局所変数を表します。
	/// </summary>
	public class PLocalVariable : PVariable
	{
		readonly Procedure declared;

		/// <summary>
		/// Slot of this variable in the procedure's local value array; -1 while it has no slot
		/// and its value is kept by name.
		/// </summary>
		internal int aok = -1;

		public PLocalVariable(string name, PType type, Procedure declared)
			: base(name, type)
		{
			this.declared = declared;
		}

		/// <summary>宣言された手順を取得します。</summary>
		public Procedure Declared
		{
			get { return declared; }
		}

		public override VariableKind Kind
		{
			get { return VariableKind.Local; }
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
