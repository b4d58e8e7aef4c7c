/*
 * Keeps namespaces keyed by full name, plus two lookup tables keyed by managed type: converters by
 * the types they output, and PType entries. Converter and type lookups first try an exact match,
 * then walk up base classes (stopping before WKTypes.Object), then fall back to a wider check.
 * ResolveType finds the plugin namespace from the type's assembly and asks it for an existing
 * entry or makes a new one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Landero;
using Landero.TypeModel;
using Landero.Model;
using Landero.Model.Phrase;
namespace Landero.TypeModel
{
	public sealed class PNamespaceCollection
		: System.Collections.Generic.Dictionary<System.String, IPNamespace>
	{
		internal void AddNamespace(IPNamespace pNamespace)
		{
			// Uses indexer assignment rather than Add, so a namespace with a full name already
			// present replaces the earlier one instead of throwing.
			base[pNamespace.FullName] = pNamespace;
		}
		public IPNamespace[] GetList()
		{
			var list = new IPNamespace[this.Count];
			this.Values.CopyTo(list, 0);
			return list;
		}
		public IPNamespace this[System.String fullname]
		{
			get
			{
				// A missing name yields null instead of the dictionary's KeyNotFoundException.
				if (this.TryGetValue(fullname, out var result))
				{
					return result;
				}
				return null;
			}
		}

		readonly System.Collections.Generic.List<IPConverter> PIpConverters = new System.Collections.Generic.List<IPConverter>();
		readonly Dictionary<System.Type, IPConverter> RIpConverterTable
			= new System.Collections.Generic.Dictionary<System.Type, IPConverter>();
		readonly System.Collections.Generic.Dictionary<System.Type, PType> QTypeTable
			= new System.Collections.Generic.Dictionary<System.Type, PType>();
		internal void AddConverter(IPConverter converter)
		{
			this.PIpConverters.Add(converter);
			foreach (var outputType in converter.OutputTypes)
			{
				// An output type keeps the converter that claimed it first unless that holder is a
				// Rules.ConstructorConverter, e.g. converters A then B for int leave A in place
				// unless A is a constructor converter.
				if (!this.RIpConverterTable.TryGetValue(outputType, out var iconverter) || iconverter is global::Rules.ConstructorConverter)
				{
					this.RIpConverterTable[outputType] = converter;
				}
			}
		}
		internal bool TryGetConverter(System.Type type, out IPConverter result)
		{
			if (this.RIpConverterTable.TryGetValue(type, out result))
			{
				return true;
			}

			System.Type t = type;
			while (t != WKTypes.Object && t != null)
			{
				if (RIpConverterTable.TryGetValue(t, out result))
				{
					return true;
				}
				t = t.BaseType;
			}
			// As a last resort, converters are scanned in registration order, and the first whose
			// output type is assignable from the type wins; this can also match through
			// interfaces.
			for (int i = 0; i < PIpConverters.Count; i++)
			{
				result = PIpConverters[i];
				foreach (var outputType in result.OutputTypes)
				{
					if (outputType.IsAssignableFrom(type))
					{
						return true;
					}
				}
			}
			result = null;
			return false;
		}
		internal void SetType(System.Type type, PType PType)
		{
			this.QTypeTable[type] = PType;
		}
		internal bool TryGetType(System.Type type, out PType PType)
		{
			var t = type;
			while (t != WKTypes.Object && t != null)
			{
				if (QTypeTable.TryGetValue(t, out PType))
				{
					return true;
				}
				t = t.BaseType;
			}
			// Interfaces are checked only after every base class misses, and GetInterfaces has no
			// defined order, so with two registered interfaces either may win.
			foreach (var inter in type.GetInterfaces())
			{
				if (QTypeTable.TryGetValue(inter, out PType))
				{
					return true;
				}
			}
			PType = null;
			return false;
		}

		internal void RegisterConstruct(Landero.Model.Construct construct)
		{
			// The construct is stored under its inherited managed type, overwriting any entry
			// SetType put there.
			this.QTypeTable[construct.InheritType.ManagedType] = construct;
		}
		internal bool TryGetDirectType(System.Type type, out PType pType)
		{
			return QTypeTable.TryGetValue(type, out pType);
		}
		internal PType ResolveType(Type type)
		{
			PType result = null;

			var assembly = type.Assembly;

			foreach (var item in base.Values)
			{
				// Only the first plugin namespace from the same assembly is consulted; if none
				// matches, the result is null.
				if (item is PNamespacePlugin plugin && plugin.Assembly == assembly)
				{
					result = plugin.GetPType(type);
					if (result != null)
					{
						return result;
					}
					result = plugin.AddType(type);
					break;
				}
			}

			return result;
		}
	}
}
