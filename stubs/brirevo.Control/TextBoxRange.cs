// Stand-in for brirevo.Controls.TextBoxRange of the brirevo.Control library (not in the repo).
// Written from its caller, 016 CodeEditBox.
using System.Windows.Forms;

namespace brirevo.Controls
{
	/// <summary>
	/// A span of characters in a text box: start index and length.
	/// </summary>
	public struct TextBoxRange
	{
		public static readonly TextBoxRange Empty = new TextBoxRange(0, 0);

		internal readonly int Start;
		internal readonly int Length;

		public TextBoxRange(int start, int length)
		{
			Start = start;
			Length = length;
		}

		/// <summary>The box's current selection.</summary>
		public TextBoxRange(TextBoxBase box) : this(box.SelectionStart, box.SelectionLength)
		{
		}
	}
}
