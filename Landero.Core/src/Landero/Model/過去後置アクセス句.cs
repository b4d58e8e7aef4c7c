/*
 * A postfix access from a receiver to a member. The pair is held both as a two-element array for
 * the container machinery and as separate fields for direct reads.
 */
using System.Diagnostics;

namespace Landero.Model
{

    /// <summary>
    /// レシーバーとメンバーからなる後置アクセスの句
    /// </summary>
    public class 過去後置アクセス句 :
        PhraseContainer
    {
        /// <summary>
        /// Hidden from the debugger's variable views; the receiver and member fields show the same
        /// phrases.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IPhrase[] phrases;
        /// <summary>
        /// 左辺の式
        /// </summary>
        private readonly IPhrase receiverPhrase;
        /// <summary>
		/// メンバー
		/// </summary>
        private readonly IPhrase memberPhrase;

        /// <summary>
        /// 過去へと遡る式を作る。
        /// </summary>
        internal 過去後置アクセス句(IPhrase receiver, IPhrase member)
        {
            // The same two references go into both places. Replace rewrites this array but not the
            // separate fields, so the properties keep the phrases from construction.
            this.phrases = new IPhrase[] { receiver, member };
            this.receiverPhrase = receiver;
            this.memberPhrase = member;
        }

        /// <summary>
        /// 全ての子要素
        /// </summary>
        public override IPhrase[] Phrases
        {
            get { return this.phrases; }
        }

        /// <summary>
        /// 本来のレシーバー。
        /// </summary>
        public IPhrase ReceiverPhrase
        {
            get { return this.receiverPhrase; }
        }

        /// <summary>
        /// メンバー
        /// </summary>
        public IPhrase MemberPhrase
        {
            get { return this.memberPhrase; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.過去後置アクセス句; }
        }

        #region IPhrase メンバ

        public override string ToString()
        {
            return string.Format(Strings.Properties.Plus, Text, GetType().Name);
        }

        #endregion
    }
}
