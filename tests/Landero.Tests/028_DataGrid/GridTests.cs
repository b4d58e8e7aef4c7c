using System;
using Xunit;

namespace Landero.Tests.DataGrid
{
    /// <summary>
    /// The grid of Landero.Data.Grid: a データ表 read from PostgreSQL (tests/servers/start-db.sh) shown in a
    /// 表部品 on a window under Xvfb through its DataSource, read back through 表部品's 一覧. (Its columns, DataGridView.Columns,
    /// can't be read from a script yet: an inherited .NET property is only settable.)
    /// </summary>
    public class GridTests
    {
        static readonly string PostgreSql = Environment.GetEnvironmentVariable("LANDERO_PG_ODBC")
            ?? "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=landero;Uid=landero;Pwd=landero";

        [Fact]
        public void Grid_ShowsATablesRows()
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
                "窓を閉じる\n", timeoutSeconds: 30);

            Assert.Matches("一覧:.*1.*甲.*2.*乙", output);
        }
    }
}
