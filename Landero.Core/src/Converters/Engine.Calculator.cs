using System;
using Landero;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>
        /// Types accepted by b() with an object receiver resolve the member as a child. Otherwise
        /// the member phrase is evaluated as an index list.
        /// </summary>
        internal bool EvaluateMember(ILanderoValue receiver, ObjectAccessPhrase access, bool zeroBased, out ILanderoValue value)
        {
            PType receiverType = receiver.LanderoType;
            IPhrase memberPhrase = access.MemberPhrase;
            if (receiverType.IsChildCreatable && receiver is IPObject)
            {
                value = ((IPObject)receiver).GetChild(memberPhrase, false, this);
                return value != null;
            }

            // A member word the parser did not know (a property of a type that registers no words) names a property of the receiver.
            if (memberPhrase is 未知語字句 && receiverType.TryGetPropertyInfo(memberPhrase.ActualText, out IPPropertyInfo property))
            {
                value = receiverType.GetPropertyValue(receiver, property, this);
                return true;
            }
            // ... or a property of its .NET type that no script type lists (DataTable.Columns of a データ表), as SetMemberValue sets it.
            if (memberPhrase is 未知語字句 && receiverType is PTypeManaged
                && ((PTypeManaged)receiverType).TryGetMemberValue(receiver, memberPhrase.ActualText, this, out value))
            {
                return true;
            }

            // A noun procedure the parser left as a member (「点数の合計」: it could not tell the receiver's type, or the type
            // has members) is called on the receiver, which stands for それ so that it is not evaluated again.
            if (memberPhrase is 名詞手順名字句)
            {
                ILanderoValue current = CurrentValue();
                SetCurrentValue(receiver);
                bool called = EvaluatePrototype(new BaseNounPhrase(new それ代名詞字句(), (名詞手順名字句)memberPhrase, new[] { memberPhrase }, DefaultConstruct()), out value, true);
                SetCurrentValue(current);
                return called;
            }

            // A part of a plug-in container (a window's ボタン1) is found by its name, as the container looks it up.
            if (PType.GetManagedObject(receiver) is IObjectCollection container && !(memberPhrase is カンマ列挙句)
                && container.TryGeyValue(memberPhrase.ActualText, out ILanderoClass part))
            {
                value = PConverter.CreateValue(part);
                return true;
            }

            IPhrase[] indexPhrases;
            if (memberPhrase is カンマ列挙句)
            {
                indexPhrases = ((カンマ列挙句)memberPhrase).GetElements();
            }
            else
            {
                indexPhrases = new[] { memberPhrase };
            }

            if (!EvaluateAll(indexPhrases, out ILanderoValue[] indexes))
            {
                value = null;
                return false;
            }

            if (indexes == null)
            {
                ReportErrorNumber(130, access.ReceiverPhrase);
                value = null;
                return false;
            }

            return EvaluateIndexer(receiver, access.ReceiverPhrase, indexes, zeroBased, out value);
        }

        /// <summary>
        /// A single numeric index on an array is a fast path, and zeroBased shifts it by one. Any
        /// failure there is rethrown as a script exception.
        /// </summary>
        internal bool EvaluateIndexer(ILanderoValue receiver, IPhrase phrase, ILanderoValue[] indexes, bool zeroBased, out ILanderoValue value)
        {
            if (receiver is 配列形 && indexes.Length == 1 && indexes[0] is 数値)
            {
                配列形 array = (配列形)receiver;
                int position = ((数値)indexes[0]).ToInt();
                if (zeroBased)
                {
                    position++;
                }

                try
                {
                    value = array.GetPItem(position);
                }
                catch (Exception exception)
                {
                    throw new LanderoException(exception);
                }
                return true;
            }

            if (!(receiver is 配列形) && indexes.Length == 1 && indexes[0] is POrdinal && ((POrdinal)indexes[0]).MeasureWord.StartsWith("番")) indexes = new[] { PConverter.CreateValue(new 番目(((POrdinal)indexes[0]).GetIndex<int>())) };
            PType[] indexTypes = PType.GetValueTypes(indexes);
            if (receiver.LanderoType.TryGetIndexerInfo(indexTypes, out IPIndexerInfo indexer))
            {
                value = PType.GetIndexerValue(receiver, indexer, indexes);
                return true;
            }

            if (receiver is 配列形)
            {
                value = ((配列形)receiver).GetPItem(PTypeArray.GetIndices(indexes, zeroBased));
                return true;
            }

            ReportErrorAt(phrase, new LanderoException(130));
            value = null;
            return false;
        }

        /// <summary>
        /// Evaluates a two-operand expression: arithmetic (＋ adds numbers and joins anything
        /// else as text), comparisons, and/or (the right side is not evaluated when the left side
        /// decides), and bit shifts.
        /// </summary>
        internal bool EvaluateBinary(二項演算式 expression, out ILanderoValue value)
        {
            value = null;
            IPhrase operatorPhrase = expression.OperatorPhrase;
            // 「4を二乗して、それ>10なら」: the clause before runs first, and its value is それ.
            IPhrase[] parts = ((IPhraseContainer)expression).Phrases;
            if (parts.Length > 0 && parts[0] is 複文句 former && former != expression.LeftPhrase && Engine.A(former.Expression)(former.Expression, out ILanderoValue formerValue, false, this))
            {
                SetCurrentValue(formerValue);
            }
            if (!EvaluateValue(expression.LeftPhrase, out ILanderoValue left))
            {
                return false;
            }
            if (operatorPhrase is ICompareOperator)
            {
                OperatorTypes compareType = ((ICompareOperator)operatorPhrase).CompareType;
                if (compareType == OperatorTypes.And || compareType == OperatorTypes.Or)
                {
                    bool leftTrue = IsTrue(left);
                    if (leftTrue == (compareType == OperatorTypes.Or))
                    {
                        value = 真偽値.Create(leftTrue);
                        return true;
                    }
                    if (!EvaluateValue(expression.RightPhrase, out ILanderoValue rightValue))
                    {
                        return false;
                    }
                    value = 真偽値.Create(IsTrue(rightValue));
                    return true;
                }
                if (!EvaluateValue(expression.RightPhrase, out ILanderoValue compared))
                {
                    return false;
                }
                value = 真偽値.Create(CompareValues(left, compared, compareType));
                return true;
            }
            if (!EvaluateValue(expression.RightPhrase, out ILanderoValue right))
            {
                return false;
            }
            // ∧ and ∨: the logic of two truth values, the bits of two whole numbers (BinaryExpression's kinds).
            if (operatorPhrase is 論理積演算子 || operatorPhrase is 論理和演算子)
            {
                OperatorTypes logic = operatorPhrase is 論理積演算子 ? OperatorTypes.And : OperatorTypes.Or;
                value = left is 数値 && right is 数値 ? ((数値)left).Calc(logic, (数値)right) : (ILanderoValue)真偽値.Create(logic == OperatorTypes.And ? IsTrue(left) && IsTrue(right) : IsTrue(left) || IsTrue(right));
                return true;
            }
            if (operatorPhrase is PowerOperatorToken)
            {
                if (!(TryGetNumber(left, out double x, out bool _) || TryGetTextNumber(left, out x)) || !(TryGetNumber(right, out double y, out bool _) || TryGetTextNumber(right, out y)))
                {
                    ReportErrorWithArgs(operatorPhrase, 130, PConverter.ToString(left), PConverter.ToString(right));
                    return false;
                }
                value = PConverter.CreateValue(Math.Pow(x, y));
                return true;
            }
            OperatorTypes operatorType = GetOperatorType(operatorPhrase);
            if (operatorType == OperatorTypes.None)
            {
                ReportErrorWithArgs(operatorPhrase, 127, operatorPhrase.ActualText);
                return false;
            }
            value = Calculate(operatorType, left, right, operatorPhrase);
            // An error a 例外監視 handled (Finish) fails the expression, so the statement holding it stops.
            return value != null || EngineStatus() == EngineState.Running && ErrorHandler != App.Delegates.MemberKind.Finish;
        }

        /// <summary>The arithmetic the operator token stands for; None for a token that is no operator.</summary>
        private static OperatorTypes GetOperatorType(IPhrase operatorPhrase)
        {
            if (operatorPhrase is 加算演算子字句) return OperatorTypes.Plus;
            if (operatorPhrase is 減算演算子字句) return OperatorTypes.Minus;
            if (operatorPhrase is 乗算演算子字句 || operatorPhrase is バツ字句) return OperatorTypes.Multiply;
            if (operatorPhrase is 除算演算子字句 || operatorPhrase is 除余算演算子字句) return OperatorTypes.Divide;
            if (operatorPhrase is 剰演算子字句) return OperatorTypes.Remainder;
            if (operatorPhrase is 左シフト演算子) return OperatorTypes.LeftShift;
            if (operatorPhrase is 右シフト演算子) return OperatorTypes.RightShift;
            return OperatorTypes.None;
        }

        /// <summary>
        /// Computes the operation on two values. Whole numbers give a whole number (a quotient
        /// with 除余算; ／ gives a real number), other numbers a real number; ＋ with a value that
        /// is no number joins the texts. A division by zero is reported.
        /// </summary>
        internal ILanderoValue Calculate(OperatorTypes operatorType, ILanderoValue left, ILanderoValue right, IPhrase operatorPhrase)
        {
            bool leftNumber = TryGetNumber(left, out double x, out bool leftWhole);
            bool rightNumber = TryGetNumber(right, out double y, out bool rightWhole);
            if (operatorType == OperatorTypes.Plus && !(leftNumber && rightNumber))
            {
                return new 文字列(PConverter.ToString(left) + PConverter.ToString(right));
            }
            // With －, ×, ÷ ... a text that holds a number counts as that number (a real one, as the parser types 「「170」÷100」).
            leftNumber = leftNumber || TryGetTextNumber(left, out x);
            rightNumber = rightNumber || TryGetTextNumber(right, out y);
            if (!leftNumber || !rightNumber)
            {
                ReportErrorWithArgs(operatorPhrase, 130, PConverter.ToString(left), PConverter.ToString(right));
                return null;
            }
            bool whole = leftWhole && rightWhole;
            bool quotient = operatorPhrase is 除余算演算子字句;
            if ((operatorType == OperatorTypes.Divide || operatorType == OperatorTypes.Remainder) && y == 0)
            {
                ReportError(new LanderoException(new DivideByZeroException()));
                return null;
            }
            if (whole && (operatorType != OperatorTypes.Divide || quotient))
            {
                // Taken as whole numbers, not through the double (9007199254740993 keeps its last digit).
                long a = PConverter.ConvertTo<long>(left);
                long b = PConverter.ConvertTo<long>(right);
                long result;
                switch (operatorType)
                {
                    case OperatorTypes.Plus: result = a + b; break;
                    case OperatorTypes.Minus: result = a - b; break;
                    case OperatorTypes.Multiply: result = a * b; break;
                    case OperatorTypes.Divide: result = a / b; break;
                    case OperatorTypes.Remainder: result = a % b; break;
                    case OperatorTypes.LeftShift: result = a << (int)b; break;
                    default: result = a >> (int)b; break;
                }
                return MakeNumber(result, left, right);
            }
            double real;
            switch (operatorType)
            {
                case OperatorTypes.Plus: real = x + y; break;
                case OperatorTypes.Minus: real = x - y; break;
                case OperatorTypes.Multiply: real = x * y; break;
                case OperatorTypes.Divide: real = quotient ? Math.Floor(x / y) : x / y; break;
                case OperatorTypes.LeftShift: real = (long)x << (int)y; break;
                case OperatorTypes.RightShift: real = (long)x >> (int)y; break;
                default: real = x % y; break;
            }
            // The kind the parser gives the expression (BinaryExpression): fixed-point with a fixed-point operand, single with two singles.
            if (left.LanderoType.PrimitiveType == PPrimitiveType.固定小数 || right.LanderoType.PrimitiveType == PPrimitiveType.固定小数)
                return PConverter.CreateValue((decimal)real);
            if (left.LanderoType.PrimitiveType == PPrimitiveType.浮動小数 && right.LanderoType.PrimitiveType == PPrimitiveType.浮動小数)
                return PConverter.CreateValue((float)real);
            return PConverter.CreateValue(real);
        }

        /// <summary>A whole-number result: an int while both operands were ints and it fits, else a long.</summary>
        private static ILanderoValue MakeNumber(long result, ILanderoValue left, ILanderoValue right)
        {
            if (result >= int.MinValue && result <= int.MaxValue
                && left.LanderoType.PrimitiveType == PPrimitiveType.整数 && right.LanderoType.PrimitiveType == PPrimitiveType.整数)
            {
                return PConverter.CreateValue((int)result);
            }
            return PConverter.CreateValue(result);
        }

        /// <summary>
        /// Compares two values: numbers by their value, texts for equality (ordering them is 文字列's
        /// error), anything else by the values themselves (equality only, unless they compare themselves).
        /// </summary>
        internal static bool CompareValues(ILanderoValue left, ILanderoValue right, OperatorTypes compareType)
        {
            int order;
            if (TryGetNumber(left, out double x, out bool leftWhole) && TryGetNumber(right, out double y, out bool rightWhole))
            {
                // Two whole numbers compare as long, not through the double (9007199254740993 is not 9007199254740992).
                order = leftWhole && rightWhole ? PConverter.ConvertTo<long>(left).CompareTo(PConverter.ConvertTo<long>(right)) : x.CompareTo(y);
            }
            else if (compareType <= OperatorTypes.NotEqual && (left is 文字列 && right is 文字列 || left is 文字列 && right == null || left == null && right is 文字列))
            {
                order = string.CompareOrdinal(PConverter.ToString(left), PConverter.ToString(right));
            }
            else
            {
                return PConverter.Compare(left, right, compareType);
            }
            switch (compareType)
            {
                case OperatorTypes.Equal: return order == 0;
                case OperatorTypes.NotEqual:
                case OperatorTypes.Not: return order != 0;
                case OperatorTypes.LargerThan: return order > 0;
                case OperatorTypes.LargerEqual: return order >= 0;
                case OperatorTypes.SmallerThan: return order < 0;
                case OperatorTypes.SmallEqual: return order <= 0;
                default: return false;
            }
        }

        /// <summary>The value of a number (whole says whether it is a whole-number type); false for any other value.</summary>
        internal static bool TryGetNumber(ILanderoValue value, out double number, out bool whole)
        {
            number = 0;
            whole = false;
            PType type = value == null ? null : value.LanderoType;
            if (type == null || !type.IsNumberType)
            {
                return false;
            }
            PPrimitiveType primitive = type.PrimitiveType;
            whole = primitive == PPrimitiveType.整数 || primitive == PPrimitiveType.長整数 || primitive == PPrimitiveType.短整数;
            number = PConverter.ConvertTo<double>(value);
            return true;
        }

        /// <summary>The number a text holds (「170」, 「430.5」); false for a text that holds none and for any other value.</summary>
        private static bool TryGetTextNumber(ILanderoValue value, out double number)
        {
            number = 0;
            return value is 文字列 && StringNumber.TryToDouble(PConverter.ToString(value), out number);
        }

        /// <summary>
        /// Evaluates a phrase as a number; whole is cleared when the number is not whole. A value
        /// that is no number is reported.
        /// </summary>
        private bool EvaluateNumber(IPhrase phrase, out double number, ref bool whole)
        {
            if (!EvaluateValue(phrase, out ILanderoValue value))
            {
                number = 0;
                return false;
            }
            if (TryGetNumber(value, out number, out bool isWhole))
            {
                whole &= isWhole;
                return true;
            }
            try
            {
                // A text converts to 0 when it holds no number (「半分」 as a step looped for ever).
                if (value is 文字列 && !StringNumber.IsNumeric(PConverter.ToString(value)))
                {
                    throw new FormatException();
                }
                number = PConverter.ConvertTo<double>(value);
            }
            catch (Exception)
            {
                ReportErrorWithArgs(phrase, 130, phrase.ActualText);
                return false;
            }
            whole &= number == Math.Floor(number);
            return true;
        }

        /// <summary>Whether a value counts as true: a 真偽値 by its value, anything else converted.</summary>
        internal static bool IsTrue(ILanderoValue value)
        {
            if (value is 真偽値)
            {
                return ((真偽値)value).値;
            }
            return value != null && PConverter.ConvertTo<bool>(value);
        }

        /// <summary>Evaluates a condition of もし, 繰り返す ... and gives whether it holds.</summary>
        internal bool EvaluateCondition(IPhrase phrase, out bool holds)
        {
            if (!EvaluateValue(phrase, out ILanderoValue value))
            {
                holds = false;
                return false;
            }
            holds = IsTrue(value);
            return true;
        }

        /// <summary>A sign before an expression: － negates a number, ＋ leaves it.</summary>
        internal bool EvaluateSigned(符号付き句 phrase, out ILanderoValue value)
        {
            if (!EvaluateValue(phrase.Expr, out value))
            {
                return false;
            }
            if (phrase.Prefix is 減算演算子字句)
            {
                if (!TryGetNumber(value, out double number, out bool whole))
                {
                    ReportErrorWithArgs(phrase, 130, phrase.ActualText);
                    return false;
                }
                value = whole ? MakeNumber(-PConverter.ConvertTo<long>(value), value, value) : PConverter.CreateValue(-number);
            }
            return true;
        }

        /// <summary>
        /// A Japanese condition 「AがBなら」: the two sides are equal, or compare as the ending
        /// says (以上, 以下, より大きい, より小さい ...).
        /// </summary>
        internal bool EvaluateJapaneseCondition(日本語条件句 condition, out ILanderoValue value)
        {
            value = null;
            // 「3を倍にして、それが6なら」: the clause before runs first, and its value is それ.
            if (condition.Phrases.Length > 0 && condition.Phrases[0] is 複文句 former && Engine.A(former.Expression)(former.Expression, out ILanderoValue formerValue, false, this))
            {
                SetCurrentValue(formerValue);
            }
            if (!EvaluateValue(condition.左辺, out ILanderoValue left) || !EvaluateValue(condition.右辺, out ILanderoValue right))
            {
                return false;
            }
            OperatorTypes compareType = OperatorTypes.Equal;
            if (condition is 末尾付き日本語条件句 && ((末尾付き日本語条件句)condition).末尾 != null)
            {
                compareType = (OperatorTypes)(int)((末尾付き日本語条件句)condition).末尾.CompareType;
            }
            value = 真偽値.Create(CompareValues(left, right, compareType));
            return true;
        }

        /// <summary>A condition on the value of a clause (複文条件句): the clause's value compared with the right side.</summary>
        internal bool EvaluateClauseCondition(複文条件句 condition, out ILanderoValue value)
        {
            value = null;
            // 「7を二乗して、それが10より大きいなら」: the right side is a condition itself; the clause runs first and its value is それ.
            if (condition.RightPhrase is 日本語条件句 || condition.RightPhrase is 否定条件句)
            {
                // The clause runs as a statement does (「一覧へ5を加えて、…」 runs 追加, which gives no value).
                IPhrase clause = ((複文句)condition.LeftPhrase).Expression;
                if (!Engine.A(clause)(clause, out ILanderoValue former, false, this))
                {
                    return false;
                }
                SetCurrentValue(former);
                return EvaluateValue(condition.RightPhrase, out value);
            }
            if (!EvaluateValue(condition.LeftPhrase, out ILanderoValue left) || !EvaluateValue(condition.RightPhrase, out ILanderoValue right))
            {
                return false;
            }
            value = 真偽値.Create(CompareValues(left, right, condition.CompareType));
            return true;
        }

        /// <summary>「AがBの種類なら」: the value on the left is of the type on the right.</summary>
        internal bool EvaluateTypeOf(TypeOfCondition condition, out ILanderoValue value)
        {
            value = null;
            if (!EvaluateValue(condition.LeftPhrase, out ILanderoValue left))
            {
                return false;
            }
            PType type = ResolveType(condition.RightPhrase);
            if (type == null)
            {
                ReportErrorWithArgs(condition.RightPhrase, 305, condition.RightPhrase.ActualText);
                return false;
            }
            value = 真偽値.Create(left != null && type.IsAssignable(left.LanderoType));
            return true;
        }

        /// <summary>A cast: the value converted to the type written after it.</summary>
        internal bool EvaluateCast(キャスト句 cast, out ILanderoValue value)
        {
            if (!EvaluateValue(cast.Expression, out value))
            {
                return false;
            }
            if (cast.CastPType != null && !PConverter.TryCast(cast.CastPType, ref value))
            {
                ReportErrorWithArgs(cast, 131, cast.CastPType.Name, cast.Expression.ActualText, value.LanderoType.Name);
                return false;
            }
            return true;
        }
    }
}
