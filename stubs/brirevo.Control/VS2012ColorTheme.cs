// Stand-in for brirevo.Controls.VS2012ColorTheme of the brirevo.Control library (not in the repo).
// Written from its callers (018 BaseStrip / ツールバー themes): colours for
// ToolStripProfessionalRenderer in the flat light Visual Studio 2012 style.
using System.Drawing;
using System.Windows.Forms;

namespace brirevo.Controls
{
	/// <summary>
	/// Gives ToolStripProfessionalRenderer fixed colours drawn from six shared values. The tool
	/// strip's and menu strip's gradients begin, middle and end on one value, so those bars draw
	/// without a gradient, and the status strip takes the pressed-button colour. Properties not
	/// overridden keep ProfessionalColorTable's own defaults.
	/// </summary>
	public class VS2012ColorTheme : ProfessionalColorTable
	{
		static readonly Color Back = Color.FromArgb(239, 239, 242);
		static readonly Color Menu = Color.FromArgb(246, 246, 246);
		static readonly Color Edge = Color.FromArgb(204, 206, 219);
		static readonly Color Hot = Color.FromArgb(254, 254, 254);
		static readonly Color Pressed = Color.FromArgb(0, 122, 204);
		static readonly Color Checked = Color.FromArgb(201, 222, 245);

		public override Color ToolStripGradientBegin { get { return Back; } }
		public override Color ToolStripGradientMiddle { get { return Back; } }
		public override Color ToolStripGradientEnd { get { return Back; } }
		public override Color ToolStripBorder { get { return Back; } }
		public override Color MenuStripGradientBegin { get { return Back; } }
		public override Color MenuStripGradientEnd { get { return Back; } }
		public override Color StatusStripGradientBegin { get { return Pressed; } }
		public override Color StatusStripGradientEnd { get { return Pressed; } }
		public override Color ToolStripDropDownBackground { get { return Menu; } }
		public override Color ImageMarginGradientBegin { get { return Menu; } }
		public override Color ImageMarginGradientMiddle { get { return Menu; } }
		public override Color ImageMarginGradientEnd { get { return Menu; } }
		public override Color MenuBorder { get { return Edge; } }
		public override Color MenuItemBorder { get { return Checked; } }
		public override Color MenuItemSelected { get { return Checked; } }
		public override Color MenuItemSelectedGradientBegin { get { return Hot; } }
		public override Color MenuItemSelectedGradientEnd { get { return Hot; } }
		public override Color MenuItemPressedGradientBegin { get { return Menu; } }
		public override Color MenuItemPressedGradientEnd { get { return Menu; } }
		public override Color ButtonSelectedBorder { get { return Hot; } }
		public override Color ButtonSelectedGradientBegin { get { return Hot; } }
		public override Color ButtonSelectedGradientEnd { get { return Hot; } }
		public override Color ButtonPressedGradientBegin { get { return Pressed; } }
		public override Color ButtonPressedGradientEnd { get { return Pressed; } }
		public override Color ButtonCheckedGradientBegin { get { return Checked; } }
		public override Color ButtonCheckedGradientEnd { get { return Checked; } }
		public override Color SeparatorDark { get { return Edge; } }
		public override Color SeparatorLight { get { return Back; } }
		public override Color GripDark { get { return Edge; } }
		public override Color GripLight { get { return Back; } }
	}
}
