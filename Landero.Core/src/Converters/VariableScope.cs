/*
 * Gives a nested scope its own variables from a VariableList, each held in localValues at its aok
 * index, plus any extra names in Locals. Reads and writes of inner variables from this list stay
 * here, and list variables shadow Locals of the same name; anything else passes to the base scope
 * or the parent. The current procedure, object, construct, declaration and execution frame all
 * come from the parent, while the current value is kept per scope. Creating a non-local variable,
 * or declaring an unknown name when not strict, also goes to the parent.
 */
using System.Collections.Generic;
using Landero;
using Landero.Model;
using Landero.RuntimeModel;
using Landero.TypeModel;
using App.Delegates;

namespace Converters
{
    internal abstract class VariableScope : NestedScope
    {
        protected readonly VariableList variables;
        private ILanderoValue currentValue;

        internal VariableScope(ScriptEngine engine, ScriptScope parent, VariableList variableList) : base(engine, parent)
        {
            // Error info is shared with the parent, and the step count is one more than the
            // parent's call depth.
            ErrorInfo = parent.ErrorInfo;
            StepCount = parent.CallDepth() + 1;
            localValues = new ILanderoValue[variableList.Count];
            variables = variableList;
        }

        /// <summary>
        /// Only a slotted variable of this very list is read here, so an inner variable of an
        /// enclosing scope is never read from these slots; a slot that was never written yields
        /// null with true.
        /// </summary>
        public override bool ReadInner(PInnerVariable variable, out ILanderoValue value)
        {
            if (variable.InnerVariables == variables && variable.aok != -1)
            {
                value = localValues[variable.aok];
                return true;
            }
            return base.ReadInner(variable, out value);
        }

        protected override bool SetVariable(PVariable variable, ILanderoValue value)
        {
            if (variable.Kind == VariableKind.Inner)
            {
                PInnerVariable inner = variable as PInnerVariable;
                if (inner.InnerVariables == variables && inner.aok != -1)
                {
                    AssignLocal(variable, value, inner);
                    return true;
                }
            }
            return base.SetVariable(variable, value);
        }

        /// <summary>
        /// Unlike ConstructScope, a name unknown here is not created in this scope: when not strict
        /// the parent declares it, and in strict mode error number 122 is reported.
        /// </summary>
        internal override PVariable DeclareVariable(string name, ILanderoValue value, bool strict)
        {
            PVariable variable;
            if (TryGetVariable2(name, out variable))
            {
                SetVariable(variable, value);
            }
            else if (!strict)
            {
                variable = ParentScope.DeclareVariable(name, value, strict);
            }
            else
            {
                ReportErrorNumber(122, new object[] { name });
            }
            return variable;
        }

        public override bool TryGetVariable2(string name, out PVariable variable)
        {
            if (variables.TryGetVariable(name, out variable))
            {
                return true;
            }
            return Locals.TryGetVariable(name, out variable);
        }

        /// <summary>
        /// Locals here are checked first and then the parent chain, so a nested scope sees locals
        /// created by enclosing scopes.
        /// </summary>
        public override bool TryGetLocal(PLocalVariable variable, out ILanderoValue value)
        {
            if (Locals.TryGetValue((PVariable)variable, out value))
            {
                return true;
            }
            if (ParentScope != null)
            {
                return ParentScope.ReadVariable(variable, out value);
            }
            value = null;
            return false;
        }

        /// <summary>
        /// A variable of this scope that has the argument's name, but is not the argument itself,
        /// shadows the argument and is read instead.
        /// </summary>
        public override bool ReadArgument(PArgVariable argument, out ILanderoValue value)
        {
            PVariable variable;
            if (TryGetVariable2(argument.Name, out variable) && variable != argument)
            {
                return base.ReadVariable(variable, out value);
            }
            return base.ReadArgument(argument, out value);
        }

        /// <summary>
        /// Non-local requests go to the parent. A new local belongs to the current procedure and
        /// starts as null; when an execution frame exists, it is also registered as a keyword rule
        /// under its name so that later phrases can resolve it. Returns null if Locals already
        /// holds the name.
        /// </summary>
        public override PVariable CreateVariable(string name, PType type, bool local)
        {
            PVariable variable;
            if (!local)
            {
                variable = ParentScope.CreateVariable(name, type, local);
            }
            else if (!Locals.ContainsName(name))
            {
                variable = new PLocalVariable(name, type, CurrentProcedure());
                Locals.Add(variable, (ILanderoValue)null);
                if (ExecutionFrame() != null)
                {
                    ExecutionFrame().KeywordRules().Add((IPhraseResolver)new Rules.VariableTokenFactory(variable), variable.Name);
                }
            }
            else
            {
                variable = null;
            }
            return variable;
        }

        /// <summary>
        /// Unlike ConstructScope, the recursion continues through every parent, whatever its type.
        /// </summary>
        internal override void CollectCallees(List<PVariable> list)
        {
            foreach (PVariable variable in variables)
            {
                list.Add(variable);
            }
            foreach (PVariable variable in Locals.Variables())
            {
                list.Add(variable);
            }
            if (ParentScope != null)
            {
                ParentScope.CollectCallees(list);
            }
        }

        /// <summary>
        /// These context queries pass up the chain to the first scope that answers them itself,
        /// such as ConstructScope.
        /// </summary>
        internal override Procedure CurrentProcedure()
        {
            return ParentScope.CurrentProcedure();
        }

        public override Construct DefaultConstruct()
        {
            return ParentScope.DefaultConstruct();
        }

        internal override PObjectConstruct CurrentObject()
        {
            return ParentScope.CurrentObject();
        }

        internal override ConstructScope ParentScopeHandle()
        {
            return ParentScope.ParentScopeHandle();
        }

        internal override ILanderoValue CurrentValue()
        {
            return currentValue;
        }

        internal override void SetCurrentValue(ILanderoValue value)
        {
            currentValue = value;
        }

        internal override IDeclarationCode CurrentDeclaration()
        {
            return ParentScope.CurrentDeclaration();
        }

        internal override TokenMatcher ExecutionFrame()
        {
            return ParentScope.ExecutionFrame();
        }

        internal override void SetExecutionFrame(TokenMatcher frame)
        {
            ParentScope.SetExecutionFrame(frame);
        }
    }
}
