/*
 * A particle token that ParticleRule creates for its listed main particles and that still reports
 * the plain 助詞字句 phrase type.
 */
using Resources;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>助詞</summary>
    public class 主要助詞字句
        : 助詞字句
    {
        #region  コンストラクタ
        /// <summary>助詞</summary>
        internal 主要助詞字句(string value) : base(value) { }
        #endregion


        public override PhraseTypes PhraseType { get { return PhraseTypes.助詞字句; } }
        public override string ToString() { return string.Format(StringTable.GetString194(), Text, GetType().Name); }
    }
}
