namespace Landero.Model
{
	/// <summary>名前を持つプロデルの部品を表わすインターフェイスです。</summary>
	public interface IRenameableItem
	{
		/// <summary>部品の名前を取得します。</summary>
		string Name { get; set; }
	}
}
