/*
 * Defines one named version flag whose only member equals six.
 */
namespace Properties
{
	internal enum VersionFlag : int
	{
		Six = 6,
	}
}
