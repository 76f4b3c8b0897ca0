using System.Drawing;

namespace TalvaVel
{
	// The plain system colours: menus in the menu colour, selections in the highlight colour.
	public class SystemColorScheme : DefaultColorScheme
	{
		private static SystemColorScheme instance = new SystemColorScheme();

		protected SystemColorScheme()
		{
		}

		public static new IColorScheme getInstance()
		{
			return instance;
		}

		public override Color SideBar1 { get { return SystemColors.Menu; } }
		public override Color SideBar2 { get { return SystemColors.Menu; } }
		public override Color MenuItemBack { get { return SystemColors.Menu; } }
		public override Color MenuItemSel1 { get { return SystemColors.Highlight; } }
		public override Color MenuItemSel2 { get { return SystemColors.Highlight; } }
		public override Color Sep { get { return SystemColors.ControlDark; } }
		public override Color Border { get { return SystemColors.ControlDark; } }
		public override Color SelText { get { return SystemColors.HighlightText; } }
		public override Color MenuSel1 { get { return SystemColors.Highlight; } }
		public override Color MenuSel2 { get { return SystemColors.Highlight; } }
		public override Color MenuSelBorder { get { return SystemColors.Highlight; } }
		public override Color MenuHover1 { get { return SystemColors.Highlight; } }
		public override Color MenuHover2 { get { return SystemColors.Highlight; } }
		public override Color Toolbar1 { get { return SystemColors.Control; } }
		public override Color Toolbar2 { get { return SystemColors.Control; } }
		public override Color ToolbarSel1 { get { return SystemColors.ControlLightLight; } }
		public override Color ToolbarSel2 { get { return SystemColors.ControlLightLight; } }
		public override Color MenuBack { get { return SystemColors.Menu; } }
		public override Color ToolbarPressed1 { get { return SystemColors.ControlLight; } }
		public override Color ToolbarPressed2 { get { return SystemColors.ControlLight; } }
		public override Color ToolbarPressedBorder { get { return SystemColors.ControlDarkDark; } }
		public override Color ToolbarCheck1 { get { return SystemColors.ControlLight; } }
		public override Color ToolbarCheck2 { get { return SystemColors.ControlLight; } }
		public override Color MenuItemCheckSelBack { get { return SystemColors.Highlight; } }
		public override Color MenuItemCheckSelBorder { get { return SystemColors.HighlightText; } }
		public override Color MenuItemCheckBack { get { return SystemColors.Control; } }
	}
}
