namespace Landero
{
	/// <summary>
	/// Marks a container whose children another part only refers to (コンテキストメニュー: its items
	/// belong to the controls it is attached to): the designer writes no children for it and
	/// refers to it as a property value instead of creating its items.
	/// </summary>
	public interface IObjectContainerRef
	{
	}
}
