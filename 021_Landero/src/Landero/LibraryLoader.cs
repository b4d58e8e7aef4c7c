namespace Landero
{
	public class LibraryLoader
	{
	}
}
