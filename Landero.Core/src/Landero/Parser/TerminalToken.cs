namespace Landero.Parser
{
	using System;
	using Landero.Model;
	using Landero.Model.Phrase;

	/// <summary>
	/// 終端字句を表します。
	/// </summary>
	public abstract class TerminalToken : Token, ILiteralPhrase
	{
		/// <summary>
		/// 内容文字列。
		/// </summary>
		protected string text;
		#region コンストラクタ
		/// <summary>
		/// コードに依存しないインスタンスの初期化に使用されます。
		/// </summary>
		/// <param name="value">内容文字列。</param>
		protected TerminalToken(string value) : this(value, CodeRange.Empty) { }
		/// <summary>
		/// 終端字句クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="value">内容文字列。</param>
		/// <param name="range">字句がコード上で取る範囲。</param>
		protected TerminalToken(string value, CodeRange range) : base(range)
		{
			// The text is stored as given, so it may be null.
			this.text = value;
		}
		#endregion

		/// <summary>
		/// 終端字句の内容と対象の文字列を比較します。
		/// </summary>
		/// <param name="strings">比較対象の文字列。</param>
		/// <returns>終端字句の内容と一致していた場合は true、　一致していない場合は false。</returns>
		public bool Match(string[] strings)
		{
			// Uses ordinal string equality; a null array throws, and a null text matches only a
			// null entry.
			return Array.IndexOf(strings, this.text) != -1;
		}
		internal bool Match(string text)
		{
			// Returns true only for a one-character argument that equals the stored token text.
			if (text.Length != 1)
				return false;
			for (int i = 0; i < text.Length; i++)
			{
				if (this.text == text[i].ToString())
					return true;
			}
			return false;
		}
		/// <summary>
		/// 句の内容文字列を取得します。
		/// </summary>
		public override string Text
		{
			get { return this.text; }
		}
	}
}
