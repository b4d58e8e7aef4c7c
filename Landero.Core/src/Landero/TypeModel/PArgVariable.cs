/*
 * Models a procedure argument as a variable that remembers its declaring procedure and whether it
 * is passed by reference or used to return a result. Its type can stay open at declaration and be
 * set later through the IPendingType hook. That hook takes the same SetType path as an explicitly
 * set argument type. Whether a type was written decides static or dynamic typing.
 */
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 手順の引数を表す変数です。
	/// </summary>
	public class PArgVariable : PVariable, IPendingType
	{
		Procedure declared;
		bool isByRef;
		bool isForOut;

		public PArgVariable(string name, PType type, Procedure declared)
			: base(name, type)
		{
			this.declared = declared;
		}

		/// <summary>宣言された手順を取得します。</summary>
		public Procedure Declared
		{
			get { return declared; }
			// Internal setter, so the owning procedure can be reassigned after construction.
			internal set { declared = value; }
		}

		/// <summary>参照渡しの引数かどうかを取得または設定します。</summary>
		public bool IsByRef
		{
			get { return isByRef; }
			set { isByRef = value; }
		}

		/// <summary>結果を返すための引数かどうかを取得または設定します。</summary>
		public bool IsForOut
		{
			get { return isForOut; }
			set { isForOut = value; }
		}

		/// <summary>
		/// 引数に種類が書かれていれば型を決めて扱い、なければ渡された値のまま扱います。
		/// </summary>
		public override TypingMode GetTypingMode()
		{
			return HasExplicitType() ? TypingMode.Static : TypingMode.Dynamic;
		}

		/// <summary>引数の種類を設定します。</summary>
		public void SetArgumentType(PType type)
		{
			SetType(type);
		}

		/// <summary>宣言の時にまだ決まらなかった引数の種類を、後で決まった種類に設定します。</summary>
		public void SetPendingType(PType ptype)
		{
			// The IPendingType entry point; it only delegates to SetArgumentType.
			SetArgumentType(ptype);
		}

		public override VariableKind Kind
		{
			get { return VariableKind.Argument; }
		}

		public override string DisplayMode
		{
			// Appends 引数 to whatever text the base class shows.
			get { return base.DisplayMode + "引数"; }
		}
	}
}
