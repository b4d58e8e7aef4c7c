/*
 * Joins a measure word and a particle so that an ordinal parameter can be matched as a single
 * particle. Lookup by string and name listing go to the inner particle alone. Only matching
 * against another OrdinalParticle also checks the measure word.
 */
using System.Collections.Generic;

namespace Landero.TypeModel
{
	/// <summary>
	/// 助数詞と助詞の組（「番目を」の「番目」と「を」）を一つの助詞として表します。
	/// </summary>
	public class OrdinalParticle : IPParticle
	{
		/// <summary>助数詞（「番目」など）です。</summary>
		public readonly string MeasureWord;

		/// <summary>助数詞の後に付く助詞です。</summary>
		public readonly IPParticle Particle;

		public OrdinalParticle(string measureWord, IPParticle particle)
		{
			this.MeasureWord = measureWord;
			this.Particle = particle;
		}

		public bool Contains(string value)
		{
			// The string is checked against the inner particle only; the measure word takes no
			// part.
			return this.Particle.Contains(value);
		}

		public bool Contains(IPParticle key)
		{
			// Another ordinal particle matches only with the same measure word.
			OrdinalParticle other = key as OrdinalParticle;
			if (other != null)
			{
				// 番目を against 個目を fails even when the inner particles match.
				return other.MeasureWord == this.MeasureWord && this.Particle.Contains(other.Particle);
			}
			// A plain particle is checked against the inner particle, so the measure word is
			// ignored.
			return this.Particle.Contains(key);
		}

		public void AddNamesTo(List<string> list)
		{
			this.Particle.AddNamesTo(list);
		}

		/// <summary>助数詞に助詞を続けた文字列（「番目を」）です。</summary>
		public string Text
		{
			get { return this.MeasureWord + this.Particle.Text; }
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
