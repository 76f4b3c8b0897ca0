using System;
using System.Drawing;
using System.Windows.Forms;
using TalvaVel;

namespace TalvaVelExample
{
	// A host program for the library: a form with its menus, toolbar, combo box and floating panel.
	public class ExampleForm : Form
	{
		private TalvaVelMenu menu = new TalvaVelMenu();
		private TalvaVelToolbar toolbar = new TalvaVelToolbar();
		private TalvaVelFlatComboBox styles = new TalvaVelFlatComboBox();
		private FloatControl floating = new FloatControl();
		private MainMenu mainMenu = new MainMenu();
		private ContextMenu contextMenu = new ContextMenu();

		public ExampleForm()
		{
			Text = "TalvaVel example";
			ClientSize = new Size(480, 300);

			ImageList icons = new ImageList();
			icons.Images.Add(Square(Color.SteelBlue));
			icons.Images.Add(Square(Color.SeaGreen));
			icons.Images.Add(Square(Color.Firebrick));

			MenuItem file = mainMenu.MenuItems.Add("&File");
			MenuItem open = file.MenuItems.Add("&Open");
			MenuItem print = file.MenuItems.Add("&Print");
			MenuItem save = file.MenuItems.Add("&Save");
			save.Shortcut = Shortcut.CtrlS;
			MenuItem export = file.MenuItems.Add("&Export");
			file.MenuItems.Add("-");
			file.MenuItems.Add("E&xit", delegate { Close(); });
			MenuItem view = mainMenu.MenuItems.Add("&View");
			view.MenuItems.Add("&Status bar").Checked = true;
			view.MenuItems.Add("&Full screen").Enabled = false;
			MenuItem zoom = view.MenuItems.Add("&Zoom");
			zoom.MenuItems.Add("Zoom &in");
			zoom.MenuItems.Add("Zoom &out");
			view.MenuItems.Add("Floating &panel", delegate { floating.ShowFloating(); });
			Menu = mainMenu;
			contextMenu.MenuItems.Add("Cu&t");
			contextMenu.MenuItems.Add("&Copy");
			contextMenu.MenuItems.Add("&Paste");
			ContextMenu = contextMenu;

			menu.SetImageList(icons);
			menu.SetImageIndex(open, 0);
			menu.SetIcon(print, Square(Color.Goldenrod));
			menu.SetCustomShortcut(export, "Ctrl+E, X");

			toolbar.ImageList = icons;
			toolbar.Buttons.Add(new ToolBarButton("New") { ImageIndex = 0 });
			toolbar.Buttons.Add(new ToolBarButton("Bold") { ImageIndex = 1, Style = ToolBarButtonStyle.ToggleButton, Pushed = true });
			toolbar.Buttons.Add(new ToolBarButton { Style = ToolBarButtonStyle.Separator });
			toolbar.Buttons.Add(new ToolBarButton("Edit") { ImageIndex = 2, Style = ToolBarButtonStyle.DropDownButton, DropDownMenu = contextMenu });
			toolbar.Buttons.Add(new ToolBarButton("Delete") { ImageIndex = 2, Enabled = false });
			toolbar.TextAlign = ToolBarTextAlign.Right;

			styles.DropDownStyle = ComboBoxStyle.DropDownList;
			styles.Location = new Point(12, 60);
			styles.Width = 160;
			foreach (MenuStyles style in Enum.GetValues(typeof(MenuStyles)))
				styles.Items.Add(style);
			styles.SelectedIndexChanged += delegate { SetStyle((MenuStyles) styles.SelectedItem); };
			styles.SelectedIndex = 0;

			floating.BackColor = Color.LightYellow;
			floating.BorderStyle = BorderStyle.FixedSingle;
			floating.Bounds = new Rectangle(220, 120, 200, 80);
			floating.Controls.Add(new Label { Text = "Floating panel", AutoSize = true, Location = new Point(8, 8) });

			menu.CustomColorScheme = toolbar.CustomColorScheme = styles.CustomColorScheme = GreenScheme.Instance;

			Controls.Add(floating);
			Controls.Add(styles);
			Controls.Add(toolbar);

			Load += delegate { menu.Initialize(this, mainMenu, contextMenu); };
			FormClosed += delegate { TalvaVelMenu.Unhook(); };
		}

		private void SetStyle(MenuStyles style)
		{
			menu.Style = style;
			toolbar.Style = style;
			styles.Style = style;
			Refresh();
		}

		private static Bitmap Square(Color color)
		{
			Bitmap bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.FillRectangle(new SolidBrush(color), 2, 2, 12, 12);
			}
			return bmp;
		}

		[STAThread]
		public static void Main()
		{
			if (!Win32Caps.SupportsAdvancedOptions)
			{
				Win32Caps.ShowUnsupportedMessage();
				return;
			}
			Application.Run(new ExampleForm());
		}
	}

	// The example's own colour scheme for the Custom style: the default colours with green bars.
	public class GreenScheme : DefaultColorScheme
	{
		public static readonly GreenScheme Instance = new GreenScheme();

		public override Color MenuBack { get { return Color.FromArgb(200, 230, 200); } }
		public override Color Toolbar1 { get { return Color.FromArgb(235, 250, 235); } }
		public override Color Toolbar2 { get { return Color.FromArgb(150, 200, 150); } }
		public override Color SideBar2 { get { return Color.FromArgb(150, 200, 150); } }
	}
}
