/*
 * Parser tokens that record what a word resolved to: a property, a variable, a type or a verb,
 * each on top of ParseErrorBase's text and position. VariableToken takes its text from the
 * variable's name rather than from the source. TypeToken also implements the phrase and statement
 * interfaces, so a type name can stand where a phrase or statement is expected.
 */
using System;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Landero.Model.Statement;

namespace Landero.Parser
{
    internal class PropertyToken : ParseErrorBase
    {
        private IPPropertyInfo property;
        internal PropertyToken(string text, IPPropertyInfo property) : base(text) { this.property = property; }
        public IPPropertyInfo PropertyInfo
        {
            get { return this.property; }
        }
    }
    internal class VariableToken : ParseErrorBase
    {
        private PVariable parameter;
        internal VariableToken(PVariable parameter) : base(parameter.Name) { this.parameter = parameter; }
        internal VariableToken(PVariable parameter, CodePosition codePosition) : base(parameter.Name, codePosition) { this.parameter = parameter; }
        public PVariable Variable
        {
            get { return this.parameter; }
        }
    }
    /// <summary>
    /// PTypeトークンであることを示します
    /// </summary>
    internal class TypeToken : ParseErrorBase, IParticleElement, IPhrase, IStatement, ICodeElement
    {
        private IPType pType;

        /// <summary>
        /// プロデルの型のトークンを作成します
        /// </summary>
        /// <param name="text">テキスト</param>
        /// <param name="type">トークンの種類</param>
        public TypeToken(string text, IPType type)
            : base(text)
        { this.pType = type; }

        internal IPType ValueType
        {
            get { return this.pType; }
        }
    }
    internal class VerbToken : ParseErrorBase
    {
        public readonly 動詞語 Verb;
        internal VerbToken(string text, 動詞語 verb) : base(text) { this.Verb = verb; }
        /// <summary>
        /// Makes a token for a different text over the same verb. The position is built from the
        /// source token's position and the new text's length, so text 作 gives a length of 1 while
        /// keeping the source verb.
        /// </summary>
        internal VerbToken(string text, VerbToken source) : base(text, new CodePosition(source.Position, text.Length))
        {
            this.Verb = source.Verb;
        }
    }
}
