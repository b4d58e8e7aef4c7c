/*
 * Turns a math-function-style phrase (a function name followed by arguments) into a procedure
 * prototype, so the model can treat it like a verb call. The verb, receiver and receiver type come
 * from the function-name noun phrase. Text, range and phrase type come from the wrapped phrase,
 * and the arguments come from its elements. Particle lookup resolves only a lone argument with no
 * particle. Scope, parameter and own types are reported as null, and the call is always marked as
 * using its return value.
 */
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
namespace KeywordRules
{
    internal class MathFunctionPrototype : IPrototypeExpression, IProcedurePrototype, IComplementOwner, IVerbTokenOwner,
        IExpressionPhrase, IPhrase, IStatement, ICodeElement, IReceiverExpression
    {
        /// <summary>
        /// Source of the text, range and phrase-type members.
        /// </summary>
        private readonly MathFunctionStylePhrase fPhrase;
        /// <summary>
        /// Null when FunctionName is not a BaseNounPhrase; the verb, receiver and receiver-type
        /// members all read through this field.
        /// </summary>
        private readonly BaseNounPhrase fFunction;
        /// <summary>
        /// The actual arguments; their count is ComplementCount.
        /// </summary>
        private readonly IPhrase[] fParameters;
        internal MathFunctionPrototype(MathFunctionStylePhrase phrase)
        {
            this.fPhrase = phrase;
            this.fFunction = phrase.FunctionName as BaseNounPhrase;
            this.fParameters = phrase.GetElements();
        }
        public 動詞字句  動詞字句 { get { return this.fFunction.動詞字句; } }
        public PType ReceiverType
        {
            get { return this.fFunction.ReceiverType; }
        }
        public 動詞語 PVerb
        {
            get { return this.fFunction.PVerb; }
        }

        public PType ScopeType
        {
            get { return null;  }
        }

        public int ComplementCount
        {
            get { return this.fParameters.Length; }
        }

        public int FormalComplementCount
        {
            // No formal complements are declared, so for f(a, b) ComplementCount is 2 while this
            // stays 0.
            get { return 0; }
        }

        public string ActualText
        {
            get { return this.fPhrase.ActualText; }
        }

        public string DisplayText
        {
            get { return this.fPhrase.DisplayText; }
        }

        public string Text
        {
            get { return this.fPhrase.Text;  }
        }

        public CodeRange Range
        {
            get { return this.fPhrase.Range; }
        }

        public int TextLength
        {
            get { return this.fPhrase.TextLength; }
        }

        public PhraseTypes PhraseType
        {
            get { return this.fPhrase.PhraseType; }
        }
        public IPhrase Receiver
        {
            get { return this.fFunction.ReceiverPhrase; }
        }

        public bool UseReturnValue
        {
            get { return true; }
        }

        public bool ForRuntime
        {
            get { return false;  }
        }

        public Sentence BaseSentence
        {
            get { return null;  }
        }

        public bool Contains(IComplement complement)
        {
            // Any DefaultComplement counts as contained, whatever its content; no other complement
            // does.
            return complement is DefaultComplement;
        }

        public bool Contains(IPParticle particle)
        {
            return false;
        }

        public string[] GetParticleNames()
        {
            // No particle names exist, so callers get null here rather than an empty array.
            return null;
        }

        public PType GetParameterType(IComplement complement)
        {
            return null;
        }

        public PType GetPType()
        {
            return null;
        }

        public PType GetReceiverType(ISelfComplement complement)
        {
            // The complement is ignored; every self-complement gets the function's receiver type.
            return this.ReceiverType;
        }

        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            // Only a single argument can be matched, and only by the no-particle mark: f(x) yields
            // x, while f(x, y) yields false even for the same particle.
            if (this.fParameters.Length == 1 && particle.Contains(App.Delegates.CharacterTables.NoParticle))
            {
                phrase = this.fParameters[0];
                return true;
            }
            phrase = null;
            return false;
        }

        public bool TryGetPhrase(IComplement complement, out IPhrase phrase)
        {
            // Only 実補語定義型 complements are resolved, through their particle; any other complement
            // yields false with a null phrase.
            if (complement is 実補語定義型)
            {
                var c = complement as 実補語定義型;
                return this.TryGetPhrase(c.Particle, out phrase);
            }
            phrase = null;
            return false;
        }
    }
}
