/*
 * Keeps the settings for a linear gradient (start and end colour, angle, an optional list of
 * colours with positions, and gamma) and builds a LinearGradientBrush from them. The Brush getter
 * builds the brush on first read over fillArea, while Resize rebuilds it over the rectangle it is
 * given. Setting the colours, the angle or the lists only stores the value. A brush that already
 * exists keeps its old look until Resize builds a new one, unless a list is set to null, which
 * rebuilds at once. The colour list is used only when it has as many entries as the position list,
 * and that list has more than one.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
    /// <summary>
    /// 「グラデーションブラシ」種類は、図形を描くときに使用するブラシ形で、色が段階的に変化していく形の刷毛を扱うことができる種類です。
    /// </summary>
    [対応型(typeof(LinearGradientBrush))]
    [メインスレッド()]
    [種類(DocUrl = "/pgraphics/gradationbrush.htm")]
    public class グラデーションブラシ:ClassWarpper<LinearGradientBrush>,刷毛形
    {
        /// <summary>
        /// Brushes are built over this 1 by 1 area until Resize supplies a real one.
        /// LinearGradientBrush does not accept a rectangle with zero width or height.
        /// </summary>
        private RectangleF fillArea = new RectangleF(0, 0, 1, 1);
        private bool _outputgamma = false;
        /// <summary>
        /// Set to null only by assigning null to 色一覧. While it is null, both list getters return
        /// null, and Brush and Resize build a plain two-colour gradient.
        /// </summary>
        private ColorBlend _gradation = new ColorBlend();
        private Color _gradationstart = Color.Black;
        private Color _gradationend = Color.White;
        private float _angle;

        public グラデーションブラシ()
        {
        }

        /// <summary>
        /// グラデーションのガンマ補正の値を取得・設定できます。
        /// </summary>
        public bool ガンマ補正
        {
            get => _outputgamma;
            set
            {
                _outputgamma = value;
            }
        }

        /// <summary>
        /// グラデーションの色の一覧を取得・設定できます。
        /// </summary>
        public Color[] 色一覧
        {
            get
            {
                // Returns the blend's own Colors array, not a copy made here.
                if (_gradation == null)
                {
                    return null;
                }
                else
                {
                    return _gradation.Colors;
                }
            }
            set
            {
                // Null drops the whole colour list. If a brush already exists, it is replaced at
                // once by a plain start-to-end gradient over the current fillArea.
                if (value == null)
                {
                    _gradation = null;
                    if (this.baseObject != null)
                    {
                        this.baseObject = new LinearGradientBrush(fillArea, _gradationstart, _gradationend, _angle);
                    }
                }
                else
                {
                    // Only the stored blend changes. The built brush picks this up the next time
                    // Resize rebuilds it.
                    _gradation.Colors = value;
                }
            }
        }

        /// <summary>
        /// グラデーションの色が変わるタイミングの一覧を取得・設定できます。
        /// </summary>
        public float[] 位置一覧
        {
            get
            {
                if (_gradation == null)
                {
                    return null;
                }
                else
                {
                    return _gradation.Positions;
                }
            }
            set
            {
                // Unlike 色一覧, null keeps the stored blend. Only an existing brush is rebuilt as a
                // plain two-colour gradient.
                if (value == null)
                {
                    if (this.baseObject != null)
                    {
                        this.baseObject = new LinearGradientBrush(fillArea, _gradationstart, _gradationend, _angle);
                    }
                }
                else
                {
                    _gradation.Positions = value;
                }
            }
        }

        /// <summary>
        /// グラデーションの線形グラデーションの開始の色を取得・設定できます。
        /// </summary>
        public Color 開始色
        {
            // The start colour, end colour and angle are only stored. The angle is in degrees, the
            // unit LinearGradientBrush uses.
            get => _gradationstart;
            set => _gradationstart = value;
        }

        /// <summary>
        /// グラデーションの線形グラデーションの終了の色を取得・設定できます。
        /// </summary>
        public Color 終了色
        {
            get => _gradationend;
            set => _gradationend = value;
        }

        /// <summary>
        /// グラデーションの線形グラデーションの角度を取得・設定できます。
        /// </summary>
        public float 角度
        {
            get => _angle;
            set => _angle = value;
        }
        public Brush Brush
        {
            get
            {
                // The brush is built lazily, so the first read uses whatever settings are stored
                // at that time.
                if (this.baseObject == null)
                {
                    this.baseObject = new LinearGradientBrush(fillArea, _gradationstart, _gradationend, _angle);
                    // The lists are applied only when they line up. For example, three colours
                    // with positions {0, 0.5, 1} give a three-colour blend, but three colours with
                    // two positions fall back to start and end only. Gamma is not set on this
                    // path.
                    if (_gradation != null && _gradation.Positions.Length > 1 && _gradation.Colors.Length == _gradation.Positions.Length)
                    {
                        this.baseObject.InterpolationColors = _gradation;
                    }
                }
                return baseObject;
            }
        }

        [除外]
        public void Resize(RectangleF rectangle)
        {
            // An empty rectangle leaves the previous area and brush unchanged, because the brush
            // cannot be built over it.
            if (rectangle.Width == 0 || rectangle.Height == 0)
            {
                return;
            }
            this.fillArea = rectangle;
            // A new brush is made on every call, so settings changed since the last build take
            // effect here.
            this.baseObject = new LinearGradientBrush(rectangle, _gradationstart, _gradationend, _angle);
            if (_gradation != null && _gradation.Positions.Length > 1)
            {
                if (_gradation.Colors.Length == _gradation.Positions.Length)
                {
                    this.baseObject.InterpolationColors = _gradation;
                    // Gamma correction is applied only when the multi-colour blend is applied.
                    this.baseObject.GammaCorrection = _outputgamma;
                }
            }
        }
    }
}
