/*
 * Lets procedures read and write a script variable by wrapping its phrase as a value object tied
 * to a ScriptScope, and finds a procedure invocation for a prototype. Reads evaluate the phrase in
 * the owning scope. Writes convert the value, may widen or re-type the variable, then bind the
 * result back into that scope. BindingFinder returns an invocation only when both creation and
 * overload binding succeed.
 */
using Converters;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using System;
namespace Converters
{
    #region 变量
    internal class PhraseVariable : PVariableName, ILanderoValue, IPConvertable
    {
        private readonly ScriptScope _Owner;
        private readonly IPhrase _Phrase;
        /// <summary>
        /// The phrase must be non-null, because its ActualText becomes the variable name.
        /// </summary>
        internal PhraseVariable(ScriptScope owner, IPhrase phrase) : base(phrase.ActualText)
        {
            _Owner = owner;
            _Phrase = phrase;
        }
        public override T GetValue<T>()
        {
            // The phrase is evaluated again on each call, so every read sees the scope's current
            // binding.
            _Owner.EvaluateAs(_Phrase, out T value);
            return value;
        }
        public override void SetValue<T>(T value)
        {
            ILanderoValue written = PConverter.ToPValue(value);
            // A number kind only guessed from the values the script gave (「Nは、8」: 整数) widens to take the
            // fraction a procedure writes (「Nを0.5だけ増やす」), as 「NをN+0.5とする」 widens it when parsed.
            PVariable variable = (PPhrase.GetActual(_Phrase) as 変数字句)?.Variable;
            // Widening happens only when the type was inferred, is numeric, and cannot already
            // hold the written number. A value it can already hold leaves the type as it is.
            if (variable != null && variable.IsTypeInferred() && written is Landero.CoreLibrary.数値 && variable.ValueType != null && variable.ValueType.IsNumberType && !variable.ValueType.IsAssignable(written.LanderoType))
            {
                variable.SetValueType(PType.MergeType(written.LanderoType, variable.ValueType));
            }
            // A variable of text (「Nは、「5」」) takes the number a procedure writes as its text (「Nを3だけ増やす」: 「8」), as script_full.exe writes it.
            if (variable != null && written is Landero.CoreLibrary.数値 && variable.ValueType != null && variable.ValueType.PrimitiveType == PPrimitiveType.文字列)
            {
                written = new Landero.CoreLibrary.文字列(PConverter.ToString(written));
            }
            // Binding comes last, so the scope stores any text form made above.
            _Owner.BindPhraseValue(_Phrase, written);
        }
        public override T CreateObject<T>() => _Owner.BindPlugin<T>(this);
        public PType LanderoType => null;
        internal ScriptScope GetOwner() => _Owner;
        /// <summary>
        /// This reports that no managed conversion is available and leaves result null.
        /// </summary>
        public bool ToManagedValue(Type managedType, out object result)
        {
            result = null;
            return false;
        }
    }
    #endregion
}
namespace App.Delegates
{
    #region 主体
    internal static class BindingFinder
    {
        /// <summary>
        /// Returns null when the prototype yields no invocation or when overload binding fails.
        /// </summary>
        internal static ProcedureInvocation FindBinding(IPrototypeExpression Prototype, ScriptScope owner, bool Reverse)
        {
            ProcedureInvocation runtime = ProcedureInvocation.Create(Prototype, owner);
            if (runtime == null)
            {
                return null;
            }
            if (runtime.TryBindOverloads(Reverse))
            {
                return runtime;
            }
            return null;
        }
    }
    #endregion
}
