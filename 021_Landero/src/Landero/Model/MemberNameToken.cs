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
        MemberParticle particle;
        Boundary<PhraseBuilder> boundary;

        internal メンバ名字句(Boundary<PhraseBuilder> boundary, string text, MemberParticle particle)
            : base(text)
        {
            this.boundary = boundary;
            this.particle = particle;
        }

        internal IPhrase CreatePhrase(PhraseBuilder tm)
        {
            // The phrase is built from the boundary captured at tokenization and the member name
            // text.
            return tm.NmPhrase(boundary, this.text);
        }

        internal MemberParticle Particle
        {
            get { return particle; }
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
