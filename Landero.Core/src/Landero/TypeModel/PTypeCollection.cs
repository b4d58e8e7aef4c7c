using System.Collections.Generic;
namespace Landero.TypeModel
{
	public class PTypeCollection : System.Collections.Generic.Dictionary<System.String, PType>
	{
		/// <summary>
		/// Replaces any type registered under the same name, so the last one added wins.
		/// </summary>
		internal void AddOrReplace(PType type)
		{
			// A file's types are registered again as engines running at once (the web server's) look them up.
			lock (this)
			{
				if (this.ContainsKey(type.Name))
				{
					this.Remove(type.Name);
				}
				this[type.Name] = type;
			}
		}
		public void Remove(PType value)
		{
			Remove(value.Name);
		}
		/// <summary>
		/// Returns a snapshot copy, so callers can change the collection while walking the array.
		/// </summary>
		public PType[] GetList()
		{
			var result = new PType[this.Count];
			this.Values.CopyTo(result, 0);
			return result;
		}
	}
}
