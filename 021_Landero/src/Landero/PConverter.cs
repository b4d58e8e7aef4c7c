namespace Landero
{
	/// <summary>プロデルの値と .NET の値の変換を行います。</summary>
	public static class PConverter
	{
	}
}
