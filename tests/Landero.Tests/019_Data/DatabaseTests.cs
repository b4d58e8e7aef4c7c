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
                body.Replace("表名", table));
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
                "コンソールへ「表:」&DBのテーブル名一覧を表示して改行する\n" +
                "DBから切断する\n");

            Assert.Contains("更新:1", output);
            string rows = Regex.Match(output, "行:.*").Value;
            Assert.Contains("丙", rows);
            Assert.DoesNotContain("甲", rows);
            Assert.Contains("landero_rows", Regex.Match(output, "表:.*").Value);
        }

        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_ReadsRowsIntoADataTable(string server)
        {
            string output = Run(server, "landero_table",
                "結果は、データ表()\n" +
                "DBから「SELECT id, name FROM 表名」を結果へ取得\n" +
                "コンソールへ「行数:」&結果の行数を表示して改行する\n" +
                "コンソールへ「列数:」&結果の列数を表示して改行する\n");

            Assert.Contains("行数:2", output);
            Assert.Contains("列数:2", output);
        }

        [Theory(Skip = "waits on Core: no script array reaches an object[] parameter; 「値だけ取得」「一行だけ取得」 do not parse (requests-core-lib, requests-core-parse)")]
        [MemberData(nameof(Servers))]
        public void Odbc_InsertsWithParametersAndReadsARowAndAValue(string server)
        {
            string output = Run(server, "landero_params",
                "引数は、「3,丁」を「,」で区切ったもの\n" +
                "DBで「INSERT INTO 表名 (id, name) VALUES (CAST(? AS INT), ?)」を引数として実行する\n" +
                "数は、DBから「SELECT COUNT(*) FROM 表名」を値だけ取得\n" +
                "コンソールへ「数:」&数を表示して改行する\n" +
                "行は、DBから「SELECT id, name FROM 表名 WHERE id = 3」を一行だけ取得\n" +
                "コンソールへ「行:」&行を表示して改行する\n");

            Assert.Contains("数:3", output);
            Assert.Contains("丁", Regex.Match(output, "行:.*").Value);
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

        [Theory(Skip = "waits on Core: plug-in procedures with a 補語 and parameters are no call candidates (「データ表として取得」, 「見出し一覧を取得」; requests-core-lib)")]
        [MemberData(nameof(Servers))]
        public void Odbc_WritesADataTableBackAndListsColumns(string server)
        {
            string output = Run(server, "landero_update",
                "結果は、DBから「SELECT id, name FROM 表名」をデータ表として取得\n" +
                "結果へ「3,丙」を「,」で区切ったものを加える\n" +
                "DBで結果を更新する\n" +
                "コンソールへ「数:」&(DBから「SELECT COUNT(*) FROM 表名」を取得したもの)を表示して改行する\n" +
                "見出しは、DBで「表名」から見出し一覧を取得\n" +
                "コンソールへ「見出し:」&見出しを表示して改行する\n");

            Assert.Contains("数:", output);
            Assert.Contains("3", Regex.Match(output, "数:.*").Value);
            Assert.Matches("見出し:.*id.*name", output);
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
                "監視終わり\n");

            Assert.Contains("接続できない", output);
            Assert.DoesNotContain("接続した", output);
        }

        [Theory]
        [MemberData(nameof(Servers))]
        public void Odbc_WrongSqlIsAnErrorThatStopsTheScriptUnlessCaught(string server)
        {
            string output = Run(server, "landero_errors",
                "例外監視\n" +
                "  DBで「SELEC id FROM 表名」を実行する\n" +
                "発生した場合\n" +
                "  コンソールへ「誤り」を表示して改行する\n" +
                "監視終わり\n" +
                "DBで「INSERT INTO 表名 (id, name) VALUES (1, '重複')」を実行する\n" +
                "コンソールへ「続き」を表示して改行する\n");

            Assert.Contains("誤り", output);
            Assert.DoesNotContain("続き", output);
        }
    }
}
