using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 変数定義を表す基本クラスです。名前と値の種類を持ちます。
	/// </summary>
	public abstract class PVariable
	{
		readonly string name;
		PType valueType;
		/// <summary>
		/// True while the value type was guessed from the values given, not written in the script.
		/// </summary>
		bool typeInferred;

		protected PVariable(string name, PType type)
		{
			this.name = name;
			this.valueType = type;
		}

		/// <summary>変数名を取得します。</summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>変数の値の種類を取得します。未定なら null です。</summary>
		public PType ValueType
		{
			get { return valueType; }
		}

		/// <summary>変数の種類（フィールド、引数、局所、内部）を取得します。</summary>
		public abstract VariableKind Kind { get; }

		/// <summary>変数の表示上の区分を取得します。</summary>
		public virtual string DisplayMode
		{
			get { return string.Empty; }
		}

		/// <summary>値の格納位置が割り当て済みかどうかを取得します。</summary>
		public virtual bool IsAllocated
		{
			get { return false; }
		}

		/// <summary>属している宣言を取得します。</summary>
		public virtual IDeclarationCode Owner
		{
			get { return null; }
		}

		/// <summary>
		/// 型付けの方法を取得します。型を決めて扱う変数は Static です。
		/// </summary>
		public virtual TypingMode GetTypingMode()
		{
			return TypingMode.Static;
		}

		/// <summary>スクリプトに書かれた種類を設定します。</summary>
		protected void SetType(PType type)
		{
			this.valueType = type;
			this.typeInferred = false;
		}

		/// <summary>宣言で指定された種類を設定します。</summary>
		public void SetPType(PType type)
		{
			SetType(type);
		}

		/// <summary>与えられた値から推論した種類を設定します。</summary>
		public void SetValueType(PType type)
		{
			this.valueType = type;
			this.typeInferred = true;
		}

		/// <summary>
		/// 種類が書かれていなければ、指定した種類を推論した種類として設定します。
		/// </summary>
		public void InferType(PType type)
		{
			if (!HasExplicitType())
			{
				SetValueType(type);
			}
		}

		/// <summary>
		/// 呼び出し側の使い方から分かった種類を設定します。推論済みの印は付けません。
		/// </summary>
		public void SetReceiverType(PType type)
		{
			this.valueType = type;
		}

		public bool IsTypeInferred()
		{
			return typeInferred;
		}

		public bool HasExplicitType()
		{
			return valueType != null && !typeInferred;
		}

		/// <summary>
		/// 値をこの変数に代入できるかを判定し、必要なら変数の種類に変換します。
		/// </summary>
		public bool TryAcceptValue(ref ILanderoValue value)
		{
			return PConverter.TryCast(valueType, ref value);
		}

		public override string ToString()
		{
			return name;
		}
	}
}
