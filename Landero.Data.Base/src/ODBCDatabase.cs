using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using System.Reflection;
using Localization;

namespace Landero.Data
{

    ///<summary>ODBCデータベースを表します</summary>
    [種類(DocUrl = "/data/db/odbcdatabase.htm")]
    public class ODBCデータベース : データベースエンジン
    {
        private OdbcConnectionStringBuilder connectionStringBuilder = new OdbcConnectionStringBuilder();
        private String connectionString;
        private OdbcConnection connection = new OdbcConnection();
        private OdbcTransaction transaction;

    /// <summary>
    /// データベースに接続する
    /// </summary>
    [自分へ]
    public override void 接続([で, 省略] String 接続文字列)
    {
        // Precedence: an argument string, then a string set through 接続文字列, then the one built from
        // the individual properties.
        if (String.IsNullOrEmpty(接続文字列))
        {
            if (!String.IsNullOrEmpty(this.connectionString))
            {
                this.connection.ConnectionString = this.connectionString;
            }
            // With no property set, the connection keeps the string an earlier 接続 was given (a call after 切断
            // opens it again).
            else if (this.connectionStringBuilder.Count > 0)
            {
                this.connection.ConnectionString = this.connectionStringBuilder.ConnectionString;
            }
        }
        else
        {
            this.connection.ConnectionString = 接続文字列;
        }

        try
        {
            this.connection.Open();
        }
        catch (OdbcException ex)
        {
            // Wraps the ODBC error in the script runtime's exception type.
            throw new LanderoException(ex);
        }
        // For a query without its table's key Mono reads SQLPrimaryKeys, unbinds the column but keeps its length
        // buffer bound, then reads SQLStatistics on the same statement: MariaDB's driver ends the program there
        // (SIGSEGV in SQLFetch). Told that the driver has no SQLPrimaryKeys, Mono finds keys by SQLStatistics alone
        // (GetDbDataAdapter lets it read SQLPrimaryKeys for a query holding its table's primary key).
        if (this.connection.Driver.Contains("maodbc"))
        {
            this.SetNoSqlPrimaryKeys(true);
        }
    }

    private void SetNoSqlPrimaryKeys(bool value)
    {
        object providerInfo = typeof(OdbcConnection).GetProperty("ProviderInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.connection);
        providerInfo.GetType().GetProperty("NoSqlPrimaryKeys", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(providerInfo, value);
    }

    /// <summary>
    /// Whether every column of the query with a base table comes from one table and the query holds all columns of that
    /// table's primary key (MariaDB's index PRIMARY, read by SQLStatistics as Mono reads it: by the table's name alone).
    /// </summary>
    private bool HoldsPrimaryKey(OdbcCommand command)
    {
        DataTable columns;
        using (var reader = command.ExecuteReader(CommandBehavior.KeyInfo | CommandBehavior.SchemaOnly))
        {
            columns = reader.GetSchemaTable();
        }
        var tables = new HashSet<String>();
        var names = new HashSet<String>();
        foreach (DataRow row in columns.Rows)
        {
            // A computed column has no base table: it is no other table, nor a column of the key.
            if (!String.IsNullOrEmpty(row["BaseTableName"] as String))
            {
                tables.Add(row["BaseTableName"] as String);
                names.Add(row["BaseColumnName"] as String);
            }
        }
        if (tables.Count != 1)
        {
            return false;
        }
        var key = OdbcCatalog.GetSchema(this.CreateCommand(null), OdbcMetaDataCollectionNames.Indexes, null, null, tables.First()).Select("INDEX_NAME = 'PRIMARY'");
        return key.Length > 0 && key.All(k => names.Contains(k["COLUMN_NAME"] as String));
    }

    /// <summary>
    /// トランザクションを開始する
    /// </summary>
    [自分で]
    [補語("トランザクションを")]
    [手順("開始")]
    public override トランザクション トランザクションを開始()
    {
        if (this.connection.State == ConnectionState.Open)
        {
            // The transaction is kept so that CreateCommand enlists every later command in it. It
            // is not cleared after commit or rollback.
            this.transaction = this.connection.BeginTransaction();
            return new トランザクション(this.transaction);
        }
        else
        {
            throw new LanderoException(StringTable.LoadString22());
        }
    }

    /// <summary>
    /// トランザクションを完了する
    /// </summary>
    [自分で]
    [補語("トランザクションを")]
    [手順("完了")]
    public override void トランザクションを完了()
    {
        // Throws when no transaction has been started on this instance.
        if (this.transaction != null)
        {
            this.transaction.Commit();
            this.transaction = null;
        }
        else
        {
            throw new LanderoException(StringTable.LoadString6());
        }
    }

    /// <summary>
    /// トランザクションを取り消す
    /// </summary>
    [自分で]
    [補語("トランザクションを")]
    [手順("取り消す")]
    public override void トランザクションを取り消す()
    {
        if (this.transaction != null)
        {
            this.transaction.Rollback();
            this.transaction = null;
        }
        else
        {
            throw new LanderoException(StringTable.LoadString6());
        }
    }

    ///<summary>サーバのアドレスを取得、設定します</summary>
    public String サーバ
    {
        get
        {
            // A key never set reads as "", as ドライバ does (the builder's indexer throws for it).
            return this.connectionStringBuilder.TryGetValue(StringTable.LoadString23(), out object value) ? value.ToString() : "";
        }
        set
        {
            this.connectionStringBuilder[StringTable.LoadString23()] = value;
        }
    }

    ///<summary>ドライバ名を取得、設定します</summary>
    public String ドライバ
    {
        get
        {
            return this.connectionStringBuilder.Driver;
        }
        set
        {
            this.connectionStringBuilder.Driver = value;
        }
    }

    ///<summary>データベースのDSNを取得、設定します</summary>
    public String データソース
    {
        get
        {
            return this.connectionStringBuilder.Dsn;
        }
        set
        {
            this.connectionStringBuilder.Dsn = value;
        }
    }

    ///<summary>データソースファイル</summary>
    public String データソースファイル
    {
        get
        {
            return this.connectionStringBuilder.TryGetValue(StringTable.LoadString24(), out object value) ? value.ToString() : "";
        }
        set
        {
            this.connectionStringBuilder[StringTable.LoadString24()] = value;
        }
    }

    ///<summary>データベースのログインユーザを取得、設定します</summary>
    public String ユーザ名
    {
        get
        {
            return this.connectionStringBuilder.TryGetValue(StringTable.LoadString25(), out object value) ? value.ToString() : "";
        }
        set
        {
            this.connectionStringBuilder[StringTable.LoadString25()] = value;
        }
    }

    ///<summary>データベースのログインパスワードを取得、設定します</summary>
    public String パスワード
    {
        get
        {
            return this.connectionStringBuilder.TryGetValue(StringTable.LoadString26(), out object value) ? value.ToString() : "";
        }
        set
        {
            this.connectionStringBuilder[StringTable.LoadString26()] = value;
        }
    }

    ///<summary>ポート番号を取得、設定します</summary>
    public String ポート
    {
        get
        {
            return this.connectionStringBuilder.TryGetValue(StringTable.LoadString27(), out object value) ? value.ToString() : "";
        }
        set
        {
            this.connectionStringBuilder[StringTable.LoadString27()] = value;
        }
    }

    ///<summary>データベース</summary>
    public String データベース
    {
        get
        {
            return this.connectionStringBuilder.TryGetValue(StringTable.LoadString28(), out object value) ? value.ToString() : "";
        }
        set
        {
            this.connectionStringBuilder[StringTable.LoadString28()] = value;
        }
    }

    ///<summary>データベースの接続文字列を取得、設定します</summary>
    public String 接続文字列
    {
        get
        {
            return this.connectionStringBuilder.ConnectionString;
        }
        set
        {
            // The raw string is kept as well, so 接続 uses it as given, even if the builder would
            // normalize it.
            this.connectionString = value;
            this.connectionStringBuilder.ConnectionString = this.connectionString;
        }
    }

    [除外]
    public override IDbConnection Connection
    {
        get
        {
            return this.connection;
        }
    }

    [除外]
    public override DbDataAdapter GetDbDataAdapter(IDbCommand selectCommand)
    {
        // On MariaDB Mono reads SQLPrimaryKeys only for a query holding its table's primary key, where SQLStatistics
        // does not follow (see 接続): the key is the primary key, not the first unique index by name (whose columns
        // Mono also marks NOT NULL, so a nullable unique column holding NULL failed to load).
        if (this.connection.Driver.Contains("maodbc"))
        {
            // The query's columns are read with SQLStatistics alone, as an earlier query may have left the setting off.
            this.SetNoSqlPrimaryKeys(true);
            this.SetNoSqlPrimaryKeys(!this.HoldsPrimaryKey((OdbcCommand)selectCommand));
        }
        return new OdbcDataAdapter(selectCommand as OdbcCommand);
    }

    [除外]
    public override DbCommandBuilder CreateCommandBuilder(DbDataAdapter adapter)
    {
        return new OdbcCommandBuilder(adapter as OdbcDataAdapter);
    }

    [除外]
    public override IDbCommand CreateCommand(string query)
    {
        var command = new OdbcCommand(query, this.connection);
        // ODBC requires commands on a connection with an open transaction to carry that
        // transaction.
        if (this.transaction != null)
        {
            command.Transaction = this.transaction;
        }
        return command;
    }

    protected override IDbDataParameter CreateParameter(IDbCommand command, object value)
    {
        var p = ((OdbcCommand)command).CreateParameter();
        // After the value is set, ResetOdbcType lets the parameter infer its ODBC type from that
        // value. 無 goes as DBNull, SQL NULL (a null Value is sent as the column's default: '' on MariaDB).
        p.Value = value ?? DBNull.Value; //実際の値によって、パラメータの型を自動変換させる
        p.ResetOdbcType();
        return p;
    }

    [除外]
    public override String[] GetTableNames()
    {
        // Opens the connection only for the schema query and closes it again, so the caller's
        // connection state is preserved.
        bool isOpen = this.connection.State == ConnectionState.Open;
        if (!isOpen)
        {
            this.接続(null);
        }
        var strs = new List<String>();
        var dt = OdbcCatalog.GetSchema(this.CreateCommand(null), StringTable.LoadString29());
        foreach (DataRow drow in dt.Rows)
        {
            // Filters schema rows by a type column, comparing in upper case so the match ignores
            // case.
            if (drow[StringTable.LoadString30()].ToString().ToUpper() != StringTable.LoadString31())
            {
                continue;
            }

            strs.Add(drow[StringTable.LoadString32()].ToString());
        }
        if (!isOpen)
        {
            this.切断();
        }
        return strs.ToArray();
    }

    [除外]
    public override String[] GetViewNames()
    {
        bool isOpen = this.connection.State == ConnectionState.Open;
        if (!isOpen)
        {
            this.接続(null);
        }
        var strs = new List<String>();
        var dt = OdbcCatalog.GetSchema(this.CreateCommand(null), StringTable.LoadString33());
        foreach (DataRow drow in dt.Rows)
        {
            strs.Add(drow[StringTable.LoadString32()].ToString());
        }
        if (!isOpen)
        {
            this.切断();
        }
        return strs.ToArray();
    }

    [除外]
    public override String[] GetColumnNames(string tableName)
    {
        var strs = new List<String>();

        // Restriction order follows the ODBC schema: catalog, schema, table. This needs an already
        // open connection.
        String[] restrictions = { null, null, tableName };
        var dt = OdbcCatalog.GetSchema(this.CreateCommand(null), StringTable.LoadString34(), restrictions);
        foreach (DataRow drow in dt.Rows)
        {
            strs.Add(drow[StringTable.LoadString35()].ToString());
        }

        return strs.ToArray();
    }
}

}
