/*
 * Represents a formal complement known only by its name part; it matches a call prototype purely
 * by being present in it, with no type check.
 */
using System.Linq;

namespace Landero.TypeModel
{
    /// <summary>
    /// 形式補語を表わします。
    /// </summary>
    [種類("形式補語定義")]
    public class FormalComplement : IComplement
    {
        /// <summary>
        /// 形式補語名を取得します。
        /// </summary>
        public readonly string NamePart;

        /// <summary>
        /// 指定した文字列から<see cref="FormalComplement"/>クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="namePart">この補語の具体的な名称を示す文字列。</param>
        public FormalComplement(string namePart)
        {
            this.NamePart = namePart;
        }

        /// <summary>
        /// 排他的な<see cref="PhraseTypes"/>型を取得します。
        /// </summary>
        public virtual PhraseTypes PhraseType
        {
            get { return PhraseTypes.FormalComplement; }
        }

        /// <returns>補語表名。</returns>
        public override string ToString()
        {
            // For example, a name part of こと gives こと(FormalComplement).
            return string.Format("{0}({1})", NamePart, GetType().Name);
        }

        /// <inheritdoc />
        public string 名前
        {
            get { return this.NamePart; }
        }

        public PassedResult PassedAt(IProcedurePrototype prototype, PType receiverType, bool dontSayLazy, ref int rank)
        {
            // Neither receiverType, dontSayLazy nor rank is used: presence gives CountPerfect, and
            // absence gives Mismatch rather than Missing, so the complement cannot be left out of
            // a call.
            if (prototype.Contains(this))
            {
                return PassedResult.CountPerfect;
            }
            else
            {
                return PassedResult.Mismatch;
            }
        }
    }
}
