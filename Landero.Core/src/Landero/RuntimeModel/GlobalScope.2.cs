/*
 * Serves as the outermost object scope and is built so that static variables get field slots. It
 * widens what counts as a global member to the primary file's global type and to global classes in
 * referenced namespaces. It resolves overloads only from the prototype's own candidates, and it
 * creates a variable on assignment instead of failing. It also keeps the disposables registered
 * during the run and disposes them when asked.
 */
using System;
using Landero.Parser;
using Landero.Model;
using Landero.TypeModel;
using System.Collections.Generic;
using Landero.Model.Phrase;
using Landero.Debugger;

namespace Landero.RuntimeModel
{
    // 対象物の内部で変数定義を行い得る区画
    internal sealed class GlobalScope : ObjectScope
    {
        internal GlobalScope(ScriptEngine a, PObjectConstruct b)
            : base(a, b, true)
        {

        }

        public override bool IsGlobalMember(TypeModel.IPMemberInfo a)
        {
            // A member is global when the primary file's global type inherits its declaring type,
            // or when that type is a global class in a namespace referenced by the current file;
            // otherwise the object-scope rule decides.
            if (Engine.PrimaryLanderoFile.Global.IsInherit(a.DeclaringType)) return true;
            bool b = false;
            foreach (var ns in CurrentFile.References.Namespaces.Values)
            {
                foreach (var t in ns.Types.List)
                {
                    if (t.IsGlobalClass && t == a.DeclaringType)
                    {
                        b = true;
                        break;
                    }
                }
                if (b) break;
            }
            if (b) return true;
            return base.IsGlobalMember(a);
        }
        public override MatchLevel ResolveOverload(IProcedurePrototype a, out PMethodInfo b)
        {
            if (a is PrototypeWrapper)
            {
                // Unlike ObjectScope, no parent scope is consulted here: a wrapper supplies its
                // own candidate list, and any other prototype uses its verb's overloads.
                return (a as PrototypeWrapper).Candidates.TryGetMethodFromCandidate(a, out b);
            }
            else
            {
                return a.PVerb.Overloads.TryGetMethodFromCandidate(a, out b);
            }
        }

        // 対象物の定義内の手順では、ローカル変数への代入であっても、対象物の変数を探すようにする。
        protected override bool TrySetVariableValue(PVariable a, object b)
        {
            // A variable no scope could assign is created in this scope's store, so assignment
            // here always reports success.
            if (base.TrySetVariableValue(a, b)) return true;
            // 見つからなかったローカル変数は作る。
            variables.SetValue(a, b);
            return true;
        }

        internal override void RegisterDisposable(IDisposable a)
        {
            if (disposables == null) disposables = new List<System.IDisposable>();
            disposables.Add(a);
        }
        internal void DisposeAll()
        {
            if (disposables != null)
            {
                // Disposables are disposed in the order they were registered.
                for (int i = 0; i < disposables.Count; i++)
                {
                    disposables[i].Dispose();
                }
            }
        }

        internal override CodeParser ActiveParser
        {
            get
            {
                return activeParser;
            }
            set
            {
                activeParser = value;
            }
        }
    }
}
