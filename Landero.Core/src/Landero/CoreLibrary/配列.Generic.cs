/*
 * Script-visible growable array backed by List<T>, with 1-based indexing that returns default past
 * the end on read and pads with default values on write. Adding, inserting and deleting come in
 * pairs: one form changes rawList in place, and the other (…したもの) works on a copy and returns it.
 * Values entering the list pass through CastValue, either directly or through SetPItem,
 * SetElements and SetList. Number-like sorting converts through ToTypedArray and writes back with
 * SetElements. ToManagedValue maps the array to a requested managed type, including
 * multi-dimensional arrays sized from nested rows.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using Landero.Debugger;
using Landero.TypeModel;
using Landero.RuntimeModel;
using Landero.CoreLibrary;
using System.Linq;
using App.Delegates;
using Resources;

namespace Landero.CoreLibrary
{
	[種類(ClassLoadMode.Array, DocUrl = "/primitive/array.htm")]
	public class 配列<T> : 配列形<T>
	{
		/// <summary>
		/// The element list. It is null only until SetList(IList) or EnsureAsList creates it.
		/// GetItems and ToList return it directly, so writes through them bypass CastValue.
		/// </summary>
		protected List<T> rawList;
		/// <summary>
		/// Nesting depth of GetInspectData. A value of 1 means this array's listing is already
		/// being built.
		/// </summary>
		private int infiriteCounter;

		#region init
		public 配列() : this(new List<T>()) { }

		internal 配列(List<T> list)
		{
			this.rawList = list;
		}

		/// <summary>
		/// Starts from an empty list and fills it through SetElements, so each value is cast to the
		/// element type and the given array is not kept.
		/// </summary>
		internal 配列(T[] values) : this()
		{
			SetElements(values);
		}

		/// <summary>
		/// Does not chain to the parameterless constructor. rawList stays null until SetList
		/// creates it.
		/// </summary>
		public 配列(IList rawList)
		{
			this.SetList(rawList);
		}

		internal  配列(string[] values) : this()
		{
			SetElements(values);
		}

		/// <summary>
		/// The 内容 setter parses the text into elements.
		/// </summary>
		internal 配列(string content) : this()
		{
			this.内容 = content;
		}

		public 配列(object[] value)
			: this()
		{
			SetElements(value);
		}
		#endregion

		#region 機能-並べ替え

		[自分を][補語("適当に"), 並べ替える動詞]
		public override void 適当に並べ替える()
		{
			this.rawList.Sort(new FirstSeenOrderComparer<T>());
		}

		[自分を, 並べ替える動詞]
		public void 並べ替える([で]PDelegate 比較手順,IScope scope)
		{
			// Sorts with the script procedure 比較手順, run in scope through RdrCustomComparer.
			this.rawList.Sort(new RdrCustomComparer<T>(比較手順,scope));
		}

		[自分を][補語("小さい順に"), 並べ替える動詞]
		public override void 小さい順に並べ替える()
		{
			// Strings and generic script values that are all numbers are compared as numbers. Each
			// element is converted to double, sorted and written back, so "10" sorts after "9"
			// rather than before it. The elements come back as the converted numbers. Other texts
			// sort as texts.
			if ((typeof(T) == WKTypes.String || typeof(T) == WKTypes.ILanderoValue) && Array.TrueForAll(this.ToTypedArray<string>(), StringNumber.IsNumeric))
			{
				double[] rawArray;

				rawArray = this.ToTypedArray<double>();
				Array.Sort(rawArray);
				this.SetElements(rawArray);
			}
			else
			{
				this.EnsureAsList().Sort();
			}
		}

		[自分を][補語("大きい順に"), 並べ替える動詞]
		public override void 大きい順に並べ替える()
		{
			// The numeric ordering of 小さい順に並べ替える, reversed.
			if ((typeof(T) == WKTypes.String || typeof(T) == WKTypes.ILanderoValue) && Array.TrueForAll(this.ToTypedArray<string>(), StringNumber.IsNumeric))
			{
				double[] rawArray = this.ToTypedArray<double>();
				Array.Sort(rawArray, ReverseComparer<double>.Reversed);
				this.SetElements(rawArray);
			}
			else
			{
				this.EnsureAsList().Sort(ReverseComparer<T>.Reversed);
			}
		}

		[自分を][補語("昇順に"), 並べ替える動詞]
		public override void 昇順に並べ替える()
		{
			// Only an ILanderoValue array that mixes number texts with numbers sorts by number
			// here. Otherwise T's default order applies, so {「10」,「9」} sorts as text.
			if (!SortedMixedByNumber(Comparer<double>.Default))
			{
				this.rawList.Sort();
			}
		}

		[自分を][補語("降順に"), 並べ替える動詞]
		public override void 降順に並べ替える()
		{
			if (!SortedMixedByNumber(ReverseComparer<double>.Reversed))
			{
				this.rawList.Sort(ReverseComparer<T>.Reversed);
			}
		}

		/// <summary>
		/// An array that mixes numbers with texts that are all numbers ({「10」,9,「8.5」}) sorts by number, as 小さい順に does,
		/// its elements kept (文字列's CompareTo orders two texts as texts). False for any other array, left as it was.
		/// </summary>
		private bool SortedMixedByNumber(IComparer<double> order)
		{
			if (typeof(T) != WKTypes.ILanderoValue || !rawList.Exists(e => e is 文字列) || !rawList.Exists(e => e is 数値)
				|| !Array.TrueForAll(this.ToTypedArray<string>(), StringNumber.IsNumeric))
			{
				return false;
			}
			// Array.Sort with keys reorders items in step with the double keys, so the original
			// elements, not their numeric conversions, end up in the list.
			T[] items = rawList.ToArray();
			Array.Sort(this.ToTypedArray<double>(), items, order);
			rawList.Clear();
			rawList.AddRange(items);
			return true;
		}

		[自分を][補語("逆に"), 並べ替える動詞]
		public void 逆に並べ替える()
		{
			// Reverses the current order in place without comparing elements.
			this.rawList.Reverse();
		}

		#endregion 機能-並べ替え

		#region 機能-追加

		[自分へ][動詞("追加", "加える")]
		public void 追加([を]T 値)
		{
			Add(this.rawList, 値);
		}

		[自分へ][動詞("追加", "加える")]
		public List<T> 追加したもの([を]T 値)
		{
			// Works on a copy, so the original is left unchanged. The result is a plain List, not
			// a 配列.
			var newList = new List<T>(this.rawList);
			Add(newList, 値);
			return newList;
		}

		void Add(List<T> rawList, T 値)
		{
			// A value that CastValue rejects throws and is not added.
			if(!CastValue(ref 値))
			{
				throw new LanderoException(StringTable.InvalidValueForList());
			}
			
			rawList.Add(値);
		}

		[自分へ][動詞("一括追加")]
		public void 一括追加([を]T[] 一覧)
		{
			Add(this.rawList, 一覧);
		}

		[自分へ][動詞("一括追加")]
		public List<T> 一括追加したもの([を]T[] 一覧)
		{
			var newList = new List<T>(this.rawList);
			Add(newList, 一覧);
			return newList;
		}

		void Add(List<T> rawList, T[] 一覧)
		{
			// All values are cast before any is added, so a failure leaves the list unchanged.
			// Casting goes through ref on the caller's array, so its elements are replaced by the
			// cast values.
			var cnt = 一覧.Length;

			for (int i = 0; i < cnt; i++)
			{
				if (!CastValue(ref 一覧[i]))
				{
					throw new LanderoException(StringTable.InvalidValueForList());
				}
			}

			rawList.AddRange(一覧);
		}

		[動詞("挿入")]
		public void へ挿入([へ]int 番号, [を]T 値)
		{
			this.Insert(this, 値, 番号);
		}

		[動詞("挿入")]
		public void 番目へ挿入([自分序数詞("番","へ")]int 番号, [を]T 値)
		{
			this.Insert(this, 値, 番号);
		}

		[動詞("挿入")]
		public 配列<T> へ挿入したもの([へ]int 番号, [を]T 値)
		{
			// The copy shares element objects with this array; only the list is new.
			var ret = new 配列<T>(new List<T>(this.rawList));
			this.Insert(ret, 値, 番号);
			return ret;
		}

		[動詞("挿入")]
		public 配列<T> 番目へ挿入したもの([自分序数詞("番","へ")]int 番号, [を]T 値)
		{
			var ret = new 配列<T>(new List<T>(this.rawList));
			this.Insert(ret, 値, 番号);
			return ret;
		}

		private void Insert(配列<T> target, T 値, int 番号)
		{
			var index1 = 番号 - 1;

			// Numbers below 1 throw; for example, 番号 0 gives index1 -1.
			if (index1 < 0)
			{
				throw new LanderoException(PErrors.Pi00103, StringTable.InvalidNumberForInsert(), 番号);
			}

			CastValue(ref 値);
			var cnt = target.個数;

			// A number past the end appends instead of padding. With 3 elements, 番号 4 inserts at
			// index 3 (the end), and 番号 10 appends through 追加.
			if (index1 >= cnt + 1)
			{
				target.追加(値);
			}
			else
			{
				target.rawList.Insert(index1, 値);
			}
		}
		#endregion 機能-追加

		#region 機能-一括挿入

		[動詞("一括挿入")]
		public void 番目へ一括挿入([自分序数詞("番","へ")]int 番号, [を]
		T[] 一覧)
		{
			InsertAll(this.rawList, 一覧, 番号);
		}

		[動詞("一括挿入")]
		public List<T> 番目へ一括挿入したもの([自分序数詞("番","へ")]int 番号, [を]
			T[] 一覧)
		{
			var ret = new List<T>(this.rawList);
			InsertAll(ret, 一覧, 番号);
			return ret;
		}

		void InsertAll(List<T> list, T[] 一覧, int 番号)
		{
			var index1 = 番号 - 1;

			if (index1 < 0)
			{
				throw new LanderoException(PErrors.Pi00103, StringTable.InvalidNumberForInsert(), 番号);
			}
			if (一覧 == null)
			{
				throw new LanderoException(StringTable.NothingSpecifiedTo());
			}

			var cnt = 一覧.Length;

			for (int i = 0; i < cnt; i++)
			{
				CastValue(ref 一覧[i]);
			}

			// Same placement rule as Insert: a number beyond 個数+1 appends the whole list at the
			// end.
			if (index1 >= list.Count + 1)
			{
				list.AddRange(一覧);
			}
			else
			{
				list.InsertRange(index1, 一覧);
			}
		}
		#endregion 機能-一括挿入

		#region 機能-削除

		[動詞("削除", "消す")]
		public 配列形<T> 自分の番目を消したもの([自分序数詞("番", "を")]int 番号)
		{
			return this.消したもの(番号);
		}

		[自分から][動詞("削除", "消す")]
		public 配列形<T> 列目を消したもの([序数詞("列", "を")]int 番号)
		{
			return this.消したもの(番号);
		}

		[自分から][動詞("削除", "消す")]
		public 配列形<T> 番目を消したもの([序数詞("番", "を")]int 番号)
		{
			return this.消したもの(番号);
		}

		[自分から][動詞("削除", "消す")]
		public 配列形<T> 消したもの([を]int 番号)
		{
			// Converts to a 0-based index; the error reports the number as given. On 3 elements, 1
			// removes the first and 4 throws.
			番号--;

			if (番号 < 0 || this.rawList.Count <= 番号)
			{
				throw new LanderoException(PErrors.Pi00103, StringTable.InvalidValue(), 番号 + 1);
			}
			// Removal happens on a copy, so this array keeps all its elements.
			var newList = new List<T>(this.rawList);
			newList.RemoveAt(番号);
			return new 配列<T>(newList);
		}

		[動詞("削除", "消す")]
		public void 自分の番目を消す([自分序数詞("番", "を")]int 番号)
		{
			this.消す(番号);
		}

		[自分から][動詞("削除", "消す")]
		public void 番目を消す([序数詞("番", "を")]int 番号)
		{
			this.消す(番号);
		}

		[自分から][動詞("削除", "消す")]
		public void 消す([を]int 番号)
		{
			番号--;

			if (番号 < 0 || this.rawList.Count <= 番号)
			{
				throw new LanderoException(PErrors.Pi00103, StringTable.InvalidValue(), 番号 + 1);
			}

			this.rawList.RemoveAt(番号);
		}
		#endregion

		#region 機能-すべて削除

		[自分を][動詞("すべて消す", "クリア")]
		public void すべて消す()
		{
			this.rawList.Clear();
		}

		#endregion

		[自分を][動詞("テーブル化","表配列化")]
		public 表配列 テーブル化()
		{
			// Each element becomes one row: a nested 配列 is cloned, and any other value becomes a
			// one-element row.
			var ret = new List<配列>(this.rawList.Count);

			foreach (var item in this.rawList)
			{
				var value = item as ILanderoValue;

				if (value is 配列)
				{
					ret.Add((配列)(value as 配列).クローン);
				}
				else
				{
					var list = new 配列();
					list.追加(value);
					ret.Add(list);
				}
			}
			return new 表配列(ret);
		}

		#region 設定項目
		/// <summary>
		/// 格納数
		/// </summary>
		[設定項目]
		public override int 個数
		{
			get
			{
				return rawList.Count;
			}
		}

		/// <summary>
		/// 内容
		/// </summary>
		[設定項目]
		public override string 内容
		{
			get
			{
				return base.内容;
			}
			set
			{
				// Replaces all current elements with the values parsed from the text.
				TextCursor p = new TextCursor(value, 0);
				var valueList = new List<ILanderoValue>();

				配列形<T>.ParseLines(p, valueList);
				this.SetList((IList<ILanderoValue>)valueList);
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
				var cnt = rawList.Count;
				var newArray = new T[cnt];

				// Whether elements are cloned is decided here by T's static type, while Clone
				// checks each element's runtime type.
				if (typeof(ICloneable).IsAssignableFrom(typeof(T)))
				{
					for (int i = 0; i < cnt; i++)
					{
						var item = rawList[i];
						newArray[i] = (T)(item as ICloneable).Clone();
					}
				}
				else
				{
					for (int i = 0; i < cnt; i++)
					{
						newArray[i] = rawList[i];
					}
				}

				// Built through the T[] constructor, so the copies pass through SetElements and
				// its casts.
				return new 配列<T>(newArray);
			}
		}

		#region 格納数

		/// <summary>
		/// 格納数
		/// </summary>
		[設定項目]
		public int 格納数
		{
			get
			{
				if (rawList != null)
				{
					// Capacity is the room reserved by the list, which can exceed 個数.
					return this.rawList.Capacity;
				}
				else
				{
					return this.rawList.Count;
				}
			}
			set
			{
				// List<T> throws ArgumentOutOfRangeException if the capacity is set below the
				// current count.
				this.EnsureAsList().Capacity = value;
			}
		}
		#endregion 格納数
		#endregion 設定項目

		#region - Sort -

		internal override void SortWith<A>(IComparer<A> comparer)
		{
			// With the same element type, the list is sorted directly. Otherwise converted copies
			// are sorted and written back with SetElements, which replaces the elements.
			if (typeof(T) == typeof(A))
			{
				this.rawList.Sort((IComparer<T>)comparer);
			}
			else
			{
				var rawArray = this.ToTypedArray<A>();

				Array.Sort(rawArray, comparer);
				this.SetElements(rawArray);
			}
		}

		#endregion

		#region - ILanderoValue を実装するメソッド -

		public override object Clone()
		{
			var list = new List<T>(rawList.Count);

			foreach (var item in rawList)
			{
				// Each element is cloned if its runtime type is ICloneable; other elements are
				// shared with the copy.
				if (item is ICloneable)
				{
					list.Add((T)(item as ICloneable).Clone());
				}
				else
				{
					list.Add(item);
				}
			}
			return new 配列<T>(list);
		}

		#endregion

		#region -  -

		#region IList & this[ ] の実装-

		/// <summary>
		/// リスト形配列への配列アクセスの実装<br/>
		/// 論理添字で該当する項目が不在の場合はnullを返す<br/>
		/// 設定する場合、対象が不在の場合はnullで満たした上で要素を追加する
		/// </summary>
		[設定項目]
		public override T this[int index]
		{
			get
			{
				// Reading past the end is not an error: on 2 elements, index 5 returns default(T).
				// Only indices below 1 throw.
				if (index < 1)
				{
					throw new LanderoException(PErrors.Pi00123, index, this.個数);
				}
				else if (this.rawList.Count < index)
				{
					return default(T);
				}
				else
				{
					index--;
					return this.rawList[index];
				}
			}
			set
			{
				index--;

				// A nested array is stored as a clone, so later changes to the caller's array
				// don't show here.
				if ((object)value is 配列形<T>)
				{
					value = (T)(value as 配列形<T>).Clone();
				}

				if (index < 0)
				{
					throw new LanderoException(PErrors.Pi00123, index, this.個数);
				}

				CastValue(ref value);

				// Writing past the end pads with a cast default value. On 2 elements, setting
				// index 5 adds pads at positions 3 and 4 and then the value, giving 5 elements.
				// The same pad value is added each time.
				if (index < this.rawList.Count)
				{
					this.rawList[index] = value;
				}
				else
				{
					T nullObject;

					nullObject = default(T);
					CastValue(ref nullObject);

					for (int i = this.rawList.Count; i < index; i++)
					{
						this.rawList.Add(nullObject);
					}

					this.rawList.Add(value);
				}
			}
		}
		#endregion IList & this[ ] の実装-

		#region ILanderoArray & this[ ] の実装-

		/// <summary>
		/// リスト形配列への配列アクセスの実装<br/>
		/// 論理添字で該当する項目が不在の場合は<see cref="値なし"/>を返す<br/>
		/// 設定する場合、対象が不在の場合は<see cref="値なし"/>で満たした上で要素を追加する
		/// </summary>
		[設定項目]
		public override T this[long index]
		{
			get
			{
				if (index < 1)
				{
					throw new LanderoException(PErrors.Pi00123, index, this.個数);
				}
				else if (this.rawList.Count < index)
				{
					return default(T);
				}
				else
				{
					index--;
					// Count bounds the index here, so narrowing it to int keeps its value.
					return this.rawList[(int)index];
				}
			}
			set
			{
				index--;

				if ((object)value is 配列形<T>)
				{
					value = (T)(value as 配列形<T>).Clone();
				}

				if (index < 0)
				{
					throw new LanderoException(PErrors.Pi00123, index, this.個数);
				}

				CastValue(ref value);

				if (index < this.rawList.Count)
				{
					this.rawList[(int)index] = value;
				}
				else
				{
					T nullObject;

					nullObject = default(T);
					CastValue(ref nullObject);

					for (int i = this.rawList.Count; i < index; i++)
					{
						this.rawList.Add(nullObject);
					}

					this.rawList.Add(value);
				}
			}
		}


		/// <summary>
		/// リスト形配列への配列アクセスの実装<br/>
		/// 番目指定による指定
		/// </summary>
		[設定項目]
		public override T this[番目 ordinal]
		{
			get
			{
				var index = ordinal.Index;

				if (index < 1)
				{
					throw new LanderoException(PErrors.Pi00103, StringTable.ColumnIndexOutOfRange(), index);
				}

				// As with the indexers, an ordinal past the end reads as default(T).
				if (index > this.個数)
				{
					return default(T);
				}
				else
				{
					return GetItems()[index - 1];
				}
			}
		}

		/// <summary>
		/// リスト形配列への配列アクセスの実装<br/>
		/// 設定項目限定<br/>
		/// 物理添字集合による複数値参照
		/// </summary>
		[設定項目]
		public override T[] this[列目 ordinal]
		{
			get
			{
				var retArray = new T[this.個数];
				var itemCount = this.個数;

				// Column access: for each element that is a 配列<T>, takes its ordinal.Index-th
				// item. A shorter row or a non-array element leaves default(T). For example,
				// {{1,2},{3}} with column 2 gives {2, default}.
				for (int i = 1; i < itemCount + 1; i++)
				{
					var item = GetPItem(i);

					if (item is 配列<T>)
					{
						var row = item as 配列<T>;
						var index = ordinal.Index;

						if (index > row.個数)
						{
							retArray[i - 1] = default(T);
						}
						else
						{
							var itemArray = row.GetItems();

							retArray[i - 1] = itemArray[index - 1];
						}
					}
				}
				return retArray;
			}
		}

		/// <summary>
		/// リスト形配列への配列アクセスの実装<br/>
		/// <see cref="IList<T>{"ILanderoValue"}"/>版
		/// </summary>
		public void SetList(IList<ILanderoValue> list)
		{
			var length = list.Count;

			// Clears first, so each value is written at the next position, i+1, in order.
			this.rawList.Clear();

			for (int i = 0; i < length; i++)
			{
				var value = list[i];

				CastPValue(ref value);
				SetPItem(i + 1, value);
			}
		}

		/// <summary>
		/// リスト形配列への配列アクセスの実装<br/>
		/// Non-Generic版
		/// </summary>
		public void SetList(IList list)
		{
			// Needed when called from the IList constructor, which leaves rawList null.
			if (this.rawList == null)
			{
				this.rawList = new List<T>(list.Count);
			}

			this.rawList.Clear();

			var i = 1;

			foreach (var item in list)
			{
				this.SetPItem(i, PConverter.ToLanderoValue(item));
				i++;
			}
		}
		#endregion
		#endregion
		#region - 配列形 -

		internal override A[] ToTypedArray<A>()
		{
			int cnt = this.rawList.Count;
			A[] retArray = new A[cnt];

			for (int i = 0; i < cnt; i++)
			{
				retArray[i] = PConverter.ConvertTo<A>(this.GetPItem(i + 1));
			}

			return retArray;
		}

		internal override void SetFromArray(Array m)
		{
			var cnt = m.Length;

			this.rawList.Clear();
			// Capacity is reserved for m.Length before the values are written in order.
			this.rawList.Capacity = cnt;

			for (int i = 0; i < cnt; i++)
			{
				SetPItem(i + 1, PConverter.ToLanderoValue(m.GetValue(i)));
			}
		}

		internal override void SetElements<A>(A[] value)
		{
			// Unlike in the fixed array, this replaces all elements. A null array leaves the list
			// empty.
			this.rawList.Clear();

			if (value == null)
			{
				return;
			}

			var cnt = value.Length;

			this.rawList.Capacity = cnt;

			var elementPType = PTypeArray.GetElementType(landeroType);

			for (int i = 0; i < cnt; i++)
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

				// Each value is cast to the declared element type before it is stored.
				PConverter.TryCast(elementPType, ref target);

				this.SetPItem(i + 1, target);
			}
		}
		#endregion - 配列形 -

		#region - IManagedMarshalable メンバ -

		/// <summary>
		/// 指定した型に値が適合する場合は変換済みの値を返す変換可能性判定・値取得
		/// </summary>
		public override bool ToManagedValue(Type managedType, out Object result)
		{
			if (managedType != null)
			{
				//トレイトをサポート
				if (WKTypes.配列形.IsAssignableFrom(managedType))
				{
					var methodInstance = landeroType as PTypeArray;
					result = 配列形.CreateFrom(methodInstance, this);
				}
				else if (WKTypes.ILanderoValue.IsAssignableFrom(managedType))
				{
					result = this;
				}
				else if (managedType == WKTypes.String)
				{
					result = this.内容;
				}
				else if (PConverter.CanConvert(this.GetType(), managedType, out var conv))
				{
					if(conv.TryConvertTo(this,managedType,out result))
					{
						return true;
					}
				}
				else if (managedType.IsArray)
				{
					var elementType = managedType.GetElementType();
					var rank = managedType.GetArrayRank();
					var lengths = new int[rank];
					var this_lengths = new List<int>();

					this.GetLengths(this_lengths, 0);

					// The i-th collected length goes to dimension rank-i-1, so [3,4] makes a
					// 4-by-3 array. Dimensions with no collected length stay at zero.
					for (int i = 0; i < lengths.Length && i < this_lengths.Count; i++)
					{
						lengths[rank - i - 1] = this_lengths[i];
					}

					var resultArray = Array.CreateInstance(elementType, lengths);
					var indexes = new int[rank];

					SetValues(resultArray, elementType, indexes, 0);
					result = resultArray;
				}
				else if (managedType == WKTypes.Object)
				{
					// Left null so the fallback below supplies an array.
					result = null;
				}
				else if (managedType.IsAssignableFrom(WKTypes.ILanderoValue))
				{
					result = this;
				}
				else if (managedType.IsAssignableFrom(typeof(List<Object>)))
				{
					result = new List<object>(ToTypedArray<object>());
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
			// becomes an object[] for plain arrays, or otherwise an array of the managed type
			// matching the element type. Null elements keep the array's default.
			if (result == null)
			{
				if (this.landeroType.IsAssignable(配列形.ArrayType))
				{
					var list = new List<object>(this.ToTypedArray<object>());
					
					result = list.ToArray();
				}
				else
				{
					var elementType = PTypeManaged.GetCorrespondType((this.landeroType as PTypeArray).ElementPType);
					var data = Array.CreateInstance(elementType, rawList.Count);
					var cnt = data.Length;

					for (int i = 0; i < cnt; i++)
					{
						var pitem = this.GetPItem(i + 1);

						if (pitem != null)
						{
							object item = PConverter.ConvertTo(pitem,elementType);
							data.SetValue(item, i);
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
			if (infiriteCounter == 1)
			{
				return new StringInspectData(StringTable.CyclicReference() + this.landeroType.Name + StringTable.GreaterThan());
			}
			else
			{
				infiriteCounter++;
				var ary = new List<IInspectData>(rawList.Count);
				var columnCount = rawList.Count;

				for (int i = 1; i <= columnCount; i++)
				{
					var item = GetPItem(i);

					// Null elements are skipped, but numbering continues, so the labels show the
					// gap.
					if (item != null)
					{
						var prefix = StringTable.LessThan() + i.ToString() + StringTable.GreaterThan();

						if (item is 文字列 || item is 数値)
						{
							ary.Add(new StringInspectData(prefix + PConverter.ToString(item)));
						}
						else if (item is IInspectable)
						{
							var inspectable = item as IInspectable;

							ary.Add(new VirtualInspectData(prefix, item.LanderoType.Name, inspectable));
						}
						else
						{
							ary.Add(new StringInspectData(prefix + PConverter.ToString(item)));
						}
					}
				}
				// Restores the depth so later inspections are not taken for cycles.
				infiriteCounter--;
				return new ListInspectData(StringTable.Element() + rawList.Count.ToString() + StringTable.EndList(), ary);
			}
		}
		#endregion

		#region - 値隠蔽メソッド群 -

		internal override IList<T> GetItems()
		{
			return this.rawList;
		}

		/// <summary>
		/// <see cref="List<T>{"ILanderoValue"}"/>型を参照するように変革する
		/// nullだった場合は生成して参照先を差し替える
		/// </summary>
		protected List<T> EnsureAsList()
		{
			if (this.rawList != null)
			{
				return this.rawList;
			}
			else
			{
				// Reached only when rawList is null; a new empty list is stored and returned.
				return this.rawList = (this.rawList != null) ? new List<T>(this.rawList) : new List<T>();
			}
		}

		internal override IList ToList()
		{
			return this.rawList;
		}

		public static 配列<T> Create(params T[] values)
		{
			// A null input gives null, not an empty array.
			if (values == null)
			{
				return null;
			}
			else
			{
				return new 配列<T>(values);
			}
		}

		public static 配列<T> Create(IList rawList)
		{
			if (rawList == null)
			{
				return null;
			}
			else
			{
				return new 配列<T>(rawList);
			}
		}

		public new static 配列<T> Create(配列形 source)
		{
			if (source == null)
			{
				return null;
			}
			else
			{
				// The source's elements are converted into a new list, so the result does not
				// share storage with the source.
				return new 配列<T>(source.ToList());
			}
		}
		#endregion - 値隠蔽メソッド群 -
	}
}
