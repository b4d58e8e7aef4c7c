/*
 * Snapshot-based undo for CodeEditBox: each EditSnapshot keeps the full RTF and text plus caret
 * and scroll positions. WriteDone, run after each text change, pushes the current snapshot to the
 * front of buffer (newest first), clears redo, and captures a new current snapshot. Undo moves the
 * current snapshot to redo and restores the front of buffer; Redo does the reverse. isUpdating
 * makes WriteDone ignore the text changes caused by restoring RTF.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Landero.Designer
{
	/// <summary>
	/// CodeEditBoxの元に戻す・やり直すの履歴を管理します。
	/// </summary>
	partial class UndoRedoManager
	{
		public UndoRedoManager(CodeEditBox box)
		{
			this.control = box;
			this.currentStatus = null;
		}

		/// <summary>更新中かどうか</summary>
		bool isUpdating;

		/// <summary>現在の状態</summary>
		EditSnapshot currentStatus;

		/// <summary>元に戻す用の状態を格納する</summary>
		LinkedList<EditSnapshot> buffer = new LinkedList<EditSnapshot>();

		/// <summary>やり直す用の状態を格納する</summary>
		Stack<EditSnapshot> redo = new Stack<EditSnapshot>();

		CodeEditBox control;

		public bool CanUndo
		{
			get { return this.buffer.Count > 0; }
		}

		public bool CanRedo
		{
			get { return this.redo.Count > 0; }
		}

		private void CutOff()
		{
			// Entries are removed from the back of the list, the oldest end, so the newest
			// maxBuffer steps remain.
			while (buffer.Count > maxBuffer)
			{
				buffer.RemoveLast();
			}
		}

		int maxBuffer = 50;

		public int MaxBuffer
		{
			get { return maxBuffer; }
			set { maxBuffer = value; }
		}

		/// <summary>アンドゥバッファを削除します。</summary>
		public void Clear()
		{
			this.buffer.Clear();
			this.currentStatus = null;
			this.WriteDone();
		}

		public bool Undo()
		{
			if (!CanUndo)
			{
				return false;
			}

			isUpdating = true;
			// Before the first undo after editing, the current snapshot is refreshed with the
			// box's latest contents so a redo can bring them back.
			if (currentStatus != null && redo.Count == 0)
			{
				currentStatus.UpdateRtf(this.control, currentStatus);
			}
			redo.Push(currentStatus);
			var last = currentStatus;
			currentStatus = buffer.First.Value;
			buffer.RemoveFirst();
			// Restores the older RTF and places the caret where the undone edit began
			// (last.beforeSelection).
			currentStatus.Write(this.control, last);
			isUpdating = false;

			OnStatusChanged();
			return true;
		}

		public bool Redo()
		{
			if (!CanRedo)
			{
				return false;
			}

			isUpdating = true;
			buffer.AddFirst(currentStatus);
			currentStatus = redo.Pop();
			currentStatus.Write(this.control);
			isUpdating = false;

			OnStatusChanged();
			return true;
		}

		/// <summary>テキストが編集されるたびに呼び出されます。</summary>
		internal void WriteDone()
		{
			if (isUpdating)
			{
				return;
			}

			//編集すれば、やり直しを行うことはできなくなります。
			redo.Clear();

			EditSnapshot past;
			// With no current snapshot nothing is pushed, so the first recorded state is a
			// baseline with no undo entry.
			if (currentStatus == null)
			{
				// first
				currentStatus = new EditSnapshot(control);
				past = null;
			}
			else
			{
				// add current
				buffer.AddFirst(currentStatus);
				CutOff();
				past = currentStatus;
			}

			currentStatus = new EditSnapshot(control);
			// Compares the new text with the previous snapshot to find where the edit began: past
			// "abc" and now "abXc" give beforeSelection 2. If the texts agree over their common
			// length, the caret index from construction is kept.
			currentStatus.UpdateRtf(control, past);

			OnStatusChanged();
		}

		public event EventHandler StatusChanged;

		/// <summary>元に戻す・やり直すの状態が変わったことを通知します。</summary>
		void OnStatusChanged()
		{
			if (StatusChanged != null)
			{
				StatusChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>ある時点のテキストの状態を保持します。</summary>
		private class EditSnapshot
		{
			/// <summary>編集前のスクロール位置</summary>
			Point beforeScroll;

			/// <summary>編集が始まった位置</summary>
			int beforeSelection;

			/// <summary>編集後のスクロール位置</summary>
			Point afterScroll;

			/// <summary>編集後のカーソル位置</summary>
			int afterSelection;

			/// <summary>rtf</summary>
			string rtf;

			/// <summary>テキスト</summary>
			string text;

			internal EditSnapshot(CodeEditBox box)
			{
				SaveBefore(box);
			}

			void SaveBefore(CodeEditBox box)
			{
				beforeScroll = box.ScrollPosition;
				beforeSelection = box.SelectionStart;
			}

			internal void SaveAfter(CodeEditBox box)
			{
				afterScroll = box.ScrollPosition;
				afterSelection = box.SelectionStart;
			}

			/// <summary>この状態を書き戻し、指定した状態の編集位置に移動します。</summary>
			internal void Write(CodeEditBox box, EditSnapshot next)
			{
				box.BeginUpdate();
				box.Rtf = rtf;
				box.ScrollPosition = next.beforeScroll;
				box.EndUpdate();
				// The caret is set after EndUpdate because EndUpdate puts back the selection that
				// BeginUpdate saved.
				box.SelectionStart = next.beforeSelection;
				box.Modified = true;
			}

			/// <summary>この状態を書き戻し、編集後の位置に移動します。</summary>
			internal void Write(CodeEditBox box)
			{
				box.BeginUpdate();
				box.Rtf = rtf;
				box.ScrollPosition = afterScroll;
				box.EndUpdate();
				box.SelectionStart = afterSelection;
				box.Modified = true;
			}

			/// <summary>現在の内容を記録し、前の状態と異なる最初の位置を求めます。</summary>
			internal void UpdateRtf(CodeEditBox box, EditSnapshot past)
			{
				rtf = box.Rtf;
				text = box.Text;
				if (past != null)
				{
					string pastText = past.text;
					for (int i = 0; i < text.Length && i < pastText.Length; i++)
					{
						if (pastText[i] != text[i])
						{
							beforeSelection = i;
							break;
						}
					}
				}
				SaveAfter(box);
			}
		}
	}
}
