/*
 * Converts a matched boolean keyword into a true or false token. The base keyword matcher is built
 * from Landero.Words.真偽値. IsType and IsPhraseType tell callers which token types and phrase kinds
 * this matcher serves, and FindToken reads the integer tag of the matched rule to pick the
 * concrete token. The private constructor means the shared Instance is the only object.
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
    /// 真偽値字句
    /// </summary>
    class BooleanRule : キイワード種別
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private BooleanRule()
            : base(Landero.Words.真偽値)
        {
        }

        /// <summary>
        /// 指定字句型を受け入れるかどうかを判定
        /// </summary>
        /// <param name="c">字句型</param>
        /// <returns>判定結果</returns>
        public override bool IsType(Type c)
        {
            // Accepts 真偽値字句 and any subtype, so a request for 真値字句 or 偽値字句 alone also matches.
            return typeof(真偽値字句).IsAssignableFrom(c);
        }

        /// <summary>
        /// 指定句の属性を受け入れる場合trueを返します
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public override bool IsPhraseType(PhraseTypes c)
        {
            return c == PhraseTypes.真値字句 || c == PhraseTypes.偽値字句;
        }

        /// <summary>
        /// 指定字句表現を具象字句に変換
        /// </summary>
        /// <param name="c">解析対象の字句表現</param>
        /// <param name="e">字句表現の文字列</param>
        /// <returns>具象字句</returns>
        public override Token FindToken(字句表現 c, string e)
        {
            // The matched rule is expected to be a TaggedRule<int>, and its integer tag alone
            // decides the token.
            int g = (c.GetMatchedRule() as オブジェクト).Value();
            // Tags 0, 2 and 4 and every tag above 5 give a true token, while tags 1, 3 and 5 give
            // a false token. For example, tag 6 is even and tag 7 is above 5, so both are true.
            if (g % 2 == 0 || g > 5)
            {
                //識別子が偶数または5より大きい場合は真値字句
                return new 真値字句(g);
            }
            //それ以外の場合は偽値字句
            return new 偽値字句(g);
        }

        public static readonly BooleanRule Instance = new BooleanRule();
    }
}
