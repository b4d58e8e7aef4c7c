// Stand-in for brirevo.Controls.Office2007Renderer of the brirevo.Control library (not in the
// repo). Written from its callers (018 BaseStrip / ツールバー themes, 021 ToolStrip): a tool strip
// renderer in light blue tones over WinForms' ToolStripProfessionalRenderer.
using System.Drawing;
using System.Windows.Forms;

namespace brirevo.Controls
{
	/// <summary>
	/// Tool strip renderer in the Office 2007 blue style.
	/// </summary>
	public class Office2007Renderer : ToolStripProfessionalRenderer
	{
		public Office2007Renderer() : base(new Office2007ColorTable())
		{
			RoundedEdges = true;
		}

		class Office2007ColorTable : ProfessionalColorTable
		{
			static readonly Color Light = Color.FromArgb(227, 239, 255);
			static readonly Color Middle = Color.FromArgb(199, 220, 248);
			static readonly Color Dark = Color.FromArgb(173, 209, 255);
			static readonly Color Border = Color.FromArgb(101, 147, 207);
			static readonly Color HotLight = Color.FromArgb(255, 245, 204);
			static readonly Color HotDark = Color.FromArgb(255, 219, 117);
			static readonly Color Pressed = Color.FromArgb(251, 140, 60);

			public override Color ToolStripGradientBegin { get { return Light; } }
			public override Color ToolStripGradientMiddle { get { return Middle; } }
			public override Color ToolStripGradientEnd { get { return Dark; } }
			public override Color ToolStripBorder { get { return Border; } }
			public override Color MenuStripGradientBegin { get { return Middle; } }
			public override Color MenuStripGradientEnd { get { return Dark; } }
			public override Color StatusStripGradientBegin { get { return Middle; } }
			public override Color StatusStripGradientEnd { get { return Dark; } }
			public override Color ToolStripDropDownBackground { get { return Color.FromArgb(250, 250, 250); } }
			public override Color ImageMarginGradientBegin { get { return Light; } }
			public override Color ImageMarginGradientMiddle { get { return Light; } }
			public override Color ImageMarginGradientEnd { get { return Middle; } }
			public override Color MenuBorder { get { return Border; } }
			public override Color MenuItemBorder { get { return HotDark; } }
			public override Color MenuItemSelected { get { return HotLight; } }
			public override Color MenuItemSelectedGradientBegin { get { return HotLight; } }
			public override Color MenuItemSelectedGradientEnd { get { return HotDark; } }
			public override Color MenuItemPressedGradientBegin { get { return Light; } }
			public override Color MenuItemPressedGradientEnd { get { return Middle; } }
			public override Color ButtonSelectedBorder { get { return HotDark; } }
			public override Color ButtonSelectedGradientBegin { get { return HotLight; } }
			public override Color ButtonSelectedGradientEnd { get { return HotDark; } }
			public override Color ButtonPressedGradientBegin { get { return HotDark; } }
			public override Color ButtonPressedGradientEnd { get { return Pressed; } }
			public override Color ButtonCheckedGradientBegin { get { return HotDark; } }
			public override Color ButtonCheckedGradientEnd { get { return HotDark; } }
			public override Color SeparatorDark { get { return Border; } }
			public override Color SeparatorLight { get { return Color.White; } }
			public override Color GripDark { get { return Border; } }
			public override Color GripLight { get { return Color.White; } }
		}
	}
}
