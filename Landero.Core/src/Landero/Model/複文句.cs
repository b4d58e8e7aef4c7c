/*
 * Defines phrase nodes for compound statements, a fixed phrase, condition forms used in branching
 * and switching, and ordinal phrases. Each node keeps the child phrases it was built from and
 * exposes them through Phrases, with named accessors for the parts. The condition nodes other than
 * SwitchConditionPhrase report WKTypes.Boolean or 真偽値.DeclaredType from GetPType. 複文句 ties an
 * expression to a verb token, hands itself to unknown-word children when built, and passes rename
 * and replace requests down to its children. 主序数詞句 takes its type from an ordinal property looked
 * up on its receiver's type by measure word.
 */
using System;

namespace Landero.Model
{
    public class 複文句 : PhraseContainer, IExpressionPhrase, IRefactorableElement, Landero.TypeModel.IVerbTokenOwner
    {
        /// <summary>
        /// Not readonly because Replace swaps it when it is the phrase being replaced.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IPhrase expression;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IPhrase[] _phrases;
        private readonly 動詞字句 _verbPhrase;
        internal 複文句(IPhrase expression, 動詞字句 verb, IPhrase[] phrases)
        {
            this.expression = expression;
            _verbPhrase = verb;
            _phrases = phrases;
            // Each 未知語字句 child is handed this phrase through DefinedByRemesh as soon as the phrase
            // is built; other children are left as they are.
            foreach (IPhrase p in phrases)
            {
                if (p is 未知語字句)
                {
                    (p as 未知語字句).DefinedByRemesh(this);
                }
            }
        }

        public override IPhrase[] Phrases
        {
            get { return _phrases; }
        }

        public IPhrase Expression
        {
            get
            {
                return expression;
            }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.複文句; }
        }

        public 動詞字句 動詞字句
        {
            get { return _verbPhrase; }
        }

        public Landero.TypeModel.動詞語 PVerb
        {
            get { return _verbPhrase.Verb; }
        }

        /// <summary>
        /// Calls Rename on every refactorable child and returns true if at least one such child
        /// exists, whatever each child's own Rename returned. The expression is renamed only if it
        /// also appears among Phrases.
        /// </summary>
        public override bool Rename(string oldName, INamedElement namedElement)
        {
            bool result = false;
            foreach (IPhrase phrase in this.Phrases)
            {
                if (phrase is IRefactorableElement)
                {
                    (phrase as IRefactorableElement).Rename(oldName, namedElement);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces in the child array and also in the separate expression field; without the
        /// second step Expression and GetPType would keep using the old phrase.
        /// </summary>
        public override void Replace(IPhrase oldPhrase, IPhrase newPhrase)
        {
            PPhrase.Replace(this._phrases, oldPhrase, newPhrase);
            if (this.expression == oldPhrase)
            {
                this.expression = newPhrase;
            }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            // The compound phrase takes the type of its expression; a null expression makes this
            // throw NullReferenceException.
            return this.expression.GetPType();
        }
    }

    public class WhileSuffixPhrase : 実補語句
    {

        /// <summary>
        /// Passes every argument through to 実補語句 unchanged and adds no members of its own.
        /// </summary>
        internal WhileSuffixPhrase(IPhrase[] headerPhraseList, IPhrase valuePhrase, 助詞字句 suffix)
            : base(headerPhraseList, valuePhrase, suffix)
        {

        }
    }

    /// <summary>
    /// 形がある定型句。
    /// 単独で存在できるリテラルの定型句からデジェネレートされた型。
    /// </summary>
    public class 定型句 : PhraseBase, ILiteralPhrase
    {
        private readonly IPhrase fixedPhrase;
        private readonly IPhrase linkedPhrase;
        private readonly CodeRange range;

        internal 定型句(IPhrase fixedPhrase, IPhrase linkedPhrase)
        {
            this.fixedPhrase = fixedPhrase;
            this.linkedPhrase = linkedPhrase;
            // The range is taken once from linkedPhrase when built rather than read on each
            // access.
            this.range = linkedPhrase.Range;
        }

        /// <summary>
        /// Returns fixedPhrase, the phrase GetPType takes its type from; BasePhrase returns
        /// linkedPhrase, which supplies the range and text.
        /// </summary>
        public IPhrase LinkedPhrase
        {
            get { return fixedPhrase; }
        }

        public IPhrase BasePhrase
        {
            get { return linkedPhrase; }
        }

        public override CodeRange Range
        {
            get { return range; }
        }

        public override string ActualText
        {
            get { return linkedPhrase.ActualText; }
        }

        public override string DisplayText
        {
            get { return ActualText; }
        }

        public override string Text
        {
            get { return linkedPhrase.Text; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.定型句; }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            return fixedPhrase.GetPType();
        }

        public override string ToString()
        {
            return string.Format(LanderoTexts.LangExplain, this.Text, this.GetType().Name);
        }
    }

    /// <summary>
    /// いわゆる完全型条件句。
    /// 設定項目と対応する。
    /// </summary>
    public class 日本語条件句 : PhraseContainer, ILanderoClass
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IPhrase[] _phrases;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IPhrase _leftPhrase;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IPhrase _rightPhrase;
        /// <summary>
        /// Left and right sides are stored apart from the full phrase array; Phrases and Formula
        /// both return that same array.
        /// </summary>
        internal 日本語条件句(IPhrase[] phrases, IPhrase leftPhrase, IPhrase rightPhrase)
        {
            _phrases = phrases;
            _leftPhrase = leftPhrase;
            _rightPhrase = rightPhrase;
        }

        public override IPhrase[] Phrases
        {
            get { return _phrases; }
        }

        [設定項目]
        public IPhrase 左辺
        {
            get { return _leftPhrase; }
        }

        [設定項目]
        public IPhrase 右辺
        {
            get { return _rightPhrase; }
        }

        public IPhrase[] Formula
        {
            get { return _phrases; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.日本語条件句; }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            return Landero.TypeModel.PluginManager.ConvertType(WKTypes.Boolean);
        }

        public override string ToString()
        {
            return string.Format(LanderoTexts.LangExplain, this.Text, this.GetType().Name);
        }
    }
    /// <summary>
    /// 「...が～のときに」「...を～として」と言った従格+末尾を含む条件文。
    /// </summary>
    public class 末尾付き日本語条件句 : 日本語条件句, ILanderoClass
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly 条件末尾字句 末尾字句;

        /// <summary>
        /// Adds the trailing condition token to the base parts; Phrases stays the array passed in.
        /// </summary>
        internal 末尾付き日本語条件句(IPhrase[] phrases, IPhrase leftPhrase, IPhrase rightPhrase, 条件末尾字句 _末尾字句)
            : base(phrases, leftPhrase, rightPhrase)
        {
            this.末尾字句 = _末尾字句;
        }

        [設定項目("末尾")]
        public 条件末尾字句 末尾
        {
            get { return this.末尾字句; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.末尾付き日本語条件句; }
        }
    }

    /// <summary>
    /// switch文の条件句。
    /// </summary>
    public class SwitchConditionPhrase : PhraseContainer
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IPhrase[] _phrases;
        private readonly IPhrase _value;
        private readonly 条件末尾字句 _end;
        internal SwitchConditionPhrase(IPhrase[] phrases, IPhrase value, 条件末尾字句 end)
        {
            _phrases = phrases;
            _value = value;
            _end = end;
        }

        public override IPhrase[] Phrases
        {
            get { return _phrases; }
        }

        public IPhrase ValuePhrase
        {
            get { return _value; }
        }


        public 条件末尾字句 SuffixToken
        {
            get { return _end; }
        }

        /// <summary>
        /// The comparison kind is read from the trailing token on every access, so _end must be
        /// non-null when this is read.
        /// </summary>
        public OperatorTypes CompareType
        {
            get { return _end.CompareType; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.SwitchCondition; }
        }
        public override string ToString()
        {
            return string.Format(LanderoTexts.LangExplain, this.Text, this.GetType().Name);
        }
    }
    public class 否定条件句 : PhraseContainer, ILanderoClass
    {
        public readonly IPhrase 式句;
        internal readonly IPhrase 否定句;
        private readonly IPhrase[] arr;

        /// <summary>
        /// Builds the child array from the expression and the negation phrase, in that order.
        /// </summary>
        internal 否定条件句(IPhrase exprPhrase, IPhrase equalPhrase)
        {
            this.式句 = exprPhrase;
            this.否定句 = equalPhrase;
            this.arr = new IPhrase[] { 式句, this.否定句 };
        }
        /// <summary>
        /// Takes the child array as given, so it may hold more or other phrases than the two stored
        /// parts.
        /// </summary>
        internal 否定条件句(IPhrase exprPhrase, IPhrase equalPhrase, IPhrase[] arr)
        {
            this.式句 = exprPhrase;
            this.否定句 = equalPhrase;
            this.arr = arr;
        }

        public IPhrase[] Formula
        {
            get { return arr; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.否定条件句; }
        }

        public override IPhrase[] Phrases
        {
            get { return arr; }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            return Landero.TypeModel.PluginManager.ConvertType(WKTypes.Boolean);
        }

        [設定項目]
        public IPhrase 末尾
        {
            get
            {
                return this.否定句;
            }
        }
        [設定項目]
        public IPhrase 式
        {
            get
            {
                return this.式句;
            }
        }
    }
    public class ConditionExprSuffixPhrase : PhraseContainer
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IPhrase[] _phrases;
        private readonly IPhrase exprPhrase;
        private readonly Token suffixToken;
        /// <summary>
        /// The expression and suffix token are kept next to the full array; Phrases returns only
        /// the array.
        /// </summary>
        internal ConditionExprSuffixPhrase(IPhrase[] phrases, IPhrase exprPhrase, Token suffixToken)
        {
            _phrases = phrases;
            this.exprPhrase = exprPhrase;
            this.suffixToken = suffixToken;
        }

        public override IPhrase[] Phrases
        {
            get { return _phrases; }
        }

        public IPhrase ExprPhrase
        {
            get { return exprPhrase; }
        }
        public Token SuffixToken
        {
            get { return suffixToken; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ConditionSuffix; }
        }
        public override Landero.TypeModel.PType GetPType()
        {
            return Landero.CoreLibrary.真偽値.DeclaredType;
        }

        public override string ToString()
        {
            return string.Format(LanderoTexts.LangExplain, this.Text, this.GetType().Name);
        }
    }

    public class TypeOfCondition : PhraseContainer
    {
        private readonly IPhrase leftPhrase;
        private readonly IPhrase leftGPhrase;
        private readonly IPhrase rightPhrase;
        private readonly IPhrase rightGPhrase;
        internal TypeOfCondition(IPhrase leftPhrase, IPhrase leftGPhrase, IPhrase rightPhrase, IPhrase rightGPhrase)
        {
            this.leftPhrase = leftPhrase;
            this.rightPhrase = rightPhrase;
            this.leftGPhrase = leftGPhrase;
            this.rightGPhrase = rightGPhrase;
        }

        /// <summary>
        /// Builds a new four-element array on each read, ordered left, left G, right, right G;
        /// Formula returns this same fresh array, so changes to it never reach the fields.
        /// </summary>
        public override IPhrase[] Phrases
        {
            get
            {
                return new IPhrase[]{
                        leftPhrase,
                        leftGPhrase,
                        rightPhrase,
                        rightGPhrase
                    };
            }
        }
        public IPhrase LeftPhrase
        {
            get { return leftPhrase; }
        }

        /// <summary>
        /// The G phrases are reached through internal methods rather than properties, so only code
        /// in this assembly can read them outside Phrases.
        /// </summary>
        internal IPhrase LeftGPhrase()
        {
            return leftGPhrase;
        }

        public IPhrase RightPhrase
        {
            get { return rightPhrase; }
        }

        internal IPhrase RightGPhrase()
        {
            return rightGPhrase;
        }
        public IPhrase[] Formula
        {
            get { return Phrases; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.TypeOfCondition; }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            return Landero.TypeModel.PluginManager.ConvertType(WKTypes.Boolean);
        }
    }

    public class 複文条件句 : PhraseContainer
    {

        private readonly 複文句 _headerPhrase;
        private readonly IPhrase rightPhrase;
        public readonly OperatorTypes CompareType;
        private readonly IPhrase[] _phrases;
        /// <summary>
        /// The header 複文句 serves as the left side and CompareType is fixed here; Phrases is the
        /// array passed in, not built from the two sides.
        /// </summary>
        internal 複文条件句(複文句 headerPhrase, IPhrase rightPhrase, OperatorTypes compareType, IPhrase[] phrases)
        {
            this._headerPhrase = headerPhrase;
            this.rightPhrase = rightPhrase;
            this.CompareType = compareType;
            this._phrases = phrases;
        }

        public override IPhrase[] Phrases
        {
            get { return _phrases; }
        }

        public IPhrase LeftPhrase
        {
            get { return this._headerPhrase; }
        }

        public IPhrase RightPhrase
        {
            get { return this.rightPhrase; }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.複文条件句;
            }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            return Landero.TypeModel.PluginManager.ConvertType(WKTypes.Boolean);
        }
    }

    public class 序数詞句 : PhraseContainer
    {
        private readonly IPhrase[] _phrases;
        public readonly IPhrase Index;
        public readonly string MeasureWord;
        public 序数詞句(IPhrase index, IPhrase measureToken, IPhrase[] phrases)
        {
            this.Index = index;
            // MeasureWord is the measure token's ActualText; if that text ends with TokenMatsuji,
            // exactly one character is dropped from its end.
            this.MeasureWord = measureToken.ActualText;
            if (this.MeasureWord.EndsWith(LanderoTexts.TokenMatsuji))
            {
                this.MeasureWord = this.MeasureWord.Substring(0,this.MeasureWord.Length - 1);
            }
            _phrases = phrases;
        }

        public override IPhrase[] Phrases
        {
            get { return _phrases; }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            // Reports no type; 主序数詞句 overrides this with a lookup through its receiver.
            return null;
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.序数詞句; }
        }
    }


    public class 主序数詞句 : 序数詞句, IAssignablePhrase
    {
        public readonly IPhrase ReceiverPhrase;

        public 主序数詞句(IPhrase receiver, IPhrase index, IPhrase measureToken, IPhrase[] phrases)
            : base(index, measureToken, phrases)
        {
            // Stores the phrase that PPhrase.GetActual returns for the receiver, not the receiver
            // as passed in.
            this.ReceiverPhrase = PPhrase.GetActual(receiver);
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.主序数詞句; }
        }

        /// <summary>
        /// Looks up the receiver type's ordinal property for MeasureWord and returns its ValueType;
        /// null comes back when the receiver has no type or has no such property. The cast throws
        /// InvalidCastException if the lookup returns a property that is not a
        /// POrdinalIndexerInfoPlugin.
        /// </summary>
        public override Landero.TypeModel.PType GetPType()
        {
            var rt = this.ReceiverPhrase.GetPType();
            if(rt == null)
            {
                return null;
            }
            
            var pep = (Landero.TypeModel.POrdinalIndexerInfoPlugin)rt.GetOrdinalProperty(this.MeasureWord);
            if(pep == null)
            {
                return null;
            }
            return pep.ValueType;
        }
    }
}
