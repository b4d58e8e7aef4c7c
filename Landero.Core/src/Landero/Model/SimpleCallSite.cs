/*
 * Gathers the methods a call phrase can bind to on a given type: a 動詞字句 phrase contributes each
 * overload of its verb whose declaring type the target type inherits, and any other phrase is
 * resolved through the type's own verb or implementation lookup.
 */
using System.Collections.Generic;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 単純な呼び出しを行うために仮想的に定義された呼び出し先のオブジェクト定
    /// </summary>
    public class SimpleCallSite
    {
        /// <summary>
        /// 自分と同じ型の対象物を相手にしてのみ実行可能な呼び出し
        /// </summary>
        internal static OverloadCollection CollectOverloads(PType a, Phrase.IPhrase b)
        {
            OverloadCollection d = new OverloadCollection();
            動詞字句 e;
            if (b is 動詞字句)
            {
                e = b as 動詞字句;
                foreach (PMethodInfo m in e.Verb.Overloads)
                {
                    if (a.IsInherit(m.DeclaringType))
                    {
                        d.Add(m);
                    }
                }
            }
            else if (a.TryGetMethodByVerbOrImpl(b, out PMethodInfo[] c))
            {
                d.AddRange(c);
            }
            // When neither branch finds anything, the result is an empty collection, not null.
            return d;
        }
    }
}
