namespace Landero.Model
{
    /// <summary>
    /// 代名詞「これ」を、文脈の種類で決める字句です。
    /// </summary>
    public class ThisPronounContextToken : これ代名詞字句
    {
        internal ThisPronounContextToken(Rules.IVariableStore store)
        {
            // Made without a context (a designer writing code), it takes its type from the sentence alone.
            if (store != null) Bind(store);
        }
    }
}
