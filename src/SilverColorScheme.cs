using System.Drawing;

namespace TalvaVel
{
	// Fixed grey-silver colours with a blue-grey tint, independent of the system colours.
	public class SilverColorScheme : DefaultColorScheme
	{
		private static SilverColorScheme instance = new SilverColorScheme();

		protected SilverColorScheme()
		{
		}

		public static new IColorScheme getInstance()
		{
			return instance;
		}

		public override Color SideBar1 { get { return Color.FromArgb(249, 249, 255); } }
		public override Color SideBar2 { get { return Color.FromArgb(159, 157, 185); } }
		public override Color MenuItemBack { get { return Color.FromArgb(253, 253, 255); } }
		public override Color MenuItemSel1 { get { return Color.FromArgb(226, 226, 236); } }
		public override Color MenuItemSel2 { get { return Color.FromArgb(200, 200, 216); } }
		public override Color Sep { get { return Color.FromArgb(110, 109, 143); } }
		public override Color Border { get { return Color.FromArgb(124, 124, 148); } }
		public override Color Text { get { return Color.Black; } }
		public override Color SelText { get { return Color.Black; } }
		public override Color MenuSel1 { get { return Color.FromArgb(232, 233, 242); } }
		public override Color MenuSel2 { get { return Color.FromArgb(172, 170, 194); } }
		public override Color MenuSelBorder { get { return Color.FromArgb(124, 124, 148); } }
		public override Color MenuHover1 { get { return Color.FromArgb(240, 240, 246); } }
		public override Color MenuHover2 { get { return Color.FromArgb(190, 190, 210); } }
		public override Color MenuHoverBorder { get { return Color.FromArgb(75, 75, 111); } }
		public override Color Toolbar1 { get { return Color.FromArgb(243, 244, 250); } }
		public override Color Toolbar2 { get { return Color.FromArgb(153, 151, 181); } }
		public override Color SelBorder { get { return Color.FromArgb(75, 75, 111); } }
		public override Color ToolbarSel1 { get { return Color.FromArgb(240, 240, 246); } }
		public override Color ToolbarSel2 { get { return Color.FromArgb(190, 190, 210); } }
		public override Color MenuBack { get { return Color.FromArgb(215, 215, 229); } }
		public override Color ToolbarPressed1 { get { return Color.FromArgb(172, 170, 194); } }
		public override Color ToolbarPressed2 { get { return Color.FromArgb(215, 215, 229); } }
		public override Color ToolbarPressedBorder { get { return Color.FromArgb(75, 75, 111); } }
		public override Color ToolbarCheck1 { get { return Color.FromArgb(200, 200, 216); } }
		public override Color ToolbarCheck2 { get { return Color.FromArgb(226, 226, 236); } }
		public override Color MenuItemCheckSelBack { get { return Color.FromArgb(172, 170, 194); } }
		public override Color MenuItemCheckSelBorder { get { return Color.FromArgb(75, 75, 111); } }
		public override Color MenuItemCheckBack { get { return Color.FromArgb(200, 200, 216); } }
	}
}
