using System.Collections.Generic;
using Landero.Model;

namespace Landero
{
    /// <summary>
    /// The procedure of an anonymous block (ブロック句) of a script: invoking it runs the block in
    /// a scope of its own whose names resolve through the scope the block was written in, with the
    /// arguments in the block's parameters, and gives the value the block produced.
    /// </summary>
    internal sealed class CodeBlockDelegate : ILanderoDelegate
    {
        private readonly ブロック句 block;
        private readonly Converters.ScriptScope scope;

        internal CodeBlockDelegate(ブロック句 block, Converters.ScriptScope scope)
        {
            this.block = block;
            this.scope = scope;
        }

        /// <summary>The source text of the block.</summary>
        internal string ProgramString
        {
            get { return block.ProgramString; }
        }

        /// <summary>
        /// The arguments go to the block's parameters by position; a single table of names and
        /// values goes to the parameters of those names, or, to a block that declares none, to
        /// variables of the block under those names (配列形's 処理: 『値×2』 sees each element as 値).
        /// </summary>
        public T Invoke<T>(IScope callerScope, params object[] parameters)
        {
            Converters.ScriptScope outer = callerScope as Converters.ScriptScope ?? scope;
            KeywordRules.BlockScope blockScope = new KeywordRules.BlockScope(scope.Engine, scope, outer, block);
            PVariable[] arguments = block.Args ?? new PVariable[0];
            Dictionary<string, object> named = parameters != null && parameters.Length == 1 ? parameters[0] as Dictionary<string, object> : null;
            for (int i = 0; i < arguments.Length; i++)
            {
                object argument;
                if (named != null)
                {
                    named.TryGetValue(arguments[i].Name, out argument);
                }
                else
                {
                    argument = parameters != null && i < parameters.Length ? parameters[i] : null;
                }
                ILanderoValue value = PConverter.CreateValue(argument);
                if (!blockScope.AssignVariable(arguments[i], value))
                {
                    blockScope.StoreVariable(arguments[i], value);
                }
            }
            if (block.Args == null && named != null)
            {
                foreach (KeyValuePair<string, object> entry in named)
                {
                    PVariable variable;
                    if (!blockScope.TryGetVariable2(entry.Key, out variable))
                    {
                        variable = blockScope.CreateVariable(entry.Key, null, true);
                    }
                    blockScope.AssignVariable(variable, PConverter.CreateValue(entry.Value));
                }
            }
            ILanderoValue result = blockScope.GetCurrentValue() ?? blockScope.CurrentValue();
            return PConverter.CastTo<T>(result);
        }
    }
}
