namespace Landero.Parser
{
	using Landero.Runtime;
	using Landero.Model;
	using Landero.Model.Phrase;

	/// <summary>
	/// 記号一文字を表す字句です。
	/// </summary>
	public abstract class 一文字記号字句 : Token, ISymbolToken
	{
		/// <summary>
		/// 記号文字のインデックスを表します。
		/// </summary>
		protected readonly int index;

		/// <summary>
		/// 記号文字を取得します。
		/// </summary>
		/// <param name="index">記号文字のインデックス。</param>
		public abstract char this[int index] { get; }
		#region コンストラクタ
		/// <summary>
		/// 一文字記号字句クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="index">記号文字のインデックス。</param>
		protected 一文字記号字句(int index) : base()
		{
			// The index is kept as given; the subclass indexer decides which indexes are valid.
			this.index = index;
		}
		#endregion
		#region プロパティ
		/// <summary>
		/// 記号を取得します。
		/// </summary>
		public override string Text
		{
			// The index stored at construction selects the character, so the text is always
			// exactly one character long.
			get { return this[index].ToString(); }
		}
		/// <summary>
		/// 句の種類を取得します。
		/// </summary>
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.一文字記号字句; }
		}
		#endregion
	}
}
