/*
 * Abstract base for the script's array values. Subclasses supply the element count, a 1-based
 * element indexer, enumeration, cloning and comparison, and this class builds the shared behaviour
 * on top of them. It adds measure-word indexing, including column extraction across nested arrays,
 * a text form in braces, and multi-level indexers that walk nested arrays one index at a time. The
 * multi-index setters create missing inner arrays along the way, so assigning a deep element can
 * grow the structure, while the multi-index getters throw when an intermediate element is not an
 * array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	public abstract class 配列ベース : PObjectPlugin, IPPrimitiveClass, IPComparable, IPStringConvertable, IPConvertable, IPIndexer, IOrdinalObject, ILanderoClass, IInspectable, ICloneable, IEnumerable<ILanderoValue>, IEnumerable
	{
		public abstract PPrimitiveType PrimitiveType
		{
			[除外]
			get;
		}

		public abstract int 個数
		{
			get;
		}

		[除外]
		public abstract ILanderoValue this[int index]
		{
			get;
			set;
		}

		[除外]
		public object this[int index, string measureWord]
		{
			get
			{
				if (index < 1)
				{
					throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", index });
				}
				// With the measure word 列, the index picks a column. The index-th element of each
				// nested array is gathered, null stands in where a row is too short, and elements
				// that are not arrays are skipped. For example, {{1,2},{3}} with column 2 gives
				// {2, null}.
				if (measureWord == "列")
				{
					List<ILanderoValue> list = new List<ILanderoValue>(個数);
					for (int i = 1; i < 個数 + 1; i++)
					{
						ILanderoValue item = this[i];
						if (item is 配列ベース)
						{
							配列ベース 子配列 = item as 配列ベース;
							if (index > 子配列.個数)
							{
								list.Add(null);
							}
							else
							{
								list.Add(子配列[index]);
							}
						}
					}
					return new 配列(list);
				}
				// Reading past the end gives null instead of an error.
				if (index > 個数)
				{
					return null;
				}
				return this[index];
			}
		}

		[設定項目("内容")]
		public virtual string 内容
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append("{");
				bool flag = true;
				// Elements are joined by commas inside braces. Nested arrays recurse, null prints
				// as 無, and text containing a quote or comma is wrapped in quotes with inner
				// quotes doubled, so a,b becomes "a,b".
				foreach (ILanderoValue item in this)
				{
					if (flag)
					{
						flag = false;
					}
					else
					{
						stringBuilder.Append(',');
					}
					if (item is 配列ベース)
					{
						配列ベース 子配列 = item as 配列ベース;
						stringBuilder.Append(子配列.内容);
					}
					else if (item == null)
					{
						stringBuilder.Append("無");
					}
					else
					{
						string text = PConverter.ToString(item);
						if (text.IndexOfAny(new char[2] { '"', ',' }) != -1)
						{
							text = text.Replace("\"", "\"\"");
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
				stringBuilder.Append("}");
				return stringBuilder.ToString();
			}
			set
			{
			}
		}

		[除外]
		public ILanderoValue this[int[] indies]
		{
			get
			{
				// Every index but the last descends into a nested array, and the last one reads
				// from the innermost array. For example, {2,1} on {{a},{b,c}} reads element 1 of
				// {b,c} and gives b. With fewer than two indexes, the getter returns null.
				if (indies.Length > 1)
				{
					配列ベース 対象 = this;
					int i = 0;
					int num = 0;
					for (; i < indies.Length - 1; i++)
					{
						num = indies[i];
						if (num <= 0)
						{
							throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", num });
						}
						ILanderoValue landeroValue = 対象[num];
						if (landeroValue is 配列ベース)
						{
							対象 = landeroValue as 配列ベース;
							continue;
						}
						throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", num });
					}
					num = indies[i];
					return 対象[num];
				}
				return null;
			}
			set
			{
				int num = 0;
				配列ベース 対象 = this;
				int i = 0;
				while (i < indies.Length - 1)
				{
					num = indies[i];
					if (num <= 0)
					{
						throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", num });
					}
					ILanderoValue landeroValue = 対象[num];
					// A missing intermediate element is replaced by a new empty 配列 so the path can
					// be completed. For example, setting {3,1} when the third element is null
					// first creates that inner array.
					if (landeroValue == null)
					{
						対象[num] = new 配列();
						landeroValue = 対象[num];
					}
					if (landeroValue is 配列ベース)
					{
						対象 = landeroValue as 配列ベース;
						i++;
						continue;
					}
					throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", num });
				}
				num = indies[i];
				対象[num] = value;
			}
		}

		[除外]
		public ILanderoValue this[IPhrase[] indexPhrases, IScope workScope]
		{
			get
			{
				// Mirrors the int[] indexer step for step, with indexPhrases in place of the
				// integer indexes.
				l scope = workScope as l;
				if (indexPhrases.Length > 1)
				{
					配列ベース 対象 = this;
					int i = 0;
					int num = 0;
					for (; i < indexPhrases.Length - 1; i++)
					{
						num = scope.uo(indexPhrases[i]);
						if (num <= 0)
						{
							throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", num });
						}
						ILanderoValue landeroValue = 対象[num];
						if (landeroValue is 配列ベース)
						{
							対象 = landeroValue as 配列ベース;
							continue;
						}
						throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", num });
					}
					num = scope.uo(indexPhrases[i]);
					return 対象[num];
				}
				return null;
			}
			set
			{
				l scope = workScope as l;
				int num = 0;
				配列ベース 対象 = this;
				int i = 0;
				while (i < indexPhrases.Length - 1)
				{
					num = scope.uo(indexPhrases[i]);
					if (num <= 0)
					{
						throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", num });
					}
					ILanderoValue landeroValue = 対象[num];
					if (landeroValue == null)
					{
						対象[num] = new 配列();
						landeroValue = 対象[num];
					}
					if (landeroValue is 配列ベース)
					{
						対象 = landeroValue as 配列ベース;
						i++;
						continue;
					}
					throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", num });
				}
				num = scope.uo(indexPhrases[i]);
				対象[num] = value;
			}
		}

		[除外]
		public ILanderoValue this[IPhrase indexPhrase, IScope workScope]
		{
			get
			{
				l scope = workScope as l;
				ILanderoValue landeroValue = scope.ul(indexPhrase);
				// A null result is reported with the phrase's text instead of a number.
				if (landeroValue == null)
				{
					throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", indexPhrase.Text });
				}
				int num = PConverter.qa(landeroValue);
				// An index of 0 returns the whole array's 内容 text instead of an element, and
				// negative indexes throw.
				if (num == 0)
				{
					return new 文字列(内容);
				}
				if (num < 1)
				{
					throw new LanderoException(PErrors.IndexInRange, new object[] { "配列の要素番号", num });
				}
				return this[num];
			}
			set
			{
				l scope = workScope as l;
				int num = scope.uo(indexPhrase);
				this[num] = value;
			}
		}

		/// <summary>
		/// Static fields initialized once with the class and shared by all arrays.
		/// </summary>
		internal static PTypePlugin 配列ベース型 = PluginManager.so(WKTypes.配列ベース) as PTypePlugin;

		internal static PTypePlugin 配列型 = PluginManager.so(WKTypes.配列) as PTypePlugin;

		internal static PTypePlugin 固定長配列型 = PluginManager.so(typeof(固定長配列)) as PTypePlugin;

		public abstract IEnumerator<ILanderoValue> GetEnumerator();

		public abstract object Clone();

		[除外]
		public abstract bool Compare(IPPrimitiveClass value, CompareTypes compareType);

		protected internal 配列ベース(PTypePlugin landeroType)
			: base(landeroType)
		{
		}

		protected 配列ベース()
		{
		}

		/// <summary>
		/// The non-generic enumerator forwards to the abstract generic one, so foreach over the
		/// array, as in 内容, sees the same sequence.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
