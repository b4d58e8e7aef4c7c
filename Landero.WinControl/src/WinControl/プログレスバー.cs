/*
 * Wraps a WinForms ProgressBar with Japanese members and also serves as an IProgressHost through
 * Process. 増やす and 減らす treat int.MaxValue as the marker for an omitted argument and then move by
 * Step instead of by the given amount.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// プログレスバーを表します。
	/// </summary>
	[説明("進捗状況を表す帯状の部品です。")]
	[種類(DocUrl="/wincontrol/progressbar.htm")]
	[System.ComponentModel.ToolboxItem(false)]
	[System.Drawing.ToolboxBitmap(typeof(ProgressBar))]
	public class プログレスバー : ProgressBar, ILanderoClass, IProgressHost
	{
		/// <summary>
		/// プログレスバーを表す、プログレスバークラスのインスタンスを初期化します。
		/// </summary>
		public プログレスバー()
		{
		}

		/// <summary>
		/// 現在の位置から指定された量を増加させます。
		/// </summary>
		[説明("プログレスバーの値を増加させます")]
		[自分を]
		public void 増やす([だけ][省略(int.MaxValue)] int 数)
		{
			// int.MaxValue means the argument was omitted, so the bar advances by Step. An
			// explicit int.MaxValue is treated the same way.
			if (数 == int.MaxValue)
			{
				PerformStep();
				return;
			}
			Increment(数);
		}

		/// <summary>
		/// 現在の位置から指定された量を減少させます。
		/// </summary>
		[説明("プログレスバーの値を減少させます")]
		[自分を]
		public void 減らす([だけ][省略(int.MaxValue)] int 数)
		{
			if (数 == int.MaxValue)
			{
				// Decreases by Step, mirroring PerformStep in 増やす; with Step 10 and Value 50, the
				// value becomes 40.
				Increment(-Step);
				return;
			}
			Increment(-数);
		}

		/// <summary>
		/// プログレスバーの最大値を表す値を取得または設定します。
		/// </summary>
		[説明("プログレスバーの最大値")]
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
		/// プログレスバーの最小値を表す値を取得または設定します。
		/// </summary>
		[説明("プログレスバーの最小値")]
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
		/// プログレスバーの現在の値を表す、値を取得または設定します。
		/// </summary>
		[説明("プログレスバーの値")]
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
				// Only values above Maximum are clamped; with Maximum 100, 値 = 150 stores 100.
				// Lower values reach the base setter unchanged.
				if (value > Maximum)
				{
					value = Maximum;
				}
				Value = value;
			}
		}


		/// <summary>
		/// 「増やす」動作が実行された際に、現在の位置が増加する量を表す、値を取得または設定します。
		/// </summary>
		[説明("「増やす」手順で増加させる量")]
		[設定項目]
		[生成設定(Dependence="最小値")]
		public int 増加量
		{
			get
			{
				return Step;
			}
			set
			{
				Step = value;
			}
		}

		/// <summary>
		/// プログレスバーの見た目を表す列挙リスト対象を取得または設定します。
		/// </summary>
		[説明("プログレスバーの見た目")]
		[System.ComponentModel.Category("Appearance")]
		public ProgressBarStyle 見た目
		{
			get
			{
				return Style;
			}
			set
			{
				Style = value;
			}
		}

		[除外]
		public void Process(int current, int total, string description)
		{
			// Maximum is written only when the total differs, and then current goes to Value
			// directly, bypassing the clamp in 値. For example, Process(30, 120, ...) with Maximum
			// 100 sets Maximum to 120 and Value to 30.
			if (Maximum != total)
			{
				Maximum = total;
			}
			Value = current;
		}
	}
}
