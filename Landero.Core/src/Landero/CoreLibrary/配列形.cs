/*
 * Provides the shared base for the language's array values: the fixed, flexible and
 * multi-dimensional variants supply element storage through the abstract members, and this class
 * builds searching, sorting, statistics, rendering and nested indexing on top of them. Elements
 * are addressed from 1 up to 個数. Sorting and statistics convert the elements to a .NET array with
 * ToTypedArray, work on it, and sorting writes the result back with SetElements. CreateFrom picks
 * the concrete variant from a PTypeArray and copies a source array into it. Nested arrays are
 * walked recursively for path indexing, text rendering, measuring dimensions and filling .NET
 * arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Landero.Debugger;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
	[種類(ClassLoadMode.ManagedBase)]
	public abstract class 配列形 : ILanderoValue, IPConvertable, ILanderoClass, IPStringConvertable, IInspectable, ICloneable, IEnumerable<ILanderoValue>
	{
		#region 継承クラスが実装するメンバ

		/// <summary>
		/// Sort operations implemented by each variant; the parameterless 並べ替える forwards to
		/// 昇順に並べ替える, and ランダムに/不規則に forward to 適当に並べ替える.
		/// </summary>
		[自分を][補語("小さい順に")][並べ替える動詞]
		public abstract void 小さい順に並べ替える();

		[自分を][補語("大きい順に")][並べ替える動詞]
		public abstract void 大きい順に並べ替える();

		[自分を][補語("昇順に")][並べ替える動詞]
		public abstract void 昇順に並べ替える();

		[自分を][補語("降順に")][並べ替える動詞]
		public abstract void 降順に並べ替える();

		public abstract void 適当に並べ替える();

		/// <summary>
		/// The reading-order sorts below pass a host-provided string comparer through here into the
		/// variant's own sort.
		/// </summary>
		internal abstract void SortWith<T>(IComparer<T> comparer);

		public abstract object Clone();

		/// <summary>
		/// Bounds the 1-based loops in this class: positions run from 1 through 個数 inclusive.
		/// </summary>
		[設定項目]
		public abstract int 個数
		{
			get;
		}

		/// <summary>
		/// Paired with SetElements: the sorts read elements as T, sort the .NET array and hand it
		/// back, and CreateFrom uses the pair with ILanderoValue to copy contents.
		/// </summary>
		internal abstract T[] ToTypedArray<T>();

		internal abstract void SetElements<T>(T[] elements);

		/// <summary>
		/// index1o is a 1-based position; callers here pass 1 to 個数.
		/// </summary>
		public abstract ILanderoValue GetPItem(int index1o);

		public abstract void SetPItem(int index1o, ILanderoValue value);

		internal abstract void SetFromArray(Array array);

		internal abstract IList ToList();

		public abstract IInspectData GetInspectData();

		public abstract bool ToManagedValue(Type managedType, out object result);

		#endregion


		#region メンバ

		/// <summary>
		/// Derived in the constructor from the runtime type of the concrete subclass, so a variant
		/// carries its own array type; CastPValue reads the element type from it.
		/// </summary>
		protected readonly PType landeroType;

		#endregion

		#region コンストラクタ

		protected 配列形()
		{
			this.landeroType = PTypeArray.FromManagedType(GetType());
		}

		internal static 配列形 Create2(PType type)
		{
			return 配列形.CreateFrom(type, null);
		}

		/// <summary>
		/// When the element type is a plug-in type the generic ILanderoValue variants are built,
		/// otherwise the plain ones; a type that is not a PTypeArray is treated as flexible. A
		/// fixed target is sized to the source's count and a multi target to its dimensions; with
		/// no source the size is 0, or one zero-length dimension (new int[1]) for multi.
		/// </summary>
		internal static 配列形 CreateFrom(PType type, 配列形 source)
		{
			配列形 result;
			PTypeArray arrayType = type as PTypeArray;
			PTypeArray.ArrayKind kind;
			if (arrayType != null && arrayType.ElementPType is PTypePlugin)
			{
				kind = arrayType.Kind;
				if (kind == PTypeArray.ArrayKind.Fixed)
				{
					result = 固定長配列<ILanderoValue>.CreateFixed(arrayType, (source != null) ? source.個数 : 0);
				}
				else
				{
					if (kind == PTypeArray.ArrayKind.Multi)
					{
						result = 多次元配列<ILanderoValue>.CreateMulti(arrayType, (source != null) ? source.GetDimensions() : new int[1]);
					}
					else
					{
						result = 配列.CreateArray(arrayType);
					}
				}
			}
			else
			{
				if (arrayType == null)
				{
					kind = PTypeArray.ArrayKind.Flex;
				}
				else
				{
					kind = arrayType.Kind;
				}
				if (kind == PTypeArray.ArrayKind.Fixed)
				{
					result = new 固定長配列((source != null) ? source.個数 : 0);
				}
				else
				{
					if (kind == PTypeArray.ArrayKind.Multi)
					{
						result = new 多次元配列((source != null) ? source.GetDimensions() : new int[1]);
					}
					else
					{
						result = new 配列();
					}
				}
			}
			if (source != null)
			{
				ILanderoValue[] array;
				// A multi-dimensional source copied into a fixed or flexible target is flattened
				// with ToFlatArray(0); otherwise elements are copied as they are.
				if (kind != PTypeArray.ArrayKind.Multi && source is 多次元配列)
				{
					array = ((多次元配列)source).ToFlatArray(0);
				}
				else
				{
					array = source.ToTypedArray<ILanderoValue>();
				}
				result.SetElements<ILanderoValue>(array);
			}
			return result;
		}

		#endregion

		#region IEnumerable 実装

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		#region メソッド

		/// <summary>
		/// The ref lets PConverter replace value with its conversion to this array's element type;
		/// the result reports whether that worked.
		/// </summary>
		protected bool CastPValue(ref ILanderoValue value)
		{
			return PConverter.TryCast(PTypeArray.GetElementType(this.landeroType), ref value);
		}

		[自分を]
		[動詞("繋げる")]
		public string 繋げる([で][省略] string 区切り文字)
		{
			// A null separator falls back to a string from the resource table.
			string text = 区切り文字;
			if (text == null)
			{
				text = Resources.StringTable.GetString77();
			}
			return string.Join(text, this.ToTypedArray<string>());
		}

		private static double Sum(double[] values)
		{
			double sum = 0.0;
			foreach (double value in values)
			{
				sum += value;
			}
			return sum;
		}

		[自分("の")]
		[名詞手順("平均")]
		public double 平均()
		{
			// With no elements Sum is 0 and the length 0, so 0.0/0.0 gives NaN.
			double[] values = this.ToTypedArray<double>();
			return this.ComputeAverage(values);
		}

		private double ComputeAverage(double[] values)
		{
			double result;
			result = 配列形.Sum(values) / (double)values.Length;
			return result;
		}

		[自分("の")]
		[名詞手順("分散")]
		public double 分散()
		{
			double[] array = this.ToTypedArray<double>();
			double count = (double)array.Length;
			double sum = 0.0;
			double sumOfSquares = 0.0;
			foreach (double value in array)
			{
				sum += value;
				sumOfSquares += Math.Pow(value, 2.0);
			}
			// Population variance in one pass, (Σx² − (Σx)²/n)/n; for {1,2,3}: (14 − 36/3)/3 ≈
			// 0.667.
			return (sumOfSquares - Math.Pow(sum, 2.0) / count) / count;
		}

		[自分("の")]
		[名詞手順("偏差値")]
		public double[] 偏差値()
		{
			double[] array = this.ToTypedArray<double>();
			double count = (double)array.Length;
			double sum = 0.0;
			double sumOfSquares = 0.0;
			foreach (double value in array)
			{
				sum += value;
				sumOfSquares += Math.Pow(value, 2.0);
			}
			double mean = sum / count;
			// Population standard deviation; the loop then maps each x to 50 + 10·(x − mean)/σ.
			// For {1,2,3}: mean 2, σ ≈ 0.8165, so 3 → 62.2, 2 → 50.0, 1 → 37.8. If the elements
			// are all equal, σ is 0 and each score becomes NaN.
			double deviation = Math.Sqrt((sumOfSquares - Math.Pow(sum, 2.0) / count) / count);
			for (int j = 0; j < ((int)count); j++)
			{
				array[j] = (array[j] - mean) / deviation * 10.0 + 50.0;
				// Math.Round to one digit uses the default midpoint rounding, to even.
				array[j] = Math.Round(array[j], 1);
			}
			return array;
		}

		[自分から]
		[動詞("探す", "検索")]
		public int[] 探す([を] string キーワード)
		{
			return this.探す(キーワード, StringComparison.CurrentCulture, false);
		}

		[自分から]
		[補語("大小区別しないで")]
		[動詞("探す", "検索")]
		public int[] 大小区別しないで探す([を] string キーワード)
		{
			return this.探す(キーワード, StringComparison.CurrentCultureIgnoreCase, false);
		}

		[自分から]
		[補語("完全一致で")]
		[動詞("探す", "検索")]
		public int[] 完全一致で探す([を] string キーワード)
		{
			return this.探す(キーワード, StringComparison.CurrentCulture, true);
		}

		/// <summary>
		/// Returns the 1-based positions of matches in order; for {"ab","b","c"} and "b" a
		/// substring search gives [1,2] and 完全一致で gives [2]. No match gives an empty array.
		/// </summary>
		protected int[] 探す(string キーワード, StringComparison comparerCase, bool perfectMatch)
		{
			int count = this.個数;
			List<int> list = new List<int>(count);
			for (int i = 1; i <= count; i++)
			{
				if (this.CompareValue(this.GetPItem(i), キーワード, perfectMatch, comparerCase))
				{
					list.Add(i);
				}
			}
			return list.ToArray();
		}

		[自分を]
		[動詞("文字列配列化")]
		public string[] 文字列配列化()
		{
			// A null element leaves null in its slot; others are converted through PConverter,
			// shifting from 1-based to 0-based positions.
			int count = this.個数;
			string[] array = new string[count];
			for (int i = 1; i <= count; i++)
			{
				ILanderoValue pitem = this.GetPItem(i);
				if (pitem != null)
				{
					array[i - 1] = (string)PConverter.ConvertTo(pitem, WKTypes.String);
				}
			}
			return array;
		}

		[自分を]
		[並べ替える動詞]
		public void 並べ替える()
		{
			this.昇順に並べ替える();
		}

		[自分を]
		[補語("名前順へ")]
		[並べ替える動詞]
		public void 名前順へ並べ替える()
		{
			this.名前順に並べ替える();
		}

		[自分を]
		[補語("名前順に")]
		[並べ替える動詞]
		public void 名前順に並べ替える()
		{
			// Sorts with Array.Sort's default string comparer and writes the strings back as the
			// new contents.
			string[] array = this.ToTypedArray<string>();
			Array.Sort<string>(array);
			this.SetElements<string>(array);
		}

		[自分を]
		[補語("日付順に")]
		[並べ替える動詞]
		public void 日付順に並べ替える()
		{
			System.DateTime[] array = this.ToTypedArray<System.DateTime>();
			Array.Sort<System.DateTime>(array);
			this.SetElements<System.DateTime>(array);
		}

		[自分を]
		[補語("ランダムに")]
		[並べ替える動詞]
		public void ランダムに並べ替える()
		{
			this.適当に並べ替える();
		}

		[自分を]
		[補語("不規則に")]
		[並べ替える動詞]
		public void 不規則に並べ替える()
		{
			this.適当に並べ替える();
		}

		[自分を]
		[補語("よみがな順に")]
		[並べ替える動詞]
		public void よみがな順に並べ替える(IreHost host)
		{
			// The comparer comes from the host; the reverse variant below differs only by passing
			// true.
			this.SortWith<string>((IComparer<string>)App.Delegates.NormalizedComparer.Create(host, false));
		}

		[自分を]
		[補語("逆よみがな順に")]
		[並べ替える動詞]
		public void 逆よみがな順に並べ替える(IreHost host)
		{
			this.SortWith<string>((IComparer<string>)App.Delegates.NormalizedComparer.Create(host, true));
		}
		#endregion

		#region IEnumerable<ILanderoValue> 実装

		[除外]
		public virtual IEnumerator<ILanderoValue> GetEnumerator()
		{
			// 個数 is reread on every step, so a change in count during enumeration changes where it
			// stops.
			int i = 1;
			while (i <= this.個数)
			{
				yield return this.GetPItem(i);
				i++;
			}
			yield break;
		}

		#endregion

		#region プロパティ(仮実装

		[設定項目]
		public virtual string 内容
		{
			get
			{
				// Renders {a,b,...}, nested arrays recursively in braces and null as 無; an element
				// whose text holds a quote, comma or closing brace gets a resource-table
				// replacement and is wrapped in quotes.
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				stringBuilder.Append("{");
				// Marks the first element, which gets no leading comma.
				bool flag = true;
				foreach (ILanderoValue current in this)
				{
					if (flag)
					{
						flag = false;
					}
					else
					{
						stringBuilder.Append(',');
					}
					if (current is 配列形)
					{
						配列形 配列形 = current as 配列形;
						stringBuilder.Append(配列形.内容);
					}
					else
					{
						if (current == null)
						{
							stringBuilder.Append("無");
						}
						else
						{
							string text = PConverter.ToString((IPConvertable)current);
							if (text.IndexOfAny(new char[]
							{
								'"',
								',',
								'}'
							}) != -1)
							{
								text = text.Replace(Resources.StringTable.GetString292(), Resources.StringTable.LoadString1076());
								stringBuilder.Append('"');
								stringBuilder.Append(text);
								stringBuilder.Append('"');
							}
							else
							{
								stringBuilder.Append(text);
							}
						}
					}
				}
				stringBuilder.Append("}");
				return stringBuilder.ToString();
			}
			set
			{
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// A plain array reports one dimension, its count.
		/// </summary>
		internal virtual int[] GetDimensions()
		{
			return new int[]
			{
				this.個数
			};
		}

		/// <summary>
		/// Records the largest count seen at each nesting depth, then visits nested arrays at rank
		/// + 1; for {{1,2},{3,4,5}} and an empty list it yields [2,3]. rank must not exceed
		/// list.Count, since only rank == Count appends.
		/// </summary>
		protected void GetLengths(List<int> list, int rank)
		{
			if (rank == list.Count)
			{
				list.Add(this.個数);
			}
			else
			{
				if (list[rank] < this.個数)
				{
					list[rank] = this.個数;
				}
			}
			foreach (ILanderoValue current in this)
			{
				if (current is 配列形)
				{
					((current as 配列形)).GetLengths(list, rank + 1);
				}
			}
		}

		/// <summary>
		/// An element for a .NET array. For object[] a value (文字列, 整数 ...) gives its own .NET value (string, int ...), as the
		/// object[] fallback's ConvertTo(item, null) means; a データベースエンジン's バインド変数一覧 needs them so.
		/// </summary>
		static object ElementValue(ILanderoValue pitem, Type elementType)
		{
			object value;
			// The shortcut applies only for object elements when the value is a value type that
			// converts itself with a null target type; otherwise PConverter decides.
			if (elementType == typeof(object) && pitem is IPValueType && pitem.ToManagedValue(null, out value))
			{
				return value;
			}
			return PConverter.ToManagedValue((IPConvertable)pitem, elementType);
		}

		/// <summary>
		/// dims is the shared index vector. Rank 0 walks the last .NET dimension and each deeper
		/// rank the one before it: with two dimensions the outer array walks dimension 1 and inner
		/// arrays dimension 0. At the last rank the element is stored; above it a non-array element
		/// is stored with the next inner index set to 0.
		/// </summary>
		protected void SetValues(Array destArray, Type elementType, int[] dims, int rank)
		{
			int dimensionCount = dims.Length;
			int dimension = dimensionCount - rank - 1;
			// The loop length comes from the destination array, not from 個数.
			int length = destArray.GetLength(dimension);
			for (int i = 0; i < length; i++)
			{
				ILanderoValue pitem = this.GetPItem(i + 1);
				dims[dimension] = i;
				if (rank == dimensionCount - 1)
				{
					destArray.SetValue(ElementValue(pitem, elementType), dims);
				}
				else
				{
					if (pitem is 配列形)
					{
						((pitem as 配列形)).SetValues(destArray, elementType, dims, rank + 1);
					}
					else
					{
						dims[dimension - 1] = 0;
						destArray.SetValue(ElementValue(pitem, elementType), dims);
					}
				}
			}
		}

		/// <summary>
		/// Walks every index but the last through nested arrays; a non-positive intermediate index
		/// throws out-of-range, and a non-array item throws with level + 2, the 1-based position of
		/// the index that could not be applied. An empty index list returns null.
		/// </summary>
		public virtual ILanderoValue GetPItem(int[] indices)
		{
			if (indices.Length > 1)
			{
				配列形 配列形 = this;
				int level = 0;
				for (; level < indices.Length - 1; level++)
				{
					int index = indices[level];
					if (index <= 0)
					{
						throw new LanderoException(PErrors.PBGetPItemOutOfIndex, new object[]
						{
							Resources.StringTable.GetIndexLabel(),
							index
						});
					}
					ILanderoValue pitem = 配列形.GetPItem(index);
					if (!(pitem is 配列形))
					{
						throw new LanderoException(Resources.StringTable.LoadString1077() + (level + 2).ToString() + Resources.StringTable.LoadString1078());
					}
					配列形 = (pitem as 配列形);
				}
				return 配列形.GetPItem(indices[level]);
			}
			// One index (a text holding a number, 「列の「2」」) is that item, as SetPItem sets it.
			return indices.Length == 1 ? GetPItem(indices[0]) : null;
		}

		public virtual void SetPItem(int[] indices, ILanderoValue value)
		{
			// Same walk as GetPItem, but a null intermediate slot gets a new flexible 配列, read
			// back from the slot so the walk continues with what was stored there.
			配列形 配列形 = this;
			int level = 0;
			int index;
			while (level < indices.Length - 1)
			{
				index = indices[level];
				if (index <= 0)
				{
					throw new LanderoException(PErrors.PBGetPItemOutOfIndex, new object[]
					{
						Resources.StringTable.GetIndexLabel(),
						index
					});
				}
				ILanderoValue pitem = 配列形.GetPItem(index);
				if (pitem == null)
				{
					配列形.SetPItem(index, new 配列());
					pitem = 配列形.GetPItem(index);
				}
				if (pitem is 配列形)
				{
					配列形 = (pitem as 配列形);
					level++;
				}
				else
				{
					throw new LanderoException(PErrors.PBGetPItemOutOfIndex, new object[]
					{
						Resources.StringTable.GetIndexLabel(),
						index
					});
				}
			}
			index = indices[level];
			配列形.SetPItem(index, value);
		}

		#endregion

		#region 実装メソッド GetLanderoType メソッド

		/// <summary>
		/// Two value types compare through IPValueType.Compare, other non-null pairs through
		/// PConverter; if either is null they match only by reference, so null matches only null.
		/// </summary>
		protected bool ComparePValue(ILanderoValue value, ILanderoValue search)
		{
			bool result;
			if (value is IPValueType && search is IPValueType)
			{
				IPValueType left = (IPValueType)value;
				IPValueType right = (IPValueType)search;
				result = left.Compare(right, OperatorTypes.Equal);
			}
			else
			{
				if (value != null && search != null)
				{
					result = PConverter.Compare(value, search, OperatorTypes.Equal);
				}
				else
				{
					result = (value == search);
				}
			}
			return result;
		}

		protected bool CompareValue(ILanderoValue value, string keyword, bool perfectMatch, StringComparison comparerCase)
		{
			string text = PConverter.ToString((IPConvertable)value);
			bool result;
			if (perfectMatch)
			{
				// An exact match uses ordinal equality and ignores comparerCase; only the
				// substring search uses it.
				result = (text == keyword);
			}
			else
			{
				result = (text.IndexOf(keyword, comparerCase) != -1);
			}
			return result;
		}

		/// <summary>
		/// True only for an array of the same count whose positions all match: if either element is
		/// a value type, the argument's element must be one and is compared with this array's
		/// element under compareType; otherwise ComparePValue's equality applies.
		/// </summary>
		[除外]
		public bool Compare(IPValueType value, OperatorTypes compareType)
		{
			配列形 配列形 = value as 配列形;
			if (配列形 == null)
			{
				return false;
			}
			if (this.個数 != 配列形.個数)
			{
				return false;
			}
			bool result = true;
			for (int i = 1; i <= this.個数; i++)
			{
				ILanderoValue pitem = this.GetPItem(i);
				ILanderoValue pitem2 = 配列形.GetPItem(i);
				if (pitem2 is IPValueType || pitem is IPValueType)
				{
					if (!(pitem2 is IPValueType) || !(pitem2 as IPValueType).Compare(pitem as IPValueType, compareType))
					{
						result = false;
						break;
					}
					continue;
				}
				else
				{
					if (!this.ComparePValue(pitem2, pitem))
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}

		public PType LanderoType
		{
			get
			{
				return this.landeroType;
			}
		}

		#endregion

		/// <summary>
		/// Set once when the type is first used: the array type of the class 配列 (elements of any type), the type of
		/// 「{…}」. The class's own registered type is a plug-in type, not this.
		/// </summary>
		internal static PTypeArray ArrayType
		{
			get;
			private set;
		} = PTypeArray.FromManagedType(WKTypes.配列);

		/// <summary>The type of the flexible array (配列), as the code model names it.</summary>
		public static PTypeArray DeclaredType
		{
			get { return ArrayType; }
		}

		/// <summary>
		/// Looked up from the plug-in manager when the type is initialized; null if the registered
		/// type is not a PTypeArray.
		/// </summary>
		internal static PTypeArray FixedArrayType
		{
			get;
			private set;
		} = (PluginManager.GetLanderoType(WKTypes.固定長配列) as PTypeArray);

		internal static PTypeArray MultiArrayType
		{
			get;
			private set;
		} = (PluginManager.GetLanderoType(WKTypes.多次元配列) as PTypeArray);
	}
}
