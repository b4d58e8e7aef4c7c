/*
 * An immutable identifier record holding a name, its written text and its code range. The public
 * constructor uses the text as the name too, while a derived class may supply a different name.
 */
namespace Landero.Model
{
    /// <summary>
    /// 宣言に書かれた識別子 (名前) を、書かれた文字列と範囲とともに表します。
    /// </summary>
    public class IdentName
    {
        private readonly string name;
        private readonly string text;
        private readonly CodeRange range;

        public IdentName(string text, CodeRange range)
            : this(text, text, range)
        {
        }

        /// <summary>
        /// Name and text can differ only through this constructor; ToString returns the written
        /// text, not the name.
        /// </summary>
        protected IdentName(string name, string text, CodeRange range)
        {
            this.name = name;
            this.text = text;
            this.range = range;
        }

        /// <summary>
        /// 識別子の名前を取得します。
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// 書かれたとおりの文字列を取得します。
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// 書かれている範囲を取得します。
        /// </summary>
        public CodeRange Range
        {
            get { return range; }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
