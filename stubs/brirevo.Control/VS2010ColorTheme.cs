// Stand-in for brirevo.Controls.VS2010ColorTheme of the brirevo.Control library (not in the repo).
// Written from its callers (018 BaseStrip / ツールバー themes): colours for
// ToolStripProfessionalRenderer in the Visual Studio 2010 style, dark blue bars and gold highlights.
using System.Drawing;
using System.Windows.Forms;

namespace brirevo.Controls
{
	/// <summary>
	/// Gives ToolStripProfessionalRenderer fixed colours drawn from seven shared values, so several
	/// begin/end pairs are equal and those gradients draw as one flat colour, such as the menu and
	/// status strips. Every property not overridden here keeps ProfessionalColorTable's own
	/// default.
	/// </summary>
	public class VS2010ColorTheme : ProfessionalColorTable
	{
		static readonly Color Bar = Color.FromArgb(188, 199, 216);
		static readonly Color BarDark = Color.FromArgb(156, 170, 193);
		static readonly Color Frame = Color.FromArgb(41, 57, 85);
		static readonly Color Menu = Color.FromArgb(233, 236, 238);
		static readonly Color Hot = Color.FromArgb(255, 252, 244);
		static readonly Color HotEdge = Color.FromArgb(229, 195, 101);
		static readonly Color Gold = Color.FromArgb(255, 232, 166);

		public override Color ToolStripGradientBegin { get { return Bar; } }
		public override Color ToolStripGradientMiddle { get { return Bar; } }
		public override Color ToolStripGradientEnd { get { return BarDark; } }
		public override Color ToolStripBorder { get { return BarDark; } }
		public override Color MenuStripGradientBegin { get { return Frame; } }
		public override Color MenuStripGradientEnd { get { return Frame; } }
		public override Color StatusStripGradientBegin { get { return Frame; } }
		public override Color StatusStripGradientEnd { get { return Frame; } }
		public override Color ToolStripDropDownBackground { get { return Menu; } }
		public override Color ImageMarginGradientBegin { get { return Menu; } }
		public override Color ImageMarginGradientMiddle { get { return Menu; } }
		public override Color ImageMarginGradientEnd { get { return Menu; } }
		public override Color MenuBorder { get { return BarDark; } }
		public override Color MenuItemBorder { get { return HotEdge; } }
		public override Color MenuItemSelected { get { return Hot; } }
		public override Color MenuItemSelectedGradientBegin { get { return Hot; } }
		public override Color MenuItemSelectedGradientEnd { get { return Gold; } }
		public override Color MenuItemPressedGradientBegin { get { return Menu; } }
		public override Color MenuItemPressedGradientEnd { get { return Menu; } }
		public override Color ButtonSelectedBorder { get { return HotEdge; } }
		public override Color ButtonSelectedGradientBegin { get { return Hot; } }
		public override Color ButtonSelectedGradientEnd { get { return Gold; } }
		public override Color ButtonPressedGradientBegin { get { return Gold; } }
		public override Color ButtonPressedGradientEnd { get { return Gold; } }
		public override Color ButtonCheckedGradientBegin { get { return Gold; } }
		public override Color ButtonCheckedGradientEnd { get { return Gold; } }
		public override Color SeparatorDark { get { return BarDark; } }
		public override Color SeparatorLight { get { return Menu; } }
		public override Color GripDark { get { return Frame; } }
		public override Color GripLight { get { return Bar; } }
	}
}
