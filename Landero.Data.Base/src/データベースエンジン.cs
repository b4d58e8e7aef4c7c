/*
 * Abstract base for database engines: a subclass supplies the connection, commands, data adapters,
 * command builder and lists of table, view and column names, and this class builds every
 * script-facing read, write and update on them. Reads end in ReadRows, ReadScalar, FetchTable or
 * FillTable, and writes end in ExecuteCommand. Each of these checks whether Connection is already
 * open, opens it with 接続(null) if not, and closes it with 切断 only in that case, so a connection
 * the caller opened stays open. Bind variables arrive as a Hashtable of named values or an array
 * of positional ones. データ表.Note keeps the command text that filled a table, so 更新 can rebuild an
 * adapter from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Landero.Data;

namespace Landero.Data {
	/// <summary>
	/// 全てのデータベースエンジンの抽象基底クラスです。
	/// </summary>
	[Landero.種類Attribute(DocUrl = "/data/db/dbdatabase.htm")]
	public abstract class データベースエンジン : ILanderoClass, IDisposable
	{

		//---------------------------------//

		#region 接続状態フラグ

		/// <summary>
		/// System.Data.ConnectionState に対応する接続状態です。
		/// </summary>
		[Landero.列挙体( typeof(ConnectionState) )]
		public enum 接続状態 : int
		{
			/// <summary>
			/// Each member takes the value of the matching ConnectionState member, so an int cast
			/// converts either way without a lookup.
			/// </summary>
			接続済み =  (int)System.Data.ConnectionState.Open,
			未接続   =  (int)System.Data.ConnectionState.Closed,
			接続中   =  (int)System.Data.ConnectionState.Connecting,
			実行中   =  (int)System.Data.ConnectionState.Executing,
			断絶     =  (int)System.Data.ConnectionState.Broken,
			検索中   =  (int)System.Data.ConnectionState.Fetching,
		}

		#endregion

		/// <summary>
		/// dispose の実行状態を表す
		/// </summary>
		private bool _disposed = false;

		//---------------------------------//

		#region データベースエンジンの操作メソッド

		/// <summary>
		/// データベース管理システム (DBMS) への接続を確立する手続きです。
		/// </summary>
		/// <param name="接続文字列">
		/// DBMSへの接続に必要なパラメータを表す文字列です。
		/// </param>
		public abstract void 接続(
            [でAttribute]
            [省略Attribute]
            string 接続文字列
        );

		/// <summary>
		/// データを更新するためのトランザクションを開始する手続きです。
		/// </summary>
		[Landero.自分でAttribute]
		public abstract トランザクション トランザクションを開始();

		/// <summary>
		/// トランザクション内の一連の操作を確定させ、データの整合性を保証する手続きです。
		/// </summary>
		[Landero.自分でAttribute]
		public abstract void トランザクションを完了();

		/// <summary>
		/// トランザクション内で実行された全ての変更を破棄し、トランザクション開始前の状態に戻す手続きです。
		/// </summary>
		[Landero.自分でAttribute]
		public abstract void トランザクションを取り消す();

		/// <summary>
		/// 現在の接続オブジェクトです。
		/// </summary>
		[Landero.除外Attribute]
		public abstract IDbConnection Connection { get; }

		/// <summary>
		/// Expected to return a provider adapter whose select command is the given one; FetchTable,
		/// FillTable and 更新 use it.
		/// </summary>
		[Landero.除外Attribute]
		public abstract DbDataAdapter GetDbDataAdapter(IDbCommand selectCommand);

		/// <summary>
		/// Used only by 更新, which calls it on the adapter before Update and does not keep the
		/// returned builder.
		/// </summary>
		[Landero.除外Attribute]
		public abstract DbCommandBuilder CreateCommandBuilder(DbDataAdapter adapter);

		/// <summary>
		/// SQL文からコマンドを作成します。
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		[Landero.除外Attribute]
		public abstract IDbCommand CreateCommand(string query);

		/// <summary>
		/// テーブルが存在する, 作成 and テーブル名一覧 call this without opening the connection first.
		/// </summary>
		[Landero.除外Attribute]
		public abstract string[] GetTableNames();
		[Landero.除外Attribute]
		public abstract string[] GetViewNames();
		/// <summary>
		/// 見出し一覧を取得 opens the connection around this call when it was closed.
		/// </summary>
		[Landero.除外Attribute]
		public abstract string[] GetColumnNames(string tableName);

		/// <summary>
		/// 現在のデータベース接続を切断します。
		/// </summary>
		[Landero.自分からAttribute]
		public virtual void 切断()
		{
			// After Dispose the connection has been disposed, so this returns before touching it;
			// Dispose calls 切断 before it sets the flag, so that last close still runs.
			if(this._disposed == true) return; // 解放したら呼ばない。
			IDbConnection connection = Connection;
			// ConnectionState とは System.Data.ConnectionState である。
			if(connection.State != ConnectionState.Closed)
				connection.Close();
		}

		/// <summary>
		/// データベースクエリを生成し返します。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <returns>出力があるデータベースクエリ</returns>
		/// <remarks>
		/// オーバーライド可能。
		/// </remarks>
		[Landero.自分でAttribute]
		public virtual データベースクエリ形 クエリを作る([Landero.からAttribute] string SQL文)
		{
			// The query object keeps this engine, so its later 取得 and 実行 calls go through this
			// engine's ReadRows, FetchTable and ExecuteCommand.
			return new データベースクエリ( this, CreateCommand( SQL文 ) );
		}

		/// <summary>
		/// データベースから取得を行います。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <returns>取得の結果</returns>
		[Landero.自分からAttribute]
		public object[][] 取得(
            [Landero.をAttribute]
            string SQL文
        )
		{
			// A null command gives a null result here, whereas 一行だけ取得 goes through SelectData and
			// gets an empty array instead.
			IDbCommand command = this.CreateCommand( SQL文 );
			if(command == null)
				return null;
			return this.ReadRows( command );
		}

		/// <summary>
		/// データベースから取得を行います。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <param name="バインド変数辞書">バインド変数の辞書</param>
		/// <returns>取得の結果</returns>
		[Landero.自分からAttribute]
		public object[][] 取得(
			[Landero.をAttribute] string SQL文,
			[Landero.としてAttribute] Hashtable バインド変数辞書
        )
		{
			IDbCommand command = CreateCommand( SQL文 );
			if(command == null)
				return null;
			// Binding happens on the new command before ReadRows opens the connection and runs it.
			this.BindParameters( command, バインド変数辞書);
            return this.ReadRows(command);
		}

		/// <summary>
		/// データベースから取得を行います。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <param name="バインド変数一覧">バインド変数の配列</param>
		/// <returns>取得の結果</returns>
		[Landero.自分からAttribute]
		public object[][] 取得(
			[Landero.をAttribute] string SQL文,
			[Landero.としてAttribute] object[] バインド変数一覧
        )
		{
			IDbCommand command = CreateCommand( SQL文 );
			if(command == null)
				return null;
			this.BindParameters( command, バインド変数一覧);
            return this.ReadRows(command);
		}

		/// <summary>
		/// Parameters are cleared first, so a command that is run again, as a データベースクエリ's is, does
		/// not keep values from an earlier bind. Each entry becomes a named parameter whose name is
		/// the key's ToString; for example {"id": 5} gives parameter "id" with value 5. Entries
		/// follow Hashtable enumeration order, so this suits named placeholders.
		/// </summary>
		internal void BindParameters(IDbCommand command, Hashtable 拡張データ) {
			command.Parameters.Clear();
			foreach(DictionaryEntry kvp in 拡張データ) {
				IDbDataParameter parameter = this.CreateParameter(command, kvp.Value);
				parameter.ParameterName = kvp.Key.ToString();
				command.Parameters.Add(parameter);
			}
		}

		/// <summary>
		/// Parameters get no name and keep the array's order; for example {5, "a"} adds two
		/// parameters, 5 first and then "a". This suits positional placeholders. A null array
		/// throws in the foreach after the old parameters have been cleared.
		/// </summary>
		internal void BindParameters(IDbCommand command, object[] 拡張データ) {
			command.Parameters.Clear();
			foreach(object kvp in 拡張データ) {
				IDbDataParameter parameter = this.CreateParameter(command, kvp);
				command.Parameters.Add(parameter);
			}
		}

		/// <summary>
		/// The base version only sets Value and leaves type and direction to the provider; a
		/// subclass overrides this to set more.
		/// </summary>
		protected virtual IDbDataParameter CreateParameter(IDbCommand command, Object value) {
			IDbDataParameter dp = command.CreateParameter();
			dp.Value = value;
			return dp;
		}

		/// <summary>
		/// 最初の一行だけ取得します。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <returns>最初の行。行がなければ null</returns>
		[Landero.自分からAttribute]
		[Landero.手順名Attribute(new[] { "一行だけ", "取得" })]
		public object[] 一行だけ取得(
            [Landero.をAttribute]
            string SQL文
        )
		{
			// SelectData reads every row before the first is taken. With no rows, or when
			// CreateCommand gave null, the array is empty and the result is null.
			object[][] rows = SelectData(SQL文);
			if(rows.Length == 0)
				return null;
			return rows[0];
		}

		/// <summary>
		/// 値だけ取得します。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <returns>取得の結果</returns>
		[Landero.自分からAttribute]
		[Landero.手順名Attribute(new[] { "値だけ", "取得" })]
		public object 値だけ取得(
			[Landero.をAttribute] string SQL文
        )
		{
			// ExecuteScalar gives the first column of the first row: null when there are no rows,
			// and DBNull when that value is a database null.
			return SelectValue(SQL文);
		}

		/// <summary>
		/// データ表の全列を取得してデータ表へ読み込みます。
		/// </summary>
		/// <param name="table">データ表</param>
		[Landero.自分からAttribute]
		[Landero.手順名Attribute(new[] { "取得" })]
		public void 取得(
			[Landero.へAttribute] データ表 table
        )
		{
			// The command text is built from the given table's own columns and table name, so the
			// table must already have a TableName set.
			IDbCommand command = this.CreateCommand(this.GetSelectAllCommandString(table));
			this.FillTable(table, command);
		}

		/// <summary>
		/// 取得した結果をデータ表へ読み込みます。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <param name="バインド変数辞書">バインド変数の辞書</param>
		/// <param name="table">データ表</param>
		[Landero.自分からAttribute]
		[Landero.手順名Attribute(new[] { "取得" })]
		public void 取得(
			[Landero.をAttribute] string SQL文,
			[Landero.としてAttribute] Hashtable バインド変数辞書,
			[Landero.へAttribute] データ表 table
        )
		{
			IDbCommand command = CreateCommand( SQL文 );
			this.BindParameters(command, バインド変数辞書);
			// FillTable writes the SQL into Note, so a later 更新 on this table reuses this query
			// for the adapter.
			this.FillTable(table, command);
		}

		/// <summary>
		/// 取得した結果をデータ表へ読み込みます。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <param name="バインド変数一覧">バインド変数の配列</param>
		/// <param name="table">データ表</param>
		[Landero.自分からAttribute]
		[Landero.手順名Attribute(new[] { "取得" })]
		public void 取得(
			[Landero.をAttribute] string SQL文,
			[Landero.としてAttribute] object[] バインド変数一覧,
			[Landero.へAttribute] データ表 table
        )
		{
			IDbCommand command = CreateCommand( SQL文 );
            this.BindParameters( command, バインド変数一覧);
            this.FillTable(table, command);
		}

		/// <summary>
		/// 取得した結果をデータ表へ読み込みます。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <param name="table">データ表</param>
		[Landero.自分からAttribute]
		[Landero.手順名Attribute(new[] { "取得" })]
		public void 取得(
			[Landero.をAttribute] string SQL文,
			[Landero.へAttribute] データ表 table
        )
		{
			IDbCommand command = CreateCommand( SQL文 );
			this.FillTable(table, command);
		}

		/// <summary>
		/// データベースから取得したデータをデータ表として得ます。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <returns>SELECT 文で得られるデータを入れたデータ表</returns>
		[Landero.自分からAttribute]
		[Landero.手順名Attribute(new[] { "データ表として", "取得" })]
		public データ表 データ表として取得(
			[Landero.をAttribute] string SQL文
        )
		{
			IDbCommand command = CreateCommand( SQL文 );
			if(command == null)
				return null;
			// FetchTable always builds a new データ表; the 取得 overloads taking a table fill the
			// caller's table instead.
			return this.FetchTable(command);
		}

		[Landero.除外Attribute]
		public virtual string GetSelectAllCommandString(DataTable table) {
			StringBuilder colsCommand = new StringBuilder();
			foreach(DataColumn c in table.Columns) {
				if(colsCommand.Length > 0) colsCommand.Append(Localization.StringTable.LoadString0());
				colsCommand.Append(c.ColumnName);
			}
			if(colsCommand.Length == 0) colsCommand.Append(Localization.StringTable.LoadString1());
			return Localization.StringTable.LoadString2() + colsCommand.ToString() + Localization.StringTable.LoadString3() + table.TableName;
		}

		/// <summary>
		/// データベースから取得したデータをデータ表として得ます。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <param name="バインド変数辞書">バインド変数の辞書</param>
		/// <returns>取得の結果</returns>
		[Landero.自分からAttribute]
		[Landero.手順名Attribute(new[] { "データ表として", "取得" })]
		public データ表 データ表として取得(
			[Landero.をAttribute] string SQL文,
			[Landero.としてAttribute] Hashtable バインド変数辞書
        )
		{
			IDbCommand command = CreateCommand( SQL文 );
			if(command == null)
				return null;
			this.BindParameters( command, バインド変数辞書);
			return this.FetchTable(command);
		}

		/// <summary>
		/// データベースから取得したデータをデータ表として得ます。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <param name="バインド変数一覧">バインド変数の配列</param>
		/// <returns>取得の結果</returns>
		[Landero.自分からAttribute]
		[Landero.手順名Attribute(new[] { "データ表として", "取得" })]
		public データ表 データ表として取得(
			[Landero.をAttribute] string SQL文,
			[Landero.としてAttribute] object[] バインド変数一覧
        )
		{
			IDbCommand command = CreateCommand( SQL文 );
			if(command == null)
				return null;
			this.BindParameters( command, バインド変数一覧);
			return this.FetchTable(command);
		}


		#region クエリの実行

		/// <summary>
		/// INSERT, UPDATE, DELETE等の文書を実行します。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <returns>影響を受けた行数</returns>
		[Landero.自分でAttribute]
		public int 実行(
            [Landero.をAttribute]
            string SQL文
        )
		{
			// Errors raised while creating the command are wrapped, unlike the bound overloads
			// below, which return 0 when CreateCommand gives null.
			return ExecuteNonQueryToSqlText(SQL文);
		}

		/// <summary>
		/// SQL文を実行します。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <param name="バインド変数辞書">バインド変数の辞書</param>
		/// <returns>影響を受けた行数</returns>
		[Landero.自分でAttribute]
		public int 実行(
			[Landero.をAttribute] string SQL文,
			[Landero.としてAttribute] Hashtable バインド変数辞書
        )
		{
			IDbCommand command = CreateCommand( SQL文 );
			if(command == null)
				return 0;
			this.BindParameters( command, バインド変数辞書);
			// Returns the affected row count from ExecuteNonQuery, with connect and execute
			// failures already wrapped in LanderoException.
			return ExecuteCommand(command);
		}

		/// <summary>
		/// SQL文を実行します。
		/// </summary>
		/// <param name="SQL文">データベースクエリ文字列</param>
		/// <param name="バインド変数一覧">バインド変数の配列</param>
		/// <returns>影響を受けた行数</returns>
		[Landero.自分でAttribute]
		public int 実行(
			[Landero.をAttribute] string SQL文,
			[Landero.としてAttribute] object[] バインド変数一覧
        )
		{
			IDbCommand command = CreateCommand( SQL文 );
			if(command == null)
				return 0;
			this.BindParameters( command, バインド変数一覧);
			return ExecuteCommand(command);
		}

		#endregion



		/// <summary>
		/// データベースをデータ表と等しくするように変更する手続きです。
		/// </summary>
		/// <param name="データ表">反映するデータ表</param>
		/// <exception cref="LanderoException">
		/// データ表が指定されていない場合や接続が得られない場合に発生します。
		/// </exception>
		[Landero.自分でAttribute]
		public void 更新(
			[Landero.をAttribute] データ表 データ表
        )
		{
			if(データ表 == null)
				throw new LanderoException(Localization.StringTable.LoadString4());

			IDbConnection connection = Connection;
			if( connection == null)
				throw new LanderoException(Localization.StringTable.LoadString5());

			// The state is saved so that the connection is closed at the end only if this method
			// opened it.
			bool connectionAlreadyOpen = connection.State == ConnectionState.Open;
			if(!connectionAlreadyOpen)
				this.接続(null);

			string commandString;
			// Note holds the text that FetchTable or FillTable used to fill this table, so the
			// adapter selects the same shape the rows came from. A table filled some other way
			// falls back to the all-columns text.
			if(データ表.Note != null) {
				commandString = データ表.Note;
			}
			else {
				commandString = GetSelectAllCommandString(データ表);
			}
			IDbCommand c = CreateCommand(commandString);
			DbDataAdapter dadp = GetDbDataAdapter(c);
			// This is called for its effect on the adapter that Update then uses.
			CreateCommandBuilder(dadp);
			// AddWithKey lets the adapter add missing columns together with key information while
			// it works on this table.
			dadp.MissingSchemaAction = MissingSchemaAction.AddWithKey;
			// Update sends the table's added, changed and deleted rows to the database according
			// to each row's RowState.
			dadp.Update(データ表);
			if(!connectionAlreadyOpen)
				this.切断();
		}



		/// <summary>
		/// テーブルのカラム名一覧を得る。
		/// </summary>
		/// <param name="テーブル名">テーブル名</param>
		/// <returns>カラム名の集合</returns>
		[Landero.自分でAttribute]
		[Landero.補語Attribute("見出し一覧を")]
		[Landero.動詞Attribute("取得")]
		public string[] 見出し一覧を取得(
			[Landero.からAttribute] string テーブル名)
		{
			IDbConnection connection = Connection;
			if(connection == null)
				throw new LanderoException(Localization.StringTable.LoadString5());

			bool connectionAlreadyOpen = connection.State == ConnectionState.Open;
			if(!connectionAlreadyOpen)
				this.接続(null);

			string[] columns = this.GetColumnNames( テーブル名);

			if(!connectionAlreadyOpen)
				this.切断();

			return columns;
		}

		/// <summary>
		/// テーブルが存在するか。
		/// </summary>
		[Landero.自分Attribute("に")]
		[Landero.手順名Attribute(new[] { "テーブルが", "存在" })]
		public bool テーブルが存在する(
			[Landero.というAttribute]
			string テーブル名)
		{
			string[] tableNames = this.GetTableNames();
			bool r = false;
			for(int i=0; i < tableNames.Length; i++) {
				// The comparison ignores case under the current culture, so "Users" matches
				// "USERS". The scan stops at the first match, and an empty name list gives false.
				if(tableNames[i].Equals( テーブル名, StringComparison.CurrentCultureIgnoreCase ) ) {
					r = true;
					break;
				}
			}
			return r;
		}

		/// <summary>
		/// 指定した名前のテーブルが存在するかを返します。
		/// </summary>
		/// <param name="表">データ表</param>
		/// <param name="テーブル名">テーブル名</param>
		/// <returns>テーブルが存在すれば true</returns>
		[Landero.自分でAttribute]
		[Landero.手順名Attribute(new[] { "作成" })]
		public bool 作成(
			[Landero.をAttribute] データ表 表,
			[Landero.としてAttribute] string テーブル名)
		{
			string[] tableNames = this.GetTableNames();
			bool r = false;
			for(int i=0; i < tableNames.Length; i++) {
				// Returns true only when GetTableNames already holds テーブル名, using the same
				// case-insensitive comparison as テーブルが存在する.
				if(tableNames[i].Equals( テーブル名, StringComparison.CurrentCultureIgnoreCase ) ) {
					r = true;
					break;
				}
			}
			return r;
		}

		/// <summary>
		/// ビューが存在するか。
		/// </summary>
		[Landero.自分Attribute("に")]
		[Landero.手順名Attribute(new[] { "ビューが", "存在" })]
		public bool ビューが存在する(
			[Landero.というAttribute]
			string テーブル名)
		{
			// Same scan as テーブルが存在する, but over GetViewNames.
			string[] tableNames = this.GetViewNames();
			bool r = false;
			for(int i=0; i < tableNames.Length; i++) {
				if(tableNames[i].Equals( テーブル名, StringComparison.CurrentCultureIgnoreCase ) ) {
					r = true;
					break;
				}
			}
			return r;
		}

		#endregion

		//---------------------------------//

		#region データベースの情報

		/// <summary>
		/// データベース管理システム (DBMS) の接続状態
		/// </summary>
		public ConnectionState 状態
		{
			get
			{
				// A missing connection reads as Closed rather than throwing.
				return this.Connection == null ? ConnectionState.Closed : this.Connection.State;
			}
		}

		/// <summary>
		/// データベースに含まれるテーブル名の集合
		/// </summary>
		public string[] テーブル名一覧
		{
			get { return GetTableNames(); }
		}

		/// <summary>
		/// データベースに含まれるビュー名の集合
		/// </summary>
		public string[] ビュー名一覧
		{
			get { return GetViewNames(); }
		}

		#endregion

		//---------------------------------//

		#region 元実体

		/// <summary>
		/// データベース型オブジェクト
		/// </summary>
		public IDbConnection 元実体
		{
			// Exposes the subclass's Connection as is.
			get { return this.Connection; }
		}

		#endregion

		//---------------------------------//

		#region データベース実行

		private int ExecuteNonQueryToSqlText(string SQL文)
		{
			IDbConnection connection = Connection;
			IDbCommand command;
			try {
				// Errors while building the command are wrapped in LanderoException so script
				// callers see one exception type.
				command = CreateCommand(SQL文);
			}
			catch(Exception e) {
				throw new LanderoException(e);
			}
			// ExecuteCommand opens and closes the connection as needed and wraps its failures.
			return ExecuteCommand(command);
		}

		internal int ExecuteCommand(IDbCommand dbCommand)
		{
			IDbConnection connection = Connection;
			if(connection == null)
				throw new LanderoException(Localization.StringTable.LoadString5());

			// The open state is captured before connecting, so a connection the caller opened is
			// left open afterwards.
			bool connectionAlreadyOpen = connection.State == ConnectionState.Open;
			try {
				if(!connectionAlreadyOpen) this.接続(null);
			}
			catch(Exception e) {
				throw new LanderoException(e);
			}

			int dmlCount = 0;
			try {
				// The connection was opened above if needed; failures here are wrapped in
				// LanderoException.
				dmlCount = dbCommand.ExecuteNonQuery();
			}
			catch(Exception e) {
				throw new LanderoException(e);
			}

			if(!connectionAlreadyOpen)
				this.切断();
			return dmlCount;
		}

		internal データ表 FetchTable(IDbCommand command)
		{
			IDbConnection connection = Connection;
			if(connection == null)
				throw new LanderoException(Localization.StringTable.LoadString5());

			bool connectionAlreadyOpen = connection.State == ConnectionState.Open;
			// The two ExecuteReader calls below need an open connection, so this happens before
			// any schema work.
			if(!connectionAlreadyOpen) this.接続(null);

			DbDataAdapter w = this.GetDbDataAdapter(command);
			データ表 dataTable = new データ表();
			// Note remembers the query so 更新 can later rebuild an adapter for this same table.
			dataTable.Note = command.CommandText;
			// The schema is loaded before the rows so columns, types and keys come from the data
			// source rather than being guessed from the values.
			// Its columns are データ列, as a script's are (the adapter's own DataColumns were 無 in 列一覧, without 名前 after 列を取得).
			DataTable schema = new DataTable();
			// FillSchema goes into a separate table, so that the columns added to dataTable can be
			// new データ列 objects that copy its settings.
			w.FillSchema(schema, SchemaType.Source);
			// For a query without the primary key the key may be a unique index whose columns may be NULL, made NOT NULL
			// by the schema (rows holding NULL there were #901): those columns take NULL as the source says, and give no key.
			DataTable columns, bases;
			// The plain schema's rows line up with column ordinals, and its AllowDBNull is OR'ed
			// below with the FillSchema column's, so a column stays nullable if either source says
			// it may hold NULL.
			using(IDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
				columns = reader.GetSchemaTable();
			// A key is one table's: in a query whose columns come from more tables (a JOIN) it may repeat (#901), so there is none.
			using(IDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo))
				bases = reader.GetSchemaTable();
			// Type, length, auto-increment and read-only settings come from FillSchema;
			// AllowDBNull is the only one merged with the reader schema.
			foreach(DataColumn c in schema.Columns)
				dataTable.Columns.Add(new データ列(c.ColumnName) { DataType = c.DataType, AllowDBNull = c.AllowDBNull || (bool)columns.Rows[c.Ordinal]["AllowDBNull"], AutoIncrement = c.AutoIncrement, MaxLength = c.MaxLength, ReadOnly = c.ReadOnly });
			DataColumn[] key = null;
			// The key is kept only when no key column allows NULL and fewer than two distinct
			// (BaseSchemaName, BaseTableName) pairs appear among the rows with a non-empty
			// BaseTableName. A query on one table with a non-null id keeps key [id]; a join of two
			// tables gives two pairs and no key. An empty PrimaryKey yields an empty key.
			if(!Array.Exists(schema.PrimaryKey, c => dataTable.Columns[c.Ordinal].AllowDBNull)
				&& new DataView(bases, "BaseTableName <> ''", null, DataViewRowState.CurrentRows).ToTable(true, "BaseSchemaName", "BaseTableName").Rows.Count < 2)
				key = Array.ConvertAll(schema.PrimaryKey, c => dataTable.Columns[c.ColumnName]);
			// Rows are loaded before the key is set, so duplicate key values cannot stop the fill.
			// The command runs a third time here.
			w.Fill(dataTable);
			// A table joined to itself gives its key though the key may repeat in the rows (#901): the key is set only when they hold it.
			try { dataTable.PrimaryKey = key; } catch(ArgumentException) { }

			// Closes the connection only if this method opened it, leaving a caller's open
			// connection as it was.
			if(!connectionAlreadyOpen)
				this.切断();

			return dataTable;
		}

		internal void FillTable(データ表 dataTable, IDbCommand command)
		{
			IDbConnection connection = Connection;
			if(connection == null)
				throw new LanderoException(Localization.StringTable.LoadString5());

			bool connectionAlreadyOpen = connection.State == ConnectionState.Open;
			if(!connectionAlreadyOpen) this.接続(null);

			// Note is set before filling, so even a table filled into by the caller remembers
			// which query produced it.
			dataTable.Note = command.CommandText;
			DbDataAdapter w = this.GetDbDataAdapter(command);
			// Fill adds the rows to whatever the table already holds; when the table has a primary
			// key, rows with a matching key are refreshed instead of added.
			w.Fill(dataTable);

			if(!connectionAlreadyOpen)
				this.切断();
		}

		protected object[][] SelectData(string query)
		{
			IDbCommand command = CreateCommand(query);
			// An empty string[][] is returned as object[][] through array covariance, so callers
			// see no rows rather than null.
			if(command == null)
				return new string[][] { };
			return this.ReadRows( command );
		}

		/// <summary>
		/// Unlike the 取得 overloads, this never returns null: with no rows the array is empty.
		/// </summary>
		internal object[][] ReadRows(IDbCommand command)
		{
			IDbConnection connection = Connection;
			if(connection == null)
				throw new LanderoException(Localization.StringTable.LoadString5());

			bool connectionAlreadyOpen = connection.State == ConnectionState.Open;
			if(!connectionAlreadyOpen)
				this.接続(null);

			IDataReader dataReader;
			try {
				dataReader = command.ExecuteReader();
			}
			catch(Exception e) {
				throw new LanderoException(e);
			}

			List<Object[]> records = new List<Object[]>();
			// Every row is buffered in memory before returning, and only the first result set is
			// read.
			while(dataReader.Read()) {
				object[] record = new Object[dataReader.FieldCount];
				for(int i = 0; i < dataReader.FieldCount; i++) {
					// GetValue returns DBNull for a database null, so callers see DBNull rather
					// than null.
					record[i] = dataReader.GetValue(i);
				}
				records.Add(record);
			}
			// The reader is closed before 切断, since most providers do not allow closing a
			// connection that still has an open reader.
			dataReader.Close();
			if(!connectionAlreadyOpen)
				this.切断();
			return records.ToArray();
		}

		protected object SelectValue(string query)
		{
			IDbCommand command = CreateCommand(query);
			if(command == null)
				return null;
			// A null command gives null, the same result ExecuteScalar gives for an empty result.
			return this.ReadScalar(command);
		}

		internal object ReadScalar(IDbCommand command)
		{
			IDbConnection connection = Connection;
			if(connection == null)
				throw new LanderoException(Localization.StringTable.LoadString5());

			bool connectionAlreadyOpen = connection.State == ConnectionState.Open;
			if(!connectionAlreadyOpen)
				this.接続(null);

			object tempResult;
			try {
				// The connection is opened above if needed, and errors are wrapped as elsewhere.
				tempResult = command.ExecuteScalar();
			}
			catch(Exception e) {
				throw new LanderoException(e);
			}

			if(!connectionAlreadyOpen)
				this.切断();
			return tempResult;
		}

		#endregion

		//---------------------------------//

		#region 破棄

		public void Dispose()
		{
			// 切断 runs while _disposed is still false, so the connection is closed before it is
			// disposed.
			this.切断();
			this.Connection.Dispose();
			// Once this is set, 切断 returns at once, so later calls do not touch the disposed
			// connection.
			this._disposed = true;
		}

		#endregion

	}
}
