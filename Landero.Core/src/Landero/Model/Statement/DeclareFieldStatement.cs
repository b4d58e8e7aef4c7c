using Landero.TypeModel;

namespace Landero.Model.Statement
{
    /// <summary>
    /// 種類の中で書かれたフィールド (変数) の宣言文です。初期値の式があれば、インスタンスを作るときに代入されます。
    /// </summary>
    public class DeclareFieldStatement : 変数宣言句
    {
        private readonly IPhrase valuePhrase;

        /// <param name="variable">宣言する変数。</param>
        /// <param name="valuePhrase">初期値の式。なければ null。</param>
        /// <param name="phrases">宣言文を構成する句。</param>
        /// <param name="exclamated">名前の後に感嘆符が書かれているかどうか (その感嘆符は phrases に含まれます)。</param>
        public DeclareFieldStatement(PVariable variable, IPhrase valuePhrase, IPhrase[] phrases, bool exclamated)
            : base(variable, phrases)
        {
            this.valuePhrase = valuePhrase;
        }

        /// <summary>
        /// 初期値の式を取得します。なければ null です。
        /// </summary>
        public IPhrase ValuePhrase
        {
            get { return valuePhrase; }
        }
    }
}
