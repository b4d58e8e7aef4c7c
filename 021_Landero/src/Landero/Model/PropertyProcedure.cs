namespace Landero.Model
{
    /// <summary>
    /// 設定項目 (取得と設定の手順の組) を表します。
    /// </summary>
    public class PropertyProcedure : Procedure
    {
        private readonly IPhrase namePhrase;

        public PropertyProcedure(Construct construct, IPhrase name)
            : base(construct, name.ActualText)
        {
            namePhrase = name;
            Kind = ProcedureKinds.Getter;
        }

        /// <summary>
        /// 名前を表す句を取得します。
        /// </summary>
        public IPhrase NamePhrase
        {
            get { return namePhrase; }
        }
    }
}
