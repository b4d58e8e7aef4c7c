/*
 * Declaration statement for a local variable. It stores the variable and its phrases as given and
 * returns them through the overridden Variable and Phrases properties.
 */
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model.Statement
{
    public class DeclareLocalVariableStatement : DeclareVariableStatement
    {
		private PVariable pl;
		private readonly IPhrase[] p;

        internal DeclareLocalVariableStatement(PVariable pl, IPhrase[] p)
        {
            this.pl = pl;
            this.p = p;
        }

        internal override PVariable Variable
        {
            get { return pl; }
        }

        internal override IPhrase[] Phrases
        {
            get { return p; }
        }
    }
}
