/*
 * Wraps a DataGridViewCellStyle so that the colours, alignment, format, font, padding and null
 * display of grid cells can be set through Japanese-named properties. Each property reads and
 * writes the wrapped style directly. The nested 内容配置 enum mirrors DataGridViewContentAlignment
 * member for member.
 */
using System.Drawing;
using System.Windows.Forms;


namespace Landero.Data
{
    [対応型(typeof(DataGridViewCellStyle))]
    [種類(DocUrl = "/data/grid/gridcellstyle.htm")]
    public class セル部品装飾 : ClassWarpper<DataGridViewCellStyle>
    {
        /// <summary>
        ///  DataGridViewCellStyle で使用するセルのコンテンツの配置
        /// </summary>
        [列挙体(typeof(DataGridViewContentAlignment))]
        public enum 内容配置
        {
            /// <summary>
            /// Each number equals the matching DataGridViewContentAlignment value (for example, 中央
            /// = 32 = MiddleCenter), so a cast between the two types keeps the position. The values
            /// are single bits rather than a running sequence.
            /// </summary>
            なし = 0,
            左上 = 1,
            上中央 = 2,
            右上 = 4,
            左中央 = 16,
            中央 = 32,
            右中央 = 64,
            左下 = 256,
            下中央 = 512,
            右下 = 1024
        }

        /// <summary>
        /// Takes DataGridViewContentAlignment directly rather than 内容配置, so a 内容配置 value has to be
        /// cast, as in (DataGridViewContentAlignment)内容配置.右下.
        /// </summary>
        public DataGridViewContentAlignment 配置
        {
            get { return this.baseObject.Alignment; }
            set { this.baseObject.Alignment = value; }
        }

        public Color 背景色
        {
            get { return this.baseObject.BackColor; }
            set { this.baseObject.BackColor = value; }
        }
        public Color 文字色
        {
            get { return this.baseObject.ForeColor; }
            set { this.baseObject.ForeColor = value; }
        }


        /// <summary>
        /// セルの場合に適応する文字列の書式設定を取得または設定
        /// </summary>
        public string 書式
        {
            // A standard .NET format string applied when 内容 is formatted; for example, "N0" turns
            // 1234.5 into "1,235" in a culture that groups digits with commas. An empty string
            // leaves the value unformatted.
            get { return this.baseObject.Format; }
            set { this.baseObject.Format = value; }
        }

        public Color 選択時背景色
        {
            get { return this.baseObject.SelectionBackColor; }
            set { this.baseObject.SelectionBackColor = value; }
        }

        public Color 選択時文字色
        {
            get { return this.baseObject.SelectionForeColor; }
            set { this.baseObject.SelectionForeColor = value; }
        }

        /// <summary>
        /// テキストまたは他のコンテンツ内に格納した値のセルに NewLine 文字が含まれている場合、値を折り返すか切り捨てるかどうかを示す値を取得または設定
        /// </summary>
        public DataGridViewTriState 折り返し
        {
            get { return this.baseObject.WrapMode; }
            set { this.baseObject.WrapMode = value; }
        }

        /// <summary>
        /// セルの内部と外部のコンテンツの間のスペースのピクセル数を取得または設定
        /// </summary>
        public System.Windows.Forms.Padding 余白
        {
            get { return this.baseObject.Padding; }
            set { this.baseObject.Padding = value; }
        }

        /// <summary>
        /// セルのコンテンツ内のテキストがフォーマットに使用されるフォントを取得または設定
        /// </summary>
        public Font フォント
        {
            get { return this.baseObject.Font; }
            set { this.baseObject.Font = value; }
        }

        /// <summary>
        /// セルが Null の値を含む場合に、含まれている値の代わりに表示する値を取得または設定します。
        /// </summary>
        public object 空欄内容
        {
            // Shown in place of a null or DBNull value; the value stored in the cell stays
            // unchanged.
            get { return this.baseObject.NullValue; }
            set { this.baseObject.NullValue = value; }
        }

        /// <summary>
        /// このコントロールに関する情報を格納するオブジェクトを取得または設定
        /// </summary>
        public object タグ
        {
            get { return this.baseObject.Tag; }
            set { this.baseObject.Tag = value; }
        }
    }
}
