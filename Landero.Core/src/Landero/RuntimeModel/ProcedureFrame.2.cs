/*
 * Executes one procedure call: it binds the caller's argument values to the procedure's parameter
 * variables, runs the statements, checks how control left the body, and returns the result.
 * Arguments and declared locals live in fixed slot arrays indexed by each variable's ArgumentIndex
 * or LocalIndex, and variables added at run time live in a separate store. Every other variable is
 * resolved through the ObjectScope of the owning object. The caller, when given, supplies the
 * thread state and the depth, and it is included when callees are collected.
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
    /// 手順の実行に付随するスレッド操作
    /// </summary>
    internal sealed class ProcedureFrame : ExecutionContext
    {
        /// <summary>
        /// <see cref="ProcedureFrame"/>を初期化します。
        /// </summary>
        /// <param name="a">操作する手順</param>
        /// <param name="b">スレッド情報</param>
        /// <param name="c">呼び出し元のスレッド</param>
        internal ProcedureFrame(Procedure a, ObjectScope b, ScopeBase c)
            : this(a, b)
        {
            if (c != null)
            {
                threadState = c.threadState;
                caller = c;
                depth = c.Depth + 1;
            }
        }
        internal ProcedureFrame(Procedure a, ObjectScope b)
            : base(b.Engine, null)
        {
            procedure = a;
            ownerConstruct = a.Construct;
            ownerInstance = b.ConstructInstance;
            parentScope = b;
            int d = 0;
            // Argument slots cover the declared parameters plus any implicit parameters: 2
            // parameters and 1 implicit parameter give 3 slots.
            if (a.ImplicitParameters != null) d += a.ImplicitParameters.Count;
            variables = new VariableStore();
            argumentValues = new ILanderoValue[a.Parameters.Length + d];
            int e = 0;
            // Only PLocalVariable entries in the procedure's local list get a slot, so the array
            // length is their count, not the list length.
            foreach (PVariable f in a.LocalVariables)
            {
                if (f is Landero.Model.PLocalVariable)
                {
                    e++;
                }
            }
            localValues = new ILanderoValue[e];
        }
        /// <summary>
        /// 実行処理
        /// </summary>
        internal ILanderoValue Invoke(params ILanderoValue[] a)
        {
            if (a != null)
            {
                var k = procedure.Parameters;
                for (int i = 0; i < k.Length; i++)
                {
                    IUserComplement f = k[i];
                    if (f is IVariableParameter)
                    {
                        var g = f as IVariableParameter;
                        if (i >= a.Length)
                        {
                            // Errors go to the caller's scope when there is one, and to this frame
                            // otherwise.
                            ScopeBase g2 = caller != null ? caller : this;
                            g2.ReportError(new LanderoException("必要な情報が不足しています。"));
                            return null;
                        }
                        if (!g.Variable.CanAssign(a[i]))
                        {
                            ScopeBase v = caller != null ? caller : this;
                            // Error 114 receives the parameter's particle text, or an empty string
                            // for other parameter kinds, followed by the expected type name.
                            if (f is ParticleComplement)
                            {
                                v.ReportError(114, new object[] { (f as ParticleComplement).Particle.Text, g.Variable.ValueType.Name });
                            }
                            else
                            {
                                v.ReportError(114, new object[] { "", g.Variable.ValueType.Name });
                            }
                            return null;
                        }
                        SetVariable(g.Variable, a[i]);
                    }
                }
            }
            if (!CanExecute())
            {
                return null;
            }
            ExecuteStatements(procedure.Statements);
            switch (flowState)
            {
                // A Break or Continue that reaches the procedure body was used outside any
                // repetition, which is reported as an error.
                case FlowState.Break:
                case FlowState.Continue:
                    ReportError(new LanderoException("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
                    break;
                // An instructed exit, such as one made through ClosureScope.ExitWithValue, ends
                // here and is turned back into normal flow.
                case FlowState.Instructed:
                    SetFlowState(FlowState.Normal);
                    break;
            }
            // This check runs after the switch, which changes Instructed to Normal, so it fires
            // when the body ended normally or by returning.
            if (!hasReturnValue && procedure.IsReturnRequired && flowState == FlowState.Normal)
            {
                ReportError(new LanderoException("この手順では必ず結果を指定する必要があります。"));
            }
            return resultValue;
        }
        internal override void SetReturnValue(ILanderoValue a)
        {
            // The value is accepted when it is null, when the procedure declares no return type,
            // or when the declared type is assignable from the value's type. Anything else throws
            // with the expected type name and leaves hasReturnValue unchanged.
            PType b = procedure.ReturnValueType;
            if (a == null || b == null || b.IsAssignable(a.LanderoType))
            {
                base.SetReturnValue(a);
                hasReturnValue = true;
                return;
            }
            throw new LanderoException("戻り値は、" + b.Name + "型でなければなりません。");
        }
        internal override void CollectCallees(List<InspectorCalleeInfo> a)
        {
            base.CollectCallees(a);
            if (caller != null)
            {
                caller.CollectCallees(a);
            }
        }

        public override bool TryGetVariable(PVariable a, out ILanderoValue b)
        {
            // An argument or local variable must belong to this procedure (a local may also have
            // no declaring procedure); otherwise ArgumentException is thrown instead of returning
            // false.
            if (a is Landero.Model.PArgVariable)
            {
                var gx = a as Landero.Model.PArgVariable;
                if (gx.Declared != procedure)
                {
                    throw new ArgumentException("不適切な変数操作です。" + a.Name);
                }
                b = argumentValues[gx.ArgumentIndex];
            }
            else if (a is Landero.Model.PLocalVariable)
            {
                var gv = a as Landero.Model.PLocalVariable;
                if (gv.Declared != null && gv.Declared != procedure)
                {
                    throw new ArgumentException("不適切な変数操作です。" + a.Name);
                }
                // A local with LocalIndex -1 has no slot, so it is looked up in the run-time
                // store, where the lookup can fail.
                if (gv.LocalIndex == -1)
                {
                    return variables.TryGetValue(a, out b);
                }
                b = localValues[gv.LocalIndex];
            }
            else
            {
                // Every other kind of variable, such as a field, is resolved by the owning
                // object's scope.
                return parentScope.TryGetVariable(a, out b);
            }
            return true;
        }
        protected override bool TrySetVariableValue(PVariable a, object b)
        {
            if (a is Landero.Model.PArgVariable)
            {
                var gx = a as Landero.Model.PArgVariable;
                if (gx.Declared != procedure)
                {
                    throw new ArgumentException("不適切な変数操作です。" + a.Name);
                }
                // Argument writes go through VariableStore.AssignValue, with the slot passed by
                // reference along with the variable's declared type.
                VariableStore.AssignValue(b, ref argumentValues[gx.ArgumentIndex], a.ValueType);
            }
            else if (a is Landero.Model.PLocalVariable)
            {
                var gv = a as Landero.Model.PLocalVariable;
                if (gv.Declared != null && gv.Declared != procedure)
                {
                    throw new ArgumentException("不適切な変数操作です。" + a.Name);
                }
                SetLocalValue(a, b, gv);
            }
            else
            {
                return parentScope.SetVariable(a, b);
            }
            return true;
        }

        internal override PVariable DeclareVariable(string a, object b, bool e)
        {
            PVariable c;
            // A name found here is reassigned; otherwise, e false forwards to the parent object
            // scope and e true reports error 122.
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

        internal void RegisterVariable(PVariable a, ILanderoValue b)
        {
            variables.Add(a, b);
        }

        /// <summary>
        /// 名称から変数を探します。
        /// </summary>
        /// <param name="a">名称</param>
        public override bool TryGetVariable(string a, out PVariable b)
        {
            if (!procedure.LocalVariables.TryGetVariable(a, out b) && !variables.TryGetVariable(a, out b))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 型と名称を指定して変数を宣言します。
        /// </summary>
        public override PVariable CreateVariable(string a, PType b, bool e)
        {
            PVariable f;
            // Variables made with e false, or made anywhere in the construct's entry code, are
            // created by the owning object scope, which makes them field variables rather than
            // locals.
            if (!e || procedure == OwningConstruct.EntryCode)
            {
                f = parentScope.CreateVariable(a, b, e);
            }
            else if (!variables.Contains(a))
            {
                // A new local belongs to this procedure and starts with no value; a name already
                // in the run-time store yields null.
                f = new PLocalVariable(a, b, procedure);
                RegisterVariable(f, null);
            }
            else
            {
                f = null;
            }
            return f;
        }

        internal override void CollectVariables(List<PVariable> a)
        {
            // The procedure's declared locals are listed, followed by the parent chain's
            // variables.
            foreach (PVariable b in procedure.LocalVariables)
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
            get { return procedure; }
        }
        internal override IDeclarationCode DeclarationCode
        {
            get { return procedure; }
        }
        public override Construct OwningConstruct
        {
            get { return ownerConstruct; }
        }
        internal override PObjectConstruct ConstructInstance
        {
            get { return ownerInstance; }
        }
    }
}
