/*
 * Connects to a database through ODBC and implements the connection, transaction and schema
 * operations of the base engine. Settings written through the properties build up in a connection
 * string builder. 接続 opens with its argument if given, then with a string stored through 接続文字列,
 * then with the builder's string. One transaction at a time is kept in a field; commands from
 * CreateCommand and the select command in UpdateDataTable join it, and commit or rollback clears
 * it. The schema listing methods open a closed connection for the call and close it again
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Odbc;
using Landero;

namespace Landero.Data
{
    /// <summary>
    /// ODBC経由でデータベースへ接続し、データを操作するインスタンスを作成します。
    /// </summary>
    [種類(DocUrl = "html/data/db/odbcdatabase.htm")]
    public class ODBCデータベース : データベースエンジン
    {
        /// <summary>
        /// Collects settings by keyword; 接続 reads it only when it gets no argument and no string is
        /// stored in _接続文字列.
        /// </summary>
        private OdbcConnectionStringBuilder _詳細設定 = new OdbcConnectionStringBuilder();
        /// <summary>
        /// The one connection used by every method of this instance; it starts unopened and is
        /// exposed through Connection.
        /// </summary>
        private OdbcConnection _接続状態 = new OdbcConnection();
        /// <summary>
        /// Set only through the 接続文字列 property; while non-empty, 接続 without an argument uses it
        /// instead of the builder, even after later property changes.
        /// </summary>
        private string _接続文字列;
        /// <summary>
        /// Active transaction, or null when none; set by トランザクションを開始 and cleared after commit or
        /// rollback.
        /// </summary>
        private OdbcTransaction _トランザクション状態;

        /// <summary>
        /// データベースへ接続します。
        /// </summary>
        /// <param name="接続文字列">[省略可能] データベースへ接続するときの文字列を指定します。</param>
        [自分("へ")]
        public override void 接続([で][省略] string 接続文字列)
        {
            // Null and empty are treated alike, so 接続(null) from the schema methods falls back to
            // the stored string or the builder's string.
            if (string.IsNullOrEmpty(接続文字列))
            {
                if (!string.IsNullOrEmpty(_接続文字列))
                {
                    this._接続状態.ConnectionString = this._接続文字列;
                }
                else
                {
                    this._接続状態.ConnectionString = this._詳細設定.ConnectionString;
                }
            }
            else
            {
                this._接続状態.ConnectionString = 接続文字列;
            }

            try
            {
                this._接続状態.Open();
            }
            catch (OdbcException ex)
            {
                // ODBC failures are wrapped so scripts see a LanderoException; other exception
                // types from Open pass through unchanged.
                throw new LanderoException(ex);
            }
        }

        /// <summary>
        /// データベースでトランザクションを開始します。
        /// </summary>
        /// <returns>作成したトランザクション</returns>
        [自分("で")]
        [補語("トランザクションを")]
        [手順("開始")]
        public override トランザクション トランザクションを開始()
        {
            // A transaction can only begin on an open connection, so 接続 has to succeed first.
            if (this._接続状態.State == ConnectionState.Open)
            {
                // The field keeps only the latest transaction started here.
                _トランザクション状態 = this._接続状態.BeginTransaction();
                return new トランザクション(this._トランザクション状態);
            }
            else
            {
                throw new LanderoException("データベースへ接続されていません。");
            }
        }

        /// <summary>
        /// トランザクションを完了してデータベースへデータを反映します。
        /// </summary>
        [自分("で")]
        [補語("トランザクションを")]
        [手順("完了")]
        public override void トランザクションを完了()
        {
            if (_トランザクション状態 != null)
            {
                _トランザクション状態.Commit();
                // Clearing the field lets a new transaction start and makes a second commit reach
                // the error branch below.
                _トランザクション状態 = null;
            }
            else
            {
                throw new LanderoException("トランザクションが開始されていません。");
            }
        }

        /// <summary>
        /// トランザクションを取り消してデータベースを前の状態へ戻します。
        /// </summary>
        [手順("取り消す")]
        [補語("トランザクションを")]
        [自分("で")]
        public override void トランザクションを取り消す()
        {
            if (_トランザクション状態 != null)
            {
                _トランザクション状態.Rollback();
                // Cleared as after a commit, so a repeated rollback throws instead.
                _トランザクション状態 = null;
            }
            else
            {
                throw new LanderoException("トランザクションが開始されていません。");
            }
        }

        /// <summary>
        /// サーバ
        /// </summary>
        public string サーバ
        {
            get
            {
                // A keyword that was never set comes back as an empty string, not null.
                return 値を取得("SERVER");
            }
            set
            {
                this._詳細設定["SERVER"] = value;
            }
        }

        /// <summary>
        /// Looks the keyword up in the builder and converts any stored value with Convert.ToString;
        /// a missing keyword gives string.Empty.
        /// </summary>
        private string 値を取得(string key)
        {
            object v;
            return this._詳細設定.TryGetValue(key, out v) ? Convert.ToString(v) : string.Empty;
        }

        /// <summary>
        /// ドライバ
        /// </summary>
        public string ドライバ
        {
            get
            {
                // Driver and Dsn use the builder's typed properties, while the other settings go
                // through raw keywords such as SERVER and UID.
                return this._詳細設定.Driver;
            }
            set
            {
                this._詳細設定.Driver = value;
            }
        }
        /// <summary>
        /// データソース
        /// </summary>
        public string データソース
        {
            get
            {
                return this._詳細設定.Dsn;
            }
            set
            {
                this._詳細設定.Dsn = value;
            }
        }

        /// <summary>
        /// データソースファイル
        /// </summary>
        public string データソースファイル
        {
            get
            {
                return 値を取得("FILEDSN");
            }
            set
            {
                this._詳細設定["FILEDSN"] = value;
            }
        }

        /// <summary>
        /// ユーザ名
        /// </summary>
        public string ユーザ名
        {
            get
            {
                return 値を取得("UID");
            }
            set
            {
                this._詳細設定["UID"] = value;
            }
        }

        /// <summary>
        /// パスワード
        /// </summary>
        public string パスワード
        {
            get
            {
                return 値を取得("PWD");
            }
            set
            {
                this._詳細設定["PWD"] = value;
            }
        }

        /// <summary>
        /// ポート
        /// </summary>
        public string ポート
        {
            get
            {
                return 値を取得("PORT");
            }
            set
            {
                this._詳細設定["PORT"] = value;
            }
        }

        /// <summary>
        /// データベース
        /// </summary>
        public string データベース
        {
            get
            {
                return 値を取得("DATABASE");
            }
            set
            {
                this._詳細設定["DATABASE"] = value;
            }
        }

        /// <summary>
        /// 接続文字列
        /// </summary>
        public string 接続文字列
        {
            get
            {
                // Reflects property changes made after a string was stored, although 接続 without an
                // argument still opens with the stored string.
                return this._詳細設定.ConnectionString;
            }
            set
            {
                // Assigning the builder's string replaces every setting made earlier through the
                // other properties.
                this._接続文字列 = value;
                this._詳細設定.ConnectionString = this._接続文字列;
            }
        }

        /// <summary>
        /// Connectionオブジェクト
        /// </summary>
        [除外]
        public override IDbConnection Connection
        {
            get
            {
                return this._接続状態;
            }
        }

        /// <summary>
        /// DataTableへコマンドから作成されるデータを入力します。
        /// </summary>
        /// <param name="selectCommand">データベースからデータを作成するためのコマンド</param>
        /// <param name="table">データを入力するDataTable</param>
        [除外]
        public override void FillDataTable(IDbCommand selectCommand, DataTable table)
        {
            // The adapter runs the given command on that command's own connection and transaction.
            OdbcDataAdapter da = new OdbcDataAdapter(selectCommand as OdbcCommand);
            da.Fill(table);
        }

        /// <summary>
        /// DataTableのデータでデータベースを更新します。
        /// </summary>
        /// <param name="table">データベースへ格納するデータセットテーブル</param>
        [除外]
        public override void UpdateDataTable(DataTable table)
        {
            // カラム名からSELECT句の元を作る
            var columns = new StringBuilder();
            // Joins the column names with commas; for columns Id and Name in table Items the query
            // becomes SELECT Id, Name FROM Items.
            foreach (DataColumn col in table.Columns)
            {
                if (columns.Length > 0)
                    columns.Append(", ");
                columns.Append(col.ColumnName);
            }

            // 自動生成用のコマンド生成にSELECT文が必要
            var da = new OdbcDataAdapter("SELECT " + columns.ToString() + " FROM " + table.TableName, this._接続状態);
            // The select command joins the active transaction only when one exists.
            if (this._トランザクション状態 != null)
                da.SelectCommand.Transaction = this._トランザクション状態;
            // The builder is not kept; creating it with the adapter registers it to produce the
            // INSERT, UPDATE and DELETE commands that Update needs from the select statement.
            new OdbcCommandBuilder(da);
            da.Update(table);
        }

        /// <summary>
        /// SELECTコマンドのIDbCommandオブジェクトを作成して返します。
        /// </summary>
        /// <param name="query">SELECT句を文字列で指定します。</param>
        /// <returns>SELECTコマンドを含むIDbCommandオブジェクト</returns>
        [除外]
        public override IDbCommand CreateCommand(string query)
        {
            // A command joins only the transaction active when it is created; a transaction
            // started later is not attached to it.
            var res = new OdbcCommand(query, this._接続状態);
            if (this._トランザクション状態 != null)
                res.Transaction = this._トランザクション状態;
            return res;
        }

        /// <summary>
        /// データテーブルの名前を返します。
        /// </summary>
        /// <returns>文字列型配列</returns>
        [除外]
        public override string[] GetTableNames()
        {
            // _isClosed is true when the connection is already open; only otherwise does this
            // method open it with 接続(null) and close it again with 切断, so a caller's open
            // connection stays open.
            bool _isClosed = this._接続状態.State == ConnectionState.Open;
            if (!_isClosed)
                接続(null);

            List<string> tblNames = new List<string>();
            var tbl = this._接続状態.GetSchema("Tables");
            foreach (DataRow r in tbl.Rows)
            {
                // ToUpper makes the match case-insensitive, so "table" passes while types such as
                // VIEW or SYSTEM TABLE are skipped.
                if (r["TABLE_TYPE"].ToString().ToUpper() != "TABLE") continue;
                tblNames.Add(r["TABLE_NAME"].ToString());
            }

            if (!_isClosed)
                切断();

            return tblNames.ToArray();
        }

        /// <summary>
        /// データビューの名前を返します。
        /// </summary>
        /// <returns>文字列型配列</returns>
        [除外]
        public override string[] GetViewNames()
        {
            bool _isClosed = this._接続状態.State == ConnectionState.Open;
            if (!_isClosed)
                接続(null);

            List<string> viewNames = new List<string>();
            // Every row of the Views schema is returned, with no filter on type.
            var tbl = this._接続状態.GetSchema("Views");
            foreach (DataRow r in tbl.Rows)
            {
                viewNames.Add(r["TABLE_NAME"].ToString());
            }

            if (!_isClosed)
                切断();

            return viewNames.ToArray();
        }

        /// <summary>
        /// カラム名を返します。
        /// </summary>
        /// <param name="tableName">テーブル名</param>
        /// <returns>文字列型配列</returns>
        [除外]
        public override string[] GetColumnNames(string tableName)
        {
            bool _isClosed = this._接続状態.State == ConnectionState.Open;
            if (!_isClosed)
                接続(null);

            List<string> colNames = new List<string>();
            // The restrictions leave catalog and schema open and match only the table name, so a
            // name found in several schemas returns the columns of each.
            var tbl = this._接続状態.GetSchema("Columns", new string[] { null, null, tableName });

            foreach (DataRow r in tbl.Rows)
            {
                colNames.Add(r["column_name"].ToString());
            }

            if (!_isClosed)
                切断();

            return colNames.ToArray();
        }
    }
}
