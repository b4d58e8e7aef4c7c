/*
 * Holds a member name and the value assigned to it as a two-child phrase container. Its display
 * text joins the two children's display texts with "=", and its type is taken from the assigned
 * value rather than from the member.
 */
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
    /// <summary>
    /// AssignPropertyPhraseを表します。
    /// </summary>
    public class AssignPropertyPhrase : PhraseContainer
	{
		public readonly IPhrase MemberName;
		public readonly IPhrase AssignValue;
		private IPhrase[] phrases;

		/// <summary>
		/// あるプロパティの取得、またはそのプロパティに対して値を設定するための情報を格納する、AssignPropertyPhraseの新しいインスタンスを初期化します。
		/// </summary>
		internal AssignPropertyPhrase(IPhrase memberName, IPhrase assignValue)
		{
			MemberName = memberName;
			AssignValue = assignValue;
			// Phrases returns this array itself, so the child order is always the name, then the
			// value.
			phrases = new[] { memberName, assignValue };
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", this.Text, GetType().Name);
		}

		public override string DisplayText
		{
			get
			{
				return MemberName.DisplayText + "=" + AssignValue.DisplayText;
			}
		}

		public override IPhrase[] Phrases
		{
			get
			{
				return phrases;
			}
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.AssignPropertyPhrase;
			}
		}

		public override PType GetPType()
		{
			return AssignValue.GetPType();
		}
	}
}
