/*
 * Turns a statement collection back into source text by delegating to the collection's own
 * ToString.
 */
namespace Landero.Model
{
    /// <summary>
    /// 文の一覧を、書かれたとおりのプログラムの文字列にします。
    /// </summary>
    public class ScriptGenerator
    {
        /// <summary>
        /// 文の一覧 (閉じる文を含む) を連ねた文字列を返します。
        /// </summary>
        public string GenerateString(StatementCollection statements)
        {
            // A null collection gives an empty string instead of throwing.
            if (statements == null)
            {
                return string.Empty;
            }
            return statements.ToString();
        }
    }
}
