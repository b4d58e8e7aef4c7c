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
        /// 種類の決まった手順 (はじめ、終わり、既定) を探します。
        /// </summary>
        public FixedProcedure FindFixedProcedure(Procedure.ProcedureKinds kind)
        {
            foreach (Procedure item in this)
            {
                if (item is FixedProcedure && item.Kind == kind)
                {
                    return item as FixedProcedure;
                }
            }
            return null;
        }
    }
}
