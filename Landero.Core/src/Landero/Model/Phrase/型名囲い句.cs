/*
 * A bracketed phrase around one type token, passing type lookups and pending-type setting through
 * to that token.
 */
using Landero.TypeModel;
namespace Landero.Model.Phrase
{
    /// <summary>
    /// PType の型名が現れる句
    /// </summary>
	public class 型名囲い句 : 丸囲い句, IPTypeToken
    {

        #region Member
        IPTypeToken pt;
        #endregion
        /// <summary>
        /// 括弧で囲まれた種類の名前から作ります。
        /// </summary>
        internal 型名囲い句(IPhrase start, IPTypeToken typeToken, IPhrase end)
            : base(start, new IPhrase[] { typeToken }, end)
        {
            // The token is also the base's only inner phrase; this field keeps it typed as
            // IPTypeToken for the forwarding members below.
            pt = typeToken;
        }
        public PType LanderoType => pt.LanderoType;

        public void SetPendingType(PType ptype) => pt.SetPendingType(ptype);
    }
}
