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
        App.Delegates.ParseContext<App.Delegates.IPhraseResolver> boundary;

        internal メンバ名字句(App.Delegates.ParseContext<App.Delegates.IPhraseResolver> boundary, string text, Rules.MemberNameTokenFactory particle)
            : base(text)
        {
            this.boundary = boundary;
            this.particle = particle;
        }

        /// <summary>
        /// この名前を、メンバの代わりに当たる一つの解決器 (列挙体名・定数値名など) の字句として
        /// 作り直します。範囲はこの字句のものを引き継ぎます。
        /// </summary>
        internal Token CreateToken(App.Delegates.IPhraseResolver source, App.Delegates.ParseCursor cursor)
        {
            // The same hand-off MemberNameTokenFactory.FindToken makes for a single source, done
            // late: the word's registry entry kept from construction is passed on unchanged.
            Token token = source.FindToken(this.boundary, this.Text);
            if (token != null && !ReferenceEquals(this.Range, CodeRange.Empty))
            {
                token.Range = this.Range;
            }
            return token;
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
