/*
 * Holds a type's procedures in insertion order and looks them up by verb name or by fixed kind
 * through linear scans; TryGetProcedure returns only the first match, while TryGetValue gathers
 * every overload that shares the name.
 */
using System.Collections.Generic;

namespace Landero.Model
{
    /// <summary>
    /// 種類が持つ手順の一覧です。
    /// </summary>
    public class ProcedureCollection : List<Procedure>
    {
        /// <summary>
        /// 名前 (動詞) で手順を探します。
        /// </summary>
        public bool TryGetProcedure(string name, out Procedure procedure)
        {
            // Scans in list order and stops at the first match, so when overloads share a verb
            // name the earliest-added one wins; == on strings compares ordinally and is
            // case-sensitive.
            foreach (Procedure item in this)
            {
                if (item.VerbName == name)
                {
                    procedure = item;
                    return true;
                }
            }
            procedure = null;
            return false;
        }

        /// <summary>
        /// 名前 (動詞) が同じ手順 (多重定義) を全て探します。見つからなければ procedures は null です。
        /// </summary>
        public bool TryGetValue(string name, out Procedure[] procedures)
        {
            List<Procedure> found = new List<Procedure>();
            foreach (Procedure item in this)
            {
                if (item.VerbName == name)
                {
                    found.Add(item);
                }
            }
            // An empty result becomes null rather than an empty array, so the return value and
            // procedures != null always agree.
            procedures = found.Count == 0 ? null : found.ToArray();
            return procedures != null;
        }

        /// <summary>
        /// 種類の決まった手順 (はじめ、終わり、既定) を探します。
        /// </summary>
        public FixedProcedure FindFixedProcedure(Procedure.ProcedureKinds kind)
        {
            foreach (Procedure item in this)
            {
                // Both the runtime type and the kind must match; an ordinary Procedure with the
                // same kind is skipped.
                if (item is FixedProcedure && item.Kind == kind)
                {
                    return item as FixedProcedure;
                }
            }
            return null;
        }
    }
}
