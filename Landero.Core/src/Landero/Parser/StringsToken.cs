namespace Landero.Parser
{
	using System;
	using Landero.Model;
	using Landero.Model.Phrase;

	/// <summary>
	/// 文字列を表す字句です。
	/// </summary>
	public abstract class StringsToken : Token
	{
		/// <summary>
		/// 文字列のインデックスを表します。
		/// </summary>
		protected readonly int index;

		/// <summary>
		/// 文字列を取得します。
		/// </summary>
		/// <param name="index">文字列のインデックス。</param>
		public abstract string this[int index] { get; }
		#region コンストラクタ
		/// <summary>
		/// 文字列字句クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="index">文字列のインデックス。</param>
		protected StringsToken(int index)
		{
			// Rejects -1 as a "not found" result from a lookup; other negative values are not
			// checked here.
			if (index == -1) throw new ArgumentException("index");
			this.index = index;
		}
		#endregion
		#region プロパティ
		/// <summary>
		/// 文字を取得します。
		/// </summary>
		public override string Text
		{
			// Text is produced by the subclass indexer, so an index out of its range fails only
			// when Text is read.
			get { return this[index]; }
		}
		#endregion
	}
}
