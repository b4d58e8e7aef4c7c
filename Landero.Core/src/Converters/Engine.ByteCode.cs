/*
 * Turns phrases into values for the scope. ConvertPhrase shapes a phrase for a given managed type,
 * through a plug-in converter, an enum member or a type object, and otherwise falls back to plain
 * evaluation. EvaluateAny runs a phrase and records it as CurrentStatement. EvaluateValue,
 * EvaluateInt, EvaluateBool and EvaluateAs add unwrapping and conversion on top of it. A failure
 * is reported through the scope's error methods and shows as a false return with a default result.
 * ParseAs parses text at run time and evaluates it with the scope marked active, so that nothing
 * is reported meanwhile.
 */
using System;
using App.Delegates;
using Landero;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Parser;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>
        /// Word-like phrases are first offered to a plug-in converter registered for the target
        /// type, then read as an enum member by name. A type phrase given for a Type target yields
        /// a value for the managed type. A null phrase fails without a report. Any phrase these
        /// cases do not handle falls through to ordinary evaluation.
        /// </summary>
        internal bool ConvertPhrase(IPhrase phrase, Type type, out ILanderoValue value)
        {
            if (phrase is 未知語字句 || phrase is 列挙体名字句 || phrase is メンバ名字句 || phrase is 定数値名字句)
            {
                if (PluginManager.TryGetConverter(type, out IPConverter converter))
                {
                    value = converter.CreatePValue(phrase.ActualText);
                    return true;
                }
                if (type.IsEnum)
                {
                    value = PConverter.ToPValue(PConverter.EnumFromString(type, phrase.ActualText));
                    return true;
                }
            }
            // A type's name read as a noun procedure (整数, also 基本数学計算's 整数) is the type here too.
            else if ((phrase is IPTypeToken || phrase is 名詞手順名字句 && PluginManager.GetPType(phrase.ActualText) != null) && type == WKTypes.Type)
            {
                // An IPTypeToken carries its script type; a noun-procedure word is looked up by
                // name, which the condition above has already shown to succeed.
                PType landeroType = phrase is IPTypeToken ? ((IPTypeToken)phrase).LanderoType : PluginManager.GetPType(phrase.ActualText);
                // The managed type paired with the script type wins; the type's own ManagedType is
                // used only when there is no such pairing.
                Type managedType = PTypeManaged.GetCorrespondType(landeroType);
                if (managedType == null)
                {
                    managedType = landeroType.ManagedType;
                }

                value = new PObjectManaged(managedType);
                return true;
            }
            else if (phrase == null)
            {
                value = null;
                return false;
            }

            // Error 127 here quotes phrase.Text, while EvaluateAny quotes ActualText.
            if (!Engine.A(phrase)(phrase, out value, true, this))
            {
                ReportErrorWithArgs(phrase, 127, phrase.Text);
                value = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Like EvaluateAny, but an ordinal receiver is replaced by the element it points at, so
        /// callers get a plain value; a null phrase succeeds with a null value.
        /// </summary>
        internal bool EvaluateValue(IPhrase phrase, out ILanderoValue value)
        {
            if (!EvaluateAny(phrase, out value))
            {
                // Clears whatever value the handler left, so a failed evaluation never hands one
                // on.
                value = null;
                return false;
            }

            if (value is POrdinalReceiver)
            {
                value = PConverter.ToPValue(((POrdinalReceiver)value).GetElement());
            }

            return true;
        }

        internal bool EvaluateAny(IPhrase phrase, out ILanderoValue value)
        {
            // An absent phrase is not an error here: it evaluates to nothing and succeeds.
            if (phrase == null)
            {
                value = null;
                return true;
            }

            PhraseMatchHandler handler = Engine.A(phrase);
            // Recorded before the handler runs, so errors reported through ReportError or
            // ReportException while it runs are located at this phrase.
            CurrentStatement = phrase;
            bool result;
            if (handler(phrase, out value, true, this))
            {
                result = true;
            }
            else
            {
                ReportErrorWithArgs(phrase, 127, phrase.ActualText);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Unlike EvaluateAny, a null phrase fails, 囲い句 wrappers are peeled down to the phrase they
        /// hold, and a conversion failure is reported at the phrase instead of being thrown; a
        /// failed evaluation is reported as 111 rather than 127.
        /// </summary>
        internal bool EvaluateAs<T>(IPhrase phrase, out T result)
        {
            if (phrase == null)
            {
                result = default;
                return false;
            }

            while (phrase is Landero.Model.囲い句)
            {
                if ((phrase = ((Landero.Model.囲い句)phrase).ActualPhrase) == null)
                {
                    result = default;
                    return false;
                }
            }

            CurrentStatement = phrase;
            ILanderoValue value;
            if (Engine.A(phrase)(phrase, out value, true, this))
            {
                try
                {
                    result = PConverter.ConvertTo<T>(value);
                    return true;
                }
                catch (LanderoException exception)
                {
                    ReportErrorAt(phrase, exception);
                }
            }
            else
            {
                ReportErrorAt(phrase, new LanderoException(111, phrase.ActualText));
            }

            result = default;
            return false;
        }

        /// <summary>
        /// An 整数 is read directly and a 数値 through ToInt; other values go through PConverter, whose
        /// LanderoException is reported here and becomes a false return with 0.
        /// </summary>
        internal bool EvaluateInt(IPhrase phrase, out int result)
        {
            if (!EvaluateValue(phrase, out ILanderoValue value))
            {
                result = 0;
                return false;
            }
            if (value is 整数)
            {
                result = ((整数)value).値;
            }
            else if (value is 数値)
            {
                result = ((数値)value).ToInt();
            }
            else
            {
                try
                {
                    result = PConverter.ConvertTo<int>(value);
                }
                catch (LanderoException exception)
                {
                    ReportErrorAt(phrase, exception);
                    result = 0;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A 真偽値 is read directly; any other value is converted by PConverter, and a
        /// LanderoException from it is reported and gives false with a false result.
        /// </summary>
        internal bool EvaluateBool(IPhrase phrase, out bool result)
        {
            if (!EvaluateValue(phrase, out ILanderoValue value))
            {
                result = false;
                return false;
            }

            if (value is 真偽値)
            {
                result = ((真偽値)value).値;
            }
            else
            {
                try
                {
                    result = PConverter.ConvertTo<bool>(value);
                }
                catch (LanderoException exception)
                {
                    ReportErrorAt(phrase, exception);
                    result = false;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses text at run time in this scope and converts the result to T. The parser and the
        /// root scope's TokenMatcher are created on first use. A text that fails to parse gives its
        /// reason, converted to T, instead of a value.
        /// </summary>
        internal T ParseAs<T>(string text)
        {
            if (text == null)
            {
                return default;
            }
            if (parser == null)
            {
                parser = new ScriptParser();
            }
            if (ExecutionFrame() == null)
            {
                SetExecutionFrame(new TokenMatcher());
            }
            IPhrase phrase = parser.ParsePhraseText(text, this);
            if (phrase is ParseErrorPhrase)
            {
                return PConverter.ConvertTo<T>(PConverter.ToPValue(((ParseErrorPhrase)phrase).Reason));
            }
            else
            {
                // Marking the scope active silences ReportErrorAt and ReportErrorWithArgs for the
                // evaluation, so a failure just yields default(T); the earlier state is put back
                // afterwards.
                bool wasActive = IsActive();
                SetActive(true);
                EvaluateAs(phrase, out T result);
                SetActive(wasActive);
                return result;
            }
        }
    }
}
