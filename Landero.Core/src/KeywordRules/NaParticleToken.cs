/*
 * A particle token that only passes its given text to its base.
 */
namespace KeywordRules
{
    using Landero.Model;

    /// <summary>
    /// 名詞句をつなぐ助詞の字句です。
    /// </summary>
    internal class NaParticleToken : 助詞字句
    {
        internal NaParticleToken(string value) : base(value)
        {
        }
    }
}
