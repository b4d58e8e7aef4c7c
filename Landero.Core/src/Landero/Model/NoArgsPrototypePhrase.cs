/*
 * Represents a procedure call written as a bare verb with no arguments, acting as both a prototype
 * sentence and an expression. It wraps the verb token and scope type given to the constructor.
 * Text, display text and range all come from the verb token. Every argument query answers false,
 * zero, null or nothing. CallExpression is the only mutable state: it starts null and only changes
 * when a caller assigns it.
 */
using System;
using Landero.TypeModel;

namespace Landero.Model
{
    public class NoArgsPrototypePhrase : IPrototypeSentence, IPrototypeExpression
    {
        /// <summary>
        /// Text, DisplayText, Range, PVerb and the 動詞字句 property all read this token, so each of
        /// them throws if it was constructed as null.
        /// </summary>
        private readonly 動詞字句 _verbPhrase;
        private readonly PType _scopeType;
        /// <summary>
        /// Null until a caller assigns CallExpression. Only that property reads it here.
        /// </summary>
        private ProcedureCallExpression _callExpression;

        public NoArgsPrototypePhrase(動詞字句 verbToken, PType scopeType)
        {
            _verbPhrase = verbToken;
            _scopeType = scopeType;
        }

        /// <summary>
        /// With no arguments, every complement or particle lookup reports absence.
        /// </summary>
        public bool Contains(IComplement complement)
        {
            return false;
        }

        public bool Contains(IPParticle particle)
        {
            return false;
        }

        public bool Contains(string particle)
        {
            return false;
        }

        public bool ContainsFormal(string formal)
        {
            return false;
        }

        public bool TryGetPhrase(string particle, out IPhrase phrase)
        {
            // The out parameter is set to null before returning false, as C# requires.
            phrase = null;
            return false;
        }

        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            phrase = null;
            return false;
        }

        public bool TryGetPhrase(IComplement complement, out IPhrase phrase)
        {
            phrase = null;
            return false;
        }

        public string[] GetParticleNames()
        {
            // Returns null, not an empty array, so callers must check for null.
            return null;
        }

        public PType GetParameterType(IComplement complement)
        {
            return null;
        }

        public PType GetReceiverType(ISelfComplement complement)
        {
            return null;
        }

        /// <summary>
        /// The verb is the only phrase in this prototype.
        /// </summary>
        public IPhrase[] GetPhrases()
        {
            // A new array is built on each call, and Phrases calls this too. Writing into the
            // returned array therefore never changes this object.
            return new 動詞字句[] { _verbPhrase };
        }

        public IPhrase[] Phrases
        {
            get { return GetPhrases(); }
        }

        /// <summary>
        /// Nothing is replaced; the verb phrase is readonly.
        /// </summary>
        public void Replace(IPhrase oldPhrase, IPhrase counterPhrase)
        {
            
        }

        public PType ReceiverType
        {
            get { return null; }
        }

        public 動詞語 PVerb
        {
            get { return _verbPhrase.Verb; }
        }

        /// <summary>
        /// Both counts are fixed at zero, matching the false answers from Contains and
        /// TryGetPhrase.
        /// </summary>
        public int ComplementCount
        {
            get { return 0; }
        }

        public int FormalComplementCount
        {
            get { return 0; }
        }

        public 動詞字句 動詞字句
        {
            get { return _verbPhrase; }
        }

        public PType ScopeType
        {
            get { return _scopeType; }
        }

        public bool ForRuntime
        {
            get { return false; }
        }

        public Sentence BaseSentence
        {
            get { return null; }
        }

        public 複文句 Former
        {
            get { return null; }
        }

        public ProcedureCallExpression CallExpression
        {
            get { return _callExpression; }
            set { _callExpression = value; }
        }

        #region IExpressionPhrase

        /// <summary>
        /// This goes through Text, so it equals the verb token's Text and not the verb token's
        /// ActualText.
        /// </summary>
        public string ActualText
        {
            get { return this.Text; }
        }

        public string DisplayText
        {
            get { return _verbPhrase.DisplayText; }
        }

        public string Text
        {
            get { return _verbPhrase.Text; }
        }

        public int TextLength
        {
            // Measured from the text length, not from Range as other phrases do.
            get { return this.Text.Length; }
        }

        public CodeRange Range
        {
            get { return _verbPhrase.Range; }
        }

        public PhraseTypes PhraseType
        {
            // The type is NoArgsProcedureCall, not the verb token's own phrase type, even though
            // text and range are the verb's.
            get { return PhraseTypes.NoArgsProcedureCall; }
        }

        public bool UseReturnValue
        {
            // Fixed true for every instance; nothing here checks whether the verb yields a value.
            get { return true; }
        }

        #endregion

        /// <summary>
        /// The return type is not known at this stage; the caller must resolve it through
        /// CallExpression.
        /// </summary>
        public PType GetPType()
        {
            return null;
        }

        public override string ToString()
        {
            // With verb text 表示する this gives "表示する [NoArgsPrototypePhrase]". A subclass shows its
            // own type name.
            return string.Format("{0} [{1}]", Text, GetType().Name);
        }
    }
}
