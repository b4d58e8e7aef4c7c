/*
 * Extends a string-keyed dictionary so it can be queried by particle. FindKey takes the first key,
 * in enumeration order, that the particle Contains, and falls back to the particle's own Text. The
 * get, set and store methods all look keys up through it.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Landero
{
	[DefaultMember("Item")]
	public class ParticleTable<T> : Dictionary<string, T>
	{
		/// <summary>
		/// Unlike FindKey, this has no fallback to particle.Text, so it returns false when no key
		/// matches.
		/// </summary>
		public bool ContainsKey(IPParticle particle)
		{
			bool hit = false;
			foreach (string key in Keys)
			{
				if (particle.Contains(key))
				{
					hit = true;
					break;
				}
			}
			return hit;
		}

		internal void RemoveParticle(IPParticle particle)
		{
			string text = FindKey(particle);
			if (text != null)
			{
				Remove(text);
			}
		}

		/// <summary>
		/// If a particle contains more than one key, the one returned depends on the dictionary's
		/// enumeration order.
		/// </summary>
		private string FindKey(IPParticle particle)
		{
			string text = particle.Text;
			foreach (string item in Keys)
			{
				if (particle.Contains(item))
				{
					text = item;
					break;
				}
			}
			return text;
		}

		internal bool TryGetEntry(IPParticle particle, out T value)
		{
			string key = FindKey(particle);
			// Reached only when no key matched and particle.Text is null.
			if (key == null)
			{
				value = default(T);
				return false;
			}
			return TryGetValue(key, out value);
		}

		internal void Store(IPParticle particle, T value)
		{
			// When no key matches, this adds a new entry under particle.Text instead of replacing
			// one.
			base[FindKey(particle)] = value;
		}

		internal T GetEntry(IPParticle particle)
		{
			return base[FindKey(particle)];
		}

		internal void SetEntry(IPParticle particle, T value)
		{
			base[FindKey(particle)] = value;
		}
	}

}
