/*
 * Script-visible array with a fixed element count, kept in a plain T[] whose length changes only
 * when SetFromArray replaces it. Script indices are 1-based: both indexers check the range and
 * then subtract one, and the setters clone ICloneable values and coerce them with CastValue before
 * storing. Sorting works on the raw array directly, except for string and generic script-value
 * elements, which are converted to double, sorted, and written back through SetElements and
 * SetPItem. ToManagedValue turns the array into a value of a requested managed type, and
 * GetInspectData builds the debugger view, using infiniteCounter to stop on cycles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Landero.Debugger;
using Landero.TypeModel;
using Landero.CoreLibrary;
using App.Delegates;
using Resources;

namespace Landero.CoreLibrary
{
	public class 固定長配列<T> : 配列形<T>, IEnumerable
	{
		/// <summary>
		/// Backing storage. GetItems and ToList hand out this same array, so writes through them
		/// skip the indexer's range check, cloning and CastValue.
		/// </summary>
		protected T[] rawArray;
		/// <summary>
		/// Nesting depth of GetInspectData on this instance: 0 when idle, 1 while its element
		/// listing is being built.
		/// </summary>
		private int infiniteCounter;

		#region simple implements
		public 固定長配列(int length)
		{
			rawArray = new T[length];
		}

		/// <summary>
		/// The given array becomes the storage as is, without a copy, so the caller and this
		/// instance share slots.
		/// </summary>
		public 固定長配列(T[] arrayData)
		{
			this.rawArray = arrayData;
		}

		/// <summary>
		/// With no element type, a non-generic fixed array of staticLength is made. Otherwise
		/// type.ManagedType is created by reflection and must have a constructor that takes the
		/// length.
		/// </summary>
		internal static 配列形 CreateFixed(PTypeArray type, int staticLength)
		{
			配列形 result;

			if (type.ElementPType == null)
			{
				result = new 固定長配列(staticLength);
			}
			else
			{
				result = (配列形)Activator.CreateInstance(type.ManagedType, staticLength);
			}
			return result;
		}

		#endregion

		#region 機能-並べ替え

		[自分を][補語("適当に"), 並べ替える動詞]
		public override void 適当に並べ替える()
		{
			// Sorts in place with FirstSeenOrderComparer and converts no element, whatever T is.
			Array.Sort(this.rawArray, new FirstSeenOrderComparer<T>());
		}

		[自分を, 並べ替える動詞]
		public void 並べ替える([で]PDelegate 比較手順, IScope scope)
		{
			Array.Sort(this.rawArray, new RdrCustomComparer<T>(比較手順,scope));
		}

		[自分を][補語("小さい順に"), 並べ替える動詞]
		public override void 小さい順に並べ替える()
		{
			// String and generic script-value elements are all converted to double, with no
			// numeric check first, so the elements come back as the converted numbers. Other
			// element types use their own comparison.
			if (typeof(T) == WKTypes.String || typeof(T) == WKTypes.ILanderoValue)
			{
				double[] rawArray;

				rawArray = this.ToTypedArray<double>();
				Array.Sort(rawArray);
				this.SetElements(rawArray);
			}
			else
			{
				Array.Sort(this.rawArray);
			}
		}

		[自分を][補語("大きい順に"), 並べ替える動詞]
		public override void 大きい順に並べ替える()
		{
			// The numeric ordering of 小さい順に並べ替える, reversed.
			if (typeof(T) == WKTypes.String || typeof(T) == WKTypes.ILanderoValue)
			{
				double[] rawArray = this.ToTypedArray<double>();
				Array.Sort(rawArray, ReverseComparer<double>.Reversed);
				this.SetElements(rawArray);
			}
			else
			{
				Array.Sort(this.rawArray, ReverseComparer<T>.Reversed);
			}
		}

		[自分を][補語("昇順に"), 並べ替える動詞]
		public override void 昇順に並べ替える()
		{
			// Ascending order uses T's default comparison for every element type, so strings sort
			// as text here, unlike in 小さい順に.
			Array.Sort(this.rawArray);
		}

		[自分を][補語("降順に"), 並べ替える動詞]
		public override void 降順に並べ替える()
		{
			Array.Sort(this.rawArray, ReverseComparer<T>.Reversed);
		}
		#endregion 機能-並べ替え

		#region 設定項目
		/// <summary>
		/// 格納数
		/// </summary>
		[設定項目]
		public override int 個数
		{
			get
			{
				return this.rawArray.Length;
			}
		}

		/// <summary>
		/// クローン
		/// </summary>
		[設定項目]
		public override 配列形<T> クローン
		{
			get
			{
				return new 固定長配列<T>((T[])this.rawArray.Clone());
			}
		}
		#endregion 設定項目

		#region - 配列アクセス -

		/// <summary>
		/// リスト形配列への配列アクセスの実装
		/// </summary>
		[設定項目]
		public override T this[int index1]
		{
			get
			{
				// Valid indices are 1 to 個数. For example, on a length-3 array index 3 reads
				// rawArray[2], while index 0 or 4 throws Pi00123.
				if (index1 < 1 || rawArray.Length < index1)
				{
					throw new LanderoException(PErrors.Pi00123, index1, 個数);
				}
				else
				{
					index1--;
					return rawArray[index1];
				}
			}
			set
			{
				// The clone is made before the range check, so an out-of-range write still clones
				// the value. Storing a copy keeps later changes to the caller's object out of this
				// array.
				if (value is ICloneable)
				{
					value = (T)(value as ICloneable).Clone();
				}

				if (index1 < 1 || rawArray.Length < index1)
				{
					throw new LanderoException(PErrors.Pi00123, index1, 個数);
				}
				else
				{
					index1--;
					CastValue(ref value);
					rawArray[index1] = value;
				}
			}
		}

		/// <summary>
		/// リスト形配列への配列アクセスの実装
		/// </summary>
		[設定項目]
		public override T this[long index1]
		{
			get
			{
				// Same range rule as the int indexer, but an empty array reports Pi00132 instead
				// of the index and count.
				if (index1 < 1 || rawArray.Length < index1)
				{
					if (個数 == 0)
					{
						throw new LanderoException(PErrors.Pi00132);
					}
					else
					{
						throw new LanderoException(PErrors.Pi00123, index1, 個数);
					}
				}
				else
				{
					index1--;
					return rawArray[index1];
				}
			}
			set
			{
				if (value is ICloneable)
				{
					value = (T)(value as ICloneable).Clone();
				}

				if (index1 < 1 || rawArray.Length < index1)
				{
					if (個数 == 0)
					{
						throw new LanderoException(PErrors.Pi00132);
					}
					else
					{
						throw new LanderoException(PErrors.Pi00123, index1, 個数);
					}
				}
				else
				{
					index1--;
					CastValue(ref value);
					rawArray[index1] = value;
				}
			}
		}
		#endregion - 配列アクセス -

		#region - ILanderoValue を実装するメソッド -

		/// <summary>
		/// Array.Clone copies only the slots, so the new array refers to the same element objects.
		/// Elements are cloned only on writes through the indexer.
		/// </summary>
		public override object Clone()
		{
			return new 固定長配列<T>((T[])rawArray.Clone());
		}
		#endregion

		#region - IManagedMarshalable メンバ -

		/// <summary>
		/// 指定した型に値が適合する場合は変換済みの値を返す変換可能性判定・値取得
		/// </summary>
		public override bool ToManagedValue(Type managedType, out Object result)
		{
			// Checks run in a fixed order and the first match wins: array traits, ILanderoValue,
			// text, registered converters, System.Array, typed arrays, object, supertypes of
			// ILanderoValue, then List<object>. Anything else throws.
			if (managedType != null)
			{
				//トレイトをサポート
				if (WKTypes.配列形.IsAssignableFrom(managedType))
				{
					var methodInstance = landeroType as PTypeArray;
					result = 配列形.CreateFrom(methodInstance, this);
				}
				else if (managedType == WKTypes.ILanderoValue)
				{
					result = this;
				}
				else if (managedType == WKTypes.String)
				{
					result = this.内容;
				}
				else if(PConverter.CanConvert(this.GetType(),managedType,out var converter))
				{
					if(converter.TryConvertTo(this,managedType, out result))
					{
						return true;
					}
				}
				else if (managedType == typeof(Array))
				{
					// The raw storage itself is returned, not a copy.
					result = this.rawArray;
				}
				else if (managedType.IsArray)
				{
					var elementType = managedType.GetElementType();
					var resultArray = Array.CreateInstance(elementType, this.rawArray.Length);

					// Each element is read as a script value by its 1-based index and converted to
					// the target element type.
					for (int i = 0; i < this.rawArray.Length; i++)
					{
						resultArray.SetValue(PConverter.ConvertTo(this.GetPItem(i + 1), elementType), i);
					}
					result = resultArray;
				}
				else if (managedType == WKTypes.Object)
				{
					// Left null so the fallback below builds an array.
					result = null;
				}
				else if (managedType.IsAssignableFrom(WKTypes.ILanderoValue))
				{
					result = this;
				}
				else if (managedType.IsAssignableFrom(typeof(List<Object>)))
				{
					var list = new List<Object>(ToTypedArray<object>());

					result = list;
				}
				else
				{
					var pt = PluginManager.ConvertType(managedType);

					if (pt == null)
					{
						throw new LanderoException(StringTable.UnableToConvertFrom() + managedType.Name + StringTable.To配列());
					}
					else
					{
						throw new LanderoException(StringTable.UnableToConvertFrom() + pt.Name + StringTable.To配列());
					}
				}
			}
			else
			{
				result = null;
			}

			// A null result (no type given, object requested, or a converter that produced null)
			// falls back to an object[] for plain arrays, or otherwise to an array of the managed
			// type matching the element type. Null elements keep the array's default.
			if (result == null)
			{
				if (this.landeroType.IsAssignable(配列形.ArrayType))
				{
					var data = new object[rawArray.Length];

					for (int i = 0; i < data.Length; i++)
					{
						var item = GetPItem(i + 1);

						if (item != null)
						{
							object obj = PConverter.ConvertTo(item,null);
							data[i] = obj;
						}
					}
					result = data;
				}
				else
				{
					var elementType = PTypeManaged.GetCorrespondType((this.landeroType as PTypeArray).ElementPType);
					var data = Array.CreateInstance(elementType, rawArray.Length);
					var cnt = data.Length;

					for (int i = 0; i < cnt; i++)
					{
						var item = this.GetPItem(i + 1);

						if (item != null)
						{
							object obj = PConverter.ConvertTo(item, elementType);
							data.SetValue(obj, i);
						}
					}
					result = data;
				}
			}
			// Every path that does not throw reports success.
			return true;
		}
		#endregion

		#region IInspectable メンバ

		/// <summary>
		/// デバッグ用の文字列表現
		/// </summary>
		[除外]
		public override IInspectData GetInspectData()
		{
			// A nested call made while this array's listing is being built, such as through an
			// element that contains this array, returns a cyclic-reference note instead of
			// recursing.
			if (infiniteCounter == 1)
			{
				return new StringInspectData(StringTable.CyclicReference() + this.landeroType.Name + StringTable.GreaterThan());
			}
			else
			{
				infiniteCounter++;

				List<IInspectData> list = new List<IInspectData>(rawArray.Length);

				for (int i = 1; i <= rawArray.Length; i++)
				{
					var item = GetPItem(i);
					var prefix = StringTable.LessThan() + i.ToString() + StringTable.GreaterThan();

					if (item is 文字列 || item is 数値)
					{
						list.Add(new StringInspectData(prefix + PConverter.ToString(item)));
					}
					else if (item is IInspectable)
					{
						var inspectable = item as IInspectable;

						list.Add(new VirtualInspectData(prefix, item.LanderoType.Name, inspectable));
					}
					else
					{
						list.Add(new StringInspectData(prefix + PConverter.ToString(item)));
					}
				}
				// Restores the counter so later inspections start again from depth zero.
				infiniteCounter--;
				return new ListInspectData(StringTable.FixedElement() + rawArray.Length.ToString() + StringTable.EndList(), list);
			}
		}
		#endregion

		#region - 配列形 -

		internal override A[] ToTypedArray<A>()
		{
			// Converts every element through its script value, so A may differ from T, for example
			// double from text elements.
			var ret = new A[rawArray.Length];
			var itemCount = rawArray.Length;

			for (int i = 0; i < itemCount; i++)
			{
				ret[i] = PConverter.ConvertTo<A>(this.GetPItem(i + 1));
			}
			return ret;
		}

		internal override void SetElements<A>(A[] value)
		{
			var rawLength = rawArray.Length;
			var inputLength = value.Length;
			var elementType = PTypeArray.GetElementType(landeroType);

			// Copies only the first min(rawLength, inputLength) items. A 5-slot array given 3
			// values keeps its last two elements, extra input is dropped, and the length never
			// changes.
			for (int i = 0; i < rawLength && i < inputLength; i++)
			{
				var item = value[i];
				ILanderoValue target;

				if (item is ILanderoValue)
				{
					target = item as ILanderoValue;
				}
				else
				{
					target = PConverter.ToLanderoValue(item);
				}

				// Each value is cast to the declared element type and then stored through
				// SetPItem, which adds the indexer's cloning and CastValue.
				PConverter.TryCast(elementType, ref target);
				this.SetPItem(i + 1, target);
			}
		}
		#endregion - 配列形 -

		#region - Template Method 実装 -

		public override ILanderoValue GetPItem(int index1)
		{
			return PConverter.ToLanderoValue(this[index1]);
		}

		public override void SetPItem(int index1, ILanderoValue value)
		{
			// Converts the script value to T. The 1-based index still goes through the indexer's
			// range check.
			this[index1] = (T)PConverter.ConvertTo(value, typeof(T));
		}
		#endregion

		#region - Sort -

		internal override void SortWith<A>(IComparer<A> comparer)
		{
			// With the same element type, the array is sorted in place. Otherwise elements are
			// converted to A, sorted and written back, which replaces them with converted values.
			if (typeof(T) == typeof(A))
			{
				Array.Sort(this.rawArray, (IComparer<T>)comparer);
			}
			else
			{
				var rawArray = this.ToTypedArray<A>();

				Array.Sort(rawArray, comparer);
				this.SetElements(rawArray);
			}
		}

		#endregion

		internal override void SetFromArray(Array m)
		{
			var cnt = m.Length;

			// Unlike SetElements, this replaces the storage, so the length becomes m.Length.
			rawArray = new T[cnt];

			for (int i = 0; i < cnt; i++)
			{
				SetPItem(i + 1, PConverter.ToLanderoValue(m.GetValue(i)));
			}
		}

		#region - 値隠蔽メソッド群 -

		internal override IList<T> GetItems()
		{
			return rawArray;
		}


		internal override IList ToList()
		{
			return rawArray;
		}
		#endregion - 値隠蔽メソッド群 -
	}
}
