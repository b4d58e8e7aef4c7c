/*
 * Represents access to a constant attribute by pairing a linked phrase with a base template phrase
 * and an explicit code position. Text, ActualText and the type all come from the base phrase,
 * while the linked phrase is only stored and exposed.
 */
using Landero.TypeModel;

#pragma warning disable 660,661 // operator == ver

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 定数属性へのアクセスを表します。
	/// </summary>
	public class ConstTemplatePhrase : PhraseBase
	{
		private IPhrase linkedPhrase;
		private IPhrase basePhrase;
		/// <summary>
		/// The position is supplied by the caller and is not computed from either phrase.
		/// </summary>
		private CodePosition position;

		internal ConstTemplatePhrase(IPhrase linkedPhrase, IPhrase basePhrase, CodePosition position)
		{
			this.linkedPhrase = linkedPhrase;
			this.basePhrase = basePhrase;
			this.position = position;
		}

		/// <summary>
		/// 連結フレーズを表すフレーズを格納します。
		/// </summary>
		public IPhrase LinkedPhrase
		{
			get
			{
				return linkedPhrase;
			}
		}

		/// <summary>
		/// テンプレート部を表すフレーズを格納します。
		/// </summary>
		public IPhrase BasePhrase
		{
			get
			{
				return basePhrase;
			}
		}

		public override CodePosition Position
		{
			get { return position; }
		}

		public override string ActualText
		{
			get
			{
				return basePhrase.ActualText;
			}
		}

		/// <summary>
		/// The display text equals ActualText, which is the base phrase's actual text.
		/// </summary>
		public override string DisplayText
		{
			get { return ActualText; }
		}

		public override string Text
		{
			get
			{
				return basePhrase.Text;
			}
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.ConstTemplatePhrase;
			}
		}

		public override PType GetPType()
		{
			return basePhrase.GetPType();
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", this.Text, GetType().Name);
		}
	}
}
