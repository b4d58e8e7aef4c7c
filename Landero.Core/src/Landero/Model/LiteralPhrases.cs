/*
 * Defines the literal phrase kinds: string token pieces, array literals and dictionary literals. A
 * string piece keeps its raw text and, on demand, builds and caches a form whose line breaks use
 * the platform newline. The array literal filters separators out of its contents and keeps a
 * bracketed child list for source-level use. The dictionary literal scans its phrases once to find
 * whether they share one element type, and it always reports the 辞書 type as its own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using Landero.TypeModel;
using Landero.CoreLibrary;

using Landero.Model.Phrase;

namespace Landero.Model
{
    /// <summary>
    /// 文字列字句片をカプセル化します。
    /// </summary>
    public sealed class 文字列字句片 : Token, IConstantPhrase
    {
        /// <summary>
        /// 空の文字列を表す <see cref="文字列字句片"/> のインスタンスを表します。
        /// </summary>
        public static 文字列字句片 Empty = new 文字列字句片();

        /// <summary>
        /// Hidden from the debugger view. Text returns it with null mapped to an empty string.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string _text;

        /// <summary>
        /// Cache for ActualText, filled on first access.
        /// </summary>
        private string _actualText;

        /// <summary>
        /// Takes the text and range of an existing token.
        /// </summary>
        internal 文字列字句片(Token token)
            : base(token.Range)
        {
            _text = token.Text;
        }

        /// <summary>
        /// Has no source position, because the range is CodeRange.Empty.
        /// </summary>
        internal 文字列字句片(string text)
            : base(CodeRange.Empty)
        {
            _text = text;
        }

        internal 文字列字句片(string text, CodeRange range)
            : base(range)
        {
            _text = text;
        }

        private 文字列字句片()
            : base(CodeRange.Empty)
        {
            _text = string.Empty;
        }

        /// <summary>
        /// 元となる文字列を取得します。
        /// </summary>
        public override string Text
        {
            get
            {
                if (_text == null)
                    return string.Empty;
                return _text;
            }
        }

        public override string ActualText
        {
            get
            {
                // A null _text gives Strings.GetNullTextKey() here, while Text gives an empty
                // string for the same state.
                if (_actualText == null)
                    _actualText = GetActualText(_text);
                return _actualText;
            }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.文字列字句片; }
        }

        public override PType GetPType()
        {
            // Every string piece has the String type, whatever its content.
            return PluginManager.ConvertType(WKTypes.String);
        }

        /// <summary>
        /// Example: "a\r\nb" has '\n' at index 2, and because index 1 is '\r' the cut starts at 1
        /// and skips two characters. "a" is appended, then a newline, and then "b". A text with no
        /// '\n' is returned unchanged.
        /// </summary>
        internal static string GetActualText(string a)
        {
            if (a == null)
                return Strings.GetNullTextKey();

            string value;
            int i = a.IndexOf('\n');
            if (i != -1)
            {
                StringBuilder sb = new StringBuilder();
                int num = 0;
                do
                {
                    int num2 = 1;
                    // The i > 0 check keeps a[i - 1] in bounds when the text starts with '\n'.
                    if (i > 0 && a[i - 1] == '\r')
                    {
                        i--;
                        num2++;
                    }
                    sb.Append(a.Substring(num, i - num));
                    sb.AppendLine();
                    // num2 is 2 for "\r\n" and 1 for a bare "\n", so the next segment starts just
                    // after the break.
                    i += num2;
                    num = i;
                    i = a.IndexOf('\n', i);
                } while (i != -1);
                // Adds the text after the last line break. The result is empty when the text ends
                // with a break.
                sb.Append(a.Substring(num));
                value = sb.ToString();
            }
            else
            {
                value = a;
            }
            return value;
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", _text, GetType().Name);
        }
    }

    /// <summary>
    /// 配列句を表すクラスです。
    /// </summary>
    public class 配列句 : PhraseContainer, IExpressionPhrase, IStatement, IConstantPhrase
    {
        /// <summary>
        /// 括弧などの、記号を除いた実際の要素を表す <see cref="IPhrase"/> オブジェクトの配列を表します。
        /// </summary>
        public readonly IPhrase[] ActualPhrases;

        /// <summary>
        /// The contents between the brackets, as given, with commas and whitespace still included.
        /// </summary>
        private readonly IPhrase[] _phrases;
        /// <summary>
        /// The brackets plus the contents. Phrases returns this, while ActualPhrases holds the
        /// contents with separators removed.
        /// </summary>
        private readonly IPhrase[] _actualPhrases;
        /// <summary>
        /// Starts as the general 配列形 array type and can be replaced through SetType.
        /// </summary>
        private PTypeArray _pTypeArray;

        internal 配列句(括弧字句 open, IPhrase[] phrases, 括弧字句 close)
        {
            _phrases = phrases;
            var list = new List<IPhrase>(phrases.Length);
            foreach (IPhrase item in phrases)
            {
                // Example: for contents 1, comma, 2, ActualPhrases is {1, 2} and Phrases is {open
                // bracket, 1, comma, 2, close bracket}.
                if (PPhrase.IsWhiteSpaceNewLine(item) == false && item.PhraseType != PhraseTypes.カンマ字句)
                    list.Add(item);
            }
            _pTypeArray = 配列形.ArrayType;
            ActualPhrases = list.ToArray();

            // Sized for the contents plus the two brackets.
            var array = new PhraseCollection(_phrases.Length + 2);
            array.Add(open);
            array.AddRange(_phrases);
            array.Add(close);
            _actualPhrases = array.ToArray();
        }

        /// <summary>
        /// この配列句に含まれる句を取得します。
        /// </summary>
        public override IPhrase[] Phrases
        {
            get { return _actualPhrases; }
        }

        /// <summary>
        /// この配列句の型を表す <see cref="PTypeArray"/> オブジェクトを取得します。
        /// </summary>
        public PTypeArray ArrayPType
        {
            get { return _pTypeArray; }
        }

        internal void SetType(PTypeArray a)
        {
            _pTypeArray = a;
        }

        public override PType GetPType()
        {
            return _pTypeArray;
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.配列句; }
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", Text, GetType().Name);
        }
    }

    /// <summary>
    /// 辞書定数句を表すクラスです。
    /// </summary>
    public class 辞書定数句 : PhraseContainer, IExpressionPhrase, IStatement, IConstantPhrase
    {
        /// <summary>
        /// この辞書定数のキーとなる値を表す <see cref="IPhrase"/> オブジェクトの配列を表します。
        /// </summary>
        public readonly IPhrase[] Keys;

        /// <summary>
        /// この辞書定数の値を表す <see cref="IPhrase"/> オブジェクトの配列を表します。
        /// </summary>
        public readonly IPhrase[] Values;

        /// <summary>
        /// Scanned in the constructor to set the element type. Every phrase passed in is scanned,
        /// not only Keys or Values.
        /// </summary>
        internal readonly IPhrase[] _phrases;
        private PType _elementType;

        private bool _isCompoundType;

        internal 辞書定数句(IPhrase[] keys, IPhrase[] values, IPhrase[] phrases)
        {
            Keys = keys;
            Values = values;
            _phrases = phrases;
            // Types are compared by reference. Example: types A, A, B give A after the first two
            // phrases, and then B sets the compound flag and clears the element type.
            for (int i = 0; i < phrases.Length; i++)
            {
                // Once the compound flag is set, later phrases are skipped.
                if (_isCompoundType == false && _elementType != phrases[i].GetPType())
                {
                    if (_elementType == null)
                    {
                        _elementType = phrases[i].GetPType();
                    }
                    else
                    {
                        _isCompoundType = true;
                        _elementType = null;
                    }
                }
            }
        }

        /// <summary>
        /// 指定したキーを元に文字列を取得します。キーが文字列型を返すような句ではない場合は null を返します。
        /// </summary>
        /// <param name="i">キーのインデックス。</param>
        public string GetKeyString(int i)
        {
            // The order of the checks matters: 名前句 is tested before the IExpressionPhrase test,
            // and any other key implementing IExpressionPhrase yields null.
            IPhrase p = Keys[i];
            if (p is 連結文字列句)
                return (p as 連結文字列句).ActualText;
            else if (p is 文字列定数句)
                return (p as 文字列定数句).ActualText;
            else if (p is DoubleQuotedPhrase)
                return (p as DoubleQuotedPhrase).ActualPhrase.ActualText;
            else if (p is 名前句)
                return (p as 名前句).ActualText;
            else if (p is IExpressionPhrase)
                return null;
            // A key of any other kind falls back to its ActualText.
            return p.ActualText;
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.辞書定数句; }
        }

        public override IPhrase[] Phrases
        {
            get { return _phrases; }
        }

        /// <summary>
        /// Setting this replaces what the constructor's scan found.
        /// </summary>
        public PType ElementType
        {
            get { return _elementType; }
            set { _elementType = value; }
        }

        public bool IsCompoundType
        {
            get { return _isCompoundType; }
            set { _isCompoundType = value; }
        }

        /// <summary>
        /// Always the 辞書 type, whatever the key and element types are.
        /// </summary>
        public override PType GetPType()
        {
            return PluginManager.GetLanderoType(typeof(辞書));
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", Text, GetType().Name);
        }
    }
}
