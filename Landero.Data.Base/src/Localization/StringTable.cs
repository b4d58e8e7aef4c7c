namespace Localization
{
	/// <summary>
	/// The string table of Landero.Data.Base. Its encoded bytes are not in the sources. An entry
	/// whose call site has a plain twin in 024's copy of the same class (the same statement there
	/// shows the text) returns that text; the comment names the twin. Every other entry is lost
	/// and yields the visible marker of its number, made in Lost alone.
	/// </summary>
	internal static class StringTable
	{
		private static string Lost(int number)
		{
			return "[StringTable#" + number + "]";
		}

		// GetSelectAllCommandString; twin: 024 UpdateDataTable (its older form): columns.Append(", ")
		internal static string LoadString0()
		{
			return ", ";
		}

		internal static string LoadString1()
		{
			return Lost(1);
		}

		// GetSelectAllCommandString; twin: 024 UpdateDataTable: "SELECT " + columns + " FROM " + table.TableName
		internal static string LoadString2()
		{
			return "SELECT ";
		}

		// GetSelectAllCommandString; twin: the same statement of 024 UpdateDataTable
		internal static string LoadString3()
		{
			return " FROM ";
		}

		internal static string LoadString4()
		{
			return Lost(4);
		}

		internal static string LoadString5()
		{
			return Lost(5);
		}

		// 024 ODBCデータベース.トランザクションを完了/取り消す
		internal static string LoadString6()
		{
			return "トランザクションが開始されていません。";
		}

		internal static string LoadString13()
		{
			return Lost(13);
		}

		internal static string LoadString14()
		{
			return Lost(14);
		}

		internal static string LoadString15()
		{
			return Lost(15);
		}

		internal static string LoadString16()
		{
			return Lost(16);
		}

		internal static string LoadString17()
		{
			return Lost(17);
		}

		internal static string LoadString18()
		{
			return Lost(18);
		}

		internal static string LoadString19()
		{
			return Lost(19);
		}

		internal static string LoadString20()
		{
			return Lost(20);
		}

		internal static string LoadString21()
		{
			return Lost(21);
		}

		// 024 ODBCデータベース.トランザクションを開始
		internal static string LoadString22()
		{
			return "データベースへ接続されていません。";
		}

		// 024 ODBCデータベース.サーバ
		internal static string LoadString23()
		{
			return "SERVER";
		}

		// 024 ODBCデータベース.データソースファイル
		internal static string LoadString24()
		{
			return "FILEDSN";
		}

		// 024 ODBCデータベース.ユーザ名
		internal static string LoadString25()
		{
			return "UID";
		}

		// 024 ODBCデータベース.パスワード
		internal static string LoadString26()
		{
			return "PWD";
		}

		// 024 ODBCデータベース.ポート
		internal static string LoadString27()
		{
			return "PORT";
		}

		// 024 ODBCデータベース.データベース
		internal static string LoadString28()
		{
			return "DATABASE";
		}

		// 024 ODBCデータベース.GetTableNames: GetSchema("Tables")
		internal static string LoadString29()
		{
			return "Tables";
		}

		// 024 ODBCデータベース.GetTableNames: r["TABLE_TYPE"]
		internal static string LoadString30()
		{
			return "TABLE_TYPE";
		}

		// 024 ODBCデータベース.GetTableNames: != "TABLE"
		internal static string LoadString31()
		{
			return "TABLE";
		}

		// 024 ODBCデータベース.GetTableNames: r["TABLE_NAME"]
		internal static string LoadString32()
		{
			return "TABLE_NAME";
		}

		// 024 ODBCデータベース.GetViewNames: GetSchema("Views")
		internal static string LoadString33()
		{
			return "Views";
		}

		// 024 ODBCデータベース.GetColumnNames: GetSchema("Columns", ...)
		internal static string LoadString34()
		{
			return "Columns";
		}

		// 024 ODBCデータベース.GetColumnNames: r["column_name"]
		internal static string LoadString35()
		{
			return "column_name";
		}

		internal static string LoadString41()
		{
			return Lost(41);
		}

		internal static string LoadString42()
		{
			return Lost(42);
		}
	}
}
