/*
 * Extends DataTable for scripts: columns and rows are addressed by 1-based numbers, 行一覧, 一覧 and 行数
 * skip rows marked deleted, and tables are saved to or loaded from text chosen by file extension
 * (CSV, tab-separated, otherwise XML). NewRowFromBuilder makes each row this table creates a データ行,
 * and OnColumnChanging turns script values into .NET values as cells change. The 見出し行 flag is
 * state shared by both writers and by the CSV reader, which then maps the first line to columns by
 * name. Loaders and the array setters add columns named by a string table prefix plus the 1-based
 * position when data is wider than the table.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Localization;

namespace Landero.Data
{

[種類(DocUrl = "/data/grid/datatable.htm")]
public class データ表 : DataTable, ILanderoClass
{
    internal string Note;
    /// <summary>
    /// Set through 見出し行 and false by default, so writers emit no name line and LoadFromCSV treats
    /// the first line as data; LoadFromTab does not read it.
    /// </summary>
    private bool hasHeaderRow;
///<summary>
///データ表を初期化します。
///</summary>
public データ表()
{
    // The default table name comes from a string table entry.
    this.TableName = StringTable.LoadString13();
}

///<summary>
///データ表を初期化します。
///</summary>
public データ表(string tableName)
{
    this.TableName = tableName;
}

///<summary>
///すべて消す
///</summary>
[自分から]
[補語("内容を")]
[動詞("すべて消す", "クリア")]
public void 内容をすべて消す()
{
    // DataTable.Clear drops every row but keeps the columns; すべて消す also removes the columns.
    this.Clear();
}

///<summary>
///すべて消す
///</summary>
[自分を]
[動詞("すべて消す", "クリア")]
public void すべて消す()
{
    // Columns go first, then rows, leaving a table with neither but with its name kept.
    this.Columns.Clear();
    this.内容をすべて消す();
}

///<summary>
///列を加える
///</summary>
[自分へ]
[補語("列を")]
[動詞("加える", "追加")]
public データ列 列を加える([という] string 列名)
{
    // The new column is returned so the caller can set its type or caption; a name already used
    // makes Columns.Add throw.
    var column = new データ列(列名);
    column.Caption = 列名;
    this.Columns.Add(column);
    return column;
}

///<summary>
///列を加える
///</summary>
[自分へ]
[補語("列を")]
[動詞("加える", "追加")]
public void 列を加える([という] string[] 列名一覧)
{
    // All columns are built before AddRange adds them in the given order.
    var columns = new DataColumn[列名一覧.Length];
    for (int i = 0; i < 列名一覧.Length; i++)
    {
        var column = new データ列(列名一覧[i]);
        column.Caption = 列名一覧[i];
        columns[i] = column;
    }
    this.Columns.AddRange(columns);
}

///<summary>行を加える</summary>
[自分へ]
[補語("行を")]
[動詞("加える", "追加")]
public void 行を加える()
{
    // The new row gets each column's default value, DBNull unless a default is set.
    var row = NewRow();
    Rows.Add(row);
}

///<summary>行を加える</summary>
[自分へ]
[動詞("加える", "追加", "挿入")]
public void 加える([を] Hashtable データ)
{
    var row = NewRow();
    // Keys are matched to columns by their ToString text and a key naming no column is skipped.
    // Example: {名前: "a", x: 1} on a table holding only 名前 stores "a" and drops x.
    foreach (DictionaryEntry de in データ)
    {
        var columnName = de.Key.ToString();
        if (Columns.Contains(columnName))
        {
            row[columnName] = de.Value;
        }
    }
    Rows.Add(row);
}

///<summary>行を加える</summary>
[自分へ]
[動詞("加える", "追加", "挿入")]
public void 加える([を] object[] データ)
{
    var row = NewRow();
    for (int i = 0; i < データ.Length; i++)
    {
            // Each pass adds at most one column, so Columns.Count keeps pace with i. Example: 2
            // columns given 4 values add columns prefix+"3" and prefix+"4"; with fewer values than
            // columns the rest keep their defaults.
            if (i == this.Columns.Count)
            {
                this.列を追加する(StringTable.LoadString14() + (i + 1).ToString());
            }
        row[i] = データ[i];
    }
    Rows.Add(row);
}

    /// <summary>
    /// Shared by the array adders and both text loaders to widen the table; the データ列 constructor
    /// sets the caption to the name.
    /// </summary>
    private データ列 列を追加する(string 列名)
    {
        var column = new データ列(列名);
        Columns.Add(column);
        return column;
    }

/// <summary>
/// Rows made through NewRow, including those Rows.Add(object[]) makes, are データ行, which the as データ行
/// casts in 選択, 並べ替える and 行一覧 rely on.
/// </summary>
protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
{
    return new データ行(builder);
}

/// <summary>
/// A script value set into a cell by any path (the indexer, 設定, x_full.exe's element set) goes in as its .NET value (日時形式 a DateTime,
/// 真偽値 a bool), as 一覧's and 加える's object[] gets it; as it was, a DateTime or Boolean column refused it (#901 Couldn't store).
/// </summary>
protected override void OnColumnChanging(DataColumnChangeEventArgs e)
{
    object value;
    // Only an IPValueType whose ToManagedValue returns true is replaced; any other value, or a
    // failed conversion, reaches the base check as proposed.
    if (e.ProposedValue is Landero.RuntimeModel.IPValueType && ((Landero.RuntimeModel.IPValueType)e.ProposedValue).ToManagedValue(null, out value))
        e.ProposedValue = value;
    base.OnColumnChanging(e);
}

///<summary>列を加える</summary>
[自分へ]
[手順("加える", "追加", "挿入")]
public void 加える([を] データ列 列)
{
    // The column must not already belong to a table, or Columns.Add throws.
    this.Columns.Add(列);
}

[手順名("データ列を", "取得")]
public DataColumn データ列を取得([自分序数詞("列", "から")] int 列番号)
{
    // 列番号 1 is Columns[0]; 0 or a number past 列数 throws.
    var 列 = this.Columns[列番号 - 1];
    return 列;
}

[動詞("取得")]
public DataColumn 列取得([自分序数詞("列", "を")] int 列番号)
{
    // Same lookup as データ列を取得 under another verb.
    var 列 = this.Columns[列番号 - 1];
    return 列;
}

/// <summary>
/// 行番号 3 reads 行一覧[2]; each call rebuilds 行一覧 by scanning every row.
/// </summary>
[動詞("取得")]
public DataRow 行取得([自分序数詞("行", "を")] int 行番号)
{
    // Row numbers count the rows of 行一覧: a row marked deleted has none.
    var 行 = this.行一覧[行番号 - 1];
    return 行;
}

///<summary>行を加える</summary>
[自分へ]
[動詞("加える", "追加", "挿入")]
public void 加える([を] データ行 行)
{
    this.Rows.Add(行);
}

[手順名("データ行を", "取得")]
public DataRow データ行を取得([自分序数詞("行", "から")] int 列番号)
{
    // The number counts rows of 行一覧 from 1, as in 行取得, though the parameter is named 列番号.
    var 行 = this.行一覧[列番号 - 1];
    return 行;
}

///<summary>行を加える</summary>
[自分へ]
[動詞("加える", "一括追加", "一括挿入")]
public void 加える([を] データ行[] 行一覧)
{
    // Each row is copied by value: ItemArray gives its values and Rows.Add(object[]) makes a new
    // row here, so the source rows stay in their own table.
    int 列数 = this.Columns.Count;
    for (int i = 0; i < 行一覧.Length; i++)
    {
        var item = 行一覧[i].ItemArray;
        // A row wider than the table first adds the missing columns. Example: 2 columns and a row
        // of 4 values add prefix+"3" and prefix+"4"; a shorter row leaves its last cells at their
        // defaults.
        if (item.Length > 列数)
        {
            for (int j = 列数; j < item.Length; j++)
            {
                this.列を追加する(StringTable.LoadString14() + (j + 1).ToString());
            }

            列数 = this.Columns.Count;
        }

        this.Rows.Add(item);
    }
}

///<summary>行を消す</summary>
[自分から]
[動詞("消す", "削除")]
public void 消す([序数詞("行", "を")] int 番号)
{
    // Marked deleted as データ行's 消す does, so that 更新 deletes it from the database too.
    this.行一覧[番号 - 1].Delete();
}

///<summary>データを保存する</summary>
[自分を]
public void 保存([へ] string ファイル名, [で, 省略] Encoding 文字コード)
{
    // A null encoding falls back to Encoding.Default.
    if (文字コード == null)
    {
        文字コード = Encoding.Default;
    }

    // The extension is compared lowercased and with its dot: one string table entry selects CSV,
    // two others select tab-separated text, and anything else is written by DataTable.WriteXml.
    var ext = Path.GetExtension(ファイル名).ToLower();
    if (ext == StringTable.LoadString15())
    {
        // FileMode.Create replaces an existing file with the new content.
        using (var fs = File.Open(ファイル名, FileMode.Create))
        using (var sw = new StreamWriter(fs, 文字コード))
        {
            WriteCsv(sw);
        }
    }
    else if (ext == StringTable.LoadString16() || ext == StringTable.LoadString17())
    {
        using (var fs = File.Open(ファイル名, FileMode.Create))
        using (var sw = new StreamWriter(fs, 文字コード))
        {
            WriteTab(sw);
        }
    }
    else
    {
        this.WriteXml(ファイル名);
    }
}

///<summary>ファイルからデータを読み込む</summary>
[自分へ]
public void 読み込む([から] string ファイル名)
{
    // All bytes are read once so the encoding can be detected from the content; the text is then
    // parsed from a MemoryStream over the same bytes.
    var b = File.ReadAllBytes(ファイル名);
    Encoding enc = brirevo.FileUtils.DetectEncoding(b);
    var ext = Path.GetExtension(ファイル名).ToLower();
    using (var ms = new MemoryStream(b))
    {
        if (ext == StringTable.LoadString15())
        {
            // BeginLoadData holds back notifications, index upkeep and constraint checks while
            // rows load; EndLoadData applies them once at the end.
            this.BeginLoadData();
            using (var sr = new StreamReader(ms, enc))
            {
                LoadFromCSV(sr);
            }
            this.EndLoadData();
        }
        else if (ext == StringTable.LoadString16() || ext == StringTable.LoadString17())
        {
            this.BeginLoadData();
            using (var sr = new StreamReader(ms, enc))
            {
                LoadFromTab(sr);
            }
            this.EndLoadData();
        }
        else
        {
            // The detected encoding serves only the text branches; ReadXml reads the bytes itself.
            this.ReadXml(ms);
        }
    }
}

///<summary>ファイルからデータを読み込む</summary>
[自分へ]
public void 読み込む([から] string ファイル名, [で] Encoding 文字コード)
{
    // Unlike the other overload, the caller picks the encoding (null means Encoding.Default) and
    // the file is read straight from disk.
    if (文字コード == null)
    {
        文字コード = Encoding.Default;
    }

    var ext = Path.GetExtension(ファイル名).ToLower();
    if (ext == StringTable.LoadString15())
    {
        this.BeginLoadData();
        using (var fs = File.Open(ファイル名, FileMode.Open, FileAccess.Read))
        using (var sr = new StreamReader(fs, 文字コード))
        {
            LoadFromCSV(sr);
        }
        this.EndLoadData();
    }
    else if (ext == StringTable.LoadString16() || ext == StringTable.LoadString17())
    {
        this.BeginLoadData();
        using (var fs = File.Open(ファイル名, FileMode.Open, FileAccess.Read))
        using (var sr = new StreamReader(fs, 文字コード))
        {
            LoadFromTab(sr);
        }
        this.EndLoadData();
    }
    else
    {
        this.ReadXml(ファイル名);
    }
}

///<summary>
///該当する行を選ぶ
///</summary>
[自分から]
[動詞("選択", "選ぶ")]
public データ行[] 選択([を, 省略] string 選択文字列, [で, 省略] string 項目並び順)
{
    // DataTable.Select returns current rows only, so rows marked deleted are left out; a null or
    // empty filter keeps every row, and the sort string names columns with optional ASC or DESC.
    var rows = this.Select(選択文字列, 項目並び順);
    var newRows = new データ行[rows.Length];
    for (int i = 0; i < rows.Length; i++)
    {
        newRows[i] = rows[i] as データ行;
    }
    return newRows;
}

///<summary>
///並び替えた行一覧を返す
///</summary>
[自分を]
[並べ替える動詞]
public データ行[] 並べ替える([で, 省略] string 項目並び順)
{
    // Same as 選択 with no filter.
    var rows = this.Select(null, 項目並び順);
    var newRows = new データ行[rows.Length];
    for (int i = 0; i < rows.Length; i++)
    {
        newRows[i] = rows[i] as データ行;
    }
    return newRows;
}

///<summary>それぞれの列の一覧</summary>
[自分から]
[手順名("一覧で", "取得")]
public object[] 一覧で取得([を] String 列名)
{
    // An unknown column name gives null rather than throwing.
    if (!this.Columns.Contains(列名))
    {
        return null;
    }

    var column = this.Columns[列名];
    // The rows of 一覧: a row marked deleted has no values to read.
    var rows = this.Rows.Cast<DataRow>().Where(row => row.RowState != DataRowState.Deleted).ToArray();
    var arr = new object[rows.Length];
    for (int i = 0; i < rows.Length; i++)
    {
        arr[i] = rows[i][column];
    }

    return arr;
}

///<summary>それぞれの列の一覧</summary>
[手順名("一覧で", "取得")]
public object[] 一覧で取得([自分序数詞("列", "を")] int 列番号)
{
    // 列番号 counts from 1; a number outside the columns throws.
    var rows = this.Rows.Cast<DataRow>().Where(row => row.RowState != DataRowState.Deleted).ToArray();
    var arr = new object[rows.Length];
    for (int i = 0; i < rows.Length; i++)
    {
        arr[i] = rows[i][列番号 - 1];
    }

    return arr;
}

///<summary>それぞれの列の一覧</summary>
[手順名("一覧で", "設定")]
public void 一覧で設定([自分序数詞("列", "へ")] int 列番号, [を] object[] array)
{
    // Rows of 行一覧 and array items pair by position and the shorter side sets the count. Example: 5
    // rows and 3 values set rows 1 to 3; extra values are dropped.
    var rows = this.行一覧;
    for (int i = 0; i < rows.Length && i < array.Length; i++)
    {
        rows[i][列番号 - 1] = array[i];
    }
}

///<summary>それぞれの列の一覧</summary>
[手順名("一覧で", "設定")]
public void 一覧で設定([自分連体詞("へ")] string 列名, [を] object[] array)
{
    // An unknown column name does nothing.
    if (!this.Columns.Contains(列名))
    {
        return;
    }

    var column = this.Columns[列名];
    var rows = this.行一覧;
    for (int i = 0; i < rows.Length && i < array.Length; i++)
    {
        rows[i][column] = array[i];
    }
}

///<summary>CSV へ変換</summary>
[自分を]
[手順名("CSVへ", "変換")]
public string CSVへ変換()
{
    // The same text the CSV branch of 保存 writes, including the name line when 見出し行 is set.
    using (var sw = new StringWriter())
    {
        this.WriteCsv(sw);
        return sw.ToString();
    }
}

///<summary>タブ区切りへ変換</summary>
[自分を]
[手順名("タブ区切りへ", "変換")]
public string タブ区切りへ変換()
{
    using (var sw = new StringWriter())
    {
        this.WriteTab(sw);
        return sw.ToString();
    }
}

///<summary>データ表の名前です</summary>
public string 名前
{
    get
    {
        return this.TableName;
    }
    set
    {
        this.TableName = value;
    }
}

///<summary>データ表の主キーを返します</summary>
public DataColumn[] 主キー
{
    get
    {
        return this.PrimaryKey;
    }
    set
    {
        this.PrimaryKey = value;
    }
}

///<summary>見出し行の有無を取得、設定します</summary>
public bool 見出し行
{
    get
    {
        return hasHeaderRow;
    }
    // Changing it affects only later saves and loads; existing rows and columns stay as they are.
    set
    {
        hasHeaderRow = value;
    }
}

///<summary>行数を返します</summary>
public int 行数
{
    get
    {
        // Rows marked deleted are left out, as 一覧 leaves them out.
        return Rows.Cast<DataRow>().Count(row => row.RowState != DataRowState.Deleted);
    }
}

///<summary>データ表の列の数を返します</summary>
public int 列数
{
   get
   {
        return Columns.Count;
   }
}

///<summary>列ごとの値の一覧</summary>
public object[][] 一覧
{
    get
    {
        // The rows in the table's order (Select() gives them in the order of the primary key), skipping rows
        // marked deleted. 元一覧 reads Rows directly instead.
        var rows = Rows.Cast<DataRow>().Where(row => row.RowState != DataRowState.Deleted).ToArray();
        var col = Columns;
        var obj = new object[rows.Length][];
        for (int i = 0; i < rows.Length; i++)
        {
            obj[i] = new object[col.Count];
            for (int j = 0; j < col.Count; j++)
            {
                obj[i][j] = rows[i][j];
            }
        }
        return obj;
    }
    set
    {
        // Rows are replaced through 元一覧, which keeps the columns and widens them as needed.
        this.元一覧 = value;
    }
}

///<summary>行ごとの値の一覧</summary>
public object[][] 元一覧
{
    get
    {
        // Unlike 一覧, every entry of Rows is read, rows marked deleted included; reading the values
        // of such a row throws.
        var rows = Rows;
        var col = Columns;
        int count = rows.Count;
        var obj = new object[count][];
        for (int i = 0; i < count; i++)
        {
            obj[i] = new object[col.Count];
            for (int j = 0; j < col.Count; j++)
            {
                obj[i][j] = rows[i][j];
            }
        }
        return obj;
    }
    set
    {
        var arr = value;
        var col = Columns;
        this.BeginLoadData();
            // Only rows are cleared; the columns stay and the arrays fill them by position.
            Clear();
        for (int i = 0; i < arr.Length; i++)
        {
            var row = this.NewRow();
            // A null inner array adds a row of defaults. Example: [[1, 2], [3, 4, 5]] on a
            // 2-column table adds column prefix+"3", and the first row's third cell stays DBNull.
            if (arr[i] != null)
            {
                for (int j = 0; j < arr[i].Length; j++)
                {
                    if (j == col.Count)
                    {
                        col.Add(new データ列(StringTable.LoadString14() + (j + 1).ToString()));
                    }
                        row[j] = arr[i][j];
                }
            }
            this.Rows.Add(row);
        }
        this.EndLoadData();
    }
}

///<summary>行の集まりを行一覧に返す、行一覧から行を挿入する</summary>
public データ行[] 行一覧
{
    get
    {
        // Rows marked deleted are left out, as in 一覧; 更新 still finds them in Rows.
        var rows = this.Rows.Cast<DataRow>().Where(row => row.RowState != DataRowState.Deleted).ToArray();
        var newRows = new データ行[rows.Length];
        for (int i = 0; i < rows.Length; i++)
        {
            newRows[i] = rows[i] as データ行;
        }
        return newRows;
    }
    set
    {
        this.BeginLoadData();
            Clear();
        for (int i = 0; i < value.Length; i++)
        {
            var row = value[i];
            // Rows.Add(DataRow) takes only rows made by this table's NewRow; a row of another
            // table throws.
            this.Rows.Add(row);
        }
        this.EndLoadData();
    }
}

///<summary>列の集まりを列一覧に返す、列一覧から列を挿入する</summary>
public データ列[] 列一覧
{
    get
    {
        var col = Columns;
        var newCol = new データ列[col.Count];
        for (int i = 0; i < col.Count; i++)
        {
            // A column added as a plain DataColumn rather than a データ列 gives null here.
            newCol[i] = col[i] as データ列;
        }
        return newCol;
    }
    set
    {
        this.BeginLoadData();
            // Clear removes only rows, so the given columns are added after the existing ones, and
            // a name already in use throws.
            Clear();
        for (int i = 0; i < value.Length; i++)
        {
            var c = value[i];
            this.Columns.Add(c);
        }
        this.EndLoadData();
    }
}

public DataTable 元実体
{
    get
    {
        return this;
    }
}

    [除外]
    private void WriteCsv(TextWriter writer)
    {
        // colCount carries over from the last written row to the check after the loop.
        int rowCount = 0;
        int colCount = 0;
        if (this.hasHeaderRow)
        {
            // Column names go out as they are, with no quoting.
            foreach (DataColumn column in this.Columns)
            {
                if (colCount > 0)
                {
                    writer.Write(StringTable.LoadString18());
                }

                writer.Write(column.ColumnName);
                colCount++;
            }
            writer.WriteLine();
        }

        foreach (DataRow row in this.Rows)
        {
            // The line break goes before each row after the first, so the text ends without one.
            if (rowCount > 0)
            {
                writer.WriteLine();
            }

            colCount = 0;
            foreach (var item in row.ItemArray)
            {
                if (colCount > 0)
                {
                    writer.Write(StringTable.LoadString18());
                }

                // Numbers are written by ToString and never quoted.
                if ((item is int) || (item is long) || (item is float) || (item is double) || (item is decimal))
                {
                    writer.Write(item.ToString());
                }
                else
                {
                    // DBNull turns into an empty field. A value holding '"' is wrapped in the
                    // LoadString19 entry with each occurrence inside replaced by the LoadString20
                    // entry; one holding ',' or LF is only wrapped.
                    var s = item.ToString();
                    if (s.IndexOf('"') != -1)
                    {
                        writer.Write(StringTable.LoadString19() + s.Replace(StringTable.LoadString19(), StringTable.LoadString20()) + StringTable.LoadString19());
                    }
                    else if (s.IndexOf(',') != -1 || s.IndexOf('\x0a') != -1)
                    {
                        writer.Write(StringTable.LoadString19() + s + StringTable.LoadString19());
                    }
                    else
                    {
                        writer.Write(s);
                    }
                }

                colCount++;
            }
            rowCount++;
        }
        // Exactly one row of exactly one value gets a trailing line break; with no rows and a name
        // line, colCount holds the column count instead.
        if (rowCount == 1 && colCount == 1)
        {
            writer.WriteLine();
        }

        writer.Flush();
    }

///<summary>
///CSVファイルからデータ表にデータを読み込みます。
///</summary>
[除外]
public void LoadFromCSV(StreamReader reader)
{
    // row stays null until the first data field, so the name line never makes a row; columns maps
    // each field position to the column it fills.
    DataRow row = null;
    var columns = new System.Collections.Generic.List<DataColumn>();
    var colNo = 0;
    var rowNo = 0;
    // An empty stream adds nothing.
    var c = reader.Read();
    if (c == -1)
    {
        return;
    }
    while (true)
    {
        // Tab characters before a field are skipped.
        for (; c == '\t'; c = reader.Read())
        {
        }

        string s;
        if (c != -1)
        {
            var sb = new System.Text.StringBuilder();
            // A field starting with '"' is quoted: commas and line breaks inside belong to the
            // value, and the opening quote stays in sb until the closing one is found.
            var csvData = c == '"';
            if (c == '"')
            {
                sb.Append((char)c);
                c = reader.Read();
                // A lone '"' at the end of the stream returns at once, without adding the row
                // being built.
                if (c == -1)
                {
                    return;
                }
            }
            while (true)
            {
                if (!csvData)
                {
                    if (c == '\x0d' || c == '\x0a')
                    {
                        break;
                    }
                }

                if (!csvData && c == ',')
                {
                    break;
                }

                // Traced on "a,""b""" followed by a comma: a and ',' are appended, each "" pair
                // appends one quote and consumes both, and the last quote, seen before the comma,
                // is appended before the first and last characters are removed, giving a,"b".
                if (c == '\x22')
                {
                    var c0 = c;
                    c = reader.Read();
                    if (csvData)
                    {
                        // A quote followed by a comma, line break or end of stream closes a quoted
                        // field; c keeps that delimiter for the row-end test below.
                        if (c == ',' || c == -1 || c == '\x0d' || c == '\x0a')
                        {
                            sb.Append((char)c0);
                            sb.Remove(0, 1);
                            sb.Remove(sb.Length - 1, 1);
                            break;
                        }
                    }

                    if (c == '\x22' || c == -1)
                    {
                        sb.Append((char)c0);
                    }
                    else if (c == '\x0d' || c == '\x0a')
                    {
                        sb.Append((char)c0);
                        break;
                    }
                    else
                    {
                        sb.Append((char)c0);
                        sb.Append((char)c);
                    }
                }
                else
                {
                    sb.Append((char)c);
                }

                c = reader.Read();
                if (c == -1)
                {
                    break;
                }
            }

            s = sb.ToString();
        }
        else
        {
            s = string.Empty;
        }

        // With 見出し行 set, each field of the first line names a column: an existing column of that
        // name is reused, otherwise one is added.
        if (this.hasHeaderRow && rowNo == 0)
        {
            DataColumn column = this.Columns[s];
            if (column == null)
            {
                column = this.列を追加する(s);
            }

            columns.Add(column);
        }
        else
        {
            if (row == null)
            {
                row = NewRow();
            }

            // A position first seen gets its column: without a name line, the table's column at
            // that position if there is one, otherwise a new column prefix+(colNo+1). Example: no
            // name line, 2 columns and a line of 3 fields add prefix+"3".
            if (colNo == columns.Count)
            {
                columns.Add(!this.hasHeaderRow && colNo < this.Columns.Count ? this.Columns[colNo] : this.列を追加する(StringTable.LoadString14() + (colNo + 1).ToString()));
            }

            // An empty field in a non-string column becomes null, so SetField stores DBNull
            // instead of converting "".
            if (columns[colNo].DataType != typeof(String) && String.IsNullOrEmpty(s))
            {
                s = null;
            }

            // With a name line values go by the mapped column, so file order may differ from table
            // order; without one they go by position.
            if (this.hasHeaderRow)
            {
                row.SetField(columns[colNo], s);
            }
            else
            {
                row.SetField(colNo, s);
            }
        }
        // A row ends at CR or LF, or at the end of the stream unless the last character read was a
        // comma; the row is added and reading stops at the end of the stream. Example: "a,b," ends
        // with a third, empty field.
        if ((c != ',' && reader.EndOfStream) || c == '\x0d' || c == '\x0a')
        {
            if (row != null)
            {
                this.Rows.Add(row);
            }

            colNo = 0;
            if (reader.EndOfStream)
            {
                break;
            }

            row = NewRow();
            rowNo++;
        }
        else
        {
            colNo++;
        }

        // A LF read right after a line break is skipped, so CRLF counts as one break; if it was
        // the last character, reading stops.
        c = reader.Read();
        if (c == '\x0a')
        {
            c = reader.Read();
            if (c == -1)
            {
                break;
            }
        }
    }
}

    [除外]
    void WriteTab(TextWriter writer)
    {
        // Mirrors WriteCsv with the LoadString21 entry between values; values are written by
        // ToString with no quoting or escaping.
        int rowCount = 0;
        int colCount = 0;
        if (this.hasHeaderRow)
        {
            foreach (DataColumn column in this.Columns)
            {
                if (colCount > 0)
                {
                    writer.Write(StringTable.LoadString21());
                }

                writer.Write(column.ColumnName);
                colCount++;
            }
            writer.WriteLine();
        }

        foreach (DataRow row in this.Rows)
        {
            if (rowCount > 0)
            {
                writer.WriteLine();
            }

            colCount = 0;
            foreach (var item in row.ItemArray)
            {
                if (colCount > 0)
                {
                    writer.Write(StringTable.LoadString21());
                }

                writer.Write(item.ToString());
                colCount++;
            }
            rowCount++;
        }
        // Same single-cell trailing line break as WriteCsv.
        if (rowCount == 1 && colCount == 1)
        {
            writer.WriteLine();
        }

        writer.Flush();
    }

///<summary>
///タブ区切りファイルからデータを読み込みます。
///</summary>
[除外]
public void LoadFromTab(StreamReader reader)
{
    // No name line is read here: 見出し行 is ignored and the first line becomes a data row.
    var row = NewRow();
    var colNo = 0;
    var c = reader.Read();
    if (c == -1)
    {
        return;
    }
    while (true)
    {
        string s;
        if (c != -1)
        {
            var sb = new System.Text.StringBuilder();
            while (true)
            {
                // Fields end at CR, LF or tab; there is no quoting.
                if (c == '\x0d' || c == '\x0a')
                {
                    break;
                }

                if (c == '\t')
                {
                    break;
                }

                sb.Append((char)c);
                c = reader.Read();
                if (c == -1)
                {
                    break;
                }
            }

            s = sb.ToString();
        }
        else
        {
            s = string.Empty;
        }
        // A line wider than the table adds a column prefix+(colNo+1); each field is stored as a
        // string.
        if (colNo == this.Columns.Count)
        {
            this.列を追加する(StringTable.LoadString14() + (colNo + 1).ToString());
        }

        row[colNo] = s;
        // Same row-end rule as LoadFromCSV with tab in place of comma, so a trailing tab adds an
        // empty last field.
        if ((c != '\t' && reader.EndOfStream) || c == '\x0d' || c == '\x0a')
        {
            this.Rows.Add(row);
            colNo = 0;
            if (reader.EndOfStream)
            {
                break;
            }

            row = NewRow();
        }
        else
        {
            colNo++;
        }

        // As in LoadFromCSV, a LF right after a line break is skipped.
        c = reader.Read();
        if (c == '\x0a')
        {
            c = reader.Read();
            if (c == -1)
            {
                break;
            }
        }
    }
}

}

}
