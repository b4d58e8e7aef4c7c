/*
 * Runs SQL queries through a database engine supplied at construction, on the command that each
 * subclass exposes through DbCommand. Every public method reads DbCommand once. It may bind
 * parameters onto that command from a Hashtable or an object array, then passes the same command
 * to the engine to read rows, read one value, fill a データ表, or run a non-query. Binding always
 * happens before execution so the engine sees the parameters on the command it runs. The engine
 * reference is the only state the methods share.
 */
namespace Landero.Data;
using System;
using System.Collections;
using System.Data;

/// <summary>
/// <p><see cref="データベースエンジン"/>型を使ってデータベースにクエリ (問い合わせ) を発行するのに使われます。</p>
/// <p>データベースからデータを取得するには<see cref="取得"/>, <see cref="一行だけ取得"/>, <see cref="値だけ取得"/>を使います。データベースを操作するには<see cref="実行"/>を使います。挿入(insert), 更新(update), 削除(delete)などするために使います。</p>
/// <p>どの手順でもバインド変数を指定する引数を追加することができます。</p>
/// </summary>
[種類(DocUrl="/data/db/query.htm")]
public abstract class データベースクエリ型 : ILanderoClass
{
   /// <summary>
   /// Assigned once in the constructor and used by every method for binding and execution; the
   /// constructor does not check it for null.
   /// </summary>
   private データベースエンジン engine;

   /// <summary>
   /// Each method reads this once into a local so that binding and execution act on the same
   /// command object.
   /// </summary>
   public abstract IDbCommand DbCommand{ get; }

   public データベースクエリ型(データベースエンジン engine)
   {
      this.engine = engine;
   }

   /// <summary>
   /// クエリを実行し、結果を表形式の配列を返します。
   /// </summary>
   /// <returns><c>Object[][]</c></returns>
   [自分を]public object[][] 取得()
   {
      IDbCommand cmd = this.DbCommand;
      return this.engine.SelectData(cmd);
   }
   /// <summary>
   /// クエリを実行し、結果を表形式の配列を返します。
   /// </summary>
   /// <returns><c>Object[][]</c></returns>
   [自分を]public object[][] 取得([として] Hashtable バインド変数辞書)
   {
      IDbCommand cmd = this.DbCommand;
      // Parameters are attached to cmd in place, so this must precede SelectData or the query
      // would run without them.
      this.engine.bindParameters( cmd, バインド変数辞書 );
      return this.engine.SelectData(cmd);
   }
   /// <summary>
   /// クエリを実行し、結果を表形式の配列を返します。
   /// </summary>
   /// <returns><c>Object[][]</c></returns>
   [自分を]public object[][] 取得([として] object[] バインド変数一覧)
   {
      IDbCommand cmd = this.DbCommand;
      // Same flow as the dictionary overload; the engine handles how the array entries are bound.
      this.engine.bindParameters( cmd, バインド変数一覧 );
      return this.engine.SelectData(cmd);
   }

   /// <summary>
   /// SQL文のクエリを実行し、結果の最初の行のみを返します。
   /// </summary>
   /// <returns><c>Object[]</c> or <c>null</c></returns>
   [自分を][手順名("一行だけ","取得")]
   public object[] 一行だけ取得()
   {
      IDbCommand cmd = this.DbCommand;
      object[][] table = this.engine.SelectData(cmd);
      // Zero rows gives null rather than an exception; with three rows only table[0] is returned
      // and the rest are discarded.
      if(table.Length == 0)
      {
         return null;
      }
      return table[0];
   }

   /// <summary>
   /// SQL文のクエリを実行し、結果の最初の行の最初の列の値を返します。
   /// </summary>
   /// <returns><c>Object</c></returns>
   [自分を][手順名("値だけ","取得")]
   public object 値だけ取得()
   {
      IDbCommand cmd = this.DbCommand;
      // The engine picks out the single value itself, so no row array is built here.
      return this.engine.SelectValue(cmd);
   }

   /// <summary>
   /// SQL文のクエリを実行し、結果を<see cref="データ表"/>で返します。
   /// </summary>
   /// <returns><see cref="データ表"/></returns>
   [自分を][手順名("データ表として","取得")]
   public データ表 データ表として取得()
   {
      IDbCommand cmd = this.DbCommand;
      // A new table is created on every call and filled by the engine, so callers never share a
      // result.
      データ表 result = new データ表();
      this.engine.fillTable(result, cmd);
      return result;
   }
   /// <summary>
   /// SQL文のクエリを実行し、結果を<see cref="データ表"/>で返します。
   /// </summary>
   /// <returns><see cref="データ表"/></returns>
   [手順名("データ表として","取得")][自分を]public データ表 データ表として取得([として] Hashtable バインド変数辞書)
   {
      IDbCommand cmd = this.DbCommand;
      this.engine.bindParameters( cmd, バインド変数辞書 );
      データ表 result = new データ表();
      this.engine.fillTable(result, cmd);
      return result;
   }
   /// <summary>
   /// SQL文のクエリを実行し、結果を<see cref="データ表"/>で返します。
   /// </summary>
   /// <returns><see cref="データ表"/></returns>
   [自分を][手順名("データ表として","取得")]
   public データ表 データ表として取得([として] object[] バインド変数一覧)
   {
      IDbCommand cmd = this.DbCommand;
      this.engine.bindParameters( cmd, バインド変数一覧 );
      データ表 result = new データ表();
      this.engine.fillTable(result, cmd);
      return result;
   }

   /// <summary>
   /// クエリを実行し、影響を受けた行の数を返します。
   /// </summary>
   /// <returns><c>int</c></returns>
   [自分で]public int 実行()
   {
      IDbCommand cmd = this.DbCommand;
      // The engine's affected-row count is returned unchanged.
      return this.engine.executeNonQuery(cmd); 
   }
   /// <summary>
   /// クエリを実行し、影響を受けた行の数を返します。
   /// </summary>
   /// <returns><c>int</c></returns>
   [自分で]public int 実行([として] Hashtable バインド変数辞書)
   {
      IDbCommand cmd = this.DbCommand;
      this.engine.bindParameters( cmd, バインド変数辞書 );
      return this.engine.executeNonQuery(cmd); 
   }
   /// <summary>
   /// クエリを実行し、影響を受けた行の数を返します。
   /// </summary>
   /// <returns><c>int</c></returns>
   [自分で]public int 実行([として] object[] バインド変数一覧)
   {
      IDbCommand cmd = this.DbCommand;
      this.engine.bindParameters( cmd, バインド変数一覧 );
      return this.engine.executeNonQuery(cmd); 
   }
}
