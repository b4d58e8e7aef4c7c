/*
 * Remark tokens. RemarkToken keeps the whole remark text, and RemarkText strips two characters
 * from each end. InlineRemarkToken stores its prefix apart from the body and rebuilds Text and
 * TextLength from both. Both types are ISpaceRemarkToken, which ArrayPhrase and CommaEnumPhrase
 * skip.
 */
using Landero.Model.Phrase;

namespace Landero.Model
{
	/// <summary>
	/// コメント文全体を表します
	/// </summary>
	public class RemarkToken : Token, ISpaceRemarkToken
	{
		#region フィールド (1)

		protected string text;

		#endregion フィールド

		#region コンストラクタ (1)

		internal RemarkToken( string text )
		{
			this.text = text;
		}
		#endregion コンストラクタ

		#region IToken メンバ

		public override string Text
		{
			get { return text; }
		}

		/// <summary>
		/// コメントの中身を取得します
		/// </summary>
		public string RemarkText
		{
			// Expects two-character delimiters at both ends: a 10-character text yields the 6
			// characters between them. A text shorter than 4 characters makes Substring throw.
			get { return text.Substring( 2, text.Length - 4 ); }
		}

		#endregion

		#region IPhrase メンバ

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.RemarkToken;
			}
		}

		#endregion

	}

	#region InlineRemarkToken

	/// <summary>
	/// 行末コメントを表します
	/// </summary>
	public class InlineRemarkToken : RemarkToken
	{
		#region フィールド (1)

		private readonly string _prefix;

		#endregion フィールド

		#region コンストラクタ (1)

		internal InlineRemarkToken( string prefix, string text )
			: base( text )
		{
			// A null prefix defaults to ーー.
			if( prefix == null ) _prefix = "ーー";
			else _prefix = prefix;
		}

		#endregion コンストラクタ

		#region プロパティ (3)

		/// <summary>
		/// 接頭語を取得します
		/// </summary>
		public string Prefix
		{
			get { return _prefix; }
		}

		/// <summary>
		/// 接頭語部を除いた注釈の実体を取得します
		/// </summary>
		public string InnerText
		{
			get { return text; }
		}

		public override int TextLength
		{
			// Counts prefix and body so that it matches Text. For example, prefix ーー with body abc
			// gives 5.
			get { return this._prefix.Length + this.text.Length; }
		}

		public override string Text
		{
			get { return this._prefix + this.text; }
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.InlineRemarkToken; }
		}

		#endregion プロパティ
	}
	#endregion

}
