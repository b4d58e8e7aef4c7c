using Landero.Model;
using Landero.Model.Phrase;


namespace Landero.TypeModel
{
	/// <summary>
	/// 手順プロトタイプオブジェクトのインターフェイスを定義します。
	/// </summary>
	public interface IProtoProcedure
    {
		#region メソッド
		/// <summary>
		/// 指定した補足語集合の中から対象となる主語（＝修飾対象）の型を取得します。
		/// </summary>
		/// <param name="complement"></param>
		/// <returns></returns>
		PType GetReceiverType(IReceiverComplement complement);

		/// <summary>
		/// この手順に含まれる名詞を列挙します。
		/// </summary>
		/// <param name="list"></param>
		void EnumerateParticles(System.Collections.Generic.List<IPParticle> list);
		#endregion メソッド

		#region プロパティ
		/// <summary>
		/// 動詞フレーズを取得します。
		/// </summary>
		IPhrase VerbPhrase
		{
			// The verb phrase that this prototype was parsed from.
			get;
		}

		/// <summary>
		/// 対象とする型を取得します。
		/// </summary>
		PType ReceiverType
		{
			// This may differ per call; GetReceiverType works out the type from the complements
			// actually given.
			get;
		}

		/// <summary>
		/// 動詞を取得します。
		/// </summary>
		動詞語 PVerb
		{
			get;
		}
		#endregion プロパティ
    }
}
