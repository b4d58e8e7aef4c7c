/*
 * Wraps System.Data.DataSet so scripts can add, remove, look up and clear データ表 tables, flatten a
 * table to strings, and save or load data and schema as XML. Each method forwards straight to a
 * DataSet member. The Landero attributes carry the verb and particle words for each member. The
 * properties read or rename the underlying DataSet, and 元実体 hands back the instance itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Landero;

namespace Landero.Data {
	/// <summary>
	/// C#【型 DataSet】相当のデータセット型です。
	/// </summary>
	/// <remarks>解説： 複数のデータ表をまとめて取り扱う。</remarks>
	[Landero.種類Attribute(DocUrl = "/data/db/dataset.htm")]
	public class データセット : System.Data.DataSet, Landero.ILanderoClass {

		#region データセットのメソッド

		/// <summary>
		/// データ表を加えます。
		/// </summary>
		[Landero.自分へAttribute]
		[Landero.動詞Attribute(new[] { "加える", "追加" })]
		public void 加える(
			[Landero.をAttribute] データ表 テーブル
        )
		{
			// DataTableCollection.Add throws if the table already belongs to a data set or its
			// name is already taken in this one.
			this.Tables.Add(テーブル);
		}

		/// <summary>
		/// データ表を削除します。
		/// </summary>
		[Landero.自分へAttribute]
		[Landero.動詞Attribute(new[] { "消す", "削除" })]
		public void 削除(
			[Landero.をAttribute] データ表 テーブル
        )
		{
			// DataTableCollection.Remove throws ArgumentException when the table is not in this
			// data set.
			this.Tables.Remove(テーブル);
		}

		/// <summary>
		/// 名前を指定してデータ表を取得します。
		/// </summary>
		[Landero.自分からAttribute]
		[Landero.動詞Attribute(new[] { "得る","取得する" })]
		public データ表 取得(
			[Landero.をAttribute] string 名前
        )
		{
			// Gives null in two cases: no table has this name, or the table found is a plain
			// DataTable rather than a データ表.
			return this.Tables[名前] as データ表;
		}

		/// <summary>
		/// すべてのデータを消します。
		/// </summary>
		[Landero.自分をAttribute]
		[Landero.動詞Attribute(new[] { "すべて消す", "クリア" })]
		public void すべて消す()
		{
			// DataSet.Clear empties the rows of every table but keeps the tables and their
			// columns.
			this.Clear();
		}

		/// <summary>
		/// 指定したテーブルの内容を文字列の二次元配列で返します。
		/// </summary>
		[Landero.名詞手順Attribute("一覧")]
		public string[,] 一覧(
			[Landero.既定Attribute]
			string テーブル名
		)
		{
			// An unknown name gives a null table here, so the next line throws.
			DataTable dttbl = this.Tables[テーブル名];
			// Rows are the first index and columns the second; for example, 2 rows by 3 columns
			// gives string[2,3], and table[1,2] is the last column of the second row.
			string[,] table = new string[dttbl.Rows.Count, dttbl.Columns.Count];

			int r = 0;
			foreach (DataRow rw in dttbl.Rows)
			{
				int c = 0;
				foreach (DataColumn col in dttbl.Columns)
				{
					// Values go through ToString, so a database null (DBNull) becomes an empty
					// string.
					table[r, c++] = rw[col].ToString();
				}
				r++;
			}
			return table;
		}

		/// <summary>
		/// データセットをXMLとして保存します。
		/// </summary>
		[Landero.自分をAttribute]
		public void 保存(
            [Landero.へAttribute]
            string ファイル名
        )
		{
			// WriteXml with only a file name writes the data without its schema, which is why
			// スキーマとして保存 is a separate step.
			this.WriteXml( ファイル名);
		}

		/// <summary>
		/// データセットのスキーマを保存します。
		/// </summary>
		[Landero.自分をAttribute]
		[Landero.手順名Attribute(new[] { "スキーマとして", "保存" })]
		public void スキーマとして保存(
            [Landero.へAttribute]
			string ファイル名
        )
		{
			this.WriteXmlSchema( ファイル名);
		}

		/// <summary>
		/// XMLからデータセットを読み込む。
		/// </summary>
		[Landero.自分へAttribute]
		public void 読み込む(
            [Landero.をAttribute]
			string ファイル名
        )
		{
			// Loading the schema first with スキーマとして読み込む gives columns their saved types; without
			// it ReadXml infers columns from the XML.
			this.ReadXml( ファイル名);
		}

		/// <summary>
		/// スキーマを読み込む。
		/// </summary>
		[Landero.自分へAttribute]
		[Landero.手順名Attribute(new[] { "スキーマとして", "読み込む" })]
		public void スキーマとして読み込む(
            [Landero.をAttribute]
			string ファイル名
        )
		{
			this.ReadXmlSchema( ファイル名);
		}

		#endregion



		#region プロパティ

		/// <summary>
		/// テーブル名一覧
		/// </summary>
		public string[] テーブル一覧
		{
			get
			{
				// Names are listed in collection order, so index i matches the table at index i in
				// 表一覧.
				string[] list = new string[this.Tables.Count];
				int i = 0;
				foreach( DataTable dt in this.Tables )
				{
					list[i++] = dt.TableName;
				}
				return list;
			}
		}

		/// <summary>
		/// データセットに含まれるデータ表の一覧
		/// </summary>
		public データ表[] 表一覧
		{
			get
			{
				データ表[] list = new データ表[this.Tables.Count];
				int i=0;
				foreach(DataTable t in this.Tables) {
					// The as cast leaves a null entry for any table that is not a データ表, so the
					// length always equals テーブル数 but entries may be null.
					list[i] =
						(t as データ表);
					i++;
				}
				return list;
			}
		}

		/// <summary>
		/// データ表の数
		/// </summary>
		public int テーブル数
		{
			get { return this.Tables.Count; }
		}

		/// <summary>
		/// データセットの名前
		/// </summary>
		public string 名前
		{
			get { return this.DataSetName; }
			set { this.DataSetName = value; }
		}

		/// <summary>
		/// データセットが属している名前空間の名
		/// </summary>
		public string 名前空間
		{
			get { return this.Namespace; }
			set { this.Namespace = value; }
		}

		/// <summary>
		/// XML名前空間の接頭辞
		/// </summary>
		public string 接頭詞
		{
			get { return this.Prefix; }
			set { this.Prefix = value; }
		}

		/// <summary>
		/// システムデータ型
		/// </summary>
		public DataSet 元実体
		{
			// The class itself is a DataSet, so the raw object is just this instance.
			get { return this; }
		}

		#endregion

	}
}
