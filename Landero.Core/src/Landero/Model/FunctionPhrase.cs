/*
 * Models function-call style phrases, made of a name phrase and an optional parameter phrase,
 * inside a container whose child list is supplied by the caller. The base class flattens the
 * parameter phrase into an argument array on first request and lets Replace swap the name. The
 * indexer-access subclass resolves its value type once, when it is built. It uses either the array
 * element type for the given number of indices or an indexer found on the name's type.
 */
using System;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 数式表現の関数に相当する句を表します。
    /// </summary>
    public abstract class FunctionStyleBasePhrase : PhraseContainer, IExpressionPhrase, IAssignablePhrase
    {
        /// <summary>
        /// 関数名を表す句を取得またはを設定します。
        /// </summary>
        public IPhrase FunctionName;

        /// <summary>
        /// 関数の引数を表す句を取得または設定します。
        /// </summary>
        public readonly IPhrase ParameterPhrase;

        /// <summary>
        /// Lazily filled by GetElements and not reset by Replace.
        /// </summary>
        private IPhrase[] _elements;
        /// <summary>
        /// The caller-supplied child list returned by Phrases. It is kept apart from FunctionName
        /// and ParameterPhrase, which are also stored on their own.
        /// </summary>
        protected readonly IPhrase[] phrases;

        internal FunctionStyleBasePhrase(IPhrase functionName, IPhrase paramPhrase, IPhrase[] phrases)
        {
            this.FunctionName = functionName;
            this.ParameterPhrase = paramPhrase;
            this.phrases = phrases;
        }

        /// <summary>
        /// 引数を表す句の配列を取得します。<see cref="ParameterPhrase"/>の値によっては再帰的にならずに返す事があります。
        /// </summary>
        /// <returns>引数を表す句を格納した配列。</returns>
        public IPhrase[] GetElements()
        {
            // A null parameter leaves _elements null, so that case is checked again on every call
            // and still returns null.
            if (_elements == null)
            {
                IPhrase parm = this.ParameterPhrase;
                // A comma list yields its own elements. Example: a parameter "a, b" gives two
                // elements, while a single "a" is wrapped into an array of one.
                if (parm is カンマ列挙句)
                {
                    _elements = (parm as カンマ列挙句).GetElements();
                }
                else if (parm is ComplementContainer)
                {
                    // The container's child array itself is returned, not a copy.
                    _elements = (parm as ComplementContainer).Phrases;
                }
                else if (parm == null)
                {
                    _elements = null;
                }
                else
                {
                    _elements = new IPhrase[] { parm };
                }
            }
            return _elements;
        }

        /// <summary>
        /// この数式型関数に含まれる句の一覧を取得します。
        /// </summary>
        public override IPhrase[] Phrases
        {
            get { return phrases; }
        }

        /// <summary>
        /// FunctionName is the only field of this class that is updated here. ParameterPhrase and
        /// the cached elements keep their values, and the base handles the child list.
        /// </summary>
        public override void Replace(IPhrase oldPhrase, IPhrase newPhrase)
        {
            if (FunctionName == oldPhrase)
            {
                FunctionName = newPhrase;
            }
            base.Replace(oldPhrase, newPhrase);
        }
    }

    /// <summary>
    /// 添字記法を表す句を表します。
    /// </summary>
    public class MathFunctionStylePhrase : FunctionStyleBasePhrase
    {
        internal MathFunctionStylePhrase(IPhrase functionName, IPhrase paramPhrase, IPhrase[] phrases)
            : base(functionName, paramPhrase, phrases)
        {
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.MathFunctionStyle; }
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", Text, GetType().Name);
        }
    }

    /// <summary>
    /// 添字記法を表す句の整数添字アクセスを表します。
    /// </summary>
    public class MathIndexerAccessPhrase : MathFunctionStylePhrase, IItReferedPhrase
    {
        /// <summary>
        /// Resolved once in the constructor. Later changes to FunctionName do not recompute it.
        /// </summary>
        private PType _pType;
        /// <summary>
        /// Only ever set to true, by SetRefered, and never cleared in this class.
        /// </summary>
        private bool _isRefered;

        internal MathIndexerAccessPhrase(IPhrase functionName, IPhrase paramPhrase, IPhrase[] phrases)
            : base(functionName, paramPhrase, phrases)
        {
            PType pType = this.FunctionName.GetPType();
            // An array-typed name gives the element type for the number of indices. Example: two
            // comma-separated indices call GetElementPType(2).
            if (pType is PTypeArray)
            {
                PTypeArray aType = pType as PTypeArray;
                _pType = aType.GetElementPType(GetParameterCount());
            }
            else if (ParameterPhrase != null && pType != null)
            {
                // The whole parameter phrase supplies a single key type, even when it is a comma
                // list.
                PType keyParam = ParameterPhrase.GetPType();

                PType[] argPTypes = new PType[] { keyParam };

                IPIndexerInfo indexer;
                if (pType.TryGetIndexerInfo(argPTypes, out indexer))
                {
                    _pType = indexer.ValueType;
                }
                else
                {
                    // With no matching indexer, or with no parameter or name type, the container's
                    // default type is used.
                    _pType = base.GetPType();
                }
            }
            else
            {
                _pType = base.GetPType();
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.MathIndexerAccessPhrase;
            }
        }

        public void SetRefered()
        {
            _isRefered = true;
        }

        public bool IsRefered
        {
            get { return _isRefered; }
        }

        /// <summary>
        /// Counts indices from the parameter phrase: a comma list gives its element count, any
        /// other phrase gives 1, and null gives 0.
        /// </summary>
        internal int GetParameterCount()
        {
            int argCount;
            if (ParameterPhrase is カンマ列挙句)
            {
                argCount = (ParameterPhrase as カンマ列挙句).GetElementCount();
            }
            else if (ParameterPhrase != null)
            {
                argCount = 1;
            }
            else
            {
                argCount = 0;
            }
            return argCount;
        }

        public override PType GetPType()
        {
            return _pType;
        }
    }
}
