namespace Landero.TypeModel
{
	/// <summary>受け手となるオブジェクトを指定する補語定義です。</summary>
	public interface IReceiverComplement : ISelfComplement
	{
		/// <summary>受け手を示す助詞を取得します。</summary>
		IPParticle Particle { get; }

		/// <summary>受け手の型を取得します。</summary>
		PType ValueType { get; }
	}
}
