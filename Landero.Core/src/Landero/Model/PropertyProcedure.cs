/*
 * Represents a property block as a Procedure that holds optional getter and setter procedures, the
 * code elements written inside the block and the statement that closes it; its source range is
 * derived from those parts.
 */
using Landero.Model.Statement;

namespace Landero.Model
{
    /// <summary>
    /// 設定項目 (取得と設定の手順の組) を表します。
    /// </summary>
    public class PropertyProcedure : Procedure
    {
        private readonly IPhrase namePhrase;
        private readonly CodeElementCollection codeList = new CodeElementCollection();

        public PropertyProcedure(Construct construct, IPhrase name)
            : base(construct, name.ActualText)
        {
            namePhrase = name;
            // Every property procedure starts out with the Getter kind, whatever accessors are
            // added later.
            Kind = ProcedureKinds.Getter;
        }

        /// <summary>
        /// 名前を表す句を取得します。
        /// </summary>
        public IPhrase NamePhrase
        {
            get { return namePhrase; }
        }

        /// <summary>
        /// 値を取得する手順を取得または設定します。なければ null です。
        /// </summary>
        public Procedure Getter { get; set; }

        /// <summary>
        /// 値を設定する手順を取得または設定します。なければ null です。
        /// </summary>
        public Procedure Setter { get; set; }

        /// <summary>
        /// 設定項目の中に書かれたコード要素 (取得・設定の手順、空行など) の一覧を取得します。
        /// </summary>
        public CodeElementCollection CodeList
        {
            get { return codeList; }
        }

        /// <summary>
        /// 設定項目を閉じる文を取得または設定します。
        /// </summary>
        public ブロック終了文 BlockEnd { get; set; }

        public override CodeRange Range
        {
            get
            {
                // The range covers the header plus every element in CodeList; when BlockEnd is set
                // it is stretched to include the closing statement, and otherwise it ends at the
                // last code element.
                CodeRange range = CodeRange.Combine(HeaderRange, codeList.GetRange());
                if (BlockEnd != null)
                {
                    range = CodeRange.Combine(range, BlockEnd.Range);
                }
                return range;
            }
        }
    }
}
