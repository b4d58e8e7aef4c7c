/*
 * Connects to a database through OLE DB and implements the connection, transaction and schema
 * operations of the base engine; Accessデータベース reuses it with a fixed provider. Property setters
 * fill a connection string builder. 接続 opens with its argument if given, then with a string stored
 * through 接続文字列, then with the builder's string. A single transaction field is set when a
 * transaction starts and cleared on commit or rollback; CreateCommand and UpdateDataTable attach
 * it to their commands. The schema listing methods open a closed connection for the call and close
 * it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using Landero;

namespace Landero.Data
{
    /// <summary>
    /// OLEDB経由でデータベースへ接続し、オブジェクトを操作します。
    /// </summary>
    [Landero.種類(DocUrl = "html/data/db/oledbdatabase.htm")]
    public class OLEデータベース : データベースエンジン
    {
        /// <summary>
        /// Holds Provider, DataSource and keyword settings; 接続 uses its string only when no
        /// argument is given and no string is stored.
        /// </summary>
        private OleDbConnectionStringBuilder _詳細設定 = new OleDbConnectionStringBuilder();
        /// <summary>
        /// The one connection shared by every method of this instance; it starts unopened.
        /// </summary>
        private OleDbConnection _接続状態 = new OleDbConnection();
        /// <summary>
        /// Set only through the 接続文字列 property; while non-empty, 接続 without an argument prefers it
        /// to the builder.
        /// </summary>
        private string _接続文字列 =  null;
        /// <summary>
        /// Active transaction, or null when none has been started or the last one was finished.
        /// </summary>
        private OleDbTransaction _トランザクション状態;

        /// <summary>
        /// データベースへ接続します。
        /// </summary>
        /// <param name="接続文字列">[省略可能] データベースへ接続するときの文字列を指定します。</param>
        [自分("へ")]
        public override void 接続([省略][で] string 接続文字列)
        {
            // Null or empty means no argument, which is how the schema methods call it.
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
                // Only an OleDbException is wrapped; other exceptions from Open pass through
                // unchanged.
                this._接続状態.Open();
            }
            catch (OleDbException ex)
            {
                // Only OleDbException is wrapped as LanderoException.
                throw new LanderoException(ex);
            }
        }

        /// <summary>
        /// データベースでトランザクションを開始します。
        /// </summary>
        /// <returns>作成したトランザクション</returns>
        [補語("トランザクションを")]
        [手順("開始")]
        [自分で]
        public override トランザクション トランザクションを開始()
        {
            // Throws unless 接続 has already opened the connection.
            if (this._接続状態.State == ConnectionState.Open)
            {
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
        [自分で]
        [手順("完了")]
        [補語("トランザクションを")]
        public override void トランザクションを完了()
        {
            if (_トランザクション状態 != null)
            {
                _トランザクション状態.Commit();
                // Resetting the field lets a new transaction start and sends a repeated commit to
                // the error branch.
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
        [補語("トランザクションを")]
        [手順("取り消す")]
        [自分で]
        public override void トランザクションを取り消す()
        {
            if (_トランザクション状態 != null)
            {

            _トランザクション状態.Rollback();
            // Cleared the same way as after a commit.
            _トランザクション状態 = null;
            }
            else
            {
                throw new LanderoException("トランザクションが開始されていません。");
            }
        }

        /// <summary>
        /// プロバイダ
        /// </summary>
        public string プロバイダ
        {
            get
            {
                // Part of the builder string that 接続 uses; Accessデータベース sets it in its
                // constructor.
                return this._詳細設定.Provider;
            }

            set
            {
                this._詳細設定.Provider = value;
            }
        }

        /// <summary>
        /// データソース
        /// </summary>
        public string データソース
        {
            get
            {
                return this._詳細設定.DataSource;
            }
            set
            {
                this._詳細設定.DataSource = value;
            }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public string 位置
        {
            get
            {
                // Location is read and written as a raw keyword; an unset value reads as an empty
                // string.
                return 値を取得("Location");
            }
            set
            {
                this._詳細設定["Location"] = value;
            }
        }

        /// <summary>
        /// Returns the builder's value for key through Convert.ToString, or string.Empty when the
        /// key is absent.
        /// </summary>
        private string 値を取得(string key)
        {
            object v;
            return this._詳細設定.TryGetValue(key, out v) ? Convert.ToString(v) : string.Empty;
        }

        /// <summary>
        /// ユーザ名
        /// </summary>
        public string ユーザ名
        {
            get
            {
                return 値を取得("User Id");
            }

            set
            {
                this._詳細設定["User Id"] = value;
            }
        }

        /// <summary>
        /// パスワード
        /// </summary>
        public string パスワード
        {
            get
            {
                return 値を取得("Password");
            }
            set
            {
                this._詳細設定["Password"] = value;
            }
        }

        /// <summary>
        /// 接続文字列
        /// </summary>
        public string 接続文字列
        {
            get
            {
                // Includes settings made after a string was stored, while 接続 without an argument
                // still uses the stored string itself.
                return this._詳細設定.ConnectionString;
            }
            set
            {
                this._接続文字列 = value;
                // Replaces every setting made earlier through Provider, DataSource and the other
                // properties.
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
        /// Gives shared code an OLE DB adapter around the command; the cast yields null for a
        /// command of another provider.
        /// </summary>
        [除外]
        public override System.Data.Common.DbDataAdapter GetDbDataAdapter(IDbCommand selectCommand)
        {
            return new OleDbDataAdapter(selectCommand as OleDbCommand);
        }

        /// <summary>
        /// Creates a builder bound to the adapter, which generates the adapter's update commands
        /// from its select command.
        /// </summary>
        [除外]
        public override System.Data.Common.DbCommandBuilder CreateCommandBuilder(System.Data.Common.DbDataAdapter adapter)
        {
            return new OleDbCommandBuilder(adapter as OleDbDataAdapter);
        }

        /// <summary>
        /// DataTableへコマンドから作成されるデータを入力します。
        /// </summary>
        /// <param name="selectCommand">データベースからデータを作成するためのコマンド</param>
        /// <param name="table">データを入力するDataTable</param>
        [除外]
        public void FillDataTable(IDbCommand selectCommand, DataTable table)
        {
            // Fills table by running the given command on that command's own connection.
            OleDbDataAdapter da = new OleDbDataAdapter(selectCommand as OleDbCommand);
            da.Fill(table);
        }

        /// <summary>
        /// DataTableのデータでデータベースを更新します。
        /// </summary>
        /// <param name="table">データベースへ格納するデータセットテーブル</param>
        [除外]
        public void UpdateDataTable(DataTable table)
        {
            // カラム名からSELECT句の元を作る
            var columns = new StringBuilder();
            // Builds a comma-separated column list; columns Id and Name in table Items give SELECT
            // Id, Name FROM Items.
            foreach (DataColumn col in table.Columns)
            {
                if (columns.Length > 0)
                    columns.Append(", ");
                columns.Append(col.ColumnName);
            }

            // 自動生成用のコマンド生成にSELECT文が必要
            var da = new OleDbDataAdapter("SELECT " + columns.ToString() + " FROM " + table.TableName, this._接続状態);
            // Assigned even when no transaction is active, in which case the value set is null.
            da.SelectCommand.Transaction = this._トランザクション状態;
            // The builder is not stored; creating it registers it with the adapter so Update has
            // INSERT, UPDATE and DELETE commands.
            new OleDbCommandBuilder(da);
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
            // Joins the transaction active at creation time, if any.
            var res = new OleDbCommand(query, this._接続状態);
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
            // _isClosed is true when the connection is already open; otherwise the connection is
            // opened here and closed again with 切断, leaving an open connection as it was.
            bool _isClosed = this._接続状態.State == ConnectionState.Open;
            if (!_isClosed)
                接続(null);

            List<string> tblNames = new List<string>();
            var tbl = this._接続状態.GetSchema("Tables");
            foreach (DataRow r in tbl.Rows)
            {
                // Only rows whose type is TABLE in upper case are kept, so views and system tables
                // are skipped.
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
            // No type filter is applied; every row of the Views schema is returned.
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
            // Catalog and schema restrictions are null, so only the table name narrows the rows.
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
