/*
 * Scope services for the debugger and for calls. They collect the variables visible from this
 * scope and find the object a procedure runs on. They also set the handler state, record the
 * current call site for the inspector, and stop recursion at a fixed call depth.
 */
using System.Collections.Generic;
using App.Delegates;
using Landero;
using Landero.Debugger;
using Landero.Model;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>
        /// Variables of this scope come before those of its parents, innermost first; a name held
        /// by several scopes is listed once for each.
        /// </summary>
        internal virtual void CollectCallees(List<PVariable> variables)
        {
            foreach (PVariable variable in LocalStorage().Variables())
            {
                variables.Add(variable);
            }

            if (ParentScope != null)
            {
                ParentScope.CollectCallees(variables);
            }
        }

        public bool TryGetVerb(string name, out 動詞語 verb)
        {
            return DefaultConstruct().LanderoFile.References.VerbList.TryGetVerb(name, out verb);
        }

        /// <summary>
        /// Tries candidates in order and keeps the first. For a global plug-in type it looks for an
        /// object stored for that type on the root scope. Next comes the running object, when its
        /// type inherits the declaring type. Then an engine-held construct object other than the
        /// running one, whose type is exactly the declaring type, and then each object of a
        /// root-scope collection with that exact type. Gives null when none fits.
        /// </summary>
        internal virtual ILanderoValue FindProcedureOwner(手順定義 definition)
        {
            PType declaringType = definition.DeclaringType;
            ILanderoValue owner = null;

            if (owner == null && declaringType is PTypePlugin && declaringType.IsGlobalClass)
            {
                foreach (PType type in Engine.RootScope.A().Keys)
                {
                    if (type == declaringType)
                    {
                        owner = Engine.RootScope.A(type);
                        break;
                    }
                }
            }

            PObjectConstruct current = CurrentObject();
            if (owner == null && current.LanderoType.IsInherit(declaringType))
            {
                owner = current;
            }

            if (owner == null)
            {
                PObjectConstruct main = Engine.qt;
                if (current != main && main.LanderoType == declaringType)
                {
                    owner = main;
                }
            }
            if (owner == null)
            {
                foreach (PObjectConstruct construct in Engine.RootScope.aau)
                {
                    if (construct.LanderoType == declaringType)
                    {
                        owner = construct;
                        break;
                    }
                }
            }
            return owner;
        }

        internal virtual void HandleUnsupported(ILanderoValue value)
        {
            throw new LanderoException(Resources.StringTable.Kl());
        }

        internal virtual void SetErrorHandler(MemberKind handler)
        {
            ErrorHandler = handler;
        }

        /// <summary>
        /// Control statements add no entry. Otherwise the current statement's range and length are
        /// recorded with the current procedure, or the procedure's range with length 0 when no
        /// statement is running.
        /// </summary>
        internal virtual void CollectCallees(List<InspectorCalleeInfo> callees)
        {
            if (CurrentStatement is IControlStatement)
            {
                return;
            }

            Landero.Model.CodeRange range;
            int length;
            if (CurrentStatement != null)
            {
                range = CurrentStatement.Range;
                length = CurrentStatement.TextLength;
            }
            else
            {
                range = CurrentProcedure().Range;
                length = 0;
            }

            callees.Add(new InspectorCalleeInfo(CurrentProcedure(), range, length));
        }

        #region Landero拡張
        /// <summary>
        /// CallDepth gives StepCount; at 1000 the call is refused with error 120, naming the
        /// current procedure's verb, or a fixed text outside a procedure.
        /// </summary>
        internal bool CheckCallDepth()
        {
            if (CallDepth() == 1000)
            {
                ReportErrorNumber(120, CurrentProcedure() != null ? CurrentProcedure().VerbName : Resources.StringTable.Ew());
                return false;
            }

            return true;
        }
        #endregion
    }
}
