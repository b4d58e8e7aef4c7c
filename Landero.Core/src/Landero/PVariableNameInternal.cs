using System;
using Landero.RuntimeModel;
using Landero.Model.Phrase;

namespace Landero
{
	/// <summary>
	/// Script上に現れた変数を示すクラスです。
	/// </summary>
	/// <remarks>ローカル変数でなく内部変数である事を明示するクラスです。</remarks>
	public class PVariableNameInternal : PVariableName, ILanderoValue, IPConvertable
	{
		/// <summary>
		/// The scope that holds the variable. Every read and write goes through it.
		/// </summary>
		private ObjectScopeBase scriptFame;
		private IPhrase phrase;

		/// <summary>
		/// <see cref="ObjectScopeBase"/>を指定して、
		/// 指定した<see cref="IPhrase"/>を保持した、<see cref="PVariableNameInternal"/>の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="frame">格納するフレーム</param>
		/// <param name="phrase">格納するフレーズ</param>
		internal PVariableNameInternal(ObjectScopeBase frame, IPhrase phrase)
			: base(phrase.ActualText)
		{
			this.scriptFame = frame;
			this.phrase = phrase;
		}

		/// <summary> 指定した型でこの変数が指す値を返します。</summary>
		/// <typeparam name="T">取得する値の型。</typeparam>
		/// <returns>この変数に格納された値。</returns>
		public override T GetValue<T>()
		{
			// The value is looked up by phrase at each call, so later changes made in the scope
			// are seen.
			return this.scriptFame.GetVariableValue<T>(this.phrase);
		}

		/// <summary> 指定した値でこの変数の値を設定します。</summary>
		/// <typeparam name="T">指定する値の型。</typeparam>
		public override void SetValue<T>(T value)
		{
			// The value is converted to a Landero value before it is stored.
			this.scriptFame.SetVariableValue(this.phrase, PConverter.ConvertToLanderoValue(value));
		}
		/// <summary> Landero内で利用する際の型情報を取得します。</summary>
		public Landero.TypeModel.PType LanderoType
		{
			// This member always returns null; it gives no type information.
			get { return null; }
		}
		/// <summary>
		/// Landero内で利用する値を.NET Frameworkで利用する型の値に変換します。
		/// </summary>
		/// <param name="managedType">変換後の型。</param>
		/// <param name="result">成功した際は変換後の値。</param>
		/// <returns>成功した場合はtrue</returns>
		public bool ToManagedValue(Type managedType, out object result)
		{
			// This member always fails; it never gives back a managed value.
			result = null;
			return false;
		}
	}
}
