/*
 * A string built from several pieces. Text and Range span all of them, ActualText joins only the
 * inner ones, and the type is always the String type from PluginManager.
 */
using System.Text;
using Landero.TypeModel;
using Landero.CoreLibrary;

using Landero.Model.Phrase;

namespace Landero.Model
{
    /// <summary>
    /// 連結された文字列を表す句
    /// </summary>
    [種類Attribute(ClassLoadMode.Disable)]
    public class 連結文字列句 :
        PhraseContainer,
        IConstantPhrase
    {
        internal readonly IPhrase[] phrases;

        internal 連結文字列句(PhraseCollection list)
        {
            // Takes a snapshot of the list, so later changes to the list do not reach this phrase.
            this.phrases = list.ToArray();
        }

        public override IPhrase[] Phrases
        {
            get { return this.phrases; }
        }
        /// <summary>
        /// 中の字句
        /// </summary>
        public override string ActualText
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // Skips the first and last element, treating them as the outer delimiters.
                // Enclosures and string constants contribute their raw Text, quotes included, and
                // other pieces their ActualText. Example: [A, B, C, D] joins B and C; fewer than
                // three elements give the empty string.
                for (int i = 1; i < phrases.Length - 1; i++)
                {
                    if (囲い句.IsSuitable(phrases[i]))
                    {
                        builder.Append(phrases[i].Text);
                    }
                    else
                    {
                        builder.Append(phrases[i].ActualText);
                    }
                }
                return builder.ToString();
            }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.連結文字列句; }
        }

        public override PType GetPType()
        {
            return Landero.TypeModel.PluginManager.ConvertType( WKTypes.String);
        }


        #region IPhrase メンバ
        /// <summary>
        /// 中の値を含む文字列化
        /// 例：
        /// 「当記述は「'Text with 'Quote' or "DoubleQutoed".'」です。」
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
        #endregion
    }
}
