using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Landero.Tests.Data
{
    /// <summary>
    /// ODBCデータベース (Landero.Data.Base) from scripts run by the Launcher, against PostgreSQL and MariaDB on
    /// 127.0.0.1 through unixODBC (tests/servers/start-db.sh starts both with the user and database landero).
    /// Each test works on a table of its own.
    /// </summary>
    public class DatabaseTests
    {
        static readonly string PostgreSql = Environment.GetEnvironmentVariable("LANDERO_PG_ODBC")
            ?? "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=landero;Uid=landero;Pwd=landero";
        static readonly string MariaDb = Environment.GetEnvironmentVariable("LANDERO_MARIADB_ODBC")
            ?? "Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=landero;Uid=landero;Pwd=landero";

        public static IEnumerable<object[]> Servers => new[] { new object[] { "PostgreSQL" }, new object[] { "MariaDB" } };

        static string ConnectionOf(string server) => server == "PostgreSQL" ? PostgreSql : MariaDb;

        /// <summary>Connects, makes the table afresh with the rows 1 甲 and 2 乙, then runs the body.</summary>
        static string Run(string server, string table, string body)
        {
            return LauncherProcess.Run(
                "DBは、ODBCデータベース()\n" +
                "DBへ「" + ConnectionOf(server) + "」で接続する\n" +
                "DBで「DROP TABLE IF EXISTS " + table + "」を実行する\n" +
                "DBで「CREATE TABLE " + table + " (id INT PRIMARY KEY, name VARCHAR(20))」を実行する\n" +
                "DBで「INSERT INTO " + table + " (id, name) VALUES (1, '甲'), (2, '乙')」を実行する\n" +
                body.Replace("表名", table), timeoutSeconds: 30);
        }

        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_CreatesATableChangesAndReadsItsRows(string server)
        {
            string output = Run(server, "landero_rows",
                "件数は、DBで「UPDATE 表名 SET name = '丙' WHERE id = 2」を実行\n" +
                "コンソールへ「更新:」&件数を表示して改行する\n" +
                "DBで「DELETE FROM 表名 WHERE id = 1」を実行する\n" +
                "全部は、DBから「SELECT id, name FROM 表名」を取得\n" +
                "コンソールへ「行:」&全部を表示して改行する\n" +
                "DBから切断する\n" +
                "コンソールへ「切断後:」&(DBから「SELECT COUNT(*) FROM 表名」を値だけ取得したもの)を表示して改行する\n");

            Assert.Contains("更新:1", output);
            // A query after 切断 opens the connection again with the string 接続 was given.
            Assert.Contains("切断後:1", output);
            string rows = Regex.Match(output, "行:.*").Value;
            Assert.Contains("丙", rows);
            Assert.DoesNotContain("甲", rows);
        }

        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_QueriesIntoAValueARowAndDataTables(string server)
        {
            string output = Run(server, "landero_query",
                "数は、DBから「SELECT COUNT(*) FROM 表名」を値だけ取得\n" +
                "コンソールへ「数:」&数を表示して改行する\n" +
                "先頭は、DBから「SELECT id, name FROM 表名 ORDER BY id DESC」を一行だけ取得\n" +
                "コンソールへ「先頭:」&先頭を表示して改行する\n" +
                "結果は、DBから「SELECT id, name FROM 表名 ORDER BY id DESC」をデータ表として取得\n" +
                "コンソールへ「行数:」&結果の行数を表示して改行する\n" +
                "コンソールへ「一覧:」&結果の一覧を表示して改行する\n" +
                "別表は、データ表()\n" +
                "DBから「SELECT name FROM 表名」を別表へ取得\n" +
                "コンソールへ「列数:」&別表の列数を表示して改行する\n");

            Assert.Contains("数:2", output);
            string first = Regex.Match(output, "先頭:.*").Value;
            Assert.Matches("2.*乙", first);
            Assert.DoesNotContain("甲", first);
            Assert.Contains("行数:2", output);
            // In the order of the query, not in that of the primary key.
            Assert.Matches("一覧:.*乙.*甲", output);
            Assert.Contains("列数:1", output);
        }

        /// <summary>A query without the table's key gives its table (on MariaDB the search for the key ended the program);
        /// one with the key still gets its key.</summary>
        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_QueryWithoutTheKeyGivesADataTable(string server)
        {
            string output = Run(server, "landero_nokey",
                "数表は、DBから「SELECT COUNT(*) AS n FROM 表名」をデータ表として取得\n" +
                "コンソールへ「数:」&数表の一覧を表示して改行する\n" +
                "鍵表は、DBから「SELECT id, name FROM 表名」をデータ表として取得\n" +
                "コンソールへ「鍵:」&鍵表の主キーを表示して改行する\n");

            Assert.Contains("数:{{2}}\n鍵:{id}", output);
        }

        /// <summary>The key of 「SELECT *」 is the primary key beside a unique column, and NULL in that column reads (on MariaDB the key
        /// was the unique index first by name, its column made NOT NULL: #901 "Failed to enable constraints"); a query holding
        /// that column but not the primary key reads with no key (the unique index was its key on both servers: #901), and one
        /// holding the primary key and a computed column has the primary key (on MariaDB the computed column was another table).</summary>
        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_KeyIsThePrimaryKeyBesideAUniqueColumn(string server)
        {
            string output = Run(server, "landero_goods",
                "DBで「ALTER TABLE 表名 ADD email VARCHAR(40) UNIQUE」を実行する\n" +
                "結果は、DBから「SELECT * FROM 表名」をデータ表として取得\n" +
                "コンソールへ「鍵:」&結果の主キー&結果の行数を表示して改行する\n" +
                "結果は、DBから「SELECT email, name FROM 表名」をデータ表として取得\n" +
                "コンソールへ「鍵なし:」&結果の主キー&結果の行数を表示して改行する\n" +
                "結果は、DBから「SELECT id, email, name, id * 2 AS twice FROM 表名」をデータ表として取得\n" +
                "コンソールへ「計算:」&結果の主キー&結果の行数を表示して改行する\n" +
                "DBで「DROP TABLE 表名」を実行する\n");

            Assert.Contains("鍵:{id}2\n鍵なし:{}2\n計算:{id}2", output);
        }

        /// <summary>A query whose columns come from two tables has no key, as a table's key repeats in a JOIN (the key of one
        /// of the tables was the key: #901 "Failed to enable constraints"); so has a table joined to itself whose key repeats.</summary>
        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_JoinOfTwoTablesHasNoKey(string server)
        {
            string output = Run(server, "landero_join",
                "DBで「DROP TABLE IF EXISTS 表名_moves」を実行する\n" +
                "DBで「CREATE TABLE 表名_moves (id INT PRIMARY KEY, goods INT, qty INT)」を実行する\n" +
                "DBで「INSERT INTO 表名_moves VALUES (1, 1, 3), (2, 1, 5)」を実行する\n" +
                "結果は、DBから「SELECT g.id, g.name, m.qty FROM 表名 g JOIN 表名_moves m ON m.goods = g.id」をデータ表として取得\n" +
                "コンソールへ「鍵:」&結果の主キー&結果の行数を表示して改行する\n" +
                "親は、DBから「SELECT p.id, m.name FROM 表名 m JOIN 表名 p ON p.id = 1」をデータ表として取得\n" +
                "コンソールへ「親:」&親の主キー&親の行数を表示して改行する\n" +
                "DBで「DROP TABLE 表名_moves」を実行する\n");

            Assert.Contains("鍵:{}2", output);
            Assert.Contains("親:{}2", output);
        }

        /// <summary>A table read from the database has データ列 columns, as a script's table has: 列一覧 gives them (was {無,無}) and
        /// one got by its number has its 名前 (was #130).</summary>
        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_DataTableHasDataColumns(string server)
        {
            string output = Run(server, "landero_columns",
                "結果は、DBから「SELECT id, name FROM 表名」をデータ表として取得\n" +
                "コンソールへ「列:」&結果の列一覧&「/」&(結果の2列を取得したもの)の名前を表示して改行する\n");

            Assert.Contains("列:{id,name}/name", output);
        }

        /// <summary>A DATE cell is a 日時形式 in script_full.exe too: a copy of it takes 足す and the cell's variable keeps its date
        /// (script_full.exe held the .NET DateTime: #117 足す, 3/1-3/1).</summary>
        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_DateCellTakesDaysInTheFullCompiledProgram(string server)
        {
            string script = Compiler.CompilerTests.Compile("loan", "DBは、ODBCデータベース()\nDBへ「" + ConnectionOf(server) + "」で接続する\n" +
                "表は、DBから「SELECT DATE '2028-03-01' AS lent」をデータ表として取得\n表の行一覧のすべての行について繰り返す\n  貸出日は、行の「lent」\n" +
                "繰り返し終わり\n返却日は、貸出日\n返却日へ14日足す\nコンソールへ(貸出日を「M/d」で整えたもの)&「-」&(返却日を「M/d」で整えたもの)を表示して改行する\n", out _);
            Assert.StartsWith("3/1-3/15\n", LauncherProcess.RunFile(script, program: System.IO.Path.ChangeExtension(script, null) + "_full.exe", timeoutSeconds: 30));
        }

        /// <summary>A script array goes to the object[] バインド変数一覧 of 実行 and 取得, a 辞書 to the Hashtable バインド変数辞書.</summary>
        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_InsertsAndQueriesWithParameters(string server)
        {
            string output = Run(server, "landero_params",
                "値たちは、{3,「丁」}\n" +
                "件数は、DBで「INSERT INTO 表名 (id, name) VALUES (?, ?)」を値たちとして実行\n" +
                "コンソールへ「件数:」&件数を表示して改行する\n" +
                "下限は、{2}\n" +
                "行たちは、DBから「SELECT id, name FROM 表名 WHERE id > ? ORDER BY id」を下限として取得\n" +
                "コンソールへ「行:」&行たちを表示して改行する\n" +
                "Dは辞書\nDへ「id」として3を設定する\n" +
                "コンソールへ「辞書:」&(DBから「SELECT name FROM 表名 WHERE id = ?」をDとして取得したもの)を表示して改行する\n");

            Assert.Contains("件数:1", output);
            string rows = Regex.Match(output, "行:.*").Value;
            Assert.Matches("3.*丁", rows);
            Assert.DoesNotContain("乙", rows);
            Assert.Contains("辞書:{{丁}}", output);
        }

        /// <summary>無 in the バインド変数一覧 is SQL NULL: a NOT NULL column refuses it (MariaDB stored '', the column's default).</summary>
        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_NothingAsAParameterIsNull(string server)
        {
            string output = Run(server, "landero_null",
                "例外監視\n" +
                "  DBで「INSERT INTO 表名 (id, name) VALUES (?, ?)」を{無,「丁」}として実行する\n" +
                "発生した場合\n" +
                "  コンソールへ「拒否」を表示して改行する\n" +
                "監視終わり\n" +
                "DBで「INSERT INTO 表名 (id, name) VALUES (?, ?)」を{3,無}として実行する\n" +
                "コンソールへ「無:」&(DBから「SELECT id FROM 表名 WHERE name IS NULL」を取得したもの)を表示して改行する\n");

            Assert.Contains("拒否\n無:{{3}}", output);
        }

        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_TransactionIsRolledBackOrCommitted(string server)
        {
            string output = Run(server, "landero_tx",
                "DBでトランザクションを開始する\n" +
                "DBで「INSERT INTO 表名 (id, name) VALUES (3, '取消')」を実行する\n" +
                "DBでトランザクションを取り消す\n" +
                "DBでトランザクションを開始する\n" +
                "DBで「INSERT INTO 表名 (id, name) VALUES (4, '完了')」を実行する\n" +
                "DBでトランザクションを完了する\n" +
                "全部は、DBから「SELECT name FROM 表名」を取得\n" +
                "コンソールへ「行:」&全部を表示して改行する\n");

            string rows = Regex.Match(output, "行:.*").Value;
            Assert.Contains("完了", rows);
            Assert.DoesNotContain("取消", rows);
        }

        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_ListsTablesAndColumns(string server)
        {
            string output = Run(server, "landero_catalog",
                "コンソールへ「表:」&DBのテーブル名一覧を表示して改行する\n" +
                "有無は、DBに「表名」というテーブルが存在する\n" +
                "コンソールへ「有無:」&有無を表示して改行する\n" +
                "無しは、DBに「landero_none」というテーブルが存在する\n" +
                "コンソールへ「無し:」&無しを表示して改行する\n" +
                "列名たちは、DBで「表名」から見出し一覧を取得\n" +
                "コンソールへ「列:」&列名たちを表示して改行する\n");

            Assert.Contains("landero_catalog", Regex.Match(output, "表:.*").Value);
            Assert.NotEqual(Regex.Match(output, "有無:(.*)").Groups[1].Value, Regex.Match(output, "無し:(.*)").Groups[1].Value);
            Assert.Matches("列:.*id.*name", output);
        }

        [Theory]
        [MemberData(nameof(Servers))]
        public void DataTable_SelectsSortsAndReadsColumns(string server)
        {
            string output = Run(server, "landero_select",
                "DBで「INSERT INTO 表名 (id, name) VALUES (3, '丙')」を実行する\n" +
                "結果は、DBから「SELECT id, name FROM 表名」をデータ表として取得\n" +
                "選んだ行は、結果から「id >= 2」を選択\n" +
                "コンソールへ「選択:」&選んだ行を表示して改行する\n" +
                "並びは、結果を「id DESC」で並べ替える\n" +
                "先頭は、並びの1\n" +
                "コンソールへ「先頭:」&先頭の「name」を表示して改行する\n" +
                "名前たちは、結果から「name」を一覧で取得\n" +
                "コンソールへ「名前:」&名前たちを表示して改行する\n");

            Assert.Equal(2, Regex.Matches(Regex.Match(output, "選択:.*").Value, "データ行").Count);
            Assert.Contains("先頭:丙", output);
            Assert.Matches("名前:.*甲.*乙.*丙", output);
        }

        /// <summary>A value of a データ行 changed by 設定, a row added from a script array and a row deleted are written back by 更新
        /// (the command builder: an UPDATE, an INSERT and a DELETE); a column's values, 行数 and 行一覧 leave out the deleted row.</summary>
        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_WritesADataTableBackThroughTheCommandBuilder(string server)
        {
            string output = Run(server, "landero_update",
                "結果は、DBから「SELECT id, name FROM 表名 ORDER BY id」をデータ表として取得\n" +
                "行たちは、結果の行一覧\n" +
                "対象は、行たちの2\n" +
                "対象の「name」へ「丙」を設定する\n" +
                "結果へ{3,「戊」}を加える\n" +
                "先頭は、行たちの1\n" +
                "先頭を消す\n" +
                "コンソールへ「列:」&(結果から「name」を一覧で取得したもの)を表示して改行する\n" +
                "コンソールへ「行数:」&結果の行数を表示して改行する\n" +
                "複製は、データ表()\n複製へ結果の行一覧を加える\n" +
                "コンソールへ「複製:」&複製の一覧を表示して改行する\n" +
                "DBで結果を更新する\n" +
                "コンソールへ「名:」&(DBから「SELECT name FROM 表名 ORDER BY id」を取得したもの)を表示して改行する\n");

            Assert.Contains("列:{丙,戊}", output);
            Assert.Contains("行数:2\n複製:{{2,丙},{3,戊}}", output);
            string names = Regex.Match(output, "名:.*").Value;
            Assert.Matches("丙.*戊", names);
            Assert.DoesNotContain("乙", names);
            Assert.DoesNotContain("甲", names);
        }

        /// <summary>After a row is deleted, row numbers and 一覧で設定 go by the rows left, and a row deleted by its number
        /// through the table is deleted from the database by 更新 as well.</summary>
        [Theory]
        [MemberData(nameof(Servers))]
        public void DataTable_RowNumbersSkipDeletedRowsAndDeletingByNumberReachesTheDatabase(string server)
        {
            string output = Run(server, "landero_delnum",
                "DBで「INSERT INTO 表名 (id, name) VALUES (3, '丙')」を実行する\n" +
                "結果は、DBから「SELECT id, name FROM 表名 ORDER BY id」をデータ表として取得\n" +
                "先頭は、結果の1行を取得\n先頭を消す\n" +
                "次は、結果の1行を取得\nコンソールへ「1行:」&次の一覧を表示して改行する\n" +
                "結果の「name」へ{「乙2」,「丙2」}を一覧で設定する\n" +
                "結果から2行を消す\n" +
                "DBで結果を更新する\n" +
                "コンソールへ「名:」&(DBから「SELECT id, name FROM 表名 ORDER BY id」を取得したもの)を表示して改行する\n");

            Assert.Contains("1行:{2,乙}\n名:{{2,乙2}}\n", output);
        }

        /// <summary>The settings that make the connection string read "" until they are set.</summary>
        [Fact]
        public void Odbc_SettingsNotYetSetReadEmpty()
        {
            string output = LauncherProcess.Run(
                "DBは、ODBCデータベース()\n" +
                "コンソールへ「未設定:」&DBのサーバ&DBのデータソースファイル&DBのユーザ名&DBのパスワード&DBのポート&DBのデータベースを表示して改行する\n" +
                "DBのポートは、「5432」\n" +
                "コンソールへ「ポート:」&DBのポートを表示して改行する\n", timeoutSeconds: 30);

            Assert.StartsWith("未設定:\nポート:5432\n", output);
        }

        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_WrongPasswordIsAnErrorTheScriptCatches(string server)
        {
            string wrong = Regex.Replace(ConnectionOf(server), "Pwd=[^;]*", "Pwd=landero-wrong");
            string output = LauncherProcess.Run(
                "DBは、ODBCデータベース()\n" +
                "例外監視\n" +
                "  DBへ「" + wrong + "」で接続する\n" +
                "  コンソールへ「接続した」を表示して改行する\n" +
                "発生した場合\n" +
                "  コンソールへ「接続できない」を表示して改行する\n" +
                "監視終わり\n", timeoutSeconds: 30);

            Assert.Contains("接続できない", output);
            Assert.DoesNotContain("接続した", output);
        }

        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_WrongSqlIsAnErrorTheScriptCatches(string server)
        {
            string output = Run(server, "landero_errors",
                "例外監視\n" +
                "  DBで「SELEC id FROM 表名」を実行する\n" +
                "  コンソールへ「実行した」を表示して改行する\n" +
                "発生した場合\n" +
                "  コンソールへ「誤り」を表示して改行する\n" +
                "監視終わり\n" +
                "例外監視\n" +
                "  DBで「INSERT INTO 表名 (id, name) VALUES (1, '重複')」を実行する\n" +
                "発生した場合\n" +
                "  コンソールへ「重複」を表示して改行する\n" +
                "監視終わり\n" +
                "コンソールへ「続き」を表示して改行する\n");

            Assert.Contains("誤り", output);
            Assert.DoesNotContain("実行した", output);
            Assert.Contains("重複", output);
            Assert.Contains("続き", output);
        }
    }
}
