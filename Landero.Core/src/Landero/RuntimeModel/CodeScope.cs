/*
 * Represents a nested block of statements with its own variable store, running on its caller's
 * thread state one level deeper. Name lookups see only this block's store, while a declaration is
 * either kept here or forwarded to the parent scope, depending on the flag e. The procedure,
 * construct, instance, object scope, interactivity and declaration code all come from the parent
 * scope, so every block in a chain reports the same values as the scope the chain starts from.
 */
using System;
using System.Collections.Generic;
using Landero.Parser;
using Landero.Model;
using Landero.TypeModel;
using Landero.Model.Phrase;
using Landero.Debugger;

namespace Landero.RuntimeModel
{
    /// <summary>
    /// 一般的なコードブロック
    /// </summary>
    internal class CodeScope : ExecutionContext
    {
        internal CodeScope(ScriptEngine a, ScopeBase b, ScopeBase c)
            : base(a, c)
        {
            parentScope = b;
            variables = new VariableStore();
            threadState = c.threadState;
            depth = c.Depth + 1;
        }
        /// <summary>
        /// ブロック式を実行します。
        /// </summary>
        internal ILanderoValue ExecuteCode(CodePhrase a)
        {
            // The result is the value the statements left in resultValue.
            ExecuteStatements(a.Statements);
            return resultValue;
        }
        /// <summary>
        /// <paramref name="a"/>が示す変数を、<paramref name="b"/>の値に更新します。存在しない場合は、作成します。
        /// </summary>
        internal override PVariable DeclareVariable(string a, object b, bool e)
        {
            PVariable c;
            // Only this block's store is searched by name. A variable already in this block is
            // reassigned; otherwise, with e false the parent's SetVariable handles it, and with e
            // true error 122 is reported for the name.
            if (TryGetVariable(a, out c))
            {
                TrySetVariableValue(c, b);
            }
            else if (!e)
            {
                c = parentScope.SetVariable(a, b, e);
            }
            else
            {
                ReportError(122, new object[] { a });
            }
            return c;
        }

        /// <summary>
        /// 名称から変数を探します。
        /// </summary>
        /// <param name="a">名称</param>
        public override bool TryGetVariable(string a, out PVariable b)
        {
            return variables.TryGetVariable(a, out b);
        }
        /// <summary>
        /// 型と名称を指定して変数を宣言します。
        /// </summary>
        public override PVariable CreateVariable(string a, PType b, bool e)
        {
            PVariable f;
            if (!e)
            {
                f = parentScope.CreateVariable(a, b, e);
            }
            else if (!variables.Contains(a))
            {
                // The new local is bound to the entry procedure of the enclosing chain, stored
                // with no value, and registered with the active parser's listeners under its name;
                // a name already in this block yields null instead.
                f = new PLocalVariable(a, b, EntryProcedure);
                variables.Add(f, null);
                ActiveParser.Listeners.Register(new VariableStatement(f), f.Name);
            }
            else
            {
                f = null;
            }
            if (f == null)
            {
                return null;
            }
            return f;
        }

        internal override void CollectVariables(List<PVariable> a)
        {
            foreach (PVariable b in variables.Variables)
            {
                a.Add(b);
            }
            if (parentScope != null)
            {
                parentScope.CollectVariables(a);
            }
        }

        internal override Procedure EntryProcedure
        {
            get { return parentScope.EntryProcedure; }
        }
        public override Construct OwningConstruct
        {
            get { return parentScope.OwningConstruct; }
        }
        internal override PObjectConstruct ConstructInstance
        {
            get { return parentScope.ConstructInstance; }
        }
        internal override ObjectScope EnclosingObjectScope
        {
            get { return parentScope.EnclosingObjectScope; }
        }
        public override bool IsInteractive
        {
            get
            {
                return parentScope.IsInteractive;
            }
            set
            {
                parentScope.IsInteractive = value;
            }
        }
        internal override IDeclarationCode DeclarationCode
        {
            get { return parentScope.DeclarationCode; }
        }
    }
}
