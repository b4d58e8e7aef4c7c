namespace Landero.TypeModel
{
    /// <summary>
    /// Splits a verb's full name into the stem its conjugated forms are built on (see 動詞語.TermName).
    /// </summary>
    internal static class Conjugation
    {
        /// <summary>
        /// "実行する" gives "実行", "取る" gives "取", "食べる" gives "食"; a name that does not end in
        /// hiragana, such as "表示", is its own stem.
        /// </summary>
        internal static string GetStem(string fullName)
        {
            if (fullName.Length > 2 && fullName.EndsWith("する"))
            {
                return fullName.Substring(0, fullName.Length - 2);
            }
            // 一段 verbs ("数える", "閉じる") leave the whole okurigana: the stem is "数", "閉".
            if (fullName.Length > 2 && fullName.EndsWith("る") && "いきしちにひみりぎじびぴえけせてねへめれげぜでべぺ".IndexOf(fullName[fullName.Length - 2]) >= 0)
            {
                return fullName.Substring(0, fullName.Length - 2);
            }
            if (fullName.Length > 1 && fullName[fullName.Length - 1] >= '\u3041' && fullName[fullName.Length - 1] <= '\u3096')
            {
                return fullName.Substring(0, fullName.Length - 1);
            }
            return fullName;
        }
    }
}
