/*
 * Represents a namespace section of a script as a statement container whose range, length and
 * position lookups all come from its own code list. Indent is read and written straight through to
 * that list, and the range is recomputed from the elements on each call.
 */
namespace Landero.Model
{
    /// <summary>
    /// スクリプトファイルの中で名前空間を宣言した部分 (宣言から「終わり」まで) を表します。
    /// </summary>
    public class NamespacePart : IStatementContainer
    {
        private readonly string name;
        private readonly CodeElementCollection codeList = new CodeElementCollection();

        public NamespacePart(LanderoFile file, string name)
        {
            this.name = name;
        }

        /// <summary>
        /// 名前空間の名前を取得します。
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// 名前空間の中に書かれたコード要素の一覧を取得します。
        /// </summary>
        public CodeElementCollection CodeList
        {
            get { return codeList; }
        }

        /// <summary>
        /// 名前空間の中の各行に共通する字下げを取得または設定します。
        /// </summary>
        public string Indent
        {
            get { return codeList.Indent; }
            set { codeList.Indent = value; }
        }

        public CodeRange Range
        {
            get { return codeList.GetRange(); }
        }

        public int TextLength
        {
            // Range is recomputed on every call, so the length follows edits to the code list at
            // the cost of one range calculation each time.
            get { return Range.Length; }
        }

        public PhraseTypes PhraseType
        {
            get { return PhraseTypes.NamespacePart; }
        }

        public ICodeElement GetElementFromPosition(IPositionComparer position)
        {
            // Both position lookups delegate to the code list, which decides which element wins at
            // a boundary.
            return codeList.GetElementAt(position);
        }

        public IStatement GetStatementFromPosition(IPositionComparer position)
        {
            return codeList.GetStatementAt(position);
        }
    }
}
