/*
 * Provides browser-style back and forward caret navigation. history holds earlier positions,
 * garbage holds positions left by going back, and currentPosition is where navigation now stands.
 * AddHistory pushes the current position when the caret has moved and drops the forward entries;
 * GoBack and GoForward swap entries between the stacks and restore scroll and caret.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Landero.Designer
{
	/// <summary>カーソル移動の履歴を管理します</summary>
	public class CursorHistoryManager
	{
		/// <summary>カーソル移動履歴を保存する最大回数</summary>
		const int MaxCount = 50;

		/// <summary>移動を管理するテキストボックス</summary>
		CodeEditBox control;

		/// <summary>現在のポジション</summary>
		CursorPosition currentPosition;

		/// <summary>履歴</summary>
		Stack<CursorPosition> history = new Stack<CursorPosition>(MaxCount);

		/// <summary>変更前の履歴</summary>
		Stack<CursorPosition> garbage = new Stack<CursorPosition>(MaxCount);

		/// <summary>テキストボックスを指定してインスタンスを作成します。</summary>
		internal CursorHistoryManager(CodeEditBox control)
		{
			this.control = control;
		}

		/// <summary>進むの操作を処理します。</summary>
		public void GoForwardPosition()
		{
			// やりなおせる場所がないとき
			if (garbage.Count == 0)
			{
				return;
			}

			CursorPosition pos = garbage.Pop();
			history.Push(currentPosition);
			currentPosition = pos;
			GoPosition(pos);
		}

		/// <summary>戻るの操作を処理します。</summary>
		public void GoBackPosition()
		{
			// 戻る場所がない場合
			if (history.Count == 0)
			{
				return;
			}

			CursorPosition pos = history.Pop();
			garbage.Push(currentPosition);
			currentPosition = pos;
			GoPosition(pos);
		}

		/// <summary>カーソルの位置を追加する処理、または変更ごとの処理をします。</summary>
		public void AddHistory()
		{
			// currentPosition starts as the default (scroll 0,0, index 0), so the first recorded
			// move pushes that starting point.
			if (currentPosition.selectionStart != control.SelectionStart)
			{
				// 履歴を更新
				if (garbage.Count != 0)
				{
					garbage.Clear();
				}

				history.Push(currentPosition);
				currentPosition = new CursorPosition(control.ScrollPosition, control.SelectionStart);
			}
		}

		/// <summary>指定した位置に移動します。</summary>
		void GoPosition(CursorPosition info)
		{
			control.ScrollPosition = info.scroll;
			control.Select(info.selectionStart, 0);
		}
	}

	internal struct CursorPosition
	{
		internal Point scroll;
		internal int selectionStart;

		internal CursorPosition(Point scroll, int selectionStart)
		{
			this.scroll = scroll;
			this.selectionStart = selectionStart;
		}
	}
}
