/*
 * A DataColumn subclass that scripts address by name, caption, type and 1-based number. Its
 * constructor sets both the column name and the caption to the given name, and データ表 creates one
 * for each column it adds itself.
 */
using System;
using System.Data;

namespace Landero.Data
{
    ///<summary>データ表を構成するひとつの列です。</summary>
    [種類(DocUrl = "/data/grid/datacolumn.htm")]
    public class データ列 : DataColumn, ILanderoClass
    {
        public データ列(string name)
        {
            this.ColumnName = name;
            this.Caption = name;
        }

        public string 名前
        {
            get
            {
                return this.ColumnName;
            }
            set
            {
                this.ColumnName = value;
            }
        }

        ///<summary>列の順序番号</summary>
        public int 番号
        {
            get
            {
                // Ordinal counts from 0 and is -1 for a column in no table, which gives 0 here;
                // the first column gives 1.
                return this.Ordinal + 1;
            }
        }

        ///<summary>列の見出しを取得、設定します</summary>
        public string 見出し
        {
            get
            {
                return this.Caption;
            }
            set
            {
                this.Caption = value;
            }
        }

        ///<summary>列に格納されるデータ型を取得、設定します</summary>
        public Type データ型
        {
            get
            {
                return this.DataType;
            }
            set
            {
                this.DataType = value;
            }
        }

        ///<summary>上位のデータ表</summary>
        public データ表 データ表
        {
            get
            {
                // null when the column belongs to a plain DataTable or to no table.
                return this.Table as データ表;
            }
        }

        public DataColumn 元実体
        {
            get
            {
                return this;
            }
        }
    }
}
