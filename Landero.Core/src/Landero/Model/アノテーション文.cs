namespace Landero.Model.Statement
{
    /// <summary>
    /// 「＠名前 内容」の形で種類や手順に付ける注釈の文を表します。
    /// </summary>
    public class アノテーション文 : IStatement, ICodeElement
    {
        private readonly string text;
        private readonly CodeRange range;

        /// <summary>
        /// 注釈の名前です。
        /// </summary>
        public readonly string 名前;

        /// <summary>
        /// 注釈の内容です。名前だけの注釈では null です。
        /// </summary>
        public string 内容;

        /// <summary>
        /// 名前だけの新しい注釈を作ります。印はトークナイザが米印字句として読むものと同じです。
        /// </summary>
        public アノテーション文(string name)
            : this(Resources.StringTable.GetString761() + name, name, null, CodeRange.Empty)
        {
        }

        public アノテーション文(string text, string name, string content, CodeRange range)
        {
            this.text = text;
            this.名前 = name;
            this.内容 = content;
            this.range = range;
        }

        /// <summary>
        /// 内容を空白で区切った語の一覧を返します (名前だけの注釈では空です)。
        /// </summary>
        public string[] GetWords()
        {
            // The parser reads a content word up to white space (ScriptParser.ParseAnnotation), so
            // white space is what separates the words of a longer (comment) content.
            if (内容 == null)
            {
                return new string[0];
            }
            return 内容.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public string Text
        {
            get { return text; }
        }

        public CodeRange Range
        {
            get { return range; }
        }

        public int TextLength
        {
            get { return text.Length; }
        }

        public PhraseTypes PhraseType
        {
            get { return PhraseTypes.アノテーション文; }
        }
    }
}
