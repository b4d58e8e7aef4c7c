/*
 * A DataRow subclass that データ表 creates for each of its rows. It lets scripts read and set cells by
 * column object, name or 1-based number, delete the row, and copy its values into a dictionary or
 * an array.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Landero.Data
{

    [種類(DocUrl = "/data/grid/datarow.htm")]
    public class データ行 : DataRow, ILanderoClass
    {
        public データ行(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// 辞書化
        /// </summary>
        [自分を]
        [動詞("辞書化")]
        public Dictionary<String, Object> 辞書化()
        {
            // Keys are the column names, unique within a table, so each column gives one entry; an
            // empty cell gives DBNull.Value.
            Dictionary<String, Object> dic = new Dictionary<String, Object>();

            DataColumnCollection columns = this.Table.Columns;
            for (int i = 0; i < columns.Count; i++)
            {
                dic[columns[i].ColumnName] = this[columns[i]];
            }

            return dic;
        }

        ///<summary>行を設定する</summary>
        [動詞("設定")]
        public void 設定([自分連体詞("へ")] データ列 列, [を] Object 値)
        {
            this[列] = 値;
        }

        ///<summary>行を設定する</summary>
        [動詞("設定")]
        public void 設定([自分連体詞("へ")] String 列名, [を] Object 値)
        {
            this[列名] = 値;
        }

        ///<summary>行を設定する</summary>
        [動詞("設定")]
        public void 設定([自分序数詞("列", "に")] int 列番号, [を] Object 値)
        {
            // 列番号 counts from 1: 1 sets the first column, and 0 or a number past the last column
            // throws.
            this[列番号 - 1] = 値;
        }

        ///<summary>行から取得</summary>
        [動詞("得る", "取得")]
        public Object 列取得([自分序数詞("列", "を")] int 列番号)
        {
            // Same 1-based numbering as 設定; the value comes back as stored, DBNull for an empty
            // cell.
            return this[列番号 - 1];
        }

        ///<summary>行から取得</summary>
        [自分から]
        [動詞("得る", "取得")]
        public Object 取得([を] データ列 列)
        {
            return this[列];
        }

        ///<summary>行から取得</summary>
        [自分から]
        [動詞("得る", "取得")]
        public Object 取得([を] String 列名)
        {
            return this[列名];
        }

        ///<summary>行から取得</summary>
        [自分から]
        [動詞("得る", "取得")]
        public Object 取得([序数詞("番", "を")] int 番号)
        {
            return this[番号 - 1];
        }

        ///<summary>行を消す</summary>
        [自分を]
        [動詞("消す")]
        public void 消す()
        {
            // DataRow.Delete removes a row added since the last AcceptChanges at once, and
            // otherwise marks it deleted so an update can delete it from the database.
            this.Delete();
        }

        ///<summary>上位のデータ表</summary>
        public データ表 データ表
        {
            get
            {
                // null when the row belongs to a plain DataTable.
                return this.Table as データ表;
            }
        }

        ///<summary>値の一覧を取得、設定します</summary>
        public Object[] 一覧
        {
            get
            {
                // The values are copied into a new array, so changing the array leaves the row as
                // it is.
                var columns = this.Table.Columns;
                var arr = new Object[columns.Count];
                for (int i = 0; i < columns.Count; i++)
                {
                    arr[i] = this[i];
                }
                return arr;
            }
            set
            {
                // Values pair with columns by position and the shorter side sets the count.
                // Example: 3 columns given 5 values set all 3 and drop 2; given 2 values, the
                // third cell keeps its value.
                this.Table.BeginLoadData();
                var columns = this.Table.Columns;
                for (int i = 0; i < columns.Count && i < value.Length; i++)
                {
                    this[i] = value[i];
                }
                this.Table.EndLoadData();
            }
        }

        public DataRow 元実体
        {
            get
            {
                return this;
            }
        }
    }
}
