/*
 * Abstract query bound to the engine given at construction. Each method takes the command from
 * DbCommand, optionally binds a Hashtable or array of values through the engine's BindParameters,
 * and then runs it through the engine's ReadRows, ReadScalar, FetchTable or ExecuteCommand, which
 * open and close the connection as needed. Binding replaces the command's parameters in place, so
 * an overload without values runs with whatever was bound last.
 */
using System.Collections;
using System.Data;

namespace Landero.Data {
	/// <summary>
	/// データベースに送るクエリです。
	/// </summary>
	[Landero.種類Attribute(DocUrl = "/data/db/query.htm")]
	public abstract class データベースクエリ形 : Landero.ILanderoClass {

		//---------------------------------//

		#region データベースクエリの値

		/// <summary>
		/// ADO.Netクエリ
		/// </summary>
		abstract public System.Data.IDbCommand DbCommand { get; }

		#endregion

		/// <summary>
		/// Set once in the constructor; every run goes through this engine's connection.
		/// </summary>
		private データベースエンジン _basedDbEngine;

		public データベースクエリ形( データベースエンジン engine)
		{
			this._basedDbEngine = engine;
		}

		//---------------------------------//

		#region クエリの実行

		/// <summary>
		/// 取得を行います。
		/// </summary>
		[Landero.自分をAttribute]
		public object[][] 取得() {
			IDbCommand command = this.DbCommand;
			// Runs with the command's current parameters, which may be left over from an earlier
			// bound call.
			return 	this._basedDbEngine.ReadRows( command );
		}

		/// <summary>
		/// 取得を行います。
		/// </summary>
		[Landero.自分をAttribute]
		public object[][] 取得(
            [Landero.としてAttribute]
            Hashtable バインド変数辞書
        )
		{
			IDbCommand command = this.DbCommand;
			// The earlier parameters are cleared and replaced by these named values before the
			// rows are read.
			this._basedDbEngine.BindParameters( command, バインド変数辞書);
			return this._basedDbEngine.ReadRows( command );
		}

		/// <summary>
		/// 取得を行います。
		/// </summary>
		[Landero.自分をAttribute]
		public object[][] 取得(
            [Landero.としてAttribute]
            object[] バインド変数一覧
        )
		{
			IDbCommand command = this.DbCommand;
			this._basedDbEngine.BindParameters( command, バインド変数一覧);
			return this._basedDbEngine.ReadRows( command );
		}

		/// <summary>
		/// 最初の一行だけ取得します。
		/// </summary>
		/// <returns>最初の行。行がなければ null</returns>
		[Landero.自分をAttribute]
		[Landero.手順名Attribute(new[] { "一行だけ", "取得" })]
		public object[] 一行だけ取得()
		{
			IDbCommand command = this.DbCommand;
			object[][] rows = this._basedDbEngine.ReadRows( command );
			// All rows are read, but only the first is returned; with no rows the result is null
			// rather than an empty array.
			if(rows.Length == 0)
				return null;
			return rows[0];
		}

		/// <summary>
		/// 値だけ取得します。
		/// </summary>
		/// <returns>取得の結果</returns>
		[Landero.自分をAttribute]
		[Landero.手順名Attribute(new[] { "値だけ", "取得" })]
		public object 値だけ取得()
		{
			IDbCommand command = this.DbCommand;
			// ExecuteScalar gives the first column of the first row, or null when there are no
			// rows.
			return this._basedDbEngine.ReadScalar(command);
		}

		/// <summary>
		/// 取得した結果をデータ表として得ます。
		/// </summary>
		[Landero.自分をAttribute]
		[Landero.手順名Attribute(new[] { "データ表として", "取得" })]
		public データ表 データ表として取得()
		{
			IDbCommand command = this.DbCommand;
			// FetchTable runs the command three times (twice for the schema and once for the rows)
			// and returns a new table whose Note holds this command's text.
			return this._basedDbEngine.FetchTable(command);
		}

		/// <summary>
		/// 取得した結果をデータ表として得ます。
		/// </summary>
		/// <param name="バインド変数辞書">バインド変数の辞書</param>
		/// <returns>取得の結果</returns>
		[Landero.自分をAttribute]
		[Landero.手順名Attribute(new[] { "データ表として", "取得" })]
		public データ表 データ表として取得(
            [Landero.としてAttribute]
			Hashtable バインド変数辞書
        )
		{
			IDbCommand command = this.DbCommand;
			this._basedDbEngine.BindParameters( command, バインド変数辞書);
			return this._basedDbEngine.FetchTable(command);
		}

		/// <summary>
		/// 取得した結果をデータ表として得ます。
		/// </summary>
		/// <param name="バインド変数一覧">バインド変数の配列</param>
		/// <returns>取得の結果</returns>
		[Landero.自分をAttribute]
		[Landero.手順名Attribute(new[] { "データ表として", "取得" })]
		public データ表 データ表として取得(
            [Landero.としてAttribute]
			object[] バインド変数一覧
        )
		{
			IDbCommand command = this.DbCommand;
			this._basedDbEngine.BindParameters( command, バインド変数一覧);
			return this._basedDbEngine.FetchTable(command);
		}

		/// <summary>
		/// 検索だけでなくINSERT, UPDATE, DELETE等の文書を実行します。
		/// </summary>
		[Landero.自分をAttribute]
		public int 実行()
		{
			IDbCommand command = this.DbCommand;
			// Returns the affected row count; connect and execute failures come back as
			// LanderoException.
			return this._basedDbEngine.ExecuteCommand(command);
		}

		/// <summary>
		/// バインド変数を指定して実行します。
		/// </summary>
		[Landero.自分をAttribute]
		public int 実行(
            [Landero.としてAttribute]
            Hashtable バインド変数辞書
        )
		{
			IDbCommand command = this.DbCommand;
			this._basedDbEngine.BindParameters( command, バインド変数辞書);
			return this._basedDbEngine.ExecuteCommand(command);
		}

		/// <summary>
		/// バインド変数を指定して実行します。
		/// </summary>
		[Landero.自分をAttribute]
		public int 実行(
            [Landero.としてAttribute]
            object[] バインド変数一覧
        )
		{
			IDbCommand command = this.DbCommand;
			this._basedDbEngine.BindParameters( command, バインド変数一覧);
			return this._basedDbEngine.ExecuteCommand(command);
		}

		#endregion



		#region 元実体

		/// <summary>
		/// System.Data.IDbCommand型オブジェクト
		/// </summary>
		public IDbCommand 元実体
		{
			// The same command object the query runs, so changes made to it here affect later
			// runs.
			get { return this.DbCommand; }
		}

		#endregion

	}
}
