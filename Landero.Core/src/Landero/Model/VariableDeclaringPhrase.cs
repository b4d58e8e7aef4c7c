/*
 * Marks the phrases that declare a variable and ties them to a PVariable, which supplies the name,
 * the type and the display mode. The phrase's source text comes from its child phrases, and the
 * variable can be swapped later through SetVariable.
 */
using System;
using Landero.TypeModel;

namespace Landero.Model
{
    public class 変数宣言句 : PhraseContainer, IVariableToken
    {
        private PVariable _variable;

        private readonly IPhrase[] _phrases;

        internal int[] _paths;

        /// <summary>
        /// Throws for a null variable, so the members that read _variable can rely on having one
        /// after construction.
        /// </summary>
        public 変数宣言句(PVariable variable, IPhrase[] phrases)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(Strings.GetExceptionKey());
            }

            _variable = variable;
            _phrases = phrases;
        }

        public override IPhrase[] Phrases
        {
            get
            {
                return _phrases;
            }
        }

        public PVariable Variable
        {
            get
            {
                return _variable;
            }
        }

        internal void SetVariable(PVariable variable)
        {
            _variable = variable;
        }

        public override string ActualText
        {
            get
            {
                // Gives the variable's name rather than the source text, which Text still
                // provides.
                return _variable.Name;
            }
        }

        public override string DisplayText
        {
            get
            {
                // Combines the source text, the variable's DisplayMode and two key strings from
                // Strings.
                return this.Text + Strings.GetDeclarationKey() + Variable.DisplayMode + Strings.GetAfterKey();
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.変数宣言句;
            }
        }

        public override PType GetPType()
        {
            // Follows the current variable, so calling SetVariable also changes the reported type.
            return _variable.ValueType;
        }

        public override string ToString()
        {
            // Fills a format string from Strings with the type name, the start line of the range
            // and the text.
            return string.Format(Strings.GetLongExceptionKey(), GetType().Name, this.Range.Start.LineNo, this.Text);
        }
    }

    
}
