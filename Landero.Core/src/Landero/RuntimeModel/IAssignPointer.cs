namespace Landero.RuntimeModel
{
	using System;

	using Landero.TypeModel;

	/// <summary>
	/// <see cref="PAssignExpression"/>に代入される代入式を表します。
	/// </summary>
	public interface IAssignPointer
	{
		/// <summary>
		/// 代入する値を渡します。
		/// </summary>
		void Assign( ILanderoValue value );
		/// <summary>
		/// 代入する値のタイプを取得します。
		/// </summary>
		PType ValueType
		{ get; }
		/// <summary>
		/// 代入式の名を取得します。
		/// </summary>
		string Name
		{ get; }

	}
}
