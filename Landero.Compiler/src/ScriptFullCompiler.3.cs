/*
 * Emits CIL through an ILGenerator for the script language's loop, if, switch, assignment,
 * try/catch and event-binding statements, plus small helpers that convert or fetch values on the
 * evaluation stack. Each statement emitter casts the incoming IStatement to its concrete model
 * type and recurses through EmitStatements for nested bodies, usually inside a fresh ScopedEmitter
 * wrapping the caller's context. Loops share state through the scope's LogicalStartLabel,
 * NextLooplabel and EndLoopLabel, which are saved before a body is emitted and restored after it
 * so nested loops see their own targets. The assignment statements funnel into EmitAssign, which
 * picks a store path by the shape of the left-hand phrase and passes the value emission as a
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Procedures;
using Landero.Model.Statement;
using Landero.Model.Statement.PhysicalFileSelectors;
using Landero.LanderoVM;
using utopia;
using System.Collections;
using Landero.TypeModel;
using Statement = Landero.Model.Statement;

namespace Landero.Compiler
{
    public sealed partial class ScriptFullCompiler
    {
        /// <summary>
        /// Dispatches on the loop kind and emits a self-contained block of IL for it; a kind not
        /// listed in the switch emits nothing. The ScopedEmitter created here wraps sc and is the
        /// context most of the loop code passes on, including to the body.
        /// </summary>
        private void EmitForLoop(ILGenerator il, IStatement stmt, ProcedureContextBase sc)
        {
            Statement.繰り返し文 forstmt = stmt as Statement.繰り返し文;
            ScopedEmitter scope = new ScopedEmitter(sc);
            switch (forstmt.ForLoopType)
            {
                // Counting loops use two separate direction switches. AscendFlag comes from the
                // loop kind and picks the end-of-range comparison. isAscend comes from whether the
                // sentence contains 減らしながら and picks whether the step is added or subtracted, and
                // which step sign counts as moving forward.
                case Statement.繰り返し文.ForTypes.回_上昇:
                case Statement.繰り返し文.ForTypes.回_下降:
                    {
                        bool AscendFlag = forstmt.ForLoopType == Statement.繰り返し文.ForTypes.回_上昇;
                        System.Reflection.Emit.Label label_start = il.DefineLabel();
                        System.Reflection.Emit.Label label_check = il.DefineLabel();
                        System.Reflection.Emit.Label loopL = il.DefineLabel();
                        System.Reflection.Emit.Label label_end = il.DefineLabel();
                        IPhrase Counter = forstmt.CountVariable;
                        PVariable counterVar;
                        bool isAscend = true;
                        if (forstmt.Sentence.ContainsFormal("減らしながら")) { isAscend = false; }
                        // A quoted counter phrase is unwrapped to its 中身, so a quoted variable
                        // name is still recognised as a variable token below.
                        if (Counter is DoubleQuotedPhrase) { Counter = ((DoubleQuotedPhrase)Counter as DoubleQuotedPhrase).中身; }
                        if (Counter is IVariableToken) { counterVar = (Counter as IVariableToken).Variable; }
                        else if (Counter == null)
                        {
                            // With no counter phrase at all, an unnamed temporary of the Long type
                            // is created and declared, so the loop still has a slot to count in.
                            // Any other non-variable phrase leaves counterVar null.
                            counterVar = PLocalVariable.CreateTemporary("", ToMType(WKTypes.Long), sc.Procedure);
                            scope.DeclareLocal(il, ManagedType(counterVar.ValueType), (counterVar as PLocalVariable));
                        }
                        else { counterVar = null; }
                        // The counter's managed type drives each constant, end and step value in
                        // this case. It falls back to WKTypes.Long when there is no variable or
                        // the variable has no type.
                        Type counter_t;
                        if (counterVar == null || counterVar.ValueType == null) { counter_t = WKTypes.Long; }
                        else { counter_t = ManagedType(counterVar.ValueType); }
                        // An explicit start value goes through the general EmitAssign with the
                        // original counter phrase; otherwise the counter is set to 1, so counting
                        // starts from 1 by default.
                        if (forstmt.InitValue != null)
                        {
                            this.EmitAssign(il, Counter, forstmt.InitValue, scope);
                        }
                        else
                        {
                            this.EmitVariableStore(il, counterVar, new Action<PType>(p_type1 =>
                                TryEmitNumericConstant(il, counter_t, 1d)), scope);
                        }

                        // ends holds the limit computed once before the loop, so the end phrase is
                        // not re-evaluated on each pass. Without an explicit end, a
                        // descending-kind loop derives it from the start and the repeat count:
                        // start 10 and LoopCount 3 with 減らしながら give 10 - 3 = 7.
                        LocalBuilder ends = il.DeclareLocal(counter_t);
                        if (forstmt.EndValue != null)
                        {
                            this.EmitPhraseAsType(il, forstmt.EndValue, counter_t, scope);
                        }
                        else if (forstmt.ForLoopType == Statement.繰り返し文.ForTypes.回_下降)
                        {
                            if (forstmt.InitValue != null)
                            {
                                EmitPhraseAsType(il, forstmt.InitValue, counter_t, sc);
                            }
                            else
                            {
                                TryEmitNumericConstant(il, counter_t, 1d);
                            }
                            EmitPhraseAsType(il, forstmt.LoopCount, counter_t, scope);

                            if (isAscend) { il.Emit(OpCodes.Add); }
                            else { il.Emit(OpCodes.Sub); }
                        }
                        il.Emit(OpCodes.Stloc, ends);

                        // The step is likewise evaluated once into its own local; a missing step
                        // means 1.
                        LocalBuilder steps = il.DeclareLocal(counter_t);
                        if (forstmt.Steps != null)
                        {
                            EmitPhraseAsType(il, forstmt.Steps, counter_t, scope);
                        }
                        else
                        {
                            TryEmitNumericConstant(il, counter_t, 1d);
                        }
                        il.Emit(OpCodes.Stloc, steps);

                        // Control jumps straight to the check first, so a range that is already
                        // exhausted runs the body zero times.
                        il.Emit(OpCodes.Br, label_check);

                        il.MarkLabel(label_start);
                        // The scope's three loop labels are saved, pointed at this loop while the
                        // body is emitted, then restored. Statements in the body that read them
                        // target this loop, and an enclosing loop's targets survive nesting.
                        // NextLooplabel is the increment step at loopL; EndLoopLabel is the exit.
                        System.Reflection.Emit.Label logicalstart_label_save = scope.LogicalStartLabel;
                        System.Reflection.Emit.Label endl_label_save = scope.EndLoopLabel;
                        System.Reflection.Emit.Label nextl_label_save = scope.NextLooplabel;
                        scope.LogicalStartLabel = label_start;
                        scope.NextLooplabel = loopL;
                        scope.EndLoopLabel = label_end;
                        EmitStatements(il, forstmt.Statements, scope);
                        scope.LogicalStartLabel = logicalstart_label_save;
                        scope.NextLooplabel = nextl_label_save;
                        scope.EndLoopLabel = endl_label_save;

                        // Increment step: the counter is loaded and the step is added or
                        // subtracted according to isAscend. The result is stored back with the
                        // instruction that matches the variable kind: local, argument, static
                        // field or instance field.
                        il.MarkLabel(loopL);
                        // For an instance field whose FieldBuilder belongs to a type other than
                        // scope.DeclaringType's managed type, Ldarg_0 is pushed first. It stays
                        // beneath the loaded counter and step and becomes the object operand of
                        // the Stfld below.
                        if (counterVar is フィールド変数定義)
                        {
                            フィールド変数定義 fDef = counterVar as フィールド変数定義;
                            FieldBuilder fBuilder = scope.FieldBuilder_DefinedVariable(fDef);
                            if (scope.DeclaringType.ManagedType != fBuilder.DeclaringType)
                            {
                                if (!fDef.IsStatic)
                                {
                                    il.Emit(OpCodes.Ldarg_0);
                                }
                            }
                        }
                        this.EmitVariableLoad(il, counterVar, scope);
                        il.Emit(OpCodes.Ldloc, steps);

                        if (isAscend) { il.Emit(OpCodes.Add); }
                        else { il.Emit(OpCodes.Sub); }

                        if (counterVar is PLocalVariable)
                        {
                            il.Emit(OpCodes.Stloc, scope.LocalToken_DefinedVariable(counterVar as PLocalVariable));
                        }
                        else if (counterVar is PArgVariable)
                        {
                            il.Emit(OpCodes.Starg, scope.ArgToken_DefinedVariable(counterVar as PArgVariable));
                        }
                        else if (counterVar is フィールド変数定義)
                        {
                            フィールド変数定義 fDef = counterVar as フィールド変数定義;
                            FieldBuilder fBuilder = scope.FieldBuilder_DefinedVariable(fDef);
                            if (fDef.IsStatic)
                            {
                                il.Emit(OpCodes.Stsfld, fBuilder);
                            }
                            else
                            {
                                il.Emit(OpCodes.Stfld, fBuilder);
                            }
                        }

                        // The check reduces to one 0/1 value in checkVal and loops back to
                        // label_start on 1. A zero step always exits. When the counter grows
                        // (isAscend with a positive step, or subtraction of a negative one), it
                        // loops while counter <= ends under AscendFlag and while counter < ends
                        // otherwise. When the counter shrinks, it loops while counter >= ends
                        // under AscendFlag and while counter > ends otherwise. Example: descending
                        // kind with 減らしながら, start 10, ends 7, step 1 runs the body for 10, 9 and
                        // 8, and exits at 7.
                        il.MarkLabel(label_check);
                        Label cont1 = il.DefineLabel();
                        Label cont2 = il.DefineLabel();
                        Label cont3 = il.DefineLabel();
                        Label cont4 = il.DefineLabel();
                        LocalBuilder checkVal = il.DeclareLocal(typeof(int));
                        il.Emit(OpCodes.Ldloc, steps);
                        TryEmitNumericConstant(il, counter_t, 0d);
                        if (isAscend)
                        {
                            il.Emit(OpCodes.Ble, cont1);
                        }
                        else
                        {
                            il.Emit(OpCodes.Bge, cont1);
                        }

                        // Example for the ascending kind with start 1, end 5 and step 1: 1 <= 5
                        // branches to cont2 and pushes 1. After five passes the counter is 6, this
                        // branch fails, and the code at cont1 sees a non-negative step and pushes
                        // 0.
                        this.EmitVariableLoad(il, counterVar, scope);
                        il.Emit(OpCodes.Ldloc, ends);
                        if (AscendFlag)
                        {
                            il.Emit(OpCodes.Ble, cont2);
                        }
                        else
                        {
                            il.Emit(OpCodes.Blt, cont2);
                        }

                        // Reached when the step's sign did not match the direction, or when the
                        // first comparison failed; the sign is tested again to choose between
                        // stopping and the reverse comparison.
                        il.MarkLabel(cont1);
                        il.Emit(OpCodes.Ldloc, steps);
                        TryEmitNumericConstant(il, counter_t, 0d);
                        if (isAscend)
                        {
                            il.Emit(OpCodes.Bge, cont3);
                        }
                        else
                        {
                            il.Emit(OpCodes.Ble, cont3);
                        }

                        this.EmitVariableLoad(il, counterVar, scope);
                        il.Emit(OpCodes.Ldloc, ends);
                        if (AscendFlag)
                        {
                            il.Emit(OpCodes.Clt);
                            il.Emit(OpCodes.Ldc_I4_0);
                            il.Emit(OpCodes.Ceq);
                        }
                        else
                        {
                            il.Emit(OpCodes.Cgt);
                        }
                        il.Emit(OpCodes.Br, cont4);

                        // cont3 yields 0, ending the loop.
                        il.MarkLabel(cont3);
                        il.Emit(OpCodes.Ldc_I4_0);
                        il.Emit(OpCodes.Br, cont4);

                        // cont2 yields 1, running the body again.
                        il.MarkLabel(cont2);
                        il.Emit(OpCodes.Ldc_I4_1);

                        il.MarkLabel(cont4);
                        il.Emit(OpCodes.Stloc, checkVal);
                        il.Emit(OpCodes.Ldloc, checkVal);
                        il.Emit(OpCodes.Brtrue, label_start);
                        il.MarkLabel(label_end);
                    }
                    break;

                // Pre-tested loop: the condition is evaluated at start before each pass, and a
                // false value leaves through label_end.
                case Statement.繰り返し文.ForTypes.条件付き:
                    {
                        Label start = il.DefineLabel();
                        Label label_end = il.DefineLabel();

                        // Conditional loopが始まる箇所に印を付ける
                        il.MarkLabel(start);

                        // Conditionに相当する文が実行され、条件の判定部分が評価される
                        this.EmitPhrase(il, forstmt.Condition, scope);
                        il.Emit(OpCodes.Brfalse, label_end);

                        // Only the start and end labels are redirected here; NextLooplabel keeps
                        // the enclosing value. LogicalStartLabel points at the condition, so a
                        // restart re-tests it.
                        System.Reflection.Emit.Label logicalstart_label_save = scope.LogicalStartLabel;
                        System.Reflection.Emit.Label endl_label_save = scope.EndLoopLabel;
                        scope.LogicalStartLabel = start;
                        scope.EndLoopLabel = label_end;

                        EmitStatements(il, forstmt.Statements, scope);

                        scope.LogicalStartLabel = logicalstart_label_save;
                        scope.EndLoopLabel = endl_label_save;

                        // Conditional loopの末尾に相当する位置に、Conditionに飛ぶ命令を追加する
                        il.Emit(OpCodes.Br, start);

                        // Conditional loopの抜け口に印を付ける
                        il.MarkLabel(label_end);
                    }
                    break;

                // The condition is tested at the bottom but is reached first by an unconditional
                // jump, so the body may run zero times. LogicalStartLabel points at the condition
                // rather than the body.
                case Statement.繰り返し文.ForTypes.条件満たす限り:
                    {
                        Label start = il.DefineLabel();
                        Label label_cond = il.DefineLabel();
                        Label label_end = il.DefineLabel();

                        il.Emit(OpCodes.Br, label_cond);

                        System.Reflection.Emit.Label logicalstart_label_save = scope.LogicalStartLabel;
                        System.Reflection.Emit.Label endl_label_save = scope.EndLoopLabel;
                        scope.LogicalStartLabel = label_cond;
                        scope.EndLoopLabel = label_end;

                        il.MarkLabel(start);
                        EmitStatements(il, forstmt.Statements, scope);

                        scope.LogicalStartLabel = logicalstart_label_save;
                        scope.EndLoopLabel = endl_label_save;

                        il.MarkLabel(label_cond);
                        // EmitCondition's result fixes the branch polarity. For a plain condition,
                        // Brfalse loops back when it is false. For a 否定条件句, the inner expression
                        // is emitted and Brtrue loops back when that is true. Either way, the body
                        // repeats while the whole condition evaluates false.
                        if (EmitCondition(il, forstmt.Condition, scope))
                        {
                            il.Emit(OpCodes.Brfalse, start);
                        }
                        else
                        {
                            il.Emit(OpCodes.Brtrue, start);
                        }
                        il.MarkLabel(label_end);
                    }
                    break;

                // No exit test is emitted: the backward Br at the end repeats the body
                // unconditionally, so leaving depends on what the body emits.
                case Statement.繰り返し文.ForTypes.無限:
                    {
                        Label start = il.DefineLabel();
                        Label label_end = il.DefineLabel();

                        il.MarkLabel(start);

                        System.Reflection.Emit.Label logicalstart_label_save = scope.LogicalStartLabel;
                        System.Reflection.Emit.Label endl_label_save = scope.EndLoopLabel;
                        scope.LogicalStartLabel = start;
                        scope.EndLoopLabel = label_end;

                        EmitStatements(il, forstmt.Statements, scope);

                        scope.LogicalStartLabel = logicalstart_label_save;
                        scope.EndLoopLabel = endl_label_save;

                        il.Emit(OpCodes.Br, start);
                        il.MarkLabel(label_end);
                    }
                    break;

                // Iterates an IEnumerable through the non-generic IEnumerator, so each element
                // arrives as object.
                case Statement.繰り返し文.ForTypes.反復:
                    {
                        Label start = il.DefineLabel();
                        Label label_end = il.DefineLabel();
                        Label LabelTestAssign = il.DefineLabel();

                        PVariable loopVariable = null;
                        // A declaration phrase declares the loop variable here, and an existing
                        // variable token reuses its variable. Anything else leaves loopVariable
                        // null, and the element is exposed through the scope callback below.
                        if (forstmt.CountVariable is 変数宣言句)
                        {
                            変数宣言句 def = forstmt.CountVariable as 変数宣言句;
                            Type type = ManagedType(def.Variable.ValueType);
                            loopVariable = def.Variable;
                            if (loopVariable is PLocalVariable)
                            {
                                // 反復する変数宣言の場合には、初期化の互換のためにnullで初期化する
                                LocalBuilder xBuilder = sc.DeclareLocal(il, type, loopVariable as PLocalVariable);
                                if (!type.IsValueType)
                                {
                                    il.Emit(OpCodes.Ldnull);
                                    il.Emit(OpCodes.Stloc, xBuilder);
                                }
                            }
                        }
                        else if (forstmt.CountVariable is IVariableToken)
                        {
                            loopVariable = (forstmt.CountVariable as IVariableToken).Variable;
                        }
                        else
                        {
                            loopVariable = null;
                        }

                        LocalBuilder itemVar = il.DeclareLocal(WKTypes.Object);
                        Type tEnumerator = typeof(IEnumerator);
                        LocalBuilder CountArrayPosition = il.DeclareLocal(tEnumerator);

                        // The iterated phrase is converted to IEnumerable, and its enumerator is
                        // kept in CountArrayPosition for the whole loop.
                        this.EmitPhraseAsType(il, forstmt.IterateArray, typeof(IEnumerable), sc);
                        il.Emit(OpCodes.Callvirt, typeof(IEnumerable).GetMethod("GetEnumerator"));
                        il.Emit(OpCodes.Stloc, CountArrayPosition);

                        // Jumping to the MoveNext test first positions the enumerator before the
                        // first Current read, and it skips the body for an empty sequence.
                        il.Emit(OpCodes.Br, LabelTestAssign);
                        il.MarkLabel(start);

                        il.Emit(OpCodes.Ldloc, CountArrayPosition);
                        il.Emit(OpCodes.Callvirt, tEnumerator.GetProperty("Current").GetGetMethod());
                        // Current is cached in itemVar and then copied into the loop variable when
                        // there is one.
                        il.Emit(OpCodes.Stloc, itemVar);
                        if (loopVariable != null)
                        {
                            this.EmitLocalVariableStore(il, loopVariable, itemVar, sc);
                        }
                        else
                        {
                            // Without a loop variable, a scope callback is registered that passes
                            // its two arguments and itemVar to EmitVariable.
                            scope.SetScope(
                                (p2, p3) =>
                                {
                                    return EmitVariable(p2, p3, itemVar);
                                }
                            );
                        }

                        System.Reflection.Emit.Label logicalstart_label_save = scope.LogicalStartLabel;
                        System.Reflection.Emit.Label endl_label_save = scope.EndLoopLabel;
                        // LogicalStartLabel points at the MoveNext test, so restarting from the
                        // body advances to the next element.
                        scope.LogicalStartLabel = LabelTestAssign;
                        scope.EndLoopLabel = label_end;

                        EmitStatements(il, forstmt.Statements, scope);

                        scope.LogicalStartLabel = logicalstart_label_save;
                        scope.EndLoopLabel = endl_label_save;

                        il.MarkLabel(LabelTestAssign);
                        il.Emit(OpCodes.Ldloc, CountArrayPosition);
                        il.Emit(OpCodes.Callvirt, tEnumerator.GetMethod("MoveNext"));
                        il.Emit(OpCodes.Brtrue, start);
                        il.MarkLabel(label_end);
                    }
                    break;
            }
        }

        /// <summary>
        /// Pushes a Boolean for the condition and returns its polarity. For a 否定条件句, only the inner
        /// 式句 is emitted and false is returned, leaving the caller to invert its branch. Otherwise
        /// the whole phrase is emitted and true is returned. Both paths convert to WKTypes.Boolean.
        /// </summary>
        private bool EmitCondition(ILGenerator il, IPhrase exp, ProcedureContextBase sc)
        {
            if (exp is 否定条件句)
            {
                this.EmitPhraseAsType(il, (exp as 否定条件句).式句, WKTypes.Boolean, sc);
                return false;
            }
            else
            {
                this.EmitPhraseAsType(il, exp, WKTypes.Boolean, sc);
                return true;
            }
        }

        /// <summary>
        /// Emits a chain of conditional cases followed by an optional else part, all meeting at
        /// label_end. A single case is emitted inline. With several cases, each case only gets its
        /// condition test here, and its body is handed to the context's LogicalInformationHolder.
        /// </summary>
        private void EmitIfStatement(ILGenerator il, IStatement stmt, ProcedureContextBase sc)
        {
            Statement.もし文 IfCase = stmt as Statement.もし文;

            System.Reflection.Emit.Label label_end = il.DefineLabel();

            if (IfCase.CaseList.Count == 1)
            {
                foreach (CaseIf ifcase in IfCase.CaseList)
                {
                    Label nextCase = il.DefineLabel();
                    // flag starts as EmitCondition's polarity and is flipped for a NotCondition
                    // case. A true flag means the value on the stack is true exactly when the body
                    // should run. Double negation cancels: a 否定条件句 in a NotCondition case gives
                    // true again.
                    bool flag = EmitCondition(il, ifcase.Condition, sc);
                    if (ifcase.NotCondition)
                    {
                        flag = !flag;
                    }
                    // Branching to nextCase when the body should not run makes the body the
                    // fall-through path.
                    if (flag)
                    { il.Emit(OpCodes.Brfalse, nextCase); }
                    else
                    { il.Emit(OpCodes.Brtrue, nextCase); }

                    ScopedEmitter inCaseScope = new ScopedEmitter(sc);
                    EmitStatements(il, ifcase.Statements, inCaseScope);
                    // When the body's scope reports ModifiablePC false, a Br to label_end is added
                    // so control skips the else part; when it is true, no jump is emitted.
                    if (!inCaseScope.ModifiablePC)
                    {
                        il.Emit(OpCodes.Br, label_end);
                    }
                    il.MarkLabel(nextCase);
                }
            }
            else
            {

                foreach (CaseIf ifcase in IfCase.CaseList)
                {
                    Label nextCase = il.DefineLabel();
                    bool flag = EmitCondition(il, ifcase.Condition, sc);
                    if (ifcase.NotCondition)
                    {
                        flag = !flag;
                    }
                    // The polarity is reversed from the single-case path: control jumps to
                    // nextCase when the case matches and falls through to the next case's test
                    // otherwise. nextCase is not marked in this method; it is passed with the body
                    // and label_end to LogicalInformationHolder.
                    if (flag)
                    { il.Emit(OpCodes.Brtrue, nextCase); }
                    else
                    { il.Emit(OpCodes.Brfalse, nextCase); }

                    ScopedEmitter inCaseScope = new ScopedEmitter(sc);

                    sc.LogicalInformationHolder(inCaseScope, ifcase.Statements, nextCase, label_end);
                }
            }
            // The else part is emitted after all tests, in its own scope, and is reached by
            // falling through past them.
            if (IfCase.ElseCase != null)
            {
                ScopedEmitter inCaseScope = new ScopedEmitter(sc);
                EmitStatements(il, IfCase.ElseCase.Statements, inCaseScope);
            }
            il.MarkLabel(label_end);
        }
        /// <summary>
        /// Evaluates the switch expression once into a local of its managed type, then emits a test
        /// and a body for each SwitchCase in order; other statement kinds in the list are skipped.
        /// Each body ends with a Br to label_end unless its scope reports ModifiablePC, so the
        /// first matching case runs and later tests are bypassed. Unmatched values fall through to
        /// the else part.
        /// </summary>
        private void EmitSwitchStatement(ILGenerator il, IStatement stmt, ProcedureContextBase sc)
        {
            Statement.分岐文 SwitchCase = stmt as Statement.分岐文;
            Type t_SwitchExp = ManagedType(SwitchCase.Expression.GetPType());
            LocalBuilder switch_comparer = il.DeclareLocal(t_SwitchExp);
            this.EmitPhraseAsType(il, SwitchCase.Expression, t_SwitchExp, sc);
            il.Emit(OpCodes.Stloc, switch_comparer);

            Label endLabel;

            Label label_end = il.DefineLabel();
            foreach (IStatement stm in SwitchCase.Statements)
            {
                if (stm is Statement.SwitchCase)
                {
                    Statement.SwitchCase switchCase = stm as Statement.SwitchCase;
                    endLabel = il.DefineLabel();
                    // A comma list matches when any element equals the value. Each element is
                    // compared through valuesEqualMethod, with value types boxed first. A hit
                    // jumps to valueOK, and no hit jumps past the body.
                    if (switchCase.CasePhrase is カンマ列挙句)
                    {
                        Label valueOK = il.DefineLabel();
                        IEnumerable<IPhrase> Segments = (switchCase.CasePhrase as カンマ列挙句).GetElements();
                        foreach (IPhrase seg in Segments)
                        {
                            il.Emit(OpCodes.Ldloc, switch_comparer);
                            if (t_SwitchExp.IsValueType)
                            {
                                il.Emit(OpCodes.Box, t_SwitchExp);
                            }
                            this.EmitPhraseValue(il, seg, sc);
                            il.Emit(OpCodes.Call, valuesEqualMethod);
                            il.Emit(OpCodes.Brtrue, valueOK);
                        }
                        il.Emit(OpCodes.Br, endLabel);
                        il.MarkLabel(valueOK);
                    }
                    else if (switchCase.CasePhrase is SwitchConditionPhrase)
                    {
                        // A comparison case pushes the switch value, then the case value converted
                        // to the expression's type. It reduces the pair to 0 or 1 and skips the
                        // body on 0. The switch value is the left operand: with value 5 and 以上 3,
                        // Clt gives 5 < 3 = 0, and Ceq with 0 turns that into 1, so the body runs.
                        SwitchConditionPhrase condPh = switchCase.CasePhrase as SwitchConditionPhrase;
                        il.Emit(OpCodes.Ldloc, switch_comparer);
                        this.EmitPhraseOfType(il, condPh.ValuePhrase, SwitchCase.Expression.GetPType(), sc);
                        switch (condPh.CompareType)
                        {
                            case CompareTypes.等しくない:
                                // Strings compare through stringEqualsMethod instead of Ceq;
                                // either result is then inverted by comparing it with 0.
                                if (SwitchCase.Expression.GetPType().ManagedType == WKTypes.String)
                                {
                                    il.Emit(OpCodes.Call, stringEqualsMethod);
                                }
                                else
                                {
                                    il.Emit(OpCodes.Ceq);
                                }
                                il.Emit(OpCodes.Ldc_I4_0);
                                il.Emit(OpCodes.Ceq);
                                break;
                            // 多い is greater-than, 以下 is not-greater, 少ない is less-than and 以上 is
                            // not-less.
                            case CompareTypes.多い:
                                il.Emit(OpCodes.Cgt);
                                break;
                            case CompareTypes.以下:
                                il.Emit(OpCodes.Cgt);
                                il.Emit(OpCodes.Ldc_I4_0);
                                il.Emit(OpCodes.Ceq);
                                break;
                            case CompareTypes.少ない:
                                il.Emit(OpCodes.Clt);
                                break;
                            case CompareTypes.以上:
                                il.Emit(OpCodes.Clt);
                                il.Emit(OpCodes.Ldc_I4_0);
                                il.Emit(OpCodes.Ceq);
                                break;
                        }
                        il.Emit(OpCodes.Brfalse, endLabel);
                    }
                    else
                    {
                        // Any other case phrase is a single value compared through
                        // valuesEqualMethod, and the body is skipped when they differ.
                        il.Emit(OpCodes.Ldloc, switch_comparer);
                        if (t_SwitchExp.IsValueType)
                        {
                            il.Emit(OpCodes.Box, t_SwitchExp);
                        }
                        this.EmitPhraseValue(il, switchCase.CasePhrase, sc);
                        il.Emit(OpCodes.Call, valuesEqualMethod);
                        il.Emit(OpCodes.Brfalse, endLabel);
                    }

                    ScopedEmitter inCaseScope = new ScopedEmitter(sc);
                    EmitStatements(il, switchCase.Statements, inCaseScope);
                    if (!inCaseScope.ModifiablePC)
                    {
                        il.Emit(OpCodes.Br, label_end);
                    }
                    il.MarkLabel(endLabel);
                }
            }
            // The else part is emitted in the caller's context sc, not in a fresh ScopedEmitter.
            if (SwitchCase.ElseCase != null)
            {
                EmitStatements(il, SwitchCase.ElseCase.Statements, sc);
            }
            il.MarkLabel(label_end);
        }
        /// <summary>
        /// Stores the right-hand phrase into the left. When the target is a 変数字句, a scope callback
        /// that just returns true is registered afterwards.
        /// </summary>
        private void EmitAssignStatement(ILGenerator il, IStatement stmt, ProcedureContextBase sc)
        {
            Statement.代入文 AssignStmt = stmt as Statement.代入文;

            this.EmitAssign(il, AssignStmt.Left, AssignStmt.Right, sc);

            if (AssignStmt.Left is 変数字句)
            {
                sc.SetScope(
                    (p2, p3) =>
                    {
                        return true;
                    }
                );
            }
        }
        /// <summary>
        /// Builds an assignment from a verb sentence. The target is the phrase marked by へ and the
        /// value is the one marked by を, falling back to the phrase under "して" and then "って" when を
        /// is absent.
        /// </summary>
        private void EmitAssignVerbStatement(ILGenerator il, IStatement stmt, ProcedureContextBase sc)
        {
            Statement.AssignVerbStatement assignPrimitive = stmt as Statement.AssignVerbStatement;
            IPhrase left;
            assignPrimitive.Sentence.TryGetPhrase(PParticle.へ, out left);
            IPhrase right;
            if (!assignPrimitive.Sentence.TryGetPhrase(PParticle.を, out right))
            {
                if (!assignPrimitive.Sentence.TryGetPhrase("して", out right))
                {
                    assignPrimitive.Sentence.TryGetPhrase("って", out right);
                }
            }

            this.EmitAssign(il, left, right, sc);
        }

        /// <summary>
        /// Assigns ExprPhrase to VariablePhrase. When the target is an IItReferedPhrase, it
        /// registers a scope callback that declares a new object local through p2 and passes that
        /// local to EmitVariable.
        /// </summary>
        private void EmitProcessAndAssign(ILGenerator il, IStatement stmt, ProcedureContextBase scope)
        {
            Statement.ProcessAndAssignStatement assignPrimitive = stmt as Statement.ProcessAndAssignStatement;

            EmitAssign(il, assignPrimitive.VariablePhrase, assignPrimitive.ExprPhrase, scope);

            if (assignPrimitive.VariablePhrase is IItReferedPhrase)
            {
                scope.SetScope(
                    (p2, p3) =>
                    {
                        return EmitVariable(p2, p3, p2.DeclareLocal(WKTypes.Object));
                    }
                );
            }
        }
        /// <summary>
        /// Wraps the try statements in a block that catches System.Exception and its subclasses,
        /// then runs the catch statements; the caught exception object is not stored. Leave is the
        /// CIL way out of a protected region, and skipl is marked after EndExceptionBlock so the
        /// normal path resumes after the whole construct.
        /// </summary>
        private void EmitTryCatch(ILGenerator il, IStatement stmt, ProcedureContextBase scope)
        {
            Statement.TryCatchStatement trycatchstatement = stmt as Statement.TryCatchStatement;
            il.BeginExceptionBlock();
            EmitStatements(il, trycatchstatement.TryStatements, scope);
            System.Reflection.Emit.Label skipl = il.DefineLabel();
            il.Emit(OpCodes.Leave, skipl);
            il.BeginCatchBlock(typeof(Exception));
            EmitStatements(il, trycatchstatement.CatchStatements, scope);
            il.EndExceptionBlock();
            il.MarkLabel(skipl);
        }
        /// <summary>
        /// Binds a compiled procedure as the handler of a named event through the helper's
        /// SetEvent. The arguments pushed, in order, are the static binderField value, the target
        /// object (this when no target phrase is given), the event name, and a new delegate over
        /// this instance and the procedure's MethodBuilder. A missing procedure reports an error
        /// with the phrase text and range and emits nothing.
        /// </summary>
        private void EmitAssignEvent(ILGenerator il, IStatement stmt, ProcedureContextBase sc)
        {
            Statement.AssignEventStatement declarationStatement = stmt as Statement.AssignEventStatement;

            if (declarationStatement.AssignProcedure == null)
            {
                NewError("「" + declarationStatement.ActionPhrase.ActualText + "」手順が見つかりませんでした。", sc, declarationStatement.ActionPhrase.Range);
                return;
            }
            IPEventInfo eInfo = declarationStatement.EventInfo;

            il.Emit(OpCodes.Ldsfld, binderField);

            if (declarationStatement.Target == null)
            {
                il.Emit(OpCodes.Ldarg_0);
            }
            else
            {
                EmitPhraseValue(il, declarationStatement.Target, sc);
            }

            il.Emit(OpCodes.Ldstr, declarationStatement.EventName);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldftn, methodBuilders[declarationStatement.AssignProcedure]);
            // The delegate type is EventHandler when no event info is known, and otherwise the
            // event's own handler type. Both are built through the (object, IntPtr) delegate
            // constructor, which consumes the Ldarg_0 and Ldftn values.
            if (eInfo == null)
            {
                il.Emit(OpCodes.Newobj, typeof(EventHandler).GetConstructor(new Type[] { WKTypes.Object, typeof(IntPtr) }));
            }
            else
            {
                il.Emit(OpCodes.Newobj, (eInfo.EventHandlerType.GetConstructor(new Type[] { WKTypes.Object, typeof(IntPtr) })));
            }
            il.EmitCall(OpCodes.Call, eventHelperType.GetMethod("SetEvent"), null);
        }

        /// <summary>
        /// Expects an ILanderoValue on the stack and converts it. For object, the target Type is
        /// pushed and the non-generic ConvertTo(ILanderoValue, Type) is called. For any other type,
        /// the one-argument generic ConvertTo is closed over that type.
        /// </summary>
        private static void EmitConvertTo(ILGenerator il, Type GenerationToken)
        {
            if (GenerationToken == WKTypes.Object)
            {
                EmitTypeOf(il, GenerationToken);
                il.EmitCall(OpCodes.Call, enumConverterType.GetMethod("ConvertTo", new Type[] { WKTypes.ILanderoValue, WKTypes.Type }), null);
            }
            else
            {
                var convertMethod = enumConverterType.GetMethod("ConvertTo", new Type[] { WKTypes.ILanderoValue });
                il.EmitCall(OpCodes.Call, convertMethod.MakeGenericMethod(new Type[] { GenerationToken }), null);
            }
        }
        /// <summary>
        /// Pushes the requested Type and calls getValueMethod. For anything but object, the result
        /// then passes through EmitCastValue with its flag set to true.
        /// </summary>
        private static void EmitGetValue(ILGenerator il, Type GenerationToken)
        {
            EmitTypeOf(il, GenerationToken);
            il.EmitCall(OpCodes.Call, getValueMethod, null);

            if (GenerationToken != WKTypes.Object)
            {
                EmitCastValue(il, GenerationToken, true);
            }
        }
        /// <summary>
        /// Emits a call to popValueMethod without pushing any arguments first.
        /// </summary>
        private static void EmitPopValue(ILGenerator il)
        {
            il.EmitCall(OpCodes.Call, popValueMethod, null);
        }
        /// <summary>
        /// Chooses a store path by the shape of the left-hand phrase. The value is emitted from a
        /// callback handed to the store helper rather than up front, so the helper decides where in
        /// its sequence the value is pushed.
        /// </summary>
        private void EmitAssign(ILGenerator il, IPhrase result, IPhrase value, ProcedureContextBase scope)
        {
            if (result is IVariableToken)
            {
                PVariable variable = (result as IVariableToken).Variable;
                // A variable target converts the value to the variable's declared type through
                // EmitPhraseOfType.
                this.EmitVariableStore(il, variable, new Action<PType>(p_type =>
                    EmitPhraseOfType(il, value, variable.ValueType, scope)), scope);
            }
            else if (result is 主序数詞句)
            {
                // An ordinal phrase stores into its receiver at its index. The value is emitted
                // unconverted through EmitPhraseValue, and the callback's argument is not used.
                EmitArrayElementAssignment(il, (result as 主序数詞句).ReceiverPhrase, (result as 主序数詞句).Index, (a) =>
                {
                    EmitPhraseValue(il, value, scope);
                }, scope);
            }
            else if (result is MathFunctionStylePhrase)
            {
                // A function-style phrase is treated as an element write, with the function name
                // as the receiver and the parameter as the index.
                var stylePhrase = result as MathFunctionStylePhrase;
                EmitArrayElementAssignment(il, stylePhrase.FunctionName, stylePhrase.ParameterPhrase, (a) =>
                {
                    EmitPhraseValue(il, value, scope);
                }, scope);
            }
            else
            {
                // Any other target shape is delegated to EmitAssignmentByPhrase.
                this.EmitAssignmentByPhrase(il, result, value, scope);
            }
        }
    }
}
