/*
 * String literal token: it stores its value, position and source length itself rather than taking
 * them from the base token. It counts as a constant phrase and reports the String well-known type
 * converted through PluginManager.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Landero.Parser;
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
    public sealed class StringToken : Token, IConstantPhrase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CodePosition _Position;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _TextLength;


        /// <summary>
        /// Shared instance with empty text, the empty position and a length of 0.
        /// </summary>
        public static StringToken Empty = new StringToken();

        internal StringToken(Token token)
        {
            _Value = token.Text;
            _Position = token.Position;
            // Keeps the source token's TextLength rather than recomputing it from the text.
            _TextLength = token.TextLength;
        }

        internal StringToken(string item)
        {
            _Value = item;
            _Position = CodePosition.Empty;
            // Without a source position the length is just the character count, for example 3 for
            // abc.
            _TextLength = item.Length;
        }

        internal StringToken(string item, CodePosition position, int textLength)
        {
            _Value = item;
            _Position = position;
            // Lets the caller give a length separate from the value, so TextLength need not equal
            // Text.Length.
            _TextLength = textLength;
        }

        private StringToken()
        {
            _Value = string.Empty;
            _Position = CodePosition.Empty;
        }

        #region Phrase members

        public override string Text
        {
            get
            {
                // A null value reads as an empty string.
                if (_Value == null)
                {
                    return string.Empty;
                }
                return _Value;
            }
        }


        public override int TextLength
        {
            get
            {
                return _TextLength;
            }
        }


        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.StringToken;
            }
        }

        public override PType GetPType()
        {
            return PluginManager.ConvertType(WKTypes.String);
        }

        #endregion

        public override string ToString()
        {
            return string.Format("{0}({1})", _Value, this.GetType().Name);
        }
    }
}
