/*
 * Turns a matched condition-end keyword, built from Words.条件末尾, into a 条件末尾字句 that carries the
 * matched rule's integer tag. IsType and IsPhraseType answer whether this matcher serves a
 * requested token type or phrase kind. The private constructor leaves the shared Instance as the
 * only object.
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
    /// 条件末尾字句
    /// </summary>
    class ConditionEndRule : キイワード種別
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private ConditionEndRule()
            : base(Words.条件末尾)
        {
        }

        /// <summary>
        /// 指定字句型を受け入れるかどうかを判定
        /// </summary>
        /// <param name="c">字句型</param>
        /// <returns>判定結果</returns>
        public override bool IsType(Type c)
        {
            // The test runs the opposite way from BooleanRule. It accepts 条件末尾字句 itself or any
            // base type of it, such as Token or object, but not a subclass of it.
            return c.IsAssignableFrom(typeof(条件末尾字句));
        }

        /// <summary>
        /// 指定句の属性を受け入れる場合trueを返します
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public override bool IsPhraseType(PhraseTypes c)
        {
            // The phrase kind is looked up from the token type through PPhrase.GetPhraseType
            // rather than named directly, so it follows whatever that lookup returns for 条件末尾字句.
            return c == Landero.Model.PPhrase.GetPhraseType(typeof(条件末尾字句));
        }

        /// <summary>
        /// 指定字句表現を具象字句に変換
        /// </summary>
        /// <param name="c">解析対象の字句表現</param>
        /// <param name="e">字句表現の文字列</param>
        /// <returns>具象字句</returns>
        public override Token FindToken(字句表現 c, string e)
        {
            // Every tag yields the same token class; the tag is only passed on as the token's
            // identifier.
            return new 条件末尾字句((c.GetMatchedRule() as オブジェクト).Value());
        }

        public static readonly ConditionEndRule Instance = new ConditionEndRule();
    }
}
