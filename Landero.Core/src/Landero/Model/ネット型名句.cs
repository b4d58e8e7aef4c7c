/*
 * Defines phrase nodes of the code model for type names, a procedure name, trailing indentation
 * and named key–value definitions. ネット型名句 and the 補助種類名句 subclasses implement IPTypeToken, keeping
 * a pending PType apart from what GetPType reports. The array and generic subclasses build their
 * types from an element token during environment setup. 手順名句 supports renaming by rewriting the
 * prefix of its procedure's verb name, and 列挙体定義文 infers one element type from its key–value pairs
 * or marks itself compound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// The type set through SetPendingType is kept in LanderoType. GetPType always returns the
    /// .NET type class instead.
    /// </summary>
    public class ネット型名句 : PhraseContainer, IPTypeToken
    {
        /// <summary>
        /// Set only through SetPendingType and read only through LanderoType; GetPType ignores it.
        /// </summary>
        private PType p_type;
        private readonly IPhrase[] _phrases;

        public ネット型名句(IPhrase[] phrases)
        {
            _phrases = phrases;
        }
        public override IPhrase[] Phrases
        {
            get { return _phrases; }
        }
        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.ネット型名句;
            }
        }

        public PType LanderoType
        {
            get { return this.p_type; }
        }

        public void SetPendingType(PType ptype)
        {
            this.p_type = ptype;
        }

        public override Landero.TypeModel.PType GetPType()
        {
            return Landero.TypeModel.PTypeManaged.GetInstance(typeof(Landero.CoreLibrary.ドットネット型));
        }
    }
    /// <summary>
    /// Base for array and generic type names. landeroType stays null until SetPendingType or
    /// environment setup assigns it.
    /// </summary>
    public abstract class 補助種類名句 : PhraseContainer, IPTypeToken
    {
        protected Landero.TypeModel.PType landeroType;
        protected readonly IPhrase[] phrases;
        /// <summary>
        /// Element type token that the subclasses combine with their arrayKind or genericType
        /// during setup.
        /// </summary>
        internal IPTypeToken elementTypeToken;
        internal IPhrase baseTypeToken;
        protected 補助種類名句(IPTypeToken elementTypeToken, IPhrase baseTypeToken, IPhrase[] phrases)
        {
            this.elementTypeToken = elementTypeToken;
            this.baseTypeToken = baseTypeToken;
            this.phrases = phrases;
        }
        /// <summary>
        /// Called during environment setup. The element type token must already be resolved by
        /// then, because implementers read its LanderoType.
        /// </summary>
        internal abstract void OnOnSetupEnvironment(Rules.IVariableStore context);


        public override IPhrase[] Phrases
        {
            get { return phrases; }
        }
        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.補助型名句;
            }
        }


        public PType LanderoType
        {
            get { return this.landeroType; }
        }

        /// <summary>
        /// Both this method and 配列種類名句.OnOnSetupEnvironment write landeroType, so whichever of them
        /// runs later decides what GetPType and LanderoType return.
        /// </summary>
        public virtual void SetPendingType(PType ptype)
        {
            this.landeroType = ptype;
        }

        public override Landero.TypeModel.PType GetPType()
        {
            // For 汎用種類名句 only SetPendingType can make this non-null, because that subclass's setup
            // does not assign landeroType.
            return landeroType;
        }

    }

    public class 配列種類名句 : 補助種類名句
    {
        /// <summary>
        /// Passed together with the element type to PTypeArray.GetInstance during setup.
        /// </summary>
        PTypeArray.ArrayKind arrayKind;
        internal 配列種類名句(IPTypeToken elementTypeToken, IPhrase baseTypeToken, IPhrase[] phrases, PTypeArray.ArrayKind arrayKind)
            : base(elementTypeToken, baseTypeToken, phrases)
        {
            this.arrayKind = arrayKind;
        }

        internal override void OnOnSetupEnvironment(Rules.IVariableStore context)
        {
            // Builds the array type from the element token's current type and this phrase's array
            // kind, and stores it as the phrase's own type.
            PType etype = this.elementTypeToken.LanderoType;
            this.landeroType = PTypeArray.GetInstance(etype, this.arrayKind);
        }
    }

    public class 汎用種類名句 : 補助種類名句
    {
        System.Type genericType;
        internal 汎用種類名句(IPTypeToken elementTypeToken, IPhrase baseTypeToken, IPhrase[] phrases, System.Type genericType)
            : base(elementTypeToken, baseTypeToken, phrases)
        {
            this.genericType = genericType;
        }

        /// <summary>
        /// Creates the generic type in the array-type namespace and adds its verbs to the program's
        /// references. landeroType is not assigned here.
        /// </summary>
        internal override void OnOnSetupEnvironment(Rules.IVariableStore context)
        {
            PType etype = this.elementTypeToken.LanderoType;
            // The cast requires the namespace of the core array type to be a PNamespacePlugin; any
            // other namespace type throws InvalidCastException here.
            PTypeGenerics pg = ((PNamespacePlugin)CoreLibrary.配列形.ArrayType.Namespace).CreateGenericType(etype, genericType);
            // Registers the verbs of the new generic type in the references of the file the
            // context is currently processing.
            context.CurrentFile().References.AddVerbs(pg);
        }
    }

    public class MultipleParticleDummyPhrase : PhraseContainer
    {
        /// <summary>
        /// Internal so code in the same assembly can fill it; Phrases calls ToArray on every read,
        /// so callers get a snapshot and cannot change the list through it.
        /// </summary>
        internal readonly List<IPhrase> list = new List<IPhrase>();

        internal MultipleParticleDummyPhrase()
        {
        }

        public override IPhrase[] Phrases
        {
            get
            {
                return this.list.ToArray();
            }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.MultipleParticleDummy; }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            // Reports the core array type no matter how many phrases the list holds, including
            // none.
            return Landero.CoreLibrary.配列形.ArrayType;
        }

        public override string ToString()
        {
            // Formats Text and the runtime class name through the LangExplain template, as the
            // other phrase classes in this namespace do.
            return string.Format(LanderoTexts.LangExplain, this.Text, this.GetType().Name);
        }
    }

    public class 手順名句 : PhraseBase, IRefactorableElement
    {
        private CodePosition start;

        private Procedure procedure;
        public 手順名句(Procedure procedure, CodePosition start)
        {
            this.procedure = procedure;
            this.start = start;
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.名前句; }
        }

        public override string Text
        {
            get { return procedure.VerbName; }
        }

        public override CodeRange Range
        {
            // The range starts at start and spans the verb name's current length, so a Rename that
            // changes VerbName also changes this range.
            get { return new CodeRange(start, this.procedure.VerbName.Length); }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            return null;
        }

        /// <summary>
        /// Acts only when the renamed element is a field definition whose declaring type accepts
        /// the procedure's construct. Then a verb name beginning with the old name followed by
        /// ParticleNone or ParticleGa has that prefix swapped: with old name A and new name B, A +
        /// ParticleGa + rest becomes B + ParticleGa + rest. True is returned only when this rewrite
        /// happens; every other case returns false and leaves the verb name alone.
        /// </summary>
        public bool Rename(string oldName, INamedElement namedElement)
        {
            if (!(namedElement is フィールド変数定義))
            {
                return false;
            }
            if (!(namedElement as フィールド変数定義).DeclaringType.IsAssignable(this.procedure.Construct))
            {
                return false;
            }

            string text = this.procedure.VerbName;

            if (text.StartsWith(oldName + LanderoTexts.ParticleNone) || text.StartsWith(oldName + LanderoTexts.ParticleGa))
            {
                this.procedure.VerbName = namedElement.Name + text.Substring(oldName.Length);
            }
            else
            {
                return false;
            }
            return true;
        }

        public void Replace(IPhrase oldPhrase, IPhrase newPhrase)
        {
        }
    }

    /// <summary>
    /// 文の末尾に現れる空白字句。
    /// </summary>
    public sealed class インデント空白 : IStatement
    {
        /// <summary>
        /// Range, Text and TextLength are all read straight from this wrapped token.
        /// </summary>
        private readonly 空白字句 _spaceToken;

        internal インデント空白(空白字句 spaceToken)
        {
            this._spaceToken = spaceToken;
        }

        public PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.インデント空白;
            }
        }

        public CodeRange Range
        {
            get
            {
                return this._spaceToken.Range;
            }
        }

        public string Text
        {
            get
            {
                return this._spaceToken.Text;
            }
        }

        public int TextLength
        {
            get
            {
                return this._spaceToken.TextLength;
            }
        }
    }
    /// <summary>
    /// A named definition typed as the core dictionary type; Phrases exposes the pairs array, while
    /// Keys and Values give the two sides separately.
    /// </summary>
    public class 列挙体定義文 : PhraseContainer, IExpressionPhrase, IConstantPhrase
    {
        private readonly string name;

        /// <summary>
        /// メンバのキー中の名前句。
        /// </summary>
        public readonly IPhrase[] Keys;
        /// <summary>
        /// メンバの値
        /// </summary>
        public readonly IPhrase[] Values;
        /// <summary>
        /// キーと値のペア
        /// </summary>
        internal readonly IPhrase[] pairs;

        internal 列挙体定義文(string name, IPhrase[] keys, IPhrase[] values, IPhrase[] pairs)
        {
            this.name = name;
            this.Keys = keys;
            this.Values = values;
            this.pairs = pairs;
            // Infers the element type from the pairs. The first non-null pair type becomes type;
            // the first pair whose type differs sets compoundType and clears type, after which the
            // check stops. For pair types T, T, U: type is T after two pairs, then null with
            // compoundType true. A null pair type seen while type is still null changes nothing,
            // but once type is set, a null pair type counts as different.
            for (int i = 0; i < pairs.Length; i++)
            {
                if (!this.compoundType &&
                    type != pairs[i].GetPType())
                {
                    if (type == null)
                    {
                        type = pairs[i].GetPType();
                    }
                    else
                    {
                        this.compoundType = true;
                        this.type = null;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the key text by the key phrase's class: concatenated strings, string constants and
        /// name phrases give their ActualText, a double-quoted phrase gives the ActualText of the
        /// phrase inside the quotes, and any other key gives null. An i outside Keys throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string GetKeyString(int i)
        {
            IPhrase key = this.Keys[i];
            if (key is 連結文字列句)
            {
                return (key as 連結文字列句).ActualText;
            }
            else if (key is 文字列定数句)
            {
                return (key as 文字列定数句).ActualText;
            }
            else if (key is DoubleQuotedPhrase)
            {
                return (key as DoubleQuotedPhrase).ActualPhrase.ActualText;
            }
            else if (key is 名前句)
            {
                return (key as 名前句).ActualText;
            }
            return null;
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.列挙体定義文; }
        }

        public override IPhrase[] Phrases
        {
            get { return pairs; }
        }

        private PType type;
        /// <summary>
        /// 本定数句の型。
        /// </summary>
        public PType ElementType
        {
            // ElementType and IsCompoundType are settable, so the values inferred in the
            // constructor can be overwritten afterwards.
            get { return this.type; }
            set { this.type = value; }
        }

        private bool compoundType;
        /// <summary>
        /// 本定数句の要素が複合型であるならば真。
        /// </summary>
        public bool IsCompoundType
        {
            get { return this.compoundType; }
            set { this.compoundType = value; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            // The definition as a whole is typed as the core dictionary type, independent of the
            // inferred ElementType.
            return Landero.TypeModel.PluginManager.GetLanderoType(typeof(Landero.CoreLibrary.辞書));
        }

        public override string ToString()
        {
            return string.Format(LanderoTexts.LangExplain, this.Text, this.GetType().Name);
        }
    }
}
