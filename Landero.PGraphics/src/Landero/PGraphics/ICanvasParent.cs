/*
 * Declares the contracts that canvas hosts and brush types implement, plus enums that expose
 * System.Drawing's DashStyle, HatchStyle and StringAlignment values under Japanese member names.
 * The enums carry an attribute naming their System.Drawing counterpart, and each member's numeric
 * value is meant to line up with that counterpart so a plain cast converts between them.
 */
using Microsoft.Win32;
using global::Landero.PGraphics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Landero.PGraphics
{
    /// <summary>
    /// キャンバスの親のインターフェイス
    /// </summary>
    public interface ICanvasParent
    {
        /// <summary>
        /// 指定されたグラフィックスに自身を描画する
        /// </summary>
        void Render(Graphics g);
    }
    /// <summary>
    /// Contract for objects that own a set of canvas shapes, covering coordinate conversion, font,
    /// drawing scale, stacking order and access to the root canvas.
    /// </summary>
    public interface ICanvasContainer
    {
        void AutoRedraw();

        /// <summary>
        /// 座標を絶対座標に変換する
        /// </summary>
        /// <param name="location">変換元の座標</param>
        /// <returns>絶対座標情報</returns>
        Point GetAbsolute(Point location);

        /// <summary>
        /// 図形を描くフォント
        /// </summary>
        Font フォント { get; set; }

        /// <summary>
        /// キャンバスを一番手前に持ってくる
        /// </summary>
        void SetMostTop(キャンバス図形 キャンバス図形);

        void SetMostBottom(キャンバス図形 キャンバス図形);

        /// <summary>
        /// 描画倍率
        /// </summary>
        float 描画倍率 { get; }

        /// <summary>
        /// ルートの初キャンバスの参照を返します
        /// </summary>
        キャンバス GetRoot();

        int 描画ページ {get;}

        /// <summary>
        /// Exposes the shapes as a mutable List, so callers can add or remove entries directly
        /// rather than only through SetMostTop and SetMostBottom.
        /// </summary>
        List<キャンバス図形> 図形一覧 { get; }
    }

    /// <summary>
    /// 点線の設定
    /// </summary>
    [列挙体Attribute(typeof(DashStyle))]
    public enum 線enum
    {
        /// <summary>
        /// Each member takes the underlying integer of its DashStyle value, so casting in either
        /// direction keeps the same style; DashStyle.Custom has no counterpart here.
        /// </summary>
        標準 = (int)DashStyle.Solid,
        点線 = (int)DashStyle.Dot,
        破線 = (int)DashStyle.Dash,
        線と点 = (int)DashStyle.DashDot,
        線と二点 = (int)DashStyle.DashDotDot,
    }

    /// <summary>
    /// 塗りつぶしパターンの設定
    /// </summary>
    [列挙体Attribute(typeof(HatchStyle))]
    public enum パターンenum
    {
        /// <summary>
        /// Members have no explicit values and so count up from 0 in declaration order; for example
        /// 比率5ハッチ is the seventh member and has value 6, so inserting or reordering members shifts
        /// every later value and breaks any cast to HatchStyle.
        /// </summary>
        水平線,
        垂直線,
        左上右下対角線,
        右上左下対角線,
        水平垂直交差,
        十字模様の対角線のパターン,
        比率5ハッチ,
        比率10ハッチ,
        比率20ハッチ,
        比率25ハッチ,
        比率30ハッチ,
        比率40ハッチ,
        比率50ハッチ,
        比率60ハッチ,
        比率70ハッチ,
        比率75ハッチ,
        比率80ハッチ,
        比率90ハッチ,
        右傾斜対角線,
        左傾斜対角線,
        濃い右傾斜対角線,
        濃い左傾斜対角線,
        広い幅右傾斜,
        広い幅左傾斜,
        薄い垂直線,
        薄い水平線,
        狭い幅垂直線,
        狭い水平線,
        濃い垂直線,
        濃い水平線,
        右傾斜破線,
        左傾斜破線,
        破線水平線,
        破線垂直線,
        紙吹雪,
        大紙吹雪,
        ジグザグ水平線,
        波水平線,
        左傾斜レンガ,
        レンガ,
        織物,
        格子柄,
        芝生,
        点線格子,
        点線菱形,
        板屋根,
        四目格子,
        球体,
        細格子,
        小チェック,
        大チェック,
        菱形,
        斜めチェック,
    }

    /// <summary>
    /// 刷毛種を構成するインターフェイス
    /// </summary>
    public interface 刷毛形 : ILanderoClass
    {
        /// <summary>
        /// オリジナルの刷毛を作る場合はこれを返すようにしてください
        /// </summary>
        [除外]
        Brush Brush { get;}

        /// <summary>
        /// Called with the area to fill so an implementation can adapt its brush to that rectangle
        /// before it is used.
        /// </summary>
        [除外]
        void Resize(RectangleF rectangle);
    }

    /// <summary>
    /// 文字列の配置
    /// </summary>
    [列挙体(typeof(StringAlignment))]
    public enum 文字列配置enum
    {
        /// <summary>
        /// 左 and 上 share Near (0), and 右 and 下 share Far, so a value cast back to this enum cannot
        /// tell the horizontal name from the vertical one.
        /// </summary>
        左 = (int)StringAlignment.Near,
        中央 = (int)StringAlignment.Center,
        右 = (int)StringAlignment.Far,
        上 = (int)StringAlignment.Near,
        下 = (int)StringAlignment.Far,
    }
}
