/*
 * Converts a matched conjunction keyword, built from Words.接続詞, into either a logical-and or a
 * logical-or token. IsType accepts 接続詞字句 and its subtypes, and IsPhraseType accepts the two phrase
 * kinds. FindToken chooses between the two tokens by the integer tag of the matched rule. Callers
 * use the single shared Instance.
 */
using System;

using Rules;

using Landero;
using Landero.Model;

using キイワード種別 = Rules.KeywordMatcher;
using オブジェクト = Rules.TaggedRule<int>;
using 字句表現 = App.Delegates.ParseContext<App.Delegates.IPhraseResolver>;
using キイワード = App.Delegates.CharacterTables;

namespace Converters
{
    /// <summary>
    /// 接続詞字句
    /// </summary>
    class ConjunctionRule : キイワード種別
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private ConjunctionRule()
            : base(Words.接続詞)
        {
        }

        /// <summary>
        /// 指定字句型を受け入れるかどうかを判定
        /// </summary>
        /// <param name="c">字句型</param>
        /// <returns>判定結果</returns>
        public override bool IsType(Type c)
        {
            return typeof(接続詞字句).IsAssignableFrom(c);
        }

        /// <summary>
        /// 指定句の属性を受け入れる場合trueを返します
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public override bool IsPhraseType(PhraseTypes c)
        {
            return c == PhraseTypes.論理積字句 || c == PhraseTypes.論理和字句;
        }

        /// <summary>
        /// 指定字句表現を具象字句に変換
        /// </summary>
        /// <param name="c">解析対象の字句表現</param>
        /// <param name="e">字句表現の文字列</param>
        /// <returns>具象字句</returns>
        public override Token FindToken(字句表現 c, string e)
        {
            int g = (c.GetMatchedRule() as オブジェクト).Value();
            // Only tag 0 gives 論理積字句; any other value, whether 1, 2 or negative, gives 論理和字句. A
            // conjunction word with any new tag other than 0 therefore becomes an or.
            if (g == 0)
            {
                //識別子が「0」の場合は論理積字句
                return new 論理積字句(g);
            }
            else
            {
                //それ以外の場合は論理和字句
                return new 論理和字句(g);
            }
        }

        public static readonly ConjunctionRule Instance = new ConjunctionRule();
    }
}
