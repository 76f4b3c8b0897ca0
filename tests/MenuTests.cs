using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace TalvaVel.Tests
{
	public class MenuTests
	{
		private static MeasureItemEventArgs Measure(MenuItem item)
		{
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				MeasureItemEventArgs e = new MeasureItemEventArgs(g, item.Index);
				Ui.Call(item, "OnMeasureItem", e);
				return e;
			}
		}

		private static Bitmap Draw(MenuItem item, int width, int height, DrawItemState state)
		{
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
				Ui.Call(item, "OnDrawItem", new DrawItemEventArgs(g, SystemInformation.MenuFont, new Rectangle(0, 0, width, height), item.Index, state));
			return bmp;
		}

		private static Bitmap Square(Color back, Color front)
		{
			Bitmap bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(back);
				g.FillRectangle(new SolidBrush(front), 2, 2, 12, 12);
			}
			return bmp;
		}

		[Fact]
		public void InitializeOwnerDrawsTheMenusBarAndDropDownItems()
		{
			Ui.OpenGate();
			MainMenu main = new MainMenu();
			MenuItem file = main.MenuItems.Add("File");
			MenuItem open = file.MenuItems.Add("Open");
			MenuItem separator = file.MenuItems.Add("-");
			MenuItem check = file.MenuItems.Add("Check");
			check.Checked = true;
			MenuItem more = file.MenuItems.Add("More");
			MenuItem inner = more.MenuItems.Add("Inner");
			ContextMenu context = new ContextMenu();
			MenuItem cut = context.MenuItems.Add("Cut");
			TalvaVelMenu menu = new TalvaVelMenu();
			IColorScheme cs = menu.ColorScheme;
			using (Form form = new Form { Menu = main, ContextMenu = context })
			{
				menu.Initialize(form, main, context);
				foreach (MenuItem item in new[] { file, open, separator, check, more, inner, cut })
					Assert.True(item.OwnerDraw, item.Text);

				Assert.Equal(3, Measure(separator).ItemHeight);
				MeasureItemEventArgs size = Measure(open);
				Assert.True(size.ItemHeight >= Constants.MIN_MENU_HEIGHT);
				Assert.True(size.ItemWidth > 2 * Constants.PIC_AREA_SIZE);

				// The bar: its back, then the hover and the selected gradients with their borders.
				Measure(file);
				Ui.Near(cs.MenuBack, Draw(file, 60, 20, DrawItemState.None).GetPixel(5, 5));
				Bitmap bmp = Draw(file, 60, 20, DrawItemState.HotLight);
				Ui.Near(cs.MenuHover1, bmp.GetPixel(5, 2));
				Ui.Near(cs.MenuHoverBorder, bmp.GetPixel(0, 10));
				bmp = Draw(file, 60, 20, DrawItemState.Selected);
				Ui.Near(cs.MenuSel1, bmp.GetPixel(5, 2));
				Ui.Near(cs.MenuSelBorder, bmp.GetPixel(0, 10));

				// A drop-down item: side bar and back, then the selection and its border.
				bmp = Draw(open, 150, 22, DrawItemState.None);
				Ui.Near(cs.SideBar1, bmp.GetPixel(0, 11));
				Ui.Near(cs.MenuItemBack, bmp.GetPixel(140, 2));
				bmp = Draw(open, 150, 22, DrawItemState.Selected);
				Ui.Near(cs.MenuItemSel1, bmp.GetPixel(140, 2));
				Ui.Near(cs.SelBorder, bmp.GetPixel(149, 11));

				// A separator is a line and no text.
				bmp = Draw(separator, 150, 20, DrawItemState.None);
				Ui.Near(cs.Sep, bmp.GetPixel(60, 1));
				for (int x = 30; x < 60; x++)
					for (int y = 4; y < 16; y++)
						Ui.Near(cs.MenuItemBack, bmp.GetPixel(x, y));

				// A checked item has its check box.
				bmp = Draw(check, 150, 22, DrawItemState.Checked);
				Ui.Near(cs.SelBorder, bmp.GetPixel(1, 11));
				Ui.Near(cs.MenuItemCheckBack, bmp.GetPixel(3, 11));
				bmp = Draw(check, 150, 22, DrawItemState.Checked | DrawItemState.Selected);
				Ui.Near(cs.MenuItemCheckSelBorder, bmp.GetPixel(1, 11));
				Ui.Near(cs.MenuItemCheckSelBack, bmp.GetPixel(3, 11));
			}
			TalvaVelMenu.Unhook();
		}

		[Fact]
		public void ExtenderPropertiesGiveIconsFontsAndShortcuts()
		{
			Ui.OpenGate();
			ContextMenu context = new ContextMenu();
			MenuItem indexed = context.MenuItems.Add("Indexed");
			MenuItem iconic = context.MenuItems.Add("Iconic");
			MenuItem custom = context.MenuItems.Add("Export");
			MenuItem plain = context.MenuItems.Add("Export");
			MenuItem large = context.MenuItems.Add("Large");
			ImageList images = new ImageList();
			images.Images.Add(Square(Color.Transparent, Color.Red));
			TalvaVelMenu menu = new TalvaVelMenu();
			menu.SetImageList(images);
			menu.SetImageIndex(indexed, 0);
			menu.SetIcon(iconic, Square(Color.White, Color.Blue));
			menu.SetCustomShortcut(custom, "Ctrl+E, X");
			menu.SetFont(large, new Font(FontFamily.GenericSansSerif, 24));
			IColorScheme cs = menu.ColorScheme;
			using (Form form = new Form { ContextMenu = context })
			{
				menu.Initialize(form, context);
				Assert.NotNull(menu.GetIcon(indexed));
				Ui.Near(Color.Red, Draw(indexed, 150, 22, DrawItemState.None).GetPixel(12, 11));

				// The icon's background colour is made transparent.
				Bitmap bmp = Draw(iconic, 150, 22, DrawItemState.None);
				Ui.Near(Color.Blue, bmp.GetPixel(12, 11));
				Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(4, 3).ToArgb());

				Color grey = Draw(iconic, 150, 22, DrawItemState.Disabled).GetPixel(12, 11);
				Assert.True(grey.R == grey.G && grey.G == grey.B, "disabled icon not grey: " + grey);

				// Setting the icon to null clears it, the disabled one too.
				menu.SetIcon(iconic, null);
				Assert.Null(menu.GetIcon(iconic));
				Ui.Near(ColorOp.Blend(cs.SideBar1, cs.SideBar2, 0.5f), Draw(iconic, 150, 22, DrawItemState.Disabled).GetPixel(12, 11));

				Assert.True(Measure(custom).ItemWidth > Measure(plain).ItemWidth + 20);
				Assert.True(Measure(large).ItemHeight > Constants.MIN_MENU_HEIGHT);
			}
			TalvaVelMenu.Unhook();
		}
	}
}
