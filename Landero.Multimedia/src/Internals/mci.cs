/*
 * Defines an empty type and an adapter passing an integer to its base as a float.
 */
namespace Internals
{
	class Placeholder
	{
		public Placeholder()
		{
		}
	}

	class RatioAdapter : e
	{
		public RatioAdapter(int k)
		{
			base.A((float)k);
		}
	}
}
