/*
 * Keeps plugin references by file name with lookup that ignores case, and defines two complement
 * definitions: a hidden default-receiver complement built from a name, type, particle and phrases,
 * and an ordinal complement that matches ordinal phrases or runtime ordinals by comparing measure
 * words.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using Landero.TypeModel;

namespace Landero.Model
{
	public class PluginReference
	{
		public readonly string FileName;
		public PluginReference(string filename )
		{
			this.FileName = filename;
		}
	}
	public class ReferedPluginCollection : List<PluginReference>
	{
		/// <summary>
		/// Compares names ignoring case under the current culture; a null filename throws at
		/// ToLower.
		/// </summary>
		public bool Contains(string filename)
		{
			filename = filename.ToLower();
			foreach (PluginReference pr in this)
			{
				if (pr.FileName.Equals(filename, StringComparison.CurrentCultureIgnoreCase))
					return true;
			}
			return false;
		
		}
		/// <summary>
		/// Returns the first matching reference, or null when none matches; duplicates can coexist
		/// in the list.
		/// </summary>
		public PluginReference GetPlugin(string filename)
		{
			foreach (PluginReference pr in this)
			{
				if (pr.FileName.Equals(filename, StringComparison.CurrentCultureIgnoreCase))
					return pr;
			}
			return null;
		}

	}
	[非表示]
	public class UserDefaultReceiverComplement : ユーザ主補語定義
	{
		public UserDefaultReceiverComplement(string parameterName, PType valueType, IPParticle particle, IPhrase[] phrases):base(parameterName, valueType, particle, phrases)
		{
		}
    }
	[種類(ClassLoadMode.ユーザ序数詞補語)]
	public class ユーザ序数詞実補語定義 : ユーザ実補語定義, IOrdinalComplement
	{
		public ユーザ序数詞実補語定義(PArgVariable variable, OrdinalParticle particle, params IPhrase[] phrases) : base(variable, particle, phrases)
		{
		}
		public OrdinalParticle OrdinalParticle
		{
			get {
				// The as cast yields null when the stored particle is not an OrdinalParticle.
				return Particle as OrdinalParticle;
			}
		}
		public bool Match(Landero.Model.序数詞句 ordinalPhrase)
		{
			return OrdinalParticle.MeasureWord == ordinalPhrase.MeasureWord;
		}
		public bool Match(RuntimeModel.POrdinal ord )
		{
			return OrdinalParticle.MeasureWord == ord.MeasureWord;
		}

    }
}
