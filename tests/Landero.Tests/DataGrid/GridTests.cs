using System;
using Xunit;

namespace Landero.Tests.DataGrid
{
    /// <summary>
    /// The grid of Landero.Data.Grid: a データ表 read from PostgreSQL (tests/servers/start-db.sh) shown in a
    /// 表部品 on a window under Xvfb through its DataSource, read back through 表部品's 一覧; its columns (028 列部品) carry the table's types.
    /// </summary>
    public class GridTests
    {
        static readonly string PostgreSql = Environment.GetEnvironmentVariable("LANDERO_PG_ODBC")
            ?? "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=landero;Uid=landero;Pwd=landero";

        [Fact]
        public void Grid_ShowsATablesRowsInTypedColumns()
        {
            string output = LauncherProcess.Run(
                "DBは、ODBCデータベース()\n" +
                "DBへ「" + PostgreSql + "」で接続する\n" +
                "DBで「DROP TABLE IF EXISTS landero_grid」を実行する\n" +
                "DBで「CREATE TABLE landero_grid (id INT, name VARCHAR(20))」を実行する\n" +
                "DBで「INSERT INTO landero_grid (id, name) VALUES (1, '甲'), (2, '乙')」を実行する\n" +
                "結果は、データ表()\n" +
                "DBから「SELECT id, name FROM landero_grid ORDER BY id」を結果へ取得\n" +
                "窓は、ウィンドウ()\n" +
                "表は、表部品()\n" +
                "窓へ表を貼る\n" +
                "表のDataSourceを結果とする\n" +
                "窓を表示する\n" +
                "コンソールへ「一覧:」&表の一覧を表示して改行する\n" +
                "列たちは、表のColumns\n" +
                "列たちのすべての項目について繰り返す\n" +
                "  コンソールへ「列:」&項目の名前&「=」&項目のデータ型を表示して改行する\n" +
                "繰り返し終わり\n" +
                "窓を閉じる\n", timeoutSeconds: 30);

            Assert.Matches("一覧:.*1.*甲.*2.*乙", output);
            Assert.Contains("列:id=System.Int32", output);
            Assert.Contains("列:name=System.String", output);
        }
    }
}
