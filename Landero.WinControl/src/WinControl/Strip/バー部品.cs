/*
 * Creates toolbar items from a name string or an enum value and wraps existing toolbar items,
 * using type mappings registered in 部品ベース.TypeMap. The static constructor pairs each standard
 * ToolStrip item type with a wrapper type. CreateFromName and CreateFromKind pick a wrapper type
 * by switch, build it through ICreatorService, and, when a site is given, add it to that site's
 * container. WrapItem hands an existing item to 部品ベース.ConvertItem. The テーマ property reads the
 * current theme name and sets the renderer that ToolStripManager shares across the whole process.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Landero.WinControl.Strip
{
    /// <summary>
    /// バー部品
    /// </summary>
    [種類()]
    [ToolboxItem(false)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("IDE1006", "IDE1006")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("style", "IDE1006")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("naming", "IDE1006")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "IDE1006")]
    public class バー部品 : ILanderoStaticClass, ILanderoClass
    {
        /// <summary>
        /// バー部品
        /// </summary>
        static バー部品()
        {
            // The static constructor runs before the first use of any static member, so these
            // mappings are in TypeMap before CreateFromName, CreateFromKind or WrapItem run. Each
            // assignment goes through the indexer, so a key that is already present gets its value
            // replaced.
            部品ベース.TypeMap[typeof(ToolStripButton)] = typeof(ボタン部品);
            部品ベース.TypeMap[typeof(ToolStripSplitButton)] = typeof(メニュー付きボタン部品);
            部品ベース.TypeMap[typeof(ToolStripDropDownButton)] = typeof(メニューボタン部品);
            部品ベース.TypeMap[typeof(ToolStripProgressBar)] = typeof(プログレスバー部品);
            // ToolStripStatusLabel derives from ToolStripLabel, but it gets its own key here and
            // is mapped to its own wrapper type.
            部品ベース.TypeMap[typeof(ToolStripStatusLabel)] = typeof(状況ラベル部品);
            部品ベース.TypeMap[typeof(ToolStripLabel)] = typeof(ラベル部品);
            部品ベース.TypeMap[typeof(ToolStripComboBox)] = typeof(選択リスト部品);
            部品ベース.TypeMap[typeof(ToolStripTextBox)] = typeof(テキスト部品);
        }
        /// <summary>
        /// 名前から作成
        /// </summary>
        /// <param name="componentName">部品名</param>
        /// <param name="variableName">変数名</param>
        /// <param name="service">サービス</param>
        /// <param name="site">サイト</param>
        /// <returns>戻り値</returns>
        internal static ToolStripItem CreateFromName(string componentName, PVariableName variableName, ICreatorService service, ISite site)
        {
            ToolStripItem vobjRes;

            // Two or three string constants map to each wrapper type. Matching is an exact,
            // case-sensitive string switch, so a name with a difference in spacing or case goes to
            // the default branch.
            switch (componentName)
            {
                case GStr.s0103:    // ボタン
                case GStr.s0111:     // ボタン部品
                    vobjRes = service.CreateObject<ボタン部品>(variableName);
                    break;
                case GStr.s0787:    // メニュー付きボタン
                case GStr.s0788:    // メニュー付きボタン部品
                    vobjRes = service.CreateObject<メニュー付きボタン部品>(variableName);
                    break;
                case GStr.s0789:    // メニューボタン
                case GStr.s0790:    // メニューボタン部品
                    vobjRes = service.CreateObject<メニューボタン部品>(variableName);
                    break;
                case GStr.s0791:    // メニュー項目
                    vobjRes = service.CreateObject<メニュー項目>(variableName);
                    break;
                case GStr.s0273:    // ラベル
                case GStr.s0312:    // ラベル部品
                    vobjRes = service.CreateObject<ラベル部品>(variableName);
                    break;
                case GStr.s0792:    // プログレスバー
                case GStr.s0793:    // プログレスバー部品
                    vobjRes = service.CreateObject<プログレスバー部品>(variableName);
                    break;
                case GStr.s0570:    // 区切り線
                case GStr.s0607:    // 区切り線
                case GStr.s0794:    // 境界線
                    vobjRes = service.CreateObject<区切り線部品>(variableName);
                    break;
                // This case builds the same type as the group just above it. It is listed
                // separately, but the result is the same.
                case GStr.s0040:    // 区切り線部品
                    vobjRes = service.CreateObject<区切り線部品>(variableName);
                    break;
                case GStr.s0439:    // 選択リスト
                case GStr.s0440:    // 選択リスト部品
                    vobjRes = service.CreateObject<選択リスト部品>(variableName);
                    break;
                case GStr.s0803:    // 項目
                    // No item is built for this name, so callers get null back.
                    vobjRes = null;
                    break;
                case GStr.s0805:    // 状況ラベル
                case GStr.s0806:    // 状況ラベル部品
                    vobjRes = service.CreateObject<状況ラベル部品>(variableName);
                    break;
                case GStr.s0275:    // テキスト
                case GStr.s0276:    // テキスト部品
                    vobjRes = service.CreateObject<テキスト部品>(variableName);
                    break;
                default:
                    // An unknown name throws LanderoException. Its message is the given name
                    // placed between two string constants, and nothing is created or added to a
                    // container.
                    throw new LanderoException(GStr.s1573 + componentName + GStr.s1294);
            }

            // With a site, the new item joins that site's container, so the hosting container
            // tracks it. With a null site, the item is returned without being registered.
            if (site != null)
            { site.Container.Add(vobjRes); }

            return vobjRes;
        }
        /// <summary>
        /// 種類から作成
        /// </summary>
        /// <param name="componentName">部品名</param>
        /// <param name="variableName">変数名</param>
        /// <param name="service">サービス</param>
        /// <param name="site">サイト</param>
        /// <returns>戻り値</returns>
        internal static ToolStripItem CreateFromKind(バー部品名列挙体 componentName, PVariableName variableName, ICreatorService service, ISite site)
        {
            ToolStripItem vobjRes;

            // Mirrors CreateFromName case by case, but switches on the enum. The separate string
            // case for the divider wrapper has no enum counterpart because here all three divider
            // members share one branch.
            switch (componentName)
            {
                case バー部品名列挙体.ボタン:
                case バー部品名列挙体.ボタン部品:
                    vobjRes = service.CreateObject<ボタン部品>(variableName);
                    break;
                case バー部品名列挙体.メニュー付きボタン:
                case バー部品名列挙体.メニュー付きボタン部品:
                    vobjRes = service.CreateObject<メニュー付きボタン部品>(variableName);
                    break;
                case バー部品名列挙体.メニューボタン:
                case バー部品名列挙体.メニューボタン部品:
                    vobjRes = service.CreateObject<メニューボタン部品>(variableName);
                    break;
                case バー部品名列挙体.メニュー項目:
                    vobjRes = service.CreateObject<メニュー項目>(variableName);
                    break;
                case バー部品名列挙体.ラベル:
                case バー部品名列挙体.ラベル部品:
                    vobjRes = service.CreateObject<ラベル部品>(variableName);
                    break;
                case バー部品名列挙体.プログレスバー:
                case バー部品名列挙体.プログレスバー部品:
                    vobjRes = service.CreateObject<プログレスバー部品>(variableName);
                    break;
                case バー部品名列挙体.区切り線:
                case バー部品名列挙体.区切り線部品:
                case バー部品名列挙体.境界線:
                    vobjRes = service.CreateObject<区切り線部品>(variableName);
                    break;
                case バー部品名列挙体.選択リスト:
                case バー部品名列挙体.選択リスト部品:
                    vobjRes = service.CreateObject<選択リスト部品>(variableName);
                    break;
                case バー部品名列挙体.項目:
                    vobjRes = null;
                    break;
                case バー部品名列挙体.状況ラベル:
                case バー部品名列挙体.状況ラベル部品:
                    vobjRes = service.CreateObject<状況ラベル部品>(variableName);
                    break;
                case バー部品名列挙体.テキスト:
                case バー部品名列挙体.テキスト部品:
                    vobjRes = service.CreateObject<テキスト部品>(variableName);
                    break;
                default:
                    // Values that match no listed member, such as an integer cast to the enum,
                    // reach this branch. ToString then puts the member name, or the number, into
                    // the message.
                    throw new LanderoException(GStr.s1573 + componentName.ToString() + GStr.s1294);
            }

            if (site != null)
            { site.Container.Add(vobjRes); }

            return vobjRes;
        }
        /// <summary>
        /// 引数の種類に応じた部品を返す
        /// </summary>
        /// <param name="element">部品</param>
        /// <returns>戻り値</returns>
        internal static ToolStripItem WrapItem(ToolStripItem element)
        {
            // The cast assumes ConvertItem returns a ToolStripItem for a ToolStripItem input. If
            // it returns another type, the cast throws InvalidCastException.
            return (ToolStripItem)部品ベース.ConvertItem(element);
        }

        /// <summary>
        /// テーマ
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("IDE1006", "IDE1006")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("style", "IDE1006")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("naming", "IDE1006")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "IDE1006")]
        public テーマ選択肢 テーマ
        {
            get
            {
                return 部品ベース.GetCurrentThemeName();
            }
            set
            {
                // ToolStripManager.Renderer is a static, process-wide setting. Even though this is
                // an instance property, setting it restyles every ToolStrip that follows the
                // manager's renderer, not just one bar.
                ToolStripManager.Renderer = 部品ベース.GetTheme(value);
            }
        }
    }
}
