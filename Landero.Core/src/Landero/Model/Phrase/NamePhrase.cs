using System;
using System.Collections.Generic;

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 変数を置かずにその場に一時的に設定される値の名前を格納します。
	/// （例：このような形式として扱うメソッド呼び出しのためだけに用いられる。）
	/// </summary>
	public class NamePhrase : PhraseBase
	{
		string text;
		CodePosition position;

		internal NamePhrase(string text)
		{
			this.text = text;
			position = CodePosition.Empty;
		}

		internal NamePhrase(string text, CodePosition position)
		{
			this.text = text;
			this.position = position;
		}

		/// <summary>
		/// Text and position are both derived from the whole collection, so the name covers every
		/// phrase passed in.
		/// </summary>
		internal NamePhrase(ICollection<IPhrase> phrases)
		{
            text = PPhrase.GetText(phrases);
            position = PPhrase.GetPosition(phrases);
		}


		/// <summary>
		/// 式に現れた位置情報を取得(EditorServiceへの情報提供範囲)
		/// </summary>
		public override CodePosition Position
		{
			get { return position; }
		}

		/// <summary>
		/// 文として記述された値を取得します（「"」括弧で囲まれているか）
		/// </summary>
		public bool IsQuoted
		{
			get
			{
				// The text counts as quoted when it has at least two characters and both its first
				// and last characters are an ASCII or full-width quote.
				return text.Length >= 2 && (text.StartsWith("\"") || text.StartsWith("”")) && (text.EndsWith("\"") || text.EndsWith("”"));
			}
		}

		public override string ActualText
		{
			get
			{
				// One character is dropped from each end. Quoted text always has at least two
				// characters.
				if (IsQuoted)
				{
					return text.Substring(1, text.Length - 2);
				}
				else
				{
					return text;
				}
			}
		}

		public override string DisplayText
		{
			get
			{
				return ActualText;
			}
		}

		public override string Text
		{
			get { return text; }
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.NamePhrase;
			}
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", this.Text, GetType().Name);
		}
	}
}
