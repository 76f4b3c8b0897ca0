using System.Drawing;

namespace TalvaVel
{
	// The Office XP look: flat colours without gradients, mixed from the system colours.
	public class OfficeXPColorScheme : DefaultColorScheme
	{
		private static OfficeXPColorScheme instance = new OfficeXPColorScheme();

		protected OfficeXPColorScheme()
		{
		}

		public static new IColorScheme getInstance()
		{
			return instance;
		}

		public override Color SideBar1 { get { return ColorOp.Blend(SystemColors.Control, SystemColors.ControlLightLight, 0.2f); } }
		public override Color SideBar2 { get { return SideBar1; } }
		public override Color MenuItemBack { get { return ColorOp.Blend(SystemColors.Control, SystemColors.Window, 0.85f); } }
		public override Color Border { get { return SystemColors.ControlDark; } }
		public override Color MenuSel1 { get { return SideBar1; } }
		public override Color MenuSel2 { get { return SideBar1; } }
		public override Color MenuSelBorder { get { return SystemColors.ControlDark; } }
		public override Color Toolbar1 { get { return ColorOp.Blend(SystemColors.Control, SystemColors.Window, 0.165f); } }
		public override Color Toolbar2 { get { return Toolbar1; } }
		public override Color MenuBack { get { return SystemColors.Control; } }
		public override Color ToolbarPressed1 { get { return ColorOp.Blend(SystemColors.Highlight, SystemColors.Window, 0.4f); } }
		public override Color ToolbarPressed2 { get { return ToolbarPressed1; } }
		public override Color ToolbarPressedBorder { get { return SystemColors.Highlight; } }
		public override Color ToolbarCheck1 { get { return ColorOp.Blend(SystemColors.Highlight, SystemColors.Window, 0.8f); } }
		public override Color ToolbarCheck2 { get { return ToolbarCheck1; } }
		public override Color MenuItemCheckSelBack { get { return ToolbarPressed1; } }
		public override Color MenuItemCheckSelBorder { get { return SystemColors.Highlight; } }
		public override Color MenuItemCheckBack { get { return ToolbarCheck1; } }
	}
}
