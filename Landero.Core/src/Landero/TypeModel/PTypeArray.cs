/*
 * Represents array types, interned so that each pair of element type and array shape has exactly
 * one instance, looked up under a lock. A managed array class can be mapped back to an element
 * type and shape by walking its base classes for the first generic argument. The array's .NET
 * class is picked from the shape and element, and its plug-in type is resolved lazily into
 * `inheritType`, through which properties and procedures are delegated. A null element type means
 * an untyped array and acts as a wildcard when assigning.
 */
using System;
using System.Collections.Generic;
using Landero.CoreLibrary;

namespace Landero.TypeModel
{
	/// <summary>
	/// 配列の種類を表します。要素の種類と配列の形（可変長、固定長、多次元）で決まります。
	/// </summary>
	public class PTypeArray : PType
	{
		/// <summary>配列の形。</summary>
		public enum ArrayKind
		{
			/// <summary>要素数を変えられる配列。</summary>
			Flex,
			/// <summary>要素数が決まった配列。</summary>
			Fixed,
			/// <summary>多次元の配列。</summary>
			Multi,
			/// <summary>形を問わない配列（配列形）。</summary>
			Abstract,
		}

		/// <summary>
		/// Shared across threads and only touched inside lock (instances), so an entry once added
		/// stays for the process.
		/// </summary>
		static readonly Dictionary<string, PTypeArray> instances = new Dictionary<string, PTypeArray>();

		readonly PType elementPType;
		readonly ArrayKind kind;

		PTypeArray(PType elementPType, ArrayKind kind)
		{
			this.elementPType = elementPType;
			this.kind = kind;
			// Example: an element named 整数 gives 整数配列, no element gives 配列; the shape does not
			// appear, so a fixed and a flexible array of one element share a Name.
			this.name = (elementPType == null ? string.Empty : elementPType.Name) + "配列";
		}

		/// <summary>
		/// 要素の種類と形から配列の種類を取得します。同じ組み合わせには同じインスタンスを返します。
		/// </summary>
		public static PTypeArray GetInstance(PType elementPType, ArrayKind kind)
		{
			// The key uses the element's FullName plus the shape, e.g. an untyped flexible array
			// is keyed "/Flex".
			var key = (elementPType == null ? string.Empty : elementPType.FullName) + "/" + kind;
			lock (instances)
			{
				if (!instances.TryGetValue(key, out PTypeArray result))
				{
					result = new PTypeArray(elementPType, kind);
					instances.Add(key, result);
				}
				return result;
			}
		}

		/// <summary>要素の種類と形から配列の種類を取得します。</summary>
		public static PTypeArray GetArray(PType elementPType, ArrayKind kind)
		{
			return GetInstance(elementPType, kind);
		}

		/// <summary>
		/// 配列クラスの .NET の型から配列の種類を取得します。配列&lt;T&gt; なら T が要素の種類です。
		/// </summary>
		public static PTypeArray GetInstance(Type managedType)
		{
			return FromManagedType(managedType);
		}

		/// <summary>
		/// 配列クラスの .NET の型から配列の種類を取得します。
		/// </summary>
		public static PTypeArray FromManagedType(Type managedType)
		{
			PType element = null;
			// The first generic class found walking up the base classes supplies the element; a
			// generic argument of ILanderoValue, or no generic base at all, leaves the element
			// untyped.
			for (var t = managedType; t != null; t = t.BaseType)
			{
				if (t.IsGenericType)
				{
					var arg = t.GetGenericArguments()[0];
					if (arg != typeof(ILanderoValue))
					{
						element = PTypeManaged.GetInstance(arg);
					}
					break;
				}
			}
			// The shape is read from the class name's prefix, so Abstract is never produced here
			// and any other name counts as Flex.
			var kind = managedType.Name.StartsWith("固定長配列") ? ArrayKind.Fixed : managedType.Name.StartsWith("多次元配列") ? ArrayKind.Multi : ArrayKind.Flex;
			return GetInstance(element, kind);
		}

		/// <summary>
		/// 配列の種類の要素の種類を取得します。配列の種類でなければ null です。
		/// </summary>
		public static PType GetElementType(PType arrayType)
		{
			var array = arrayType as PTypeArray;
			return array == null ? null : array.elementPType;
		}

		/// <summary>
		/// 添字の値を 配列形.GetPItem/SetPItem に渡す 1 から数える添字にします。zeroBased なら値は 0 から数えています。
		/// </summary>
		internal static int[] GetIndices(ILanderoValue[] indexes, bool zeroBased)
		{
			var indices = new int[indexes.Length];
			for (int i = 0; i < indexes.Length; i++)
			{
				// Example: with zeroBased an index of 0 becomes 1; one-based indexes pass
				// unchanged.
				indices[i] = PConverter.ConvertTo<int>(indexes[i]) + (zeroBased ? 1 : 0);
			}
			return indices;
		}

		/// <summary>要素の種類を取得します。未定なら null です。</summary>
		public PType ElementPType
		{
			get { return elementPType; }
		}

		/// <summary>配列の形を取得します。</summary>
		public ArrayKind Kind
		{
			get { return kind; }
		}

		/// <summary>
		/// 指定した数の添字で取り出した値の種類を取得します。多次元配列は次元の数だけ添字を取ります。
		/// </summary>
		public PType GetElementPType(int indexCount)
		{
			// Example: for a flexible array of 整数配列, two indexes recurse once into the inner array
			// and give 整数; a multidimensional array takes all its indexes at once, and if the
			// element is not itself an array a second index gives null.
			if (kind == ArrayKind.Multi || indexCount <= 1)
			{
				return elementPType;
			}
			var inner = elementPType as PTypeArray;
			return inner == null ? null : inner.GetElementPType(indexCount - 1);
		}

		/// <summary>同じ要素の種類の可変長配列の種類を取得します。</summary>
		public PTypeArray GetFlexType()
		{
			return GetInstance(elementPType, ArrayKind.Flex);
		}

		public override Type ManagedType
		{
			get
			{
				// Abstract maps to 配列形, a flexible array of a plug-in element to the closed 配列<T>,
				// and every other combination to the untyped 配列.
				if (kind == ArrayKind.Abstract)
				{
					return typeof(配列形);
				}
				if (elementPType is PTypePlugin && kind == ArrayKind.Flex)
				{
					return typeof(配列<>).MakeGenericType(elementPType.ManagedType);
				}
				return typeof(配列);
			}
		}

		/// <summary>この配列の形の、要素の型を決める前の型（可変長なら 配列&lt;&gt;、固定長なら 固定長配列&lt;&gt; など）を取得します。</summary>
		public Type GenericsTemplate
		{
			get
			{
				switch (kind)
				{
					case ArrayKind.Fixed: return typeof(固定長配列<>);
					case ArrayKind.Multi: return typeof(多次元配列<>);
					case ArrayKind.Abstract: return typeof(配列形<>);
					default: return typeof(配列<>);
				}
			}
		}

		/// <summary>
		/// 配列の設定項目と手順は、配列のクラス（配列、配列&lt;T&gt;、固定長配列 …）の種類が持ちます。それを継承元として引きます。
		/// </summary>
		PType ClassType
		{
			get
			{
				// Filled on first use; until then InheritType and IsInherit see no base, and a
				// null result from PluginManager is looked up again on every access.
				if (inheritType == null) inheritType = PluginManager.ConvertType(ManagedType);
				return inheritType;
			}
		}

		public override bool TryGetPropertyInfo(string name, out IPPropertyInfo propertyInfo)
		{
			// Falls back to this type's own (empty) properties only when no class type was found.
			return ClassType == null ? base.TryGetPropertyInfo(name, out propertyInfo) : ClassType.TryGetPropertyInfo(name, out propertyInfo);
		}

		internal override ILanderoValue GetPropertyValue(ILanderoValue space, IPPropertyInfo pro, IScope scope)
		{
			return ClassType == null ? null : ClassType.GetPropertyValue(space, pro, scope);
		}

		internal override void SetPropertyValue(ILanderoValue spaceObj, IPPropertyInfo field, ILanderoValue value, IScope callerScope)
		{
			if (ClassType != null) ClassType.SetPropertyValue(spaceObj, field, value, callerScope);
		}

		internal override ILanderoValue CallProcedure(ILanderoValue spaceObject, Converters.ProcedureInvocation verb)
		{
			return ClassType == null ? null : ClassType.CallProcedure(spaceObject, verb);
		}

		public override bool HasIndexer
		{
			get { return true; }
		}

		public override bool CanInstancing
		{
			get { return true; }
		}

		public override bool IsAssignable(IPType ptype)
		{
			// For anything other than an array type only an untyped array accepts, and only a
			// value whose .NET type derives from 配列.
			if (ReferenceEquals(ptype, this)) return true;
			var array = ptype as PTypeArray;
			if (array == null)
			{
				return ptype != null && ptype.ManagedType != null && typeof(配列).IsAssignableFrom(ptype.ManagedType) && elementPType == null;
			}
			// The shape is ignored; an untyped array accepts any array, and a typed one needs a
			// typed source whose element it accepts, e.g. a 配列 accepts 整数配列 but 整数配列 rejects an
			// untyped array.
			return elementPType == null || array.elementPType != null && elementPType.IsAssignable(array.elementPType);
		}
	}
}
