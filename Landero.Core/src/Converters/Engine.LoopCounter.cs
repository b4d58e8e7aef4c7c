using System.Collections;
using System.Collections.Generic;
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Statement;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>The handler state set by 抜け出す文: the innermost loop ends.</summary>
        internal const MemberKind BreakLoop = MemberKind.Middle;

        /// <summary>The handler state set by 続ける文: the innermost loop goes on with its next pass.</summary>
        internal const MemberKind ContinueLoop = MemberKind.Inner;

        [System.Runtime.CompilerServices.SpecialName]
        internal int CallDepth()
        {
            return StepCount;
        }

        /// <summary>
        /// Runs a 繰り返し文 in one of its forms: a number of times, from a start value up or down
        /// to an end value, while or until a condition holds, over the elements of an array, or
        /// until 抜け出す. The counter (or, for each element, the element) is written to the
        /// counter variable before each pass, and the element is also the current value (それ).
        /// </summary>
        internal void ExecuteLoop(繰り返し文 loop)
        {
            ScriptScope body = BodyScope(loop.ScopeVariables);
            switch (loop.ForLoopType)
            {
                case 繰り返し文.ForTypes.Count:
                case 繰り返し文.ForTypes.ToNumber:
                    ExecuteCountLoop(loop, body);
                    break;

                case 繰り返し文.ForTypes.While:
                case 繰り返し文.ForTypes.Until:
                    // The condition is tested before each pass, so the body may not run at all.
                    bool whileTrue = loop.ForLoopType == 繰り返し文.ForTypes.While;
                    while (body.EvaluateBool(loop.Condition, out bool condition) && condition == whileTrue)
                    {
                        if (!RunLoopPass(body, loop.Statements))
                        {
                            break;
                        }
                    }
                    break;

                case 繰り返し文.ForTypes.Each:
                    ExecuteEachLoop(loop, body);
                    break;

                default:
                    while (RunLoopPass(body, loop.Statements))
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// A counted loop: LoopCount passes, or from InitValue (1 when absent) to EndValue. The
        /// step is Steps (1 when absent); CountBound gives the direction (1 up, -1 down, 0: up
        /// unless the end lies below the start). Whole-number bounds count in whole numbers.
        /// </summary>
        private void ExecuteCountLoop(繰り返し文 loop, ScriptScope body)
        {
            double start = 1;
            double step = 1;
            bool whole = true;
            if (loop.InitValue != null && !EvaluateNumber(loop.InitValue, out start, ref whole))
            {
                return;
            }
            if (loop.Steps != null && !EvaluateNumber(loop.Steps, out step, ref whole))
            {
                return;
            }

            long passes = -1;
            double end = 0;
            if (loop.ForLoopType == 繰り返し文.ForTypes.Count)
            {
                if (loop.LoopCount != null)
                {
                    bool ignored = true;
                    if (!EvaluateNumber(loop.LoopCount, out double count, ref ignored))
                    {
                        return;
                    }
                    passes = (long)count;
                }
            }
            else if (!EvaluateNumber(loop.EndValue, out end, ref whole))
            {
                return;
            }

            int direction = loop.CountBound;
            if (direction == 0)
            {
                direction = passes < 0 && end < start ? -1 : 1;
            }
            if (step < 0)
            {
                step = -step;
            }
            // A counter whose whole kind the parser only guessed (from a text bound: 「iへ0から「2.5」まで」) takes the fraction the
            // text holds: its kind widens, as PhraseVariable.SetValue widens a guessed kind for a fraction written to it.
            PVariable counterVariable = (PPhrase.GetActual(loop.CountVariable) as IVariableToken)?.Variable;
            if (!whole && counterVariable != null && counterVariable.IsTypeInferred() && counterVariable.ValueType != null && counterVariable.ValueType.IsNumberType && !counterVariable.ValueType.IsAssignable(Landero.CoreLibrary.倍浮動小数.DeclaredType))
            {
                counterVariable.SetValueType(Landero.TypeModel.PType.MergeType(Landero.CoreLibrary.倍浮動小数.DeclaredType, counterVariable.ValueType));
            }

            // The counter counts in the decimals written (1, 1.1 … 2 by 0.1), not in binary fractions that drift.
            decimal counter = (decimal)start;
            for (long pass = 0; passes < 0 || pass < passes; pass++)
            {
                if (passes < 0 && (direction > 0 ? (double)counter > end : (double)counter < end))
                {
                    break;
                }
                if (loop.CountVariable != null)
                {
                    // A counter the parser typed 倍浮動小数 (a fraction to start from or step by) takes fractions throughout.
                    ILanderoValue value = whole && loop.CounterPType != Landero.CoreLibrary.倍浮動小数.DeclaredType ? PConverter.CreateValue((long)counter) : PConverter.CreateValue((double)counter);
                    // A counter the parser typed 整数 takes an 整数 (a 長整数 would not fit it).
                    if (whole && loop.CounterPType == Landero.CoreLibrary.整数.DeclaredType)
                    {
                        value = PConverter.CreateValue((int)counter);
                    }
                    // A counter typed 浮動小数 (「Xは、0.5」) takes a 浮動小数, from whole bounds as from fractions.
                    if (loop.CounterPType == Landero.CoreLibrary.浮動小数.DeclaredType)
                    {
                        value = PConverter.CreateValue((float)counter);
                    }
                    if (!body.BindPhraseValue(loop.CountVariable, value))
                    {
                        break;
                    }
                }
                if (!RunLoopPass(body, loop.Statements))
                {
                    break;
                }
                // A body that changed the counter variable moves the loop on from that value.
                if (loop.CountVariable != null && body.EvaluateValue(loop.CountVariable, out ILanderoValue current) && TryGetNumber(current, out double changed, out bool _))
                {
                    counter = (decimal)changed;
                }
                counter += direction * (decimal)step;
            }
        }

        /// <summary>Runs the body once for each element of the array (or any enumerable value).</summary>
        private void ExecuteEachLoop(繰り返し文 loop, ScriptScope body)
        {
            if (!EvaluateValue(loop.IterateArray, out ILanderoValue source) || source == null)
            {
                return;
            }
            IEnumerable elements = source as IEnumerable<ILanderoValue>;
            if (elements == null)
            {
                elements = PConverter.ConvertTo(source, typeof(IEnumerable)) as IEnumerable;
            }
            if (elements == null)
            {
                ReportErrorWithArgs(loop.IterateArray, 130, loop.IterateArray.ActualText);
                return;
            }
            // The elements are taken first, so a body that changes the array does not disturb
            // the passes.
            List<ILanderoValue> items = new List<ILanderoValue>();
            foreach (object element in elements)
            {
                items.Add(PConverter.CreateValue(element));
            }
            foreach (ILanderoValue item in items)
            {
                if (loop.CountVariable != null && !body.BindPhraseValue(loop.CountVariable, item))
                {
                    break;
                }
                SetCurrentValue(item);
                if (!RunLoopPass(body, loop.Statements))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Runs one pass of a loop body and says whether the loop goes on: 続ける clears its state
        /// and goes on, 抜け出す clears its state and ends the loop; a return, a handled error or
        /// a stopped engine end the loop and keep their state for the enclosing statements.
        /// </summary>
        private bool RunLoopPass(ScriptScope body, StatementCollection statements)
        {
            body.ExecuteStatements(statements);
            MemberKind state = ErrorHandler;
            if (state == ContinueLoop || state == BreakLoop)
            {
                ErrorHandler = default(MemberKind);
                body.ErrorHandler = default(MemberKind);
                if (state == BreakLoop)
                {
                    return false;
                }
            }
            else if (state != default(MemberKind))
            {
                return false;
            }
            EngineState engineState = Engine.EngineStatus;
            return engineState == EngineState.Running || engineState == EngineState.ErrorOneSkip;
        }

        /// <summary>
        /// The scope a statement body runs in: a block scope over the statement's own variables,
        /// or this scope when it declares none.
        /// </summary>
        internal ScriptScope BodyScope(VariableList variables)
        {
            if (variables == null || variables.Count == 0)
            {
                return this;
            }
            return new StatementBlockScope(this, variables);
        }
    }
}
