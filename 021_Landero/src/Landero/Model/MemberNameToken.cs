using Landero.Model.Phrase;
using Landero.Parser;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 設定項目名を表わす字句です。
    /// </summary>
    public class メンバ名字句 : TerminalToken
    {
        Rules.MemberNameTokenFactory particle;

        internal メンバ名字句(App.Delegates.ParseContext<App.Delegates.IPhraseResolver> boundary, string text, Rules.MemberNameTokenFactory particle)
            : base(text)
        {
            this.particle = particle;
        }

        /// <summary>
        /// この名前に当たりうるメンバ (フィールド、設定項目) を集めた解決器を取得します。
        /// </summary>
        internal Rules.MemberNameTokenFactory GetMemberFactory()
        {
            return particle;
        }

        /// <summary>
        /// コード補完等で表示するテキストを取得します。
        /// </summary>
        public override string DisplayText
        {
            get { return base.DisplayText + " (設定項目)"; }
        }

        /// <summary>
        /// 継承したクラスの型に内在する最も厳密なカテゴリを表わす
        /// <see cref="PhraseTypes"/>列挙体の値を返します。
        /// </summary>
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.MemberNameToken; }
        }

        /// <inheritdoc />
        public override PType GetPType()
        {
            // A member name has no type on its own.
            return null;
        }
    }
}
