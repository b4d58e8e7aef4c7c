namespace プロデル.ファイル操作機能
{
	/// <summary>
	/// アーカイバに渡すオプションの書式です。
	/// </summary>
	public interface IArchiverOptions
	{
		string オプション { get; }
	}
}
