/*
 * Abstract base for the script language's array values, with 1-based element access. Subclasses
 * supply storage through GetPItem, SetPItem, 個数, GetElements and 値ならで入れる, and everything here is
 * built on those few members: statistics, searching, the name and date sorts, the text form in 内容
 * and element-wise comparison. Each sort reads a typed copy with GetElements, sorts it, and writes
 * it back with 値ならで入れる. Nested arrays model multiple dimensions, and the path indexers, GetLengths
 * and SetValues walk them recursively.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Landero.Debugger;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;
using WKTypes = Landero.TypeModel.WellKnownTypes;

namespace Landero.CoreLibrary{
	/// <summary>
	/// 配列 基礎
	/// </summary>
	[種類(ClassLoadMode.Custom)]
	public abstract class 配列基礎 : ILanderoValue, IPConvertable, ILanderoClass, IPStringConvertable, IPMultiIndexer, IPIndexer, IOrdinalObject, IInspectable, ICloneable, IEnumerable<ILanderoValue>{

		/// <summary>
		/// Type object fixed at construction from the runtime class; LanderoType returns it and
		/// CastPValue uses it.
		/// </summary>
		protected readonly Landero.TypeModel.PType landeroType;

		#region method

		#region ソート系

		/// <summary>
		/// 小さい順に並び替えます
		/// </summary>
		[並べ替える動詞]
		[補語("小さい順に")]
		[自分を]
		public abstract void 小さい順に並べ替える();

		/// <summary>
		/// 大きい順に並び替えます
		/// </summary>
		[自分を]
		[補語("大きい順に")]
		[並べ替える動詞]
		public abstract void 大きい順に並べ替える();

		/// <summary>
		/// 昇順に並び替えます
		/// </summary>
		[並べ替える動詞,補語("昇順に"),自分を]
		public abstract void 昇順に並べ替える();

		/// <summary>
		/// 降順に並び替えます
		/// </summary>
		[補語("降順に")]
		[自分を]
		[並べ替える動詞]
		public abstract void 降順に並べ替える();

		/// <summary>
		/// ランダムに並び替えます
		/// </summary>
		public abstract void 適当に並べ替える();

		/// <summary>
		/// 指定された比較関数手順で配列の並び替えを行います
		/// </summary>
		/// <param name="comparer">比較関数手順</param>
		internal abstract void SortWithComparer<T>(IComparer<T> comparer);

		/// <summary>
		/// コピーを作成します
		/// </summary>
		/// <returns>コピーの配列</returns>
		public abstract object Clone();
		#endregion

		#region プロパティ

		/// <summary>
		/// 要素の個数
		/// </summary>
		[設定項目]
		public abstract int 個数 { get; }

		#endregion

		#region 内部メソッド

		/// <summary>
		/// 値型配列として値を取得します
		/// </summary>
		/// <returns>値型配列</returns>
		internal abstract T[] GetElements<T>();

		/// <summary>
		/// 値型配列から渡されて値を設定します
		/// </summary>
		/// <param name="array">値型配列</param>
		internal abstract void 値ならで入れる<T>(T[] array);

		/// <summary>
		/// 要素を取得します
		/// </summary>
		/// <param name="index">変数インデックス</param>
		/// <returns>配列要素の値</returns>
		public abstract ILanderoValue GetPItem(int index);

		/// <summary>
		/// 要素値を設定します
		/// </summary>
		/// <param name="index">添字</param>
		/// <param name="value">値</param>
		public abstract void SetPItem(int index, ILanderoValue value);

		/// <summary>
		/// インスペクトデータを取得します
		/// </summary>
		/// <returns>インスペクトデータ</returns>
		public abstract IInspectData GetInspectData();

		/// <summary>
		/// マネージ型の値に変換します
		/// </summary>
		/// <param name="managedType">変換先の型</param>
		/// <param name="result">変換結果</param>
		/// <returns>true:成功 false:失敗</returns>
		public abstract bool ToManagedValue(Type managedType, out object result);
		#endregion

		#endregion

		protected 配列基礎(){
			this.landeroType = PTypeArray.xm(GetType());
		}

		/// <summary>
		/// 配列オブジェクトを作成します
		/// </summary>
		/// <param name="type">プロデールタイプ</param>
		/// <param name="arrayuments">コンストラクタの引数</param>
		/// <returns>配列オブジェクト</returns>
		internal static 配列基礎 CreateArrayLike(PType type, 配列基礎 arrayuments){
			配列基礎 array;
			// A type that is not a PTypeArray leaves arrayType null, which falls into the Flex
			// branch below and yields a plain 配列.
			PTypeArray arrayType = type as PTypeArray;
			// Plugin element types get the generic variants built through tu and tx, and other
			// element types get the non-generic classes. Sizes come from the argument array, or 0
			// and {0} when there are no arguments.
			if(arrayType != null && arrayType.ElementPType is PTypePlugin){
				switch(arrayType.Kind){
					case PTypeArray.ArrayKind.Fixed:
						array = 固定長配列<ILanderoValue>.tu(arrayType, (arrayuments != null)? arrayuments.個数 : 0);
						break;
					case PTypeArray.ArrayKind.Multi:
						array = 多次元配列<ILanderoValue>.tx(arrayType, (arrayuments != null)? arrayuments.GetLengths() : new int[]{0});
						break;
					default:
						array = (配列基礎)Activator.CreateInstance(arrayType.ManagedType);
						break;
				}
			} else {
				switch(arrayType?.Kind ?? PTypeArray.ArrayKind.Flex) {
					case PTypeArray.ArrayKind.Fixed:
						array = new 固定長配列((arrayuments != null)? arrayuments.個数 : 0);
						break;
					case PTypeArray.ArrayKind.Multi:
						array = new 多次元配列((arrayuments != null)? arrayuments.GetLengths() : new int[]{0});
						break;
					default:
						array = new 配列();
						break;
				}
			}
			// Arguments are copied in as a flat ILanderoValue array after the target exists; with
			// null arguments no elements are written.
			if(arrayuments != null){
				//引数を展開して格納
				ILanderoValue[] items = arrayuments.GetElements<ILanderoValue>();
				array.値ならで入れる(items);
			}
			return array;
		}

		#region INDEXER

		/// <summary>
		/// 指定された特殊なインデックスの値を取得または設定します
		/// </summary>
		/// <param name="index">変数インデックス</param>
		/// <param name="measureWord">特殊な助数詞</param>
		/// <returns>指定されたインデックスの値</returns>
		[除外]
		public object this[int index, string measureWord]{
			get {
				//添字チェック
				if(index < 1){
					throw new LanderoException(PErrors.IndexOutOfRange, "配列の添字", index);
				}
				// With measure word 列 the index selects a column: each row that is itself an array
				// contributes its element at index, or null when the row is shorter. Rows that are
				// not arrays are skipped, so the result can have fewer entries than 個数. Example:
				// rows {1,2}, {3} and 5 with index 2 give {2, 無}.
				if(measureWord == "列"){
					List<ILanderoValue> list = new List<ILanderoValue>(this.個数);
					for(int k = 1, m = this.個数 + 1; k < m; k++){
						object pitem = GetPItem(k);
						if(pitem is 配列基礎){
							配列基礎 item = pitem as 配列基礎;
							//範囲外のインデックスが指定されたらは無を入れて取り出す
							if(index > item.個数){
								list.Add(null);
								continue;
							}
							list.Add(item.GetPItem(index));
						}
					}
					return new 配列(list);
				}
				//ジャストインデックスより大きい場合は無を返す
				return (index > this.個数)? null : GetPItem(index);
			}
		}

		/// <summary>
		/// 指定されたインデックスの値を取得または設定します
		/// </summary>
		/// <param name="indices">変数インデックス配列</param>
		/// <value>設定値</value>
		/// <returns>指定されたインデックスの値</returns>
		public virtual ILanderoValue this[int[] indices]{
			get {
				// Only paths of two or more indices are resolved here; a single index or an empty
				// array yields null. Every index except the last must name a nested array,
				// otherwise an IndexOutOfRange error is raised. Example: {2,3} reads element 3 of
				// the array stored at position 2.
				if(indices.Length > 1){
					配列基礎 array = this;
					int i = 0;
					int index = 0;
					for(; i < indices.Length - 1; i++){
						index = indices[i];
						//添字チェック
						if(index <= 0){
							throw new LanderoException(PErrors.IndexOutOfRange, "配列の添字", index);
						}
						ILanderoValue value = array.GetPItem(index);
						if(value is 配列基礎){
							array = value as 配列基礎;
							continue;
						}
						//型チェック
						throw new LanderoException(PErrors.IndexOutOfRange, "配列の添字", index);
					}
					// After the loop i is the last position, so the final index is read from the
					// innermost array reached.
					index = indices[i];
					return array.GetPItem(index);
				}
				return null;
			}
			set {
				配列基礎 array = this;
				int i = 0;
				int index;
				// Unlike the getter, this also handles a single index by writing straight into
				// this array. Null intermediate levels are filled with a new 配列 and then re-read,
				// so writing {2,3} when slot 2 is empty creates the nested array along the way.
				for(; i < indices.Length - 1; i++){
					index = indices[i];
					//添字チェック
					if(index <= 0){
						throw new LanderoException(PErrors.IndexOutOfRange, "配列の添字", index);
					}
					ILanderoValue item = array.GetPItem(index);
					if(item == null){
						//無が格納されていたら配列を作って納める
						array.SetPItem(index, new 配列());
						item = array.GetPItem(index);
					}
					if(item is 配列基礎){
						array = item as 配列基礎;
						continue;
					}
					//型チェック
					throw new LanderoException(PErrors.IndexOutOfRange, "配列の添字", index);
				}
				index = indices[i];
				array.SetPItem(index, value);
			}
		}
		/// <summary>
		/// 指定されたインデックスの値を取得または設定します。
		/// </summary>
		/// <param name="indexPhrases">リテラル配列</param> 
		/// <param name="scope">参照スコープ</param>
		/// <returns>指定されたインデックスの値</returns> 
		public ILanderoValue this[IPhrase[] indexPhrases, IScope scope] {
			get {
				// Each phrase is turned into an int through the scope's aay, and the int[] indexer
				// then does the walk, so the same null and error rules apply.
				ConstructScopeIL cscope = scope as ConstructScopeIL;
				int[] indices = new int[indexPhrases.Length];
				for(int i = 0; i < indexPhrases.Length; i++){
					indices[i] = cscope.aay(indexPhrases[i]);
				}
				return this[indices];
			}
			set {
				ConstructScopeIL cscope = scope as ConstructScopeIL;
				int[] indices = new int[indexPhrases.Length];
				for(int i = 0; i < indexPhrases.Length; i++){
					indices[i] = cscope.aay(indexPhrases[i]);
				}
				this[indices] = value;
			}
		}
		/// <summary>
		/// 指定されたインデックスの値を取得または設定します
		/// </summary>
		/// <param name="indexPhrase">リテラル</param>
		/// <value>設定値</value>
		/// <returns>指定されたインデックスの値</returns>
		public ILanderoValue this[IPhrase indexPhrase, IScope callerScope]{
			get {
				// A phrase that evaluates to null is reported with its source text. Index 0 is
				// special and returns the whole array as text from 内容, for example {1,2,3}.
				// Negative values throw, and positive values go to GetPItem.
				ILanderoValue value = ((ConstructScopeIL)callerScope).aav(indexPhrase);
				if(value == null){
					throw new LanderoException(PErrors.IndexOutOfRange, "配列の添字", indexPhrase.Text);
				}
				int index = PConverter.uv(value);
				ILanderoValue result;
				if(index == 0){
					result = new 文字列(this.内容);
				} else {
					if(index < 1){
						throw new LanderoException(PErrors.IndexOutOfRange, "配列の添字", index);
					}
					result = GetPItem(index);
				}
				return result;
			}
			set {
				// The setter does no range check of its own and passes the index straight to
				// SetPItem.
				int index = ((ConstructScopeIL)callerScope).aay(indexPhrase);
				SetPItem(index, value);
			}
		}
		#endregion

		//foreach文で辿れるようにするメソッド
		IEnumerator IEnumerable.GetEnumerator(){
			// The non-generic enumerator delegates to the 1-based generic one.
			return this.GetEnumerator();
		}

		/// <summary>
		/// 値をプロデールタイプにキャストします
		/// </summary>
		/// <param name="value">値</param>
		/// <returns>true:成功 false:失敗</returns>
		protected bool CastPValue(ref ILanderoValue value){
			return PConverter.us(PTypeArray.xk(this.landeroType), ref value);
		}

		#region mw

		/// <summary>
		/// 配列からすべての要素の値を文字列で取り出し、指定した文字列を区切り文字として連結します
		/// </summary>
		/// <param name="区切り文字">区切り文字</param>
		[自分を(), 動詞("繋げる")]
		public string 繋げる([省略, で]string 区切り文字){
			// A missing separator joins with nothing between the elements, so {a,b,c} becomes abc.
			if(区切り文字 == null){ 区切り文字 = ""; }
			return string.Join(区切り文字, this.GetElements<string>());
		}

		/// <summary>
		/// 配列の値をすべて足し上げます
		/// </summary>
		[自分("の")]
		[名詞手順("合計")]
		public double 合計(){
			// Elements are read as doubles through GetElements, and an empty array sums to 0.
			double[] items = this.GetElements<double>();
			return calc_sum(items);
		}

		private static double calc_sum(double[] items) {
			double sum = 0;
			foreach(double item in items) {
				sum += item;
			}
			return sum;
		}

		/// <summary>
		/// 配列の値の平均値を求めます
		/// </summary>
		[自分("の")]
		[名詞手順("平均")]
		public double 平均(){
			//配列内数値の合計値を求める
			double[] items = this.GetElements<double>();
			return calc_average(items);
		}
		private double calc_average(double[] items){
			// Plain arithmetic mean; with no elements this is 0 divided by 0, which gives NaN for
			// doubles.
			return calc_sum(items) / items.Length;
		}

		/// <summary>
		/// 配列の値の分散値を求めます
		/// </summary>
		[自分("の")]
		[名詞手順("分散")]
		public double 分散() {
			// Population variance in one pass: (Σx² − (Σx)²/n) / n. Example {1,2,3}: sum1 is 6 and
			// sum2 is 14, so (14 − 36/3) / 3 = 2/3 ≈ 0.667.
			double[] items = this.GetElements<double>();
			double numItems = items.Length;
			double sum1 = 0;
			double sum2 = 0;
			foreach (double item in items) {
				sum1 += item;
				sum2 += Math.Pow(item, 2);
			}
			return (sum2 - Math.Pow(sum1, 2) / numItems) / numItems;
		}

		/// <summary>
		/// 配列の値の最大値を求めます
		/// </summary>
		[自分("の")]
		[名詞手順("最大値")]
		public double 最大値() {
			double[] items = this.GetElements<double>();
			// An empty array returns 0.0. Otherwise the scan is seeded with the first element, so
			// an array of only negative values still reports its true maximum.
			double max = 0.0;
			if (items.Length != 0) {
				max = items[0];
			}
			foreach (double item in items) {
				if(item > max) {
					max = item;
				}
			}
			return max;
		}

		/// <summary>
		/// 配列の値の最小値を求めます
		/// </summary>
		[自分("の")]
		[名詞手順("最小値")]
		public double 最小値() {
			double[] items = this.GetElements<double>();
			// Same pattern as 最大値: 0.0 when empty, otherwise seeded with the first element.
			double min = 0.0;
			if(items.Length != 0) {
				min = items[0];
			}
			foreach(double item in items) {
				if(item < min) {
					min = item;
				}
			}
			return min;
		}

		/// <summary>
		/// 配列の値を偏差値で返します
		/// </summary>
		[自分("の")]
		[名詞手順("偏差値")]
		public double[] 偏差値() {
			double[] items = this.GetElements<double>();	//配列値を格納
			double numItems = items.Length;	//配列値の個数
			double sum1 = 0;	//合計

			double sum2 = 0;	//平方合計

			double average = 0;	//平均

			double standardDeviation = 0;	//変動
			foreach(double item in items) {
			 	sum1 += item;
				sum2 += Math.Pow(item,2);
			}
			// Each value becomes a standard score, (x − mean) / σ × 10 + 50, rounded to one
			// decimal, where σ is the population deviation as in 分散. Example {1,2,3}: mean 2 and σ
			// ≈ 0.8165, so 3 becomes 62.2 and 1 becomes 37.8. The array from GetElements is
			// overwritten and returned.
			average = sum1 / numItems;
			standardDeviation = Math.Sqrt((sum2 - Math.Pow(sum1, 2) / numItems ) / numItems);
			for (int i = 0; i < numItems; i++) {
				items[i] = (items[i] - average) / standardDeviation * 10 + 50;
				items[i] = Math.Round(items[i], 1);
			}
			return items;
		}

		/// <summary>
		/// 指定された文字列規定値を探し、パターンに一致したすべての要素の位置を返します
		/// </summary>
		/// <param name="キーワード">キーワード</param>
		[動詞("探す", "検索")]
		[自分から()]
		public int[] 探す([を] string キーワード, IreHost host) {
			//探す [を]
			return 探す(キーワード, StringComparison.CurrentCulture, false, host);
		}

		/// <summary>
		/// 指定された文字列規定値を探し、パターンに一致したすべての要素の位置を返します
		/// </summary>
		/// <param name="キーワード">キーワード</param>
		[補語("大小区別しないで"), 動詞("探す", "検索")]
		[自分から()]
		public int[] 大小区別しないで探す([を] string キーワード, IreHost host) {
			//大小区別しないで 探す [を]
			return 探す(キーワード, StringComparison.CurrentCultureIgnoreCase, false, host);
		}

		/// <summary>
		/// 指定された文字列規定値を探し、パターンに一致したすべての要素の位置を返します
		/// </summary>
		/// <param name="キーワード">キーワード</param>
		[補語("完全一致で"), 動詞("探す", "検索")]
		[自分から()]
		public int[] 完全一致で探す([を] string キーワード, IreHost host) {
			//完全一致で 探す [を]
			return 探す(キーワード, StringComparison.CurrentCulture, true, host);
		}

		/// <summary>
		/// 指定された文字列規定値を探し、パターンに一致したすべての要素の位置を返します
		/// </summary>
		/// <param name="キーワード">キーワード</param>
		/// <param name="comparerCase"></param>
		/// <param name="perfectMatch">完全一致にするか</param>
		/// <returns>一致した要素の位置の配列</returns>
		protected int[] 探す(string キーワード, StringComparison comparerCase,bool perfectMatch, IreHost host)
		{
			// Progress goes to the ain of the host's ErrorLogger when a logger exists; without one
			// the search reports nothing.
			IProgressHost indicateHost = host.GetSerivce<ErrorLogger>()?.ain;
			int number = this.個数;
			List<int> list = new List<int>(number);
			// Positions are 1-based, matching the indexers. Progress is reported after each
			// element as (i − 1, number), and a final (number, number) call marks completion.
			for (int i = 1; i <= number; i++) {
				if(this.CompareValue(this.GetPItem(i), キーワード, perfectMatch, comparerCase)){
					list.Add(i);
				}
				indicateHost?.Process(i - 1, number, null);
			}
			indicateHost?.Process(number, number, null);

			return list.ToArray();
		}

		/// <summary>
		/// 配列要素のオブジェクトの値を文字列で返します
		/// </summary>
		[動詞("文字列配列化"), 自分を]
		public string[] 文字列配列化() {
			// Elements are converted one at a time. Null elements stay null in the result, and
			// element i lands at slot i − 1.
			int number = this.個数;
			string[] stringArray = new string[number];
			for (int i = 1; i <= number; i++) {
				ILanderoValue item = GetPItem(i);
				if(item != null){
					stringArray[i - 1] = (string)PConverter.ToManagedValue(item, WKTypes.String);
				}
			}
			return stringArray;
		}

		/// <summary>
		/// 配列要素を昇順に並び替えます
		/// </summary>
		[並べ替える動詞]
		[自分を]
		public void 並べ替える() {
			// The plain sort verb means ascending order.
			this.昇順に並べ替える();
		}

		/// <summary>
		/// 配列要素を名前順に並び替えます
		/// </summary>
		[自分を]
		[補語("名前順へ"), 並べ替える動詞]
		public void 名前順へ並べ替える() {
			this.名前順に並べ替える();
		}

		/// <summary>
		/// 配列要素を名前順に並び替えます
		/// </summary>
		[自分を]
		[補語("名前順に")]
		[並べ替える動詞]
		public void 名前順に並べ替える() {
			// Sorts the string copy with the default comparer and writes it back through 値ならで入れる.
			string[] items = this.GetElements<string>();
			Array.Sort<string>(items);
			this.値ならで入れる(items);
		}
		
		/// <summary>
		/// 配列要素を逆名前順に並び替えます
		/// </summary>
		[自分を]
		[補語("逆名前順に")]
		[並べ替える動詞]
		public void 逆名前順に並べ替える() {
			string[] items = this.GetElements<string>();
			// Sorting with this comparer and reversing the result gives the reverse-name order that the method promises.
			Array.Sort(items, AscendingOrderComparer<string>.ayo);
			Array.Reverse(items);
			this.値ならで入れる(items);
		}

		/// <summary>
		/// 配列要素を日付順に並び替えます
		/// </summary>
		[自分を]
		[補語("日付順に")]
		[並べ替える動詞]
		public void 日付順に並べ替える() {
			// Same read, sort and write cycle, using DateTime values.
			DateTime[] items = this.GetElements<DateTime>();
			Array.Sort<DateTime>(items);
			this.値ならで入れる(items);
		}

		/// <summary>
		/// 配列要素を逆日付順に並び替えます
		/// </summary>
		[自分を]
		[補語("逆日付順に")]
		[並べ替える動詞]
		public void 逆日付順に並べ替える() {
			DateTime[] items = this.GetElements<DateTime>();
			// An ascending sort followed by Reverse puts the latest dates first.
			Array.Sort<DateTime>(items, AscendingOrderComparer<DateTime>.ayo);
			Array.Reverse(items);
			this.値ならで入れる(items);
		}

		/// <summary>
		/// 配列要素をランダムに並び替えます
		/// </summary>
		[並べ替える動詞]
		[補語("ランダムに")]
		[自分を]
		public void ランダムに並べ替える() {
			// ランダム and 不規則 both route to the subclass's 適当に並べ替える.
			this.適当に並べ替える();
		}

		/// <summary>
		/// 配列要素を不規則に並び替えます
		/// </summary>
		[自分を]
		[補語("不規則に")]
		[並べ替える動詞]
		public void 不規則に並べ替える() {
			this.適当に並べ替える();
		}
		/// <summary>
		/// 配列要素をよみがな順に並び替えます
		/// </summary>
		[補語("よみがな順に"), 並べ替える動詞]
		[自分を]
		public void よみがな順に並べ替える(IreHost host) {
			// The comparer comes from ah.ayt; this call differs from the reverse form below only
			// in its false flag.
			this.SortWithComparer<string>(ah.ayt(host, false));
		}

		/// <summary>
		/// 配列要素を逆よみがな順に並び替えます
		/// </summary>
		[自分を]
		[補語("逆よみがな順に")]
		[並べ替える動詞]
		public void 逆よみがな順に並べ替える(IreHost host) {
			this.SortWithComparer<string>(ah.ayt(host, true));
		}
		#endregion

		#region IEnumerable Members
		/// <summary>
		/// 列挙子を取得します
		/// </summary>
		/// <returns>配列内の各要素を辿る列挙子</returns>
		[除外]
		public virtual IEnumerator<ILanderoValue> GetEnumerator(){
			// A 1-based walk that re-reads 個数 on every step and yields null elements as they are
			// stored.
			for(int i = 1; i <= this.個数; i++){
				yield return GetPItem(i);
			}
		}
		#endregion

		#region プロパティ

		/// <summary>
		/// クローンを取得します。
		/// </summary>
		[設定項目]
		public 配列基礎 クローン {
			get {
				// Clone is supplied by the subclass, and a result that is not an array becomes
				// null here.
				return this.Clone() as 配列基礎;
			}
		}
		/// <summary>
		/// 添字０のプロダウストが参照する文字列
		/// </summary>
		[設定項目]
		public virtual string 内容 {
			get {
				// Renders the array as {a,b,c}. Nested arrays recurse, null becomes 無, and a value
				// containing a quote, a comma or } is wrapped in quotes with inner quotes doubled,
				// so a"b becomes "a""b". This is the text that index 0 of the phrase indexer
				// returns.
				StringBuilder builder = new StringBuilder();
				builder.Append("{");
				bool first = true;
				foreach (ILanderoValue value in this) {
					if (first) {
						first = false;
					}
					else {
						builder.Append(',');
					}
					if (value is 配列基礎) {
						配列基礎 arryItem = value as 配列基礎;
						builder.Append(arryItem.内容);
					}
					else if (value == null) {
						builder.Append("無");
					}
					else {
						string str = PConverter.ToString(value);
						if (str.IndexOfAny(new char[] { '"', ',', '}' }) != -1) {
							//引用符とエスケープ
							str = str.Replace("\"", "\"\"");
							builder.Append('"');
							builder.Append(str);
							builder.Append('"');
						}
						else {
							builder.Append(str);
						}
					}
				}
				builder.Append("}");
				return builder.ToString();
			}
			// Assignments to 内容 are accepted and discarded.
			set {
			}
		}
		#endregion

		#region 内部メソッド

		internal virtual int[] GetLengths() {
			// The one-dimensional default is just the element count; CreateArrayLike uses it to
			// size multi-dimensional arrays.
			return new int[] { this.個数 };
		}
		/// <summary>
		/// 多次元配列の各ディメンジョンの長さを取得します
		/// </summary>
		/// <param name="list">ディメンジョンの長さ格納リスト</param>
		/// <param name="rank">ディメンジョン番号</param>
		protected void GetLengths(List<int> list, int rank) {
			//多次元配列はジャグ配列で模擬しているので値によって要素数が変わるため最大値で長さを取る
			if(rank == list.Count){
				// A level reached for the first time appends its count, and later arrays at the
				// same depth keep the largest count seen. Example: {{1,2},{3,4,5}} gives [2,3],
				// because depth 0 holds 2 rows and depth 1 takes max(2,3).
				list.Add(this.個数);
			} else if(list[rank] < this.個数) {
				list[rank] = this.個数;
			}
			foreach(ILanderoValue item in this){
				if(item is 配列基礎){
					(item as 配列基礎).GetLengths(list, rank + 1);
				}
			}
		}

		/// <summary>
		/// 多次元配列のディメンジョンに配列要素を格納します
		/// </summary>
		/// <param name="destArray">コピー先の配列オブジェクト</param>
		/// <param name="elementType">要素型</param>
		/// <param name="dims">ディメンジョン</param>
		/// <param name="rank">ディメンジョン番号</param>
		protected void SetValues(Array destArray, Type elementType, int[] dims, int rank) {
			// dims is a shared index buffer that is filled as the recursion descends. Nesting
			// depth rank maps to dimension num − rank − 1, so the outermost array walks the last
			// dimension. Example with a 2-D target: rank 0 sets dims[1], and the nested rank 1
			// sets dims[0].
			int num = dims.Length;
			int dim = num - rank - 1;
			// The loop bound comes from destArray, not from this array's 個数.
			int count = destArray.GetLength(dim);
			for (int i = 0; i < count; i++) {
				ILanderoValue item = this.GetPItem(i + 1);
				dims[dim] = i;
				// At the deepest rank each element goes through PConverter.ui with elementType,
				// and the result is stored at dims.
				if (rank == num - 1) {
					destArray.SetValue(PConverter.ui((IPConvertable)item, elementType), dims);
				} else if (item is 配列基礎) {
					(item as 配列基礎).SetValues(destArray, elementType, dims, rank + 1);
				} else {
					// A plain value where a nested array was expected is stored with the
					// next-lower dimension index set to 0.
					dims[dim - 1] = 0;
					destArray.SetValue(PConverter.ui((IPConvertable)item, elementType), dims);
				}
			}
		}

		/// <summary>
		/// ILanderoValueオブジェクトの値を比較します
		/// </summary>
		/// <param name="value">比較の基となる値</param>
		/// <param name="search">比較に使う値</param>
		/// <returns>true:比較の値と等しい false:比較の値と等しくない</returns>
		protected bool ComparePValue(ILanderoValue value, ILanderoValue search) {
			// Two primitives are compared with PConverter.Compare using Equal. Other pairs of
			// non-null values are compared the same way, and if either is null the result is
			// reference equality, so two nulls match.
			if (value is IPPrimitiveClass && search is IPPrimitiveClass) {
				IPPrimitiveClass item1 = (IPPrimitiveClass)value;
				IPPrimitiveClass item2 = (IPPrimitiveClass)search;
				return PConverter.Compare(item1, item2, OperatorTypes.Equal);
			}
			return (((value != null) && (search != null))? PConverter.Compare(value, search, OperatorTypes.Equal) : value == search);
		}

		protected bool CompareValue(ILanderoValue value, string keyword, bool perfectMatch, StringComparison comparerCase) {
			// With perfectMatch the string form must equal keyword under ordinary string equality,
			// which ignores comparerCase. Otherwise keyword may appear anywhere in it under
			// comparerCase. Example: keyword ab matches cabd only in partial mode.
			string searchValue = PConverter.ToString(value);
			if (perfectMatch) {
				return searchValue == keyword;
			}
			return searchValue.IndexOf(keyword, comparerCase) != -1;
		}

		#endregion

		#region IPComparable Members

		/// <summary>
		/// 配列同士が等しいかを検査します
		/// </summary>
		/// <param name="value">検査対象のオブジェクト</param>
		/// <param name="compareType">比較の演算子のタイプ</param>
		/// <returns>true:等しい false:等しくない</returns>
		[除外]
		public bool Compare(IPPrimitiveClass value, OperatorTypes compareType) {
			// Non-arrays and arrays with different counts are unequal at once. Otherwise elements
			// are compared by position. If either side is primitive, the other array's element
			// performs the compare with compareType, and a null there fails. Other pairs go
			// through ComparePValue. The first mismatch ends the loop.
			配列基礎 valueArray = value as 配列基礎;
			if (valueArray == null) {
				return false;
			}
			int count = this.個数;
			if (count != valueArray.個数) {
				return false;
			}
			bool b = true;
			for (int i = 1; i <= count; i++) {
				ILanderoValue thisItem = this.GetPItem(i);
				ILanderoValue searchItem = valueArray.GetPItem(i);
				if (searchItem is IPPrimitiveClass || thisItem is IPPrimitiveClass) {
					IPPrimitiveClass item = searchItem as IPPrimitiveClass;
					if (item != null && item.Compare(thisItem as IPPrimitiveClass, compareType)) {
						continue;
					}
					b = false;
					break;
				}
				if (!this.ComparePValue(searchItem, thisItem)) {
					b = false;
					break;
				}
			}
			return b;
		}
		#endregion

		#region ILanderoClass Members

		/// <summary>
		/// 型オブジェクトを取得します
		/// </summary>
		public Landero.TypeModel.PType LanderoType{
			get { return this.landeroType; }
		}

		#endregion

		#region メンバ

		/// <summary>
		/// Type descriptors for the plain, fixed-length and multi-dimensional array classes, each
		/// looked up once during static initialization.
		/// </summary>
		internal static PTypeArray ArrayTypeInfo = PluginManager.GetLanderoType(WKTypes.配列) as PTypeArray;
		internal static PTypeArray FixedArrayTypeInfo = PluginManager.GetLanderoType(typeof(固定長配列)) as PTypeArray;
		internal static PTypeArray MultiArrayTypeInfo = PluginManager.GetLanderoType(typeof(多次元配列)) as PTypeArray;


		#endregion
	}
}
