/*
 * A procedure whose name is the ToString text of its kind value, with the kind also stored in
 * Kind.
 */
namespace Landero.Model
{
    /// <summary>
    /// 種類の決まった手順 (はじめ、終わり、既定) を表します。
    /// </summary>
    public class FixedProcedure : Procedure
    {
        public FixedProcedure(Construct construct, ProcedureKinds kind)
            : base(construct, kind.ToString())
        {
            Kind = kind;
        }
    }
}
