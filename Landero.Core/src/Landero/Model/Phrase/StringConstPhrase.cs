/*
 * String literal made of a start delimiter, inner text and an end delimiter. Text joins all three
 * parts, while ActualText gives only the inner text. TextLength is computed once in the
 * constructor. Each inner-text constructor first chains to the delimiter-only one, which sets
 * length 2, and then overwrites the text and length. The type is always the String well-known type
 * mapped through PluginManager.
 */
using System;
using Landero.Model;
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
    /// <summary>
    /// 文字列リテラルを表します
    /// </summary>
	public class StringConstPhrase : PhraseBase, IConstantPhrase
    {
        #region フィールド (3)

        internal readonly string start;
        internal readonly string text;
        internal readonly string end;
        private readonly CodePosition _startPosition;
        private int _length;

        #endregion フィールド

        #region コンストラクタ (1)

        /// <summary>
        /// Takes the inner text from a phrase; the length is that phrase's TextLength plus 2.
        /// </summary>
        public StringConstPhrase(string start, IPhrase inner, string end, CodePosition startPosition)
            : this(start, end, startPosition)
        {
            this.text = inner.Text;
            // The +2 counts each delimiter as one character. For example, 「abc」 gives 3 + 2 = 5.
            _length = inner.TextLength + 2;
        }

        public StringConstPhrase(string start, string inner, string end, CodePosition startPosition)
            : this(start, end, startPosition)
        {
            this.text = inner;
            _length = inner.Length + 2;
        }

        /// <summary>
        /// Empty literal: text stays null, and Text gives only the two delimiters.
        /// </summary>
        public StringConstPhrase(string start, string end, CodePosition startPosition)
        {
            this.start = start;
            this.text = null;
            this.end = end;
            this._startPosition = startPosition;
            _length = 2;
        }
        #endregion コンストラクタ

        #region プロパティ (3)

        public override string ActualText
        {
            get
            {
                // A null inner text reads as "", so an empty literal and one built with "" give
                // the same ActualText and Text.
                if (this.text != null) return this.text;
                return "";
            }
        }

        public override string Text
        {
            get
            {
                // For example, start 「, text abc and end 」 give 「abc」.
                if (this.text != null)
                {
                    return start + text + end;
                }
                return start + end;
            }
        }

        /// <summary>
        /// フレーズの文字数を取得する
        /// </summary>
        public override int TextLength
        {
            get
            {
                return _length;
            }
        }

        /// <summary>
        /// 現在のPhraseの位置を取得する
        /// </summary>
        public override CodePosition Position
        {
            // Returns the start position given to the constructor; it is not derived from the
            // content.
            get { return _startPosition; }
        }

        /// <summary>
        /// インスタンスが表している言語要素の種類を取得する
        /// </summary>
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.StringConstPhrase; }
        }

        #endregion プロパティ
        /// <summary>
        /// 型を取得する
        /// </summary>
        /// <returns></returns>
        public override PType GetPType()
        {
            return PluginManager.ConvertType(WKTypes.String);
        }
        #region Object メンバ
        /// <summary>
        /// この文字列を表す文字列を返す
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}({1})", this.Text, this.GetType().Name);
        }

        #endregion
    }
}
