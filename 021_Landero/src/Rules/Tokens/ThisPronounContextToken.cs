namespace Landero.Model
{
    /// <summary>
    /// 代名詞「これ」を、文脈の種類で決める字句です。
    /// </summary>
    public class ThisPronounContextToken : これ代名詞字句
    {
        internal ThisPronounContextToken(Rules.IVariableStore store)
        {
            Bind(store);
        }
    }
}
