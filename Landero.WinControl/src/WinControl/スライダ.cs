/*
 * Wraps a WinForms TrackBar so its range, value, ticks, step sizes, layout and events are
 * reachable under Japanese member names. Most properties pass straight through to the base
 * control. The exception is 値, which rejects out-of-range values unless 初期化開始 has been called and
 * 初期化終了 has not yet been called. The constructor hooks the base ValueChanged event so that 変化した is
 * raised from it, while スライドした is raised from the OnScroll override.
 */
using System;
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// スライダを表します。
	/// </summary>
	[説明("つまみを、左右または上下に移動することで、数値を指定することができる部品です。")]
	[種類(DocUrl = "/wincontrol/slider.htm")]
	[System.Drawing.ToolboxBitmap(typeof(TrackBar))]
	[System.ComponentModel.ToolboxItem(false)]
	[System.ComponentModel.DefaultEvent("変化した")]
	public class スライダ : TrackBar, ILanderoClass
	{
		/// <summary>
		/// スライダを表す、スライダクラスのインスタンスを初期化します。
		/// </summary>
		public スライダ() { ValueChanged += RaiseValueChanged; }

		/// <summary>
		/// スライダの最小値および最大値を一度に設定します。
		/// </summary>
		/// <param name="最小値">現在の範囲の下限</param>
		/// <param name="最大値">現在の範囲の上限</param>
		[説明("スライダの最小値・最大値を一度に設定します")]
		[自分へ]
		public void 設定([から] int 最小値, [まで] int 最大値)
		{
			// SetRange applies both bounds in one call, so callers need not order separate 最小値 and
			// 最大値 assignments.
			SetRange(最小値, 最大値);
		}

		/// <summary>
		/// True only between 初期化開始 and 初期化終了. While it is set, 値 skips its range check, so a value
		/// can be assigned before the bounds it depends on.
		/// </summary>
		private bool 初期化 = false;

		/// <summary>
		/// 初期化を開始することを通知します。
		/// </summary>
		[説明("初期化を開始することを通知します")]
		[自分を]
		public void 初期化開始()
		{
			// The flag goes up only after BeginInit, so the unchecked path in 値 is used only while
			// the base TrackBar is inside its init bracket.
			BeginInit();
			初期化 = true;
		}

		/// <summary>
		/// 初期化を終了することを通知します。
		/// </summary>
		[説明("初期化を終了することを通知します")]
		[自分を]
		public void 初期化終了()
		{
			// EndInit runs while the flag is still true; only after that does 値 check its range
			// again.
			EndInit();
			初期化 = false;
		}


		/// <summary>
		/// スライダの大きさを自動調整するかどうかを表す値を取得または設定します。
		/// </summary>
		[説明("大きさを自動調整するかどうか")]
		[System.ComponentModel.Category("Layout")]
		public bool 自動調整
		{
			get
			{
				return AutoSize;
			}
			set
			{
				AutoSize = value;
			}
		}

		/// <summary>
		/// スライダの方向を表す、値を取得または設定します。
		/// </summary>
		[説明("スライダの方向")]
		[System.ComponentModel.Category("Layout")]
		public Orientation 方向
		{
			get
			{
				return Orientation;
			}
			set
			{
				Orientation = value;
			}
		}

		/// <summary>
		/// 目盛りの間隔を表す、値を取得または設定します。
		/// </summary>
		[説明("目盛りの間隔")]
		[設定項目]
		[生成設定(Dependence="最小値")]
		[System.ComponentModel.Category("Appearance")]
		public int 目盛り間隔
		{
			get
			{
				return TickFrequency;
			}
			set
			{
				TickFrequency = value;
			}
		}

		/// <summary>
		/// 目盛りの表示方法を表す、値を取得または設定します。
		/// </summary>
		[説明("目盛りの表示方法")]
		[設定項目]
		[生成設定(Dependence="最小値")]
		[System.ComponentModel.Category("Appearance")]
		public TickStyle 目盛り
		{
			get
			{
				return TickStyle;
			}
			set
			{
				TickStyle = value;
			}
		}

		/// <summary>
		/// 選択できる最大値を表す、値を取得または設定します。
		/// </summary>
		[説明("選択できる最大値")]
		public int 最大値
		{
			get
			{
				return Maximum;
			}
			set
			{
				Maximum = value;
			}
		}

		/// <summary>
		/// 選択できる最小値を表す、値を取得または設定します。
		/// </summary>
		[説明("選択できる最小値")]
		[設定項目]
		[生成設定(Dependence="最大値")]
		public int 最小値
		{
			get
			{
				return Minimum;
			}
			set
			{
				Minimum = value;
			}
		}

		/// <summary>
		/// 選択を表す、値を取得または設定します。
		/// </summary>
		[説明("選択した値")]
		[設定項目]
		[生成設定(Dependence="最小値")]
		public int 値
		{
			get
			{
				return Value;
			}
			set
			{
                // Outside initialization, values below Minimum or above Maximum throw
                // LanderoException. For example, with a range of 0 to 10, 値 = 11 throws, while 値 =
                // 10 is stored.
                if (初期化 == false && (value < Minimum || Maximum < value))
                    throw new LanderoException(ErrorMessages.OutOfRange());
				Value = value;
			}
		}

		/// <summary>
		/// 大きくスクロールした場合のスライダの移動数を表す、値を取得または設定します。
		/// </summary>
		[説明("大きく移動する場合の移動数")]
		[設定項目]
		[生成設定(Dependence="最小値")]
		[System.ComponentModel.Category("Behavior")]
		public int 大移動幅
		{
			get
			{
				return LargeChange;
			}
			set
			{
				LargeChange = value;
			}
		}

		/// <summary>
		/// 小さくスクロールした場合のスライダの移動数を表す、値を取得または設定します。
		/// </summary>
		[説明("小さく移動する場合の移動数")]
		[設定項目]
		[生成設定(Dependence="最小値")]
		[System.ComponentModel.Category("Behavior")]
		public int 小移動幅
		{
			get
			{
				return SmallChange;
			}
			set
			{
				SmallChange = value;
			}
		}

		/// <summary>
		/// スライダが移動したとき発生します。
		/// </summary>
		[説明("スライダが移動したとき")]
		public event EventHandler スライドした;

		protected override void OnScroll(EventArgs e)
		{
			// スライドした handlers run before base.OnScroll, so they see the event ahead of subscribers
			// to the base Scroll event.
			if (スライドした != null) スライドした(this, e);
			base.OnScroll(e);
		}

		/// <summary>
		/// スライダの値が変更されたとき発生します。
		/// </summary>
		[説明("スライダが移動したとき")]
		public event EventHandler 変化した;

		// Mono's TrackBar raises ValueChanged without calling OnValueChanged, so 変化した follows the event.
		void RaiseValueChanged(object sender, EventArgs e)
		{
			// The slider itself is passed as sender, and the base event's arguments are passed on
			// unchanged.
			if (変化した != null) 変化した(this, e);
		}
	}
}
