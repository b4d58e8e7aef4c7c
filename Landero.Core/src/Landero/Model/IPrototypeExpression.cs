using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 手順の呼び出しの形 (動詞と補語の句) を表す式です。
    /// 解析器はこの式から呼び出す手順を選び、実行時と翻訳時は助詞ごとに引数の句を取り出します。
    /// </summary>
    public interface IPrototypeExpression : IProcedurePrototype, IComplementOwner, IVerbTokenOwner, IExpressionPhrase
    {
        /// <summary>
        /// 指定した補語に当たる句が与えられているかどうかを判定します。
        /// </summary>
        new bool Contains(IComplement complement);

        /// <summary>
        /// 指定した助詞の句が与えられているかどうかを判定します。
        /// </summary>
        bool Contains(IPParticle particle);

        /// <summary>
        /// 指定した補語に与えられた句を取得します。
        /// </summary>
        new bool TryGetPhrase(IComplement complement, out IPhrase phrase);

        /// <summary>
        /// 与えられた助詞の名前の一覧を取得します。
        /// </summary>
        string[] GetParticleNames();

        /// <summary>
        /// 実行時に作られた呼び出しの形かどうかを取得します。
        /// </summary>
        bool ForRuntime { get; }

        /// <summary>
        /// 動詞語を取得します。
        /// </summary>
        new 動詞語 PVerb { get; }
    }
}
