using System.Drawing;

namespace TalvaVel
{
	public class DefaultColorScheme : IColorScheme
	{
		#region Declarations

		private static readonly object _SideBar1 = ColorOp.Blend(SystemColors.Control, SystemColors.ControlLightLight, 0.85f);
		private static readonly object _SideBar2 = ColorOp.Blend(SystemColors.Control, SystemColors.ControlDark, 0.63f);
		private static readonly object _MenuItemBack = _SideBar1;
		private static readonly object _MenuItemSel1 = ColorOp.Blend(SystemColors.Highlight, SystemColors.Window, 0.7f);
		private static readonly object _MenuItemSel2 = _MenuItemSel1;
		private static readonly object _Sep = ColorOp.Blend(SystemColors.ControlDark, SystemColors.Window, 0.3f);
		private static readonly object _Border = ColorOp.Blend(SystemColors.Control, SystemColors.ControlDarkDark, 0.8f);
		private static readonly object _DisabledText = SystemColors.GrayText;
		private static readonly object _Text = SystemColors.MenuText;
		private static readonly object _SelText = SystemColors.MenuText;
		private static readonly object _MenuHover1 = _MenuItemSel1;
		private static readonly object _MenuHover2 = _MenuItemSel1;
		private static readonly object _MenuHoverBorder = SystemColors.Highlight;
		private static readonly object _MenuSel1 = ColorOp.Blend(SystemColors.Control, SystemColors.ControlLightLight, 0.76f);
		private static readonly object _MenuSel2 = _MenuSel1;
		private static readonly object _MenuSelBorder = _Border;
		private static readonly object _Toolbar1 = ColorOp.Blend(SystemColors.Control, SystemColors.ControlLightLight, 0.68f);
		private static readonly object _Toolbar2 = ColorOp.Blend(SystemColors.Control, SystemColors.ControlDark, 0.7f);
		private static readonly object _SelBorder = SystemColors.Highlight;
		private static readonly object _ToolbarSel1 = _MenuItemSel1;
		private static readonly object _ToolbarSel2 = _MenuItemSel1;
		private static readonly object _MenuBack = ColorOp.Blend(SystemColors.ControlDark, SystemColors.ControlLight, 0.84f);
		private static readonly object _ToolbarPressed1 = ColorOp.Blend(SystemColors.ControlLightLight, SystemColors.Highlight, 0.5f);
		private static readonly object _ToolbarPressed2 = _ToolbarPressed1;
		private static readonly object _ToolbarPressedBorder = ColorOp.Blend(SystemColors.ControlDarkDark, SystemColors.HotTrack, 0.32f);
		private static readonly object _ToolbarCheck1 = ColorOp.Blend((Color) _MenuItemSel1, SystemColors.ControlLight, 0.69f);
		private static readonly object _ToolbarCheck2 = _ToolbarCheck1;
		private static readonly object _MenuItemCheckSelBack = ColorOp.Blend(SystemColors.ControlLightLight, SystemColors.Highlight, 0.5f);
		private static readonly object _MenuItemCheckSelBorder = _ToolbarPressedBorder;
		private static readonly object _MenuItemCheckBack = _ToolbarCheck1;
		private static DefaultColorScheme instance = new DefaultColorScheme();

		#endregion Declarations


		#region Constructors & Destructors

		protected DefaultColorScheme()
		{
		}

		public static IColorScheme getInstance()
		{
			return instance;
		}

		#endregion Constructors & Destructors


		#region Properties

		public virtual Color DisabledText
		{
			get
			{
				return (Color) _DisabledText;
			}
		}

		public virtual Color MenuBack
		{
			get
			{
				return (Color) _MenuBack;
			}
		}

		public virtual Color MenuItemBack
		{
			get
			{
				return (Color) _MenuItemBack;
			}
		}

		public virtual Color MenuItemCheckBack
		{
			get
			{
				return (Color) _MenuItemCheckBack;
			}
		}

		public virtual Color MenuItemCheckSelBack
		{
			get
			{
				return (Color) _MenuItemCheckSelBack;
			}
		}

		public virtual Color MenuItemSel1
		{
			get
			{
				return (Color) _MenuItemSel1;
			}
		}

		public virtual Color MenuItemSel2
		{
			get
			{
				return (Color) _MenuItemSel2;
			}
		}

		public virtual Color MenuSel1
		{
			get
			{
				return (Color) _MenuSel1;
			}
		}

		public virtual Color MenuSel2
		{
			get
			{
				return (Color) _MenuSel2;
			}
		}

		public virtual Color SelBorder
		{
			get
			{
				return (Color) _SelBorder;
			}
		}

		public virtual Color Sep
		{
			get
			{
				return (Color) _Sep;
			}
		}

		public virtual Color Border
		{
			get
			{
				return (Color) _Border;
			}
		}

		public virtual Color SideBar1
		{
			get
			{
				return (Color) _SideBar1;
			}
		}

		public virtual Color SideBar2
		{
			get
			{
				return (Color) _SideBar2;
			}
		}

		public virtual Color Text
		{
			get
			{
				return (Color) _Text;
			}
		}

		public virtual Color Toolbar1
		{
			get
			{
				return (Color) _Toolbar1;
			}
		}

		public virtual Color Toolbar2
		{
			get
			{
				return (Color) _Toolbar2;
			}
		}

		public virtual Color ToolbarPressed1
		{
			get
			{
				return (Color) _ToolbarPressed1;
			}
		}

		public virtual Color ToolbarPressed2
		{
			get
			{
				return (Color) _ToolbarPressed2;
			}
		}

		public virtual Color ToolbarSel1
		{
			get
			{
				return (Color) _ToolbarSel1;
			}
		}

		public virtual Color ToolbarSel2
		{
			get
			{
				return (Color) _ToolbarSel2;
			}
		}

		public virtual Color MenuHover1
		{
			get
			{
				return (Color) _MenuHover1;
			}
		}

		public virtual Color MenuHover2
		{
			get
			{
				return (Color) _MenuHover2;
			}
		}

		public virtual Color MenuHoverBorder
		{
			get
			{
				return (Color) _MenuHoverBorder;
			}
		}

		public virtual Color ToolbarCheck1
		{
			get
			{
				return (Color) _ToolbarCheck1;
			}
		}

		public virtual Color ToolbarCheck2
		{
			get
			{
				return (Color) _ToolbarCheck2;
			}
		}

		public virtual Color SelText
		{
			get
			{
				return (Color) _SelText;
			}
		}

		public virtual Color MenuSelBorder
		{
			get
			{
				return (Color) _MenuSelBorder;
			}
		}

		public virtual Color MenuItemCheckSelBorder
		{
			get
			{
				return (Color) _MenuItemCheckSelBorder;
			}
		}

		public virtual Color ToolbarPressedBorder
		{
			get
			{
				return (Color) _ToolbarPressedBorder;
			}
		}

		#endregion Properties

	}
}
