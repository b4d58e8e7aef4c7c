using System.Collections.Generic;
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
        /// Dispatches on the variable kind. An unknown kind returns false with null.
        /// </summary>
        public bool ReadVariable(PVariable variable, out ILanderoValue value)
        {
            switch (variable.Kind)
            {
                case VariableKind.Argument:
                    PArgVariable argument = variable as PArgVariable;
                    return ReadArgument(argument, out value);
                case VariableKind.Local:
                    PLocalVariable local = variable as PLocalVariable;
                    return TryGetLocal(local, out value);
                case VariableKind.Field:
                    フィールド変数定義 field = variable as フィールド変数定義;
                    return ReadField(field, out value);
                case VariableKind.Inner:
                    PInnerVariable inner = variable as PInnerVariable;
                    return ReadInner(inner, out value);
                default:
                    value = null;
                    return false;
            }
        }

        public virtual bool ReadField(フィールド変数定義 field, out ILanderoValue value)
        {
            if (ParentScope != null)
            {
                return ParentScope.ReadVariable(field, out value);
            }
            value = null;
            return false;
        }

        public virtual bool ReadArgument(PArgVariable argument, out ILanderoValue value)
        {
            if (ParentScope != null)
            {
                return ParentScope.ReadVariable(argument, out value);
            }
            value = null;
            return false;
        }

        public virtual bool ReadInner(PInnerVariable inner, out ILanderoValue value)
        {
            return TryReadVariable(inner, out value);
        }

        /// <summary>
        /// Allocated variables skip this scope's store. After the parent chain is tried, the name
        /// is resolved again and only this scope's store is checked.
        /// </summary>
        public bool TryReadVariable(PVariable variable, out ILanderoValue value)
        {
            bool found;
            if (variable.IsAllocated)
            {
                found = false;
                value = null;
            }
            else
            {
                found = Locals.TryGetValue(variable, out value);
            }
            if (!found)
            {
                if (ParentScope != null)
                {
                    found = ParentScope.ReadVariable(variable, out value);
                }
                if (!found)
                {
                    if (TryGetVariable3(variable.Name, out variable))
                    {
                        found = Locals.TryGetValue(variable, out value);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// A double-quoted phrase is unwrapped. A type token gives its type directly; otherwise the
        /// type is looked up by text.
        /// </summary>
        internal PType ResolveType(IPhrase phrase)
        {
            IPhrase actual;
            if (phrase is DoubleQuotedPhrase)
            {
                actual = ((DoubleQuotedPhrase)phrase).ActualPhrase;
            }
            else
            {
                actual = phrase;
            }

            if (actual is IPTypeToken)
            {
                return ((IPTypeToken)actual).LanderoType;
            }
            return References().GetLanderoType(actual.Text);
        }

        /// <summary>
        /// The value of a variable phrase. A variable that exists but was never given a value
        /// reads as nothing (null).
        /// </summary>
        internal bool EvaluateVariable(IVariableToken token, out ILanderoValue value)
        {
            PVariable variable = token.Variable;
            if (variable == null)
            {
                value = null;
                return false;
            }
            if (!ReadVariable(variable, out value))
            {
                value = null;
            }
            return true;
        }

        /// <summary>A special variable of the procedure (an event's values and the like), kept among its arguments.</summary>
        internal bool EvaluateSpecialVariable(特別変数字句 token, out ILanderoValue value)
        {
            Procedure procedure = CurrentProcedure();
            PArgVariable variable = procedure == null ? null : procedure.GetSpecialVariable(token.Text, false);
            if (variable == null || !ReadVariable(variable, out value))
            {
                value = null;
            }
            return true;
        }

        /// <summary>それ is the current value; これ and 自分 are the object the code runs on; 継承元 is its inherited object.</summary>
        internal bool EvaluatePronoun(IPhrase pronoun, out ILanderoValue value)
        {
            if (pronoun is それ代名詞字句)
            {
                value = CurrentValue();
            }
            else if (pronoun is KeywordRules.InheritSourcePronounToken)
            {
                // The part of the 種類 the running procedure's 種類 inherits (a grandchild runs its parent's procedure on itself).
                IPObject part = ObjectConstruct()?.Inheritance;
                while (part is PObjectConstruct middle && pronoun.GetPType() != null && middle.LanderoType != pronoun.GetPType()) part = middle.Inheritance;
                value = part;
                return value != null;
            }
            else
            {
                value = ObjectConstruct();
            }
            return true;
        }

        /// <summary>A property of the object the code runs on, written by its name alone.</summary>
        internal bool EvaluatePropertyName(設定項目名字句 token, out ILanderoValue value)
        {
            PObjectConstruct current = ObjectConstruct();
            if (!CheckAccess((IPMemberInfo)token.PropertyInfo))
            {
                value = null;
                return false;
            }
            // A property of a global class (今, 円周率 ...) is read from that class's shared object.
            PType owner = token.PropertyInfo.DeclaringType;
            ILanderoValue receiver = owner != null && owner.IsGlobalClass ? GetSingletonValue(owner) : current;
            value = receiver.LanderoType.GetPropertyValue(receiver, token.PropertyInfo, this);
            return true;
        }

        /// <summary>
        /// A type written as a value stands for its shared object (a static or global type, as in
        /// 「画面に表示する」); a plug-in type that has none and can be made without arguments gives a new object (「Sはスタック」).
        /// </summary>
        internal bool EvaluateTypeToken(IPTypeToken token, out ILanderoValue value)
        {
            value = GetSingletonValue(token.LanderoType);
            System.Type managed = token.LanderoType is PTypeManaged ? token.LanderoType.ManagedType : null;
            if (value == null && managed != null && !token.LanderoType.IsStatic && !managed.IsAbstract
                && (managed.IsValueType || managed.GetConstructor(System.Type.EmptyTypes) != null))
            {
                value = CreateInstanceOfType(token.LanderoType, false);
            }
            return value != null;
        }

        /// <summary>「A～B」: the range of whole numbers from the first value to the second.</summary>
        internal bool EvaluateRange(範囲句 range, out ILanderoValue value)
        {
            value = null;
            if (!EvaluateValue(range.Begin, out ILanderoValue begin) || !EvaluateValue(range.End, out ILanderoValue end))
            {
                return false;
            }
            if (!TryGetNumber(begin, out double first, out bool _) || !TryGetNumber(end, out double last, out bool _))
            {
                ReportErrorWithArgs(range, 130, PConverter.ToString(begin), PConverter.ToString(end));
                return false;
            }
            value = new 範囲型((int)first, (int)last);
            return true;
        }

        /// <summary>A number written in the script.</summary>
        internal static bool EvaluateNumberToken<T>(IPhrase phrase, out ILanderoValue value, bool strict, ScriptScope scope)
        {
            value = PConverter.CreateValue(((数値字句<T>)phrase).NumberValue);
            return true;
        }

        /// <summary>
        /// A text written in the script: a quoted text gives its inner text, a word the script
        /// does not know gives itself.
        /// </summary>
        internal static bool EvaluateText(IPhrase phrase, out ILanderoValue value)
        {
            if (phrase is 文字列定数句)
            {
                value = new 文字列(((文字列定数句)phrase).inner ?? string.Empty);
            }
            else
            {
                value = new 文字列(phrase.ActualText);
            }
            return true;
        }

        /// <summary>
        /// A word the parser did not know: a variable of that name declared while the script runs (a host's
        /// RootScope.SetVariableValue, as the web server's request and response), else the word's own text.
        /// </summary>
        internal bool EvaluateUnknownWord(未知語字句 word, out ILanderoValue value)
        {
            for (ScriptScope scope = this; scope != null; scope = scope.ParentScope)
            {
                if (scope.TryGetVariable2(word.ActualText, out PVariable variable))
                {
                    if (!ReadVariable(variable, out value))
                    {
                        value = null;
                    }
                    return true;
                }
            }
            return EvaluateText(word, out value);
        }

        /// <summary>Texts and values joined into one text, in order (a text with [ ] embedded holds its own quotes).</summary>
        internal bool EvaluateJoinedText(連結文字列句 phrase, out ILanderoValue value)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            foreach (IPhrase part in phrase.phrases)
            {
                if (part == null || PPhrase.IsWhiteSpace(part) || part is アンパサンド字句 || part is 括弧字句)
                {
                    continue;
                }
                if (!EvaluateValue(part, out ILanderoValue partValue))
                {
                    value = null;
                    return false;
                }
                text.Append(PConverter.ToString(partValue));
            }
            value = new 文字列(text.ToString());
            return true;
        }

        /// <summary>An array written in the script: its elements evaluated in order.</summary>
        internal bool EvaluateArray(配列句 phrase, out ILanderoValue value)
        {
            List<ILanderoValue> elements = new List<ILanderoValue>();
            foreach (IPhrase element in phrase.ActualPhrases)
            {
                if (!EvaluateValue(element, out ILanderoValue elementValue))
                {
                    value = null;
                    return false;
                }
                elements.Add(elementValue);
            }
            value = new 配列(elements);
            return true;
        }

        /// <summary>A dictionary written in the script.</summary>
        internal bool EvaluateDictionary(辞書定数句 phrase, out ILanderoValue value)
        {
            value = 辞書.FromConstant(this, phrase);
            return value != null;
        }

        /// <summary>An anonymous block: a procedure value that runs the block in this scope when called.</summary>
        internal bool EvaluateBlock(ブロック句 block, out ILanderoValue value)
        {
            value = PConverter.CreateValue(new 匿名手順(this, new CodeBlockDelegate(block, this)));
            return true;
        }
    }

}
