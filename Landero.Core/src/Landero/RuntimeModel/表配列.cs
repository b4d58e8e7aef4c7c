/*
 * Stores a table as a list of 配列 rows and exposes it to scripts through attributed verbs for
 * swapping, searching, taking, deleting and converting to text. Row numbers from scripts are
 * 1-based and are shifted to list indexes inside each method, while cells are read through the 配列
 * indexer, which is itself 1-based. Swaps change this table in place, but the delete verbs return
 * new 表配列 values. Reading 内容 gives the rows as text lines, and writing it reparses the whole table
 * through ParseRows. Both searches share the private Compare, which either tests equality or looks
 * for a substring.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Landero.CoreLibrary;
using Landero.Model.Phrase;
using Landero.Model;
using Landero.TypeModel;
using Landero.RuntimeModel;
using Landero.Debugger;

namespace Landero.RuntimeModel {
/// <summary>
/// 表配列クラス
/// </summary>
[種類("表配列", DocUrl="/primitive/table.htm")]
public sealed class 表配列 : PObjectPlugin
	, IPPrimitiveClass, IPComparable, IPStringConvertable, IPConvertable
	, IPIndexer, IOrdinalObject
	, ILanderoClass, IInspectable, ICloneable {

	private const string 読点 = "、";
	/// <summary>
	/// Can hold null entries, which the int indexer's setter adds when it writes past the end.
	/// </summary>
	internal List<配列> rows;

	internal 表配列(List<配列> list){
		landeroType = PluginManager.GetLanderoType(typeof(表配列));
		rows = list;
	}
	public 表配列(): this(new List<配列>())
	{

	}

	/// <summary>
	/// Parses the text form through the 内容 setter. This overload skips the landeroType assignment
	/// the list constructor makes.
	/// </summary>
	internal 表配列(string value){
		内容 = value;
	}

	#region ・交換
	/// <summary>
	/// 列を交換する
	/// </summary>
	[自分("の")]
	[動詞("交換")]
	internal void 交換([と]int a, [を]int b){
		// Forwards to 列を交換, so this verb form also swaps columns, not rows.
		列を交換(a, b);
	}

	/// <summary>
	/// 列を交換する
	/// </summary>
	[動詞("交換")]
	[自分("の")]
	internal void 列を交換(
		  [助詞("列目と")]int a
		, [助詞("列目を")]int b
	){
		// The 1-based column numbers are made 0-based only for the checks; cells are read back
		// with col+1 because 配列 indexes from 1.
		int col1 = a-1;
		if(col1<0)throw new LanderoInternalException(PErrors.RequireNonEmpty , 64 , col1+1 , a);
		int col2 = b-1;
		if(col2<0)throw new LanderoInternalException(PErrors.RequireNonEmpty , 64 , col2+1 , b);

		int count = rows.Count;
		for(int i=0;i<count;i++){
			配列 row = rows[i];
			// A null row ends the whole swap, leaving every later row unswapped.
			if(row==null) return;
			// Rows that fail the length check are skipped rather than raising an error, so a
			// ragged table is swapped only in the rows that pass.
			if(row.個数>=col1 && row.個数>=col2){
				ILanderoValue tmp = row[col1+1];
				row[col1+1] = row[col2+1];
				row[col2+1] = tmp;
			}
		}
	}

	/// <summary>
	/// 行を交換する
	/// </summary>
	[動詞("交換")]
	internal void NewExchange(
		  [自分序数詞("行","と")]int a
		, [序数詞("行","を")]int b
	){
		int row1 = a-1;
		if(row1<0)throw new LanderoInternalException(PErrors.RequireNonEmpty , 64 , row1+1 , a);
		int row2 = b-1;
		if(row2<0)throw new LanderoInternalException(PErrors.RequireNonEmpty , 64 , row2+1 , b);

		int count = rows.Count;
		// Row numbers past the end leave the table unchanged without an error; for example,
		// swapping rows 2 and 9 in a 3-row table does nothing.
		if(row1<count && row2<count) {
			配列 列 = rows[row1];
			rows[row1] = rows[row2];
			rows[row2] = 列;
		}
	}
	#endregion

	/// <summary>
	/// With isEqual, both values are cast to IPPrimitiveClass and matched with Equal, after being
	/// aligned to string when their runtime types match. Otherwise both are turned into text, and a
	/// hit means the pattern text occurs inside the target: target "Apple" with pattern "pp" hits
	/// under CurrentCulture.
	/// </summary>
	private bool Compare(ILanderoValue a,ILanderoValue b , bool isEqual , System.StringComparison sc){
		bool isHit;
		if(isEqual){
			IPPrimitiveClass iaPrimitive = (IPPrimitiveClass)a;
			IPPrimitiveClass ibPrimitive = (IPPrimitiveClass)b;
			if(a.GetType()==b.GetType()) PConverter.AlignToString(ref iaPrimitive,ref ibPrimitive );
			isHit = ((IPComparable)iaPrimitive).Compare( ibPrimitive , OperatorTypes.Equal);
		}else{
			string conditionValue = PConverter.ToString(b);
			string targetValue = PConverter.ToString(a);
			if(targetValue.IndexOf(conditionValue,sc)!=-1){
				isHit = true;
			}else{
				isHit = false;
			}
		}
		return isHit;
	}

	#region ・配列判別
	/// <summary>
	/// 指定文字列を含む配列を探し、配列番号を配列で返す
	/// </summary>
	/// <param name="pattern"></param>
	/// <param name="parameter"></param>
	/// <returns></returns>
	[手順("配列判別")]
	internal int[] NewIndexOf([を]string pattern,[で]string parameter){
		List<int> lst = new List<int>();
		return lst.ToArray();
	}
	#endregion

	#region ・並び替える
	/// <summary>
	/// オブジェクトを並び替える
	/// </summary>
	/// <param name="obj1"></param>
	/// <param name="literal"></param>
	[自分("を")][動詞("並び替える")]
	internal void がを並び替え([を]IPObject obj1,[へ]PLiteral literal){
	}
	#endregion

	#region ・幾つか探す(行/列番号指定)
	/// <summary>
	/// 行/列数を指定して探す
	/// </summary>
	/// <returns></returns>
	[動詞("探す","検索")]
	internal int[] NewIndexOf([を]ILanderoValue パターン, [省略(-1)][助詞("行目から")]int 行から, [助詞("列目から")][省略(-1)]int 列から, [省略][で]PLiteral 方法, IScope workScope){
		bool isEqual = false;
		StringComparison sc = StringComparison.CurrentCulture;
		// Any other 方法 keeps a case-sensitive substring search; "大小区別しない" ignores case and "完全一致"
		// switches to equality.
		switch ((string)方法) {
			case "大小区別しない":
				sc = StringComparison.CurrentCultureIgnoreCase;
				break;
			case "完全一致" :
				isEqual = true;
				break;
		}
		// When the environment service is not an IProgressHost, pg is null and no progress is
		// reported.
		IProgressHost pg = workScope.Host.GetSerivce<IAppEnvironment>() as IProgressHost;

		List<int> lst = new List<int>();

		// A column number takes priority over a row number; with both left at -1, the result is
		// empty.
		if(列から!=-1) {
			int rows_count = rows.Count;
			// The loop starts at list index 1, so the first row is never searched, and hits are
			// recorded as 0-based row indexes; a match in the third row adds 2. 列から goes straight
			// to the 1-based 配列 indexer.
			for(int row = 1 ; row < rows_count ; row++){
				配列 array = rows[row] as 配列;
				if(Compare(array[列から],パターン,isEqual,sc)){
					lst.Add(row);
				}
				if(pg!=null)pg.Process(row,rows_count,null);
			}
			if(pg!=null)pg.Process(rows_count,rows_count,null);
		}else if(行から!=-1) {
			配列 row = rows[行から-1] as 配列;
			int arrayCount = row.個数;
			// Searches the single row given 1-based by 行から, records the 0-based position of the
			// first matching item and stops there, so the result holds at most one number.
			for(int i=0;i<arrayCount;i++){
				if(Compare(row[i + 1],パターン,isEqual,sc)){
					lst.Add(i);
					break;
				}
				if(pg!=null)pg.Process(i,arrayCount,null);
			}
			if(pg!=null)pg.Process(arrayCount,arrayCount,null);
		}
		return lst.ToArray();
	}
	#endregion
	#region ・すべて探す
	/// <summary>
	/// 行/列数を指定して探す
	/// </summary>
	/// <returns></returns>
	[補語("すべて")]
	[動詞("探す","検索")]
	internal int[] NewIndexOfAll([を]ILanderoValue パターン,
		[省略(-1)][助詞("行目から")]int 行から,
		[助詞("列目から")][省略(-1)]int 列から,
		[省略][で]PLiteral 方法,IScope workScope){
		bool isEqual = false;
		StringComparison sc = StringComparison.CurrentCulture;
		switch ((string)方法) {
		case "大小区別しない":
			sc = StringComparison.CurrentCultureIgnoreCase;
			break;
		case "完全一致" :
			isEqual = true;
			break;
		}

		List<int> lst = new List<int>();
		int rows_count = rows.Count;
		// Scans every item of every row and adds the row index once per matching item, so a row
		// with two hits appears twice.
		for(int i=0 ; i < rows_count ; i++){
			int rowCount = rows[i].個数;
			for(int row = 0 ; row < rowCount ; row++){
				if(Compare(rows[i][row + 1],パターン,isEqual,sc)){
					lst.Add(i);
				}
			}
		}
		return lst.ToArray();
	}
	#endregion

	#region ・行/列を取り出す(行/列番号指定)
	/// <summary>
	/// 行/列を取り出す(行/列番号指定)
	/// </summary>
	[動詞("取り出す")]
	internal 配列 Take([省略(-1)][助詞("行目から")]int 行から, [助詞("列目から")][省略(-1)]int 列から){
		配列 retVal;
		// Taking a column skips the first row, like the column search does, and builds a new 配列
		// from that column of the remaining rows.
		if(列から!=-1) {
			List<ILanderoValue> lst = new List<ILanderoValue>();
			for(int row = 1 ; row < rows.Count ; row++) {
				配列 array = rows[row] as 配列;
				lst.Add(array[列から]);
			}
			retVal = new 配列(lst);
		}else if(行から!=-1) {
			// Taking a row returns the stored row object itself, so changes to it show in the
			// table.
			retVal = (rows[行から-1] as 配列);
		}else{
			retVal = null;
		}
		return retVal;
	}
	#endregion

	#region ・配列から(列番号)を消す
	/// <summary>
	/// 配列から列番号を消す
	/// </summary>
	[動詞("削除","消す")]
	[自分("から")]
	internal 表配列 列を削除([助詞("列目を")]int 列){
		// Each row is cloned before 消す removes the column, so this table keeps all its columns.
		int col = 列-1;
		List<配列> tmp = new List<配列>();
		for(int i=0;i<rows.Count;i++) {
			配列 r = (rows[i] as 配列);
			r = (配列)r.クローン;
			r.消す(col+1);
			tmp.Add(r);
		}

		return new 表配列(tmp);
	}
	#endregion

	#region ・配列から(行番号)を削除
	/// <summary>
	/// 配列から(行番号)を消す
	/// </summary>
	[自分("から")]
	[動詞("削除","消す")]
	internal 表配列 行を削除([序数詞("行","を")]int 行){
		int row = 行-1;
		if(row<0 || rows.Count<=row){
			throw new LanderoInternalException(PErrors.NotFound , "指定した行",行);
		}
		// Copies only the list, so the new table shares its remaining 配列 rows with this one.
		List<配列 > copy = new  List<配列 >( this.rows );
		copy.RemoveAt(row);
		return new 表配列(copy);
	}

	/// <summary>
	/// 配列から(行番号)を消す
	/// </summary>
	[動詞("削除","消す")]
	[自分("から")]
	internal 表配列 削除([を]int 行){
		return 行を削除(行);
	}
	#endregion

	#region  → CSVへ変換
	/// <summary>
	/// 表をcsv文字列へ変換
	/// </summary>
	/// <returns></returns>
	[自分("を")][手順名("CSVへ","変換")]
	internal string CSVへ変換(){
		return ToText(",",true);
	}
	#endregion
	#region  → カンマ区切りへ変換
	/// <summary>
	/// 表をカンマ区切りへ変換
	/// </summary>
	/// <returns></returns>
	[手順名("カンマ区切りへ","変換")]
	[自分("を")]
	internal string カンマ区切りへ変換(){
		return ToText(",",true);
	}
	#endregion
	#region  → タブ区切りへ変換
	/// <summary>
	/// 表をタブ区切りへ変換
	/// </summary>
	/// <returns></returns>
	[手順名("タブ区切りへ","変換")]
	[自分("を")]
	internal string タブ区切りへ変換(){
		return ToText("\t",false);
	}
	#endregion
	#region  → TSVへ変換
	/// <summary>
	/// 表をタブ区切りへ変換
	/// </summary>
	/// <returns></returns>
	[手順名("TSVへ","変換")]
	[自分("を")]
	internal string TSVへ変換(){
		return ToText("\t",false);
	}
	#endregion

	/// <summary>
	/// Items are joined by sep and rows by Environment.NewLine. With isQuote, each item is wrapped
	/// in double quotes and inner quotes are doubled, so ab"c becomes "ab""c"; the tab forms write
	/// items as they are.
	/// </summary>
	private string ToText(string sep,bool isQuote){
		StringBuilder stb = new StringBuilder();
		for(int rowCount=0;rowCount<rows.Count;rowCount++){
			配列 value = rows[rowCount];
			string[] strary = new string[value.個数];
			for(int i=1;i<=value.個数;i++){
				string str = PConverter.ToString(value[i]);
				// Statement values (プロデル文, named 文変数 here before) are always written unquoted, even in CSV.
				if(value[i] is プロデル文){
					//非引用符要素
					strary[i-1] = str;
					continue;
				}else if(isQuote){
					if(str.IndexOf('"')!=-1){
						str = str.Replace( "\"" , "\"\"" );
					}
					str = "\"" +str+ "\"";
				}
				strary[i-1] = str;
			}
			// The separator goes before every row but the first, so the text has no trailing
			// newline.
			if(rowCount>0) stb.Append(System.Environment.NewLine);
			stb.Append(string.Join(sep,strary));
		}
		return stb.ToString();
	}

	#region ■設定項目
	#region ・クローン
	/// <summary>クローン</summary>
	[設定項目]
	public 表配列 クローン {
		get {
			return this.Clone() as 表配列;
		}
	}
	#endregion
	#region ・内容
	/// <summary>内容</summary>
	[設定項目]
	public string 内容 {
		get {
			StringBuilder sb = new StringBuilder();
			bool first = true;
			foreach(配列 data in rows){
				if(first){
					first=false;
				}else{
					sb.Append(System.Environment.NewLine);
				}
				sb.Append( data.内容 );
			}
			return sb.ToString();
		}
		set {
			// Replaces all rows at once; the old rows are dropped.
			rows = ParseRows(value);
		}
	}

	private static List<配列> ParseRows(string text){
		List<配列> result = new List<配列>();
		List<ILanderoValue> values = new List<ILanderoValue>();
		// The array parser reads "{a,b},{c,d}" and one row per line into 配列 rows; a single line
		// comes back as its items, which make one row.
		配列形<ILanderoValue>.ParseLines(new App.Delegates.TextCursor(text,0), values);
		List<ILanderoValue> loose = new List<ILanderoValue>();
		foreach(ILanderoValue value in values){
			if(value is 配列) result.Add((配列)value);
			else loose.Add(value);
		}
		// Items that are not 配列 are gathered into one row added after all the parsed rows.
		if(loose.Count>0) result.Add(new 配列(loose));
		return result;
	}

	/// <summary>Evaluates an index phrase to a number in the caller's scope; a phrase that gives none counts as 0.</summary>
	private static int Count(Converters.ScriptScope program, IPhrase phrase){
		int value;
		program.EvaluateInt(phrase, out value);
		return value;
	}
	#endregion
	#region ・個数
	/// <summary>個数</summary>
	[設定項目("個数")]
	public int 個数 {
		get {
			return rows.Count;
		}
	}
	#endregion
	#endregion

	#region インデクサ
	public 配列 this[int index]{
		get{
			index--;
			// 1-based: this[1] reads rows[0]. An index of 0 becomes -1, which List indexing
			// rejects.
			return rows[index];
		}
		set{
			index--;
			// The row that is stored is a クローン of value. Writing past the end pads the list with
			// null rows: setting this[5] on a 2-row table adds nulls at indexes 2 and 3, then the
			// clone at index 4.
			配列 vclone = (配列)value.クローン;
			if(index<rows.Count){
				rows[index] = vclone;
			}else {
				for(int i = rows.Count;i<index;i++){
					rows.Add(null);
				}
				rows.Add(vclone);
			}
		}
	}
	public ILanderoValue this[int row,int column]{
		get{
			// The row is converted to 0-based. The column is passed unchanged because 配列
			// indexers are 1-based.
			if(row==0) throw new LanderoException(PErrors.NotFound,"配列の要素番号");
			return rows[row-1][column];
		}
		set{
			if(row==0) throw new LanderoException(PErrors.NotFound,"配列の要素番号");
			// Writes into a cell of an existing row; the row list is not extended here.
			rows[row-1][column] = value;
		}
	}
	public ILanderoValue this[IPhrase indexPhrase,IScope scope] {
		get {
			Converters.ScriptScope program = scope as Converters.ScriptScope;
			// Evaluates the phrase and shifts the result to 0-based; a phrase evaluating to 0 is
			// rejected.
			int index = Count(program, indexPhrase)-1;
			if(index==-1) throw new LanderoException(PErrors.NotFound,"配列の要素番号");
			return (ILanderoValue)rows[index];
		}
		set {
			Converters.ScriptScope program = scope as Converters.ScriptScope;
			int index = Count(program, indexPhrase)-1;
			if(index==-1) throw new LanderoException(PErrors.NotFound,"配列の要素番号");

			配列 newData = value as 配列;
			if(newData==null) throw new LanderoException("配列以外の要素は、代入できません。");
			// Unlike the int indexer, this setter stores the given 配列 without cloning it and never
			// extends the list.
			rows[index] = newData;
		}
	}
	public object this[int index,string measureWord] {
		get {
			// "番" and "行" both return the whole row; any other measure word gives null.
			if(measureWord=="番")return this[index];
			if(measureWord=="行")return this[index];
			return null;
		}
	}
	#endregion

	#region インターフェイス実装
	#region ILanderoValue
	/// <exception cref="InvalidCastException"></exception>
	public override bool ToManagedValue(Type managedType,out object result){
		if( WKTypes.ILanderoValue == managedType ){
			result = this;
		}else if( managedType == WKTypes.String ){
			result = this.内容;
		}else {
			// Any other target, including null, gets a string[][] holding one converted string[]
			// per row.
			List<string[]> src = new List<string[]>();
			foreach(配列 row in rows){
				src.Add( PConverter.ConvertTo<string[]>(row) );
			}
			result = src.ToArray();
		}
		return true;
	}
	#endregion

	#region IPPrimitiveClass
	/// <summary>
	/// 型との比較
	/// </summary>
	/// <param name="value"></param>
	/// <param name="compareType"></param>
	/// <returns></returns>
	[除外]
	public bool Compare(IPValueType value , OperatorTypes compareType){
		表配列 arr = value as 表配列;
		if(arr==null)return false;

		// Compares this table's row count against the other table's, then compares by
		// reference: rows[row] against arr.rows[row] with the same 0-based index. Every
		// non-Equal compare type is treated as not-equal.
		if(rows.Count!=arr.個数)return compareType!=OperatorTypes.Equal;
		bool equal = true;

		for(int row=0;row<rows.Count;row++){
			if(rows[row]!=arr.rows[row]){
				equal=false;
				break;
			}
		}
		return equal==(compareType==OperatorTypes.Equal);
	}
	#endregion

	#region IPHasPPrimitive
	/// <summary>
	/// プリミティブを返す
	/// </summary>
	[除外]
	public PPrimitiveType PrimitiveType {get{
		return PPrimitiveType.Table;
	}}
	#endregion

	#region IInspectable
	[除外]
	public IInspectData GetInspectData() {
		//とりあえず配列要素をコレクションインスペクト
		List<IInspectData> lst = new List<IInspectData>();
		for(int i = 0;i<rows.Count;i++) {
			// Null rows are left out, so the listed positions can skip numbers.
			if(rows[i]!=null) {
				string s = "("+(i+1)+")";
				IInspectData obj1 = rows[i].GetInspectData();
				if(obj1 is ListInspectData){
					ListInspectData ld = obj1 as ListInspectData;
					// The row's list node is renamed with its 1-based position as a prefix, such
					// as "(2)".
					ld.Name = s + ld.Name;
					lst.Add(ld);
				}else{
					lst.Add(new ListInspectData(s,obj1));
				}
			}
		}
		return new ListInspectData("配列",lst);
	}
	#endregion

	#region ICloneable
	/// <summary>
	/// クローン
	/// </summary>
	/// <returns></returns>
	public object Clone() {
		表配列 clone = new 表配列();
		foreach(配列 arr in rows) {
			// The clone starts from an empty list and adds each row's クローン, so assigning rows in
			// the copy does not change this table's list.
			clone.rows.Add((配列)arr.クローン);
		}
		return clone;
	}
	#endregion
	#endregion
}
}
