/*
 * Wraps a plug-in assembly as a namespace of script types. LoadMember scans the assembly's types
 * once and turns each public, non-interface, non-generic-definition ILanderoClass implementation
 * into a PTypePlugin, held both in the name collection and in a table keyed by .NET type. While a
 * type is added, its [変換器] converters and its [対応型] mapping, with a possible constructor
 * converter, go into the shared PluginManager.Namespaces. Generic instantiations are cached in
 * their own list and entered only in the type table. Types, Initialize and LoadTypes all load on
 * demand, so callers need no set order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Landero.TypeModel
{
	/// <summary>
	/// プラグインのアセンブリを名前空間として表します。ILanderoClass を実装した公開クラスが種類になります。
	/// </summary>
	public class PNamespacePlugin : IPNamespace
	{
		protected readonly Assembly assembly;
		/// <summary>
		/// Set once loading finishes; LoadMember and its overrides test it first, so a second load
		/// does nothing.
		/// </summary>
		protected bool isComplete;
		readonly PTypeCollection types = new PTypeCollection();
		/// <summary>
		/// Holds plug-in types and generic instantiations alike, while types holds only the plug-in
		/// types, so GetPType finds both but Types lists only the first.
		/// </summary>
		readonly Dictionary<Type, PType> typeTable = new Dictionary<Type, PType>();
		/// <summary>
		/// Searched one by one in CreateGenericType to reuse an instantiation with the same
		/// template and type parameters.
		/// </summary>
		readonly List<PTypeGenerics> generics = new List<PTypeGenerics>();

		public PNamespacePlugin(Assembly assembly)
		{
			this.assembly = assembly;
		}

		/// <summary>このプラグインのアセンブリを取得します。</summary>
		public Assembly Assembly
		{
			get { return assembly; }
		}

		/// <summary>このプラグインのアセンブリが参照しているプラグインを取得します（見つからないアセンブリは除きます）。</summary>
		public IEnumerable<PNamespacePlugin> ReferedPlugins
		{
			get
			{
				var list = new List<PNamespacePlugin>();
				// Each read loads the referenced assemblies again and builds a new list; an
				// assembly whose load throws an IOException (such as a missing file) is skipped,
				// and any other load error passes out to the caller.
				foreach (AssemblyName name in assembly.GetReferencedAssemblies())
				{
					Assembly referred;
					try
					{
						referred = Assembly.Load(name);
					}
					catch (System.IO.IOException)
					{
						continue;
					}
					if (PluginManager.IsPlugin(referred))
					{
						list.Add(PluginManager.Load(referred));
					}
				}
				return list;
			}
		}

		public string Name
		{
			get { return assembly.GetName().Name; }
		}

		public string FullName
		{
			get { return assembly.FullName; }
		}

		public virtual string Location
		{
			get { return assembly.Location; }
		}

		public PTypeCollection Types
		{
			get
			{
				// Loads without throwing on type-load errors, so a partly broken assembly still
				// yields the types that did load.
				LoadMember(false);
				return types;
			}
		}

		public void AddToReference(ReferenceCollection reference)
		{
			reference.Add(this);
		}

		/// <summary>種類の一覧を読み込みます。</summary>
		public void Initialize()
		{
			LoadMember(false);
		}

		/// <summary>種類の一覧を読み込みます。</summary>
		public void LoadTypes(bool throwsOnError)
		{
			LoadMember(throwsOnError);
		}

		/// <summary>
		/// アセンブリの型から種類を作ります。二度目からは何もしません。
		/// </summary>
		public virtual void LoadMember(bool throwsOnError)
		{
			if (isComplete) return;
			Type[] all;
			try
			{
				// With throwsOnError false, a ReflectionTypeLoadException is swallowed and its
				// Types array is used instead; that array holds null for each type that failed,
				// which is why the loop checks for null.
				all = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				if (throwsOnError) throw;
				all = ex.Types;
			}
			var plist = new List<PTypePlugin>();
			foreach (var t in all)
			{
				if (t != null)
				{
					// An enum bound to a .NET enum by [列挙体(typeof(...))] stands for it in plug-in parameters.
					var enumAttr = t.IsEnum ? PTypePlugin.GetCustomAttribute<列挙体Attribute>(t) : null;
					if (enumAttr != null && enumAttr.EnumType != null) PluginManager.EnumTable[enumAttr.EnumType] = t;
					AddType(t, plist);
				}
			}
			isComplete = true;
		}

		/// <summary>
		/// 型が種類になるものなら種類を作って登録し、一覧にも加えます。
		/// </summary>
		protected void AddType(Type type, List<PTypePlugin> list)
		{
			// A type already in typeTable is skipped, so its converters and correspondence are
			// never registered twice.
			if (!IsPluginType(type) || typeTable.ContainsKey(type)) return;
			// IsPluginType rules out generic definitions, so the third argument is true only for a
			// closed generic type such as a constructed List.
			var ptype = new PTypePlugin(type, this, type.IsGenericType);
			typeTable.Add(type, ptype);
			types.AddOrReplace(ptype);
			list.Add(ptype);
			// Runs before RegisterCorrespondType so that a [変換器] converter takes the per-type slot
			// first; AddConverter keeps it and does not let the ConstructorConverter added
			// afterwards displace it.
			RegisterConverter(type);
			RegisterCorrespondType(type, ptype);
		}

		/// <summary>型を種類として登録し、その種類を返します。種類にならない型なら null です。</summary>
		public PType AddType(Type type)
		{
			// The list only satisfies the protected overload; the result comes from typeTable, so
			// a type already known returns its existing entry and a type that is not a plug-in
			// type gives null.
			AddType(type, new List<PTypePlugin>());
			return GetPType(type);
		}

		/// <summary>
		/// ジェネリック型の定義に種類を当てはめた種類を作ります。同じ定義と同じ種類の組なら前に作ったものを返します。
		/// 作った種類は .NET の型から引けるように登録します（名前の一覧には加えません）。
		/// </summary>
		public PTypeGenerics CreateGenericType(Type templeteType, List<PType> typeParams)
		{
			foreach (var item in generics)
			{
				if (item.MatchesTemplate(templeteType, typeParams))
				{
					return item;
				}
			}
			var arguments = new Type[typeParams.Count];
			for (int i = 0; i < arguments.Length; i++)
			{
				// Each script type is mapped to its .NET type to close the template; a
				// one-parameter template with element type T becomes the template instantiated
				// with T's managed type.
				arguments[i] = PTypeManaged.GetCorrespondType(typeParams[i]);
			}
			var ptype = new PTypeGenerics(templeteType.MakeGenericType(arguments), templeteType, typeParams.ToArray(), this);
			generics.Add(ptype);
			// Overwrites any earlier entry for the same closed .NET type, so later GetPType calls
			// find this instance.
			typeTable[ptype.ManagedType] = ptype;
			return ptype;
		}

		/// <summary>要素の種類が一つのジェネリック型の種類を作ります。</summary>
		public PTypeGenerics CreateGenericType(PType elementType, Type templeteType)
		{
			return CreateGenericType(templeteType, new List<PType> { elementType });
		}

		/// <summary>型を種類として登録します。</summary>
		public void DefineType(Type type)
		{
			AddType(type);
		}

		/// <summary>登録済みの種類を取得します。なければ null です。</summary>
		public PType GetPType(Type type)
		{
			PType ptype;
			typeTable.TryGetValue(type, out ptype);
			return ptype;
		}

		/// <summary>公開された ILanderoClass の実装クラス（ジェネリック定義を除く）が種類になります。</summary>
		static bool IsPluginType(Type type)
		{
			// IsPublic is false for every nested type, so IsNestedPublic is needed to admit public
			// nested classes.
			return (type.IsPublic || type.IsNestedPublic) && !type.IsGenericTypeDefinition && !type.IsInterface
				&& typeof(ILanderoClass).IsAssignableFrom(type);
		}

		/// <summary>
		/// [対応型] 属性の付いた型なら、その .NET の型（string なら 文字列 など）をこの種類に対応付けます。先に対応付けた種類が残ります。
		/// その .NET の値から種類の値を作る変換器（その型を受け取るコンストラクタ）も登録します。[変換器] の変換器があれば、そちらが使われます。
		/// </summary>
		static void RegisterCorrespondType(Type type, PType ptype)
		{
			var attr = PTypePlugin.GetAttribute<対応型Attribute>(type);
			PType registered;
			// TryGetDirectType matches only the exact .NET type, with no base-class walk, so the
			// first plug-in type naming a .NET type keeps it.
			if (attr != null && !PluginManager.Namespaces.TryGetDirectType(attr.ManagedType, out registered))
			{
				PluginManager.Namespaces.SetType(attr.ManagedType, ptype);
				// A driver (IExtraTypeInfo) is not made from the value it drives, nor a class over its own .NET base (パネル : Panel)
				// that has no constructor taking it: another class's value of that base (SplitterPanel, 分割小パネル) is none of it.
				if (!typeof(IExtraTypeInfo).IsAssignableFrom(type) && !(attr.ManagedType.IsAssignableFrom(type)
					&& type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { attr.ManagedType }, null) == null))
					PluginManager.Namespaces.AddConverter(new Rules.ConstructorConverter(attr.ManagedType, ptype));
			}
		}

		/// <summary>[変換器] 属性の付いた型なら、その変換器を登録します。</summary>
		static void RegisterConverter(Type type)
		{
			foreach (変換器Attribute attr in type.GetCustomAttributes(typeof(変換器Attribute), false))
			{
				// The true argument lets a non-public parameterless constructor be used; a type
				// that does not implement IPConverter yields null from the cast and is passed
				// over.
				var converter = Activator.CreateInstance(attr.ManagedType, true) as IPConverter;
				if (converter != null)
				{
					PluginManager.Namespaces.AddConverter(converter);
				}
			}
		}

		public override string ToString()
		{
			return FullName;
		}
	}
}
