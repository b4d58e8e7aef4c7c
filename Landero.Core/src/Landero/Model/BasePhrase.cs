/*
 * Defines three layered function-style phrases. TypicalFunctionStylePhrase turns its parameter
 * phrase into a Parameters array, and TypicalReceiverFunctionStylePhrase adds a receiver phrase.
 * DotNetClassicStylePhrase also holds a 手順定義 that is assigned after construction through Selected
 * and supplies its result type. Each class overrides PhraseType with its own tag.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    public class TypicalFunctionStylePhrase : FunctionStyleBasePhrase
    {
        public readonly IPhrase[] Parameters;

        internal TypicalFunctionStylePhrase(IPhrase functionName, IPhrase parameterPhrase, IPhrase[] all)
            : base(functionName, parameterPhrase, all)
        {
            // A comma enumeration is split into its elements, for example "a, b" gives two
            // parameters. A single non-null phrase becomes a one-element array, and null gives an
            // empty array, so Parameters is never null.
            if (parameterPhrase is カンマ列挙句)
            {
                Parameters = (parameterPhrase as カンマ列挙句).GetElements();
            }
            else if (parameterPhrase != null)
            {
                Parameters = new IPhrase[] { parameterPhrase };
            }
            else
            {
                Parameters = new IPhrase[0];
            }
        }

        #region IPhrase メンバ

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.TypicalFunctionStyle; }
        }

        #endregion

        public override string ToString()
        {
            return string.Format(oa.ph.bz(), Text, this.GetType().Name);
        }
    }

    public class TypicalReceiverFunctionStylePhrase : TypicalFunctionStylePhrase
    {
        public readonly IPhrase Receiver;

        internal TypicalReceiverFunctionStylePhrase(IPhrase receiver, IPhrase functionName, IPhrase parameterPhrase, IPhrase[] all)
            : base(functionName, parameterPhrase, all)
        {
            // The receiver is stored as given. Parameter handling is left entirely to the base
            // constructor.
            this.Receiver = receiver;
        }

        #region IPhrase メンバ

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.TypicalReceiverFunctionStyle; }
        }

        #endregion
    }

    public class DotNetClassicStylePhrase : TypicalReceiverFunctionStylePhrase
    {
        public DotNetClassicStylePhrase(IPhrase receiver, IPhrase functionName, IPhrase parameterPhrase, IPhrase[] phrases)
            : base(receiver, functionName, parameterPhrase, phrases)
        {
        }

        /// <summary>
        /// 宣言済み手順オブジェクトです
        /// </summary>
        private 手順定義 _Selected;

        /// <summary>
        /// 宣言済み手順オブジェクトです
        /// </summary>
        public 手順定義 Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
            }
        }

        #region IPhrase メンバ

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.DotNetClassicStyle; }
        }

        public override PType GetPType()
        {
            // Until a procedure has been chosen and assigned to Selected, the phrase has no type.
            // After that its type is the chosen procedure's return value type.
            if (_Selected == null)
            {
                return null;
            }
            return _Selected.ReturnValueType;
        }


        #endregion
    }
}
