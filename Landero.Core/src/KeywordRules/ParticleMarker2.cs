namespace KeywordRules
{
    using Landero.Model;

    /// <summary>
    /// 手順の補語に数えない助詞として登録される字句です。
    /// </summary>
    internal class ParticleMarker2 : 助詞字句
    {
        /// <summary>
        /// The text is the spelling TokenMatcher registers for this token.
        /// </summary>
        public ParticleMarker2() : base(Resources.StringTable.GetString259())
        {
        }
    }
}
