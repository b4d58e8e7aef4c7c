namespace Landero.TypeModel
{
	/// <summary>
	/// 補語を持つインスタンスを提供します。
	/// </summary>
	public interface IProtoComplement
	{
		/// <summary>
		/// 指定した補語との関連があるかどうかを判断します。
		/// </summary>
		/// <param name="complement">評価する補語。</param>
		/// <returns>関連がある場合は <c>true</c>、 それ以外の場合は <c>false</c>。</returns>
		bool Contains(IComplement complement);
		/// <summary>
		/// 指定された補語と助詞を使用して、
		/// この補語に指定された助詞のタイプ情報を取得します。
		/// </summary>
		/// <param name="complement">インスタンスが指定する補語。</param>
		/// <returns>助詞のタイプ情報。</returns>
		PType GetParameterType(実補語定義型 complement);
		/// <summary>
		/// 検証するための句を取得します。
		/// </summary>
		/// <param name="particle">補語の助詞。</param>
		/// <param name="phrase">助詞に対応する句。</param>
		/// <returns>助詞に対応する句がある場合は、 <c>true</c> それ以外の場合は <c>false</c>。</returns>
		bool TryGetPhrase(IPParticle particle, out Landero.Model.IPhrase phrase);
		/// <summary>
		/// あらかじめ宣言された補語の数を取得します。
		/// </summary>
		int ComplementCount { get; }
		/// <summary>
		/// 実行時であらかじめ宣言された補語の数を取得します。
		/// </summary>
		int FormalComplementCount { get; }
	}
}
