/*
 * Represents a binary expression and works out its static result type once, in the constructor,
 * from the operator phrase and the types of both operands. Comparison and conjunction operators
 * give 真偽値. Shift operators take the left operand's type, and the 論理積 and 除余 families narrow the
 * merged operand type to an integer kind. Every other operator goes through PType.MergeType and
 * user operator lookup, and may end in a numeric result type. Text, range and position lookup are
 * all derived from the phrase array given to the constructor, not from the three operand fields.
 */
using System;
using Landero.TypeModel;
using Landero.CoreLibrary;

namespace Landero.Model
{
    /// <summary>
    /// 二項演算式を表すクラスです。
    /// </summary>
    public class 二項演算式 : IPhrase, IPhraseContainer
    {
        /// <summary>
        /// 二項演算子の左辺を表す句を取得します。
        /// </summary>
        public readonly IPhrase LeftPhrase;

        /// <summary>
        /// 二項演算子の演算子を表す句を取得します。
        /// </summary>
        public readonly IPhrase OperatorPhrase;

        /// <summary>
        /// 二項演算子の右辺を表す句を取得します。
        /// </summary>
        public readonly IPhrase RightPhrase;

        /// <summary>
        /// Holds every source phrase of the expression, including any the three fields do not
        /// cover, and is the only source for Text, Range and position lookup.
        /// </summary>
        internal readonly IPhrase[] _phrases;

        /// <summary>
        /// Left at its default when _type ends up null, because it is assigned only from a non-null
        /// _type.
        /// </summary>
        private readonly PPrimitiveType _primitiveType;

        /// <summary>
        /// May stay null when no result type can be decided. GetPType then returns null, which
        /// leaves the type to be settled at run time.
        /// </summary>
        private readonly PType _type;

        /// <summary>
        /// Each branch below assigns _type and returns, except the last, which can fall through
        /// with _type still null.
        /// </summary>
        internal 二項演算式(IPhrase leftPhrase, IPhrase opePhrase, IPhrase rightphrase, IPhrase[] phrases)
        {
            this.LeftPhrase = leftPhrase;
            this.OperatorPhrase = opePhrase;
            this.RightPhrase = rightphrase;
            _phrases = phrases;

            var oType = opePhrase.PhraseType;
            // These operator kinds are tested first by their runtime class, so they yield 真偽値
            // whatever the operand types are.
            if (opePhrase is 日本語条件句 || opePhrase is 比較演算子字句 || opePhrase is 等価比較演算子字句 || opePhrase is 接続詞字句)
            {
                _type = Landero.CoreLibrary.真偽値.DeclaredType;
                _primitiveType = PPrimitiveType.真偽値;
                return;
            }
            // 演算子ごとの返値の型をここで処理する
            if (oType == PhraseTypes.左シフト演算子字句 || oType == PhraseTypes.左シフト演算子句 || oType == PhraseTypes.右シフト演算子字句 || oType == PhraseTypes.右シフト演算子句)
            {
                // 左辺値が返値の型
                _type = leftPhrase.GetPType();

                // A variant left operand has no fixed type, so the shift result falls back to 整数.
                if (PType.IsVariant(_type))
                {
                    _type = Landero.CoreLibrary.整数.DeclaredType;
                }

                _primitiveType = _type.PrimitiveType;
                return;
            }
            else if (oType == PhraseTypes.論理積字句 || oType == PhraseTypes.論理積演算子字句 || oType == PhraseTypes.排他的論理和演算子)
            {
                // Example: 倍浮動小数 and 倍浮動小数 merge to 倍浮動小数, which is narrowed to 長整数. A 文字列 merge
                // becomes 整数. 真偽値, 整数, 長整数 and 短整数 are kept as they are.
                PType left = leftPhrase.GetPType();
                PType right = rightphrase.GetPType();

                _type = PType.MergeType(left, right);

                // MergeType returning null means the operands have no common type, and 整数 is then
                // assumed.
                if (_type == null)
                {
                    _type = Landero.CoreLibrary.整数.DeclaredType;
                }
                else if (_type.PrimitiveType != PPrimitiveType.真偽値 && _type.PrimitiveType != PPrimitiveType.整数 && _type.PrimitiveType != PPrimitiveType.長整数 && _type.PrimitiveType != PPrimitiveType.短整数)
                {
                    if (_type.PrimitiveType == PPrimitiveType.倍浮動小数 || _type.PrimitiveType == PPrimitiveType.固定小数)
                    {
                        _type = Landero.CoreLibrary.長整数.DeclaredType;
                    }
                    else
                    {
                        _type = Landero.CoreLibrary.整数.DeclaredType;
                    }
                }
                _primitiveType = _type.PrimitiveType;
                return;
            }
            else if (oType == PhraseTypes.除余算演算子)
            {
                // Only 整数 and 長整数 survive here. 数値, 倍浮動小数 and 固定小数 become 長整数, and anything else,
                // including 短整数 and 真偽値, becomes 整数.
                PType left = leftPhrase.GetPType();
                PType right = rightphrase.GetPType();

                _type = PType.MergeType(left, right);

                if (_type == null)
                {
                    _type = Landero.CoreLibrary.整数.DeclaredType;
                }
                else if (_type.PrimitiveType != PPrimitiveType.整数 && _type.PrimitiveType != PPrimitiveType.長整数)
                {
                    if (_type.PrimitiveType == PPrimitiveType.数値 || _type.PrimitiveType == PPrimitiveType.倍浮動小数 || _type.PrimitiveType == PPrimitiveType.固定小数)
                    {
                        _type = Landero.CoreLibrary.長整数.DeclaredType;
                    }
                    else
                    {
                        _type = Landero.CoreLibrary.整数.DeclaredType;
                    }
                }
                _primitiveType = _type.PrimitiveType;
                return;
            }

            // Set on every path below. It decides whether the numeric rules after this block
            // replace whatever _type holds.
            bool calcAsNumber;

            PType left1 = leftPhrase.GetPType();
            PType right1 = rightphrase.GetPType();

            // A variant operand, or a division or power operator, always takes the numeric path,
            // even when MergeType would find a common type.
            if (PType.IsVariant(left1) || PType.IsVariant(right1))
            {
                calcAsNumber = true;
            }
            else if (opePhrase is 除算演算子 || opePhrase is 冪乗算演算子)
            {
                calcAsNumber = true;
            }
            else
            {
                // Example: 整数 and 整数 merge to 整数, which is not 数値, 文字列 or 物, so calcAsNumber is
                // false and 整数 is the result.
                _type = PType.MergeType(left1, right1);

                // No merged type (for example text plus a number) leaves the type to the run.
                if (_type == null)
                {
                    calcAsNumber = false;
                }
                // A merged type that is not numeric while only one side is numeric is also
                // computed as a number.
                else if (_type.IsNumberType == false && (left1.IsNumberType || right1.IsNumberType))
                {
                    calcAsNumber = true;
                }
                else
                {
                    PPrimitiveType 種類 = _type.PrimitiveType;
                    // The merged type alone does not give a result type here, so an operator
                    // defined on the left type is searched for.
                    if (種類 == PPrimitiveType.Struct || 種類 == PPrimitiveType.不明)
                    {
                        // 構造体、もしくは不明の場合はまだ計算するか型を探す。
                        OperatorTypes otype;

                        // Only the subtraction operator is looked up as Minus. Every other
                        // operator in this path is looked up as Plus.
                        if (opePhrase is 減算演算子)
                        {
                            otype = OperatorTypes.Minus;
                        }
                        else
                        {
                            otype = OperatorTypes.Plus;
                        }

                        手順定義 procedure;
                        // When no operator is found, _type keeps the merged Struct or 不明 type.
                        if (left1.TyrGetOperator(otype, right1, out procedure))
                        {
                            _type = procedure.ReturnValueType;
                        }
                        calcAsNumber = false;
                    }
                    else
                    {
                        // Example: 文字列 and 文字列 merge to 文字列, which sends the expression down the
                        // numeric path. Because it is not a division, it ends as the 数値 type.
                        calcAsNumber = (種類 == PPrimitiveType.数値 || 種類 == PPrimitiveType.文字列 || 種類 == PPrimitiveType.物);
                    }
                }
            }

            // 計算を行うとき
            if (calcAsNumber)
            {
                // A variant side counts as able to take a string, just like a 文字列 side does.
                bool isVariant1 = PType.IsVariant(left1);
                bool isVariant2 = PType.IsVariant(right1);

                bool isAbleToAddString1 = isVariant1 || left1.PrimitiveType == PPrimitiveType.文字列;
                bool isAbleToAddString2 = isVariant2 || right1.PrimitiveType == PPrimitiveType.文字列;

                // 固定小数 on either side wins over every later rule, including the string checks.
                if (left1 != null && left1.PrimitiveType == PPrimitiveType.固定小数)
                {
                    _type = Landero.CoreLibrary.固定小数.DeclaredType;
                }
                else if (right1 != null && right1.PrimitiveType == PPrimitiveType.固定小数)
                {
                    _type = Landero.CoreLibrary.固定小数.DeclaredType;
                }
                else if (isAbleToAddString1 == false && left1.IsNumberType == false)
                {
                    _type = null;
                }
                else if (isAbleToAddString2 == false && right1.IsNumberType == false)
                {
                    _type = null;
                }
                else if ((isAbleToAddString1 || isAbleToAddString2) && opePhrase is 除算演算子)
                {
                    _type = Landero.CoreLibrary.倍浮動小数.DeclaredType;
                }
                else
                {
                    // Reached when both sides are numeric, string or variant and the division case
                    // did not apply. Example: 文字列 divided by 整数 gives 倍浮動小数 one step earlier,
                    // while 文字列 times 整数 ends here as 数値.
                    _type = PluginManager.GetLanderoType(typeof(Landero.CoreLibrary.数値));
                }
            }
            // _type is null when a non-string, non-variant side is not numeric, or when MergeType
            // found nothing outside the numeric path. _primitiveType then keeps its default.
            if (_type != null)
            {
                _primitiveType = _type.PrimitiveType;
            }
        }

        internal PPrimitiveType _PrimitiveType
        {
            get { return _primitiveType; }
        }

        /// <summary>
        /// 句に関する情報を表す文字列を取得します。
        /// </summary>
        public string DisplayText
        {
            get
            {
                return this.Text;
            }
        }

        /// <summary>
        /// 読み仮名を除いた、実際のテキストを表す文字列を取得します。
        /// </summary>
        public virtual string ActualText
        {
            get
            {
                return this.Text;
            }
        }

        /// <summary>
        /// 句の元となる文字列を取得します。
        /// </summary>
        public string Text
        {
            get
            {
                // Rebuilt from the phrase array on every access and not cached.
                return PPhrase.ToString(_phrases);
            }
        }

        /// <summary>
        /// 句の文字数を取得します。
        /// </summary>
        public int TextLength
        {
            get
            {
                return this.Range.Length;
            }
        }

        /// <summary>
        /// 句のコード上の範囲を取得します。
        /// </summary>
        public CodeRange Range
        {
            get
            {
                return PPhrase.GetRange(_phrases);
            }
        }

        /// <summary>
        /// 句の種類を取得します
        /// </summary>
        public PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.二項演算式;
            }
        }

        /// <summary>
        /// Returns the type fixed in the constructor. Changes to the operand phrases made later do
        /// not change it.
        /// </summary>
        public virtual PType GetPType()
        {
            return _type;
        }

        /// <summary>
        /// 指定した位置にあるコード要素を取得します。
        /// </summary>
        /// <param name="comp">位置の比較子。</param>
        /// <returns>指定した位置にある<see cref="ICodeElement"/>。</returns>
        public ICodeElement GetElementFromPosition(IPositionComparer comp)
        {
            return PPhrase.FindElementFromPosition(comp, _phrases);
        }

        /// <summary>
        /// この二項演算式に含まれる句を取得します。
        /// </summary>
        IPhrase[] IPhraseContainer.Phrases
        {
            get
            {
                return _phrases;
            }
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", Text, GetType().Name);
        }
    }
}
