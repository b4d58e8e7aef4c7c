/*
 * Connects to SQL Server and implements the connection, transaction and schema operations of the
 * base engine. Settings such as server, database, credentials, timeout and pooling are kept in a
 * connection string builder. 接続 opens with its argument if given, then with a string stored
 * through 接続文字列, then with the builder's string. A single transaction field is set when a
 * transaction starts and cleared on commit or rollback; CreateCommand and UpdateDataTable attach
 * it to their commands. The schema listing methods open a closed connection for the call and close
 * it again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Landero;

namespace Landero.Data
{
    /// <summary>
    /// SQLServerデータベースへ接続し、オブジェクトを操作します。
    /// </summary>
    [種類(DocUrl = "html/data/db/dbsqlserver.htm")]
    public class SQLServerデータベース : データベースエンジン
    {
        /// <summary>
        /// Holds typed settings that 接続 uses only when it gets no argument and no string is stored.
        /// </summary>
        private SqlConnectionStringBuilder _詳細設定 = new SqlConnectionStringBuilder();
        /// <summary>
        /// The one connection used by every method here; バージョン reads from it.
        /// </summary>
        private SqlConnection _接続状態 = new SqlConnection();
        /// <summary>
        /// Set only through the 接続文字列 property; while non-empty, 接続 without an argument prefers it
        /// to the builder.
        /// </summary>
        private string _接続文字列;
        /// <summary>
        /// Active transaction, or null when none.
        /// </summary>
        private SqlTransaction _トランザクション状態;

        /// <summary>
        /// データベースへ接続します。
        /// </summary>
        /// <param name="接続文字列">[省略可能] データベースへ接続するときの文字列を指定します。</param>
        [自分("へ")]
        public override void 接続([で][省略] string 接続文字列)
        {
            // Null or empty falls back first to the stored string, then to the builder.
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
                // Unlike the ODBC and OLE DB engines, every exception from Open is wrapped as a
                // LanderoException here.
                this._接続状態.Open();
            }
            catch (Exception ex)
            {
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
            // A transaction needs an open connection, so 接続 must be called first.
            if (this._接続状態.State == ConnectionState.Open)
            {
                this._トランザクション状態 = this._接続状態.BeginTransaction();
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
        [補語("トランザクションを")]
        [自分で]
        [手順("完了")]
        public override void トランザクションを完了() 
        {
            if (_トランザクション状態 != null)
            {
                this._トランザクション状態.Commit();
                // Resetting the field lets a new transaction begin and makes a repeated commit
                // throw below.
                this._トランザクション状態 = null;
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
        [自分で]
        [補語("トランザクションを")]
        public override void トランザクションを取り消す()
        {
            if (_トランザクション状態 != null)
            {

                this._トランザクション状態.Rollback();
                // Cleared as after a commit, so a second rollback throws.
                this._トランザクション状態 = null;
            }
            else
            {
                throw new LanderoException("トランザクションが開始されていません。");
            }
        }

        /// <summary>
        /// Windows認証
        /// </summary>
        public bool Windows認証
        {
            get
            {
                // When true, the server is reached with the Windows account of the process instead
                // of ユーザ名 and パスワード.
                return this._詳細設定.IntegratedSecurity;
            }
            set
            {
                this._詳細設定.IntegratedSecurity = value;
            }
        }

        /// <summary>
        /// データベース
        /// </summary>
        public string データベース
        {
            get
            {
                // Stored as the builder's initial catalog.
                return this._詳細設定.InitialCatalog;
            }
            set
            {
                this._詳細設定.InitialCatalog = value;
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
        /// 接続文字列
        /// </summary>
        public string 接続文字列
        {
            get
            {
                return this._詳細設定.ConnectionString;
            }
            set
            {
                // Assigning the builder's string replaces settings made earlier through the typed
                // properties, and later property changes do not alter the stored string that 接続
                // prefers.
                this._接続文字列 = value;
                this._詳細設定.ConnectionString = this._接続文字列;
            }
        }

        /// <summary>
        /// ユーザ名
        /// </summary>
        public string ユーザ名
        {
            get
            {
                return this._詳細設定.UserID;
            }
            set
            {
                this._詳細設定.UserID = value;
            }
        }

        /// <summary>
        /// パスワード
        /// </summary>
        public string パスワード
        {
            get
            {
                return this._詳細設定.Password;
            }
            set
            {
                this._詳細設定.Password = value;
            }
        }

        /// <summary>
        /// 接続タイムアウト時間
        /// </summary>
        public int 接続タイムアウト時間
        {
            get
            {
                // Measured in seconds.
                return this._詳細設定.ConnectTimeout;
            }
            set
            {
                this._詳細設定.ConnectTimeout = value;
            }
        }

        /// <summary>
        /// 接続プール使用
        /// </summary>
        public bool 接続プール使用
        {
            get
            {
                // When false, the pool size settings have no effect.
                return this._詳細設定.Pooling;
            }
            set
            {
                this._詳細設定.Pooling = value;
            }
        }

        /// <summary>
        /// 最小プール数
        /// </summary>
        public int 最小プール数
        {
            get
            {
                return this._詳細設定.MinPoolSize;
            }
            set
            {
                this._詳細設定.MinPoolSize = value;
            }
        }

        /// <summary>
        /// 最大プール数
        /// </summary>
        public int 最大プール数
        {
            get
            {
                return this._詳細設定.MaxPoolSize;
            }
            set
            {
                this._詳細設定.MaxPoolSize = value;
            }
        }

        /// <summary>
        /// バージョン
        /// </summary>
        public string バージョン
        {
            get
            {
                // Read from the connection rather than the builder, so it is only available while
                // the connection is open.
                return this._接続状態.ServerVersion;
            }
        }

        /// <summary>
        /// 接続状態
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
        /// Gives shared code a SQL Server adapter around the command; the cast yields null for a
        /// command of another provider.
        /// </summary>
        [除外]
        public override System.Data.Common.DbDataAdapter GetDbDataAdapter(IDbCommand selectCommand)
        {
            return new SqlDataAdapter(selectCommand as SqlCommand);
        }

        /// <summary>
        /// Creates a builder bound to the adapter so the adapter's update commands are generated
        /// from its select command.
        /// </summary>
        [除外]
        public override System.Data.Common.DbCommandBuilder CreateCommandBuilder(System.Data.Common.DbDataAdapter adapter)
        {
            return new SqlCommandBuilder(adapter as SqlDataAdapter);
        }

        /// <summary>
        /// DataTableへコマンドから作成されるデータを入力します。
        /// </summary>
        /// <param name="selectCommand">データベースからデータを作成するためのコマンド</param>
        /// <param name="table">データを入力するDataTable</param>
        [除外]
        public void FillDataTable(IDbCommand selectCommand, DataTable table)
        {
            // The adapter runs the command on that command's own connection and transaction.
            SqlDataAdapter da = new SqlDataAdapter(selectCommand as SqlCommand);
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
            // Builds the column list for the select statement; columns Id and Name in table Items
            // give SELECT Id, Name FROM Items.
            foreach (DataColumn col in table.Columns)
            {
                if (columns.Length > 0)
                    columns.Append(", ");
                columns.Append(col.ColumnName);
            }

            // 自動生成用のコマンド生成にSELECT文が必要
            var da = new SqlDataAdapter("SELECT " + columns.ToString() + " FROM " + table.TableName, this._接続状態);
            // Assigned even with no active transaction, in which case null is set.
            da.SelectCommand.Transaction = this._トランザクション状態;
            // The builder is not stored; creating it with the adapter registers it to supply the
            // INSERT, UPDATE and DELETE commands that Update uses.
            new SqlCommandBuilder(da);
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
            // Joins only the transaction active when the command is created.
            var res = new SqlCommand(query, this._接続状態);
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
            // opened here and closed again with 切断, so a caller's open connection stays open.
            bool _isClosed = this._接続状態.State == ConnectionState.Open;
            if (!_isClosed)
                接続(null);

            List<string> tblNames = new List<string>();
            var tbl = this._接続状態.GetSchema("Tables");
            foreach (DataRow r in tbl.Rows)
            {
                // Only rows typed BASE TABLE are kept, so rows of any other type, such as VIEW,
                // are skipped.
                if (r["TABLE_TYPE"].ToString().ToUpper() != "BASE TABLE") continue;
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
            // Every row of the Views schema is returned without filtering.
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
            // Catalog and owner restrictions are null, so tables of the same name in different
            // schemas all contribute their columns.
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
