/*
 * A particle token whose text is fixed to the word である from Words.
 */
namespace KeywordRules
{
    using Landero;
    using Landero.Model;

    /// <summary>
    /// 「である」を助詞として表す字句です。値に付くと変数の宣言を表します。
    /// </summary>
    internal class ParticleMarker : 助詞字句
    {
        public ParticleMarker() : base(Words.である)
        {
        }
    }
}
