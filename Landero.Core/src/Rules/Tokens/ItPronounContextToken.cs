/*
 * A それ pronoun token that binds itself to the given variable store when it is created.
 */
namespace Landero.Model
{
    /// <summary>
    /// 代名詞「それ」を、文脈が記録した句で決める字句です。
    /// </summary>
    public class ItPronounContextToken : それ代名詞字句
    {
        internal ItPronounContextToken(Rules.IVariableStore store)
        {
            Bind(store);
        }
    }
}
