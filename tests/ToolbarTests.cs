using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace TalvaVel.Tests
{
	public class ToolbarTests
	{
		[Fact]
		public void PaintsGradientButtonsStatesAndImages()
		{
			Ui.OpenGate();
			ImageList images = new ImageList();
			Bitmap red = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(red))
				g.Clear(Color.Red);
			images.Images.Add(red);
			TalvaVelToolbar toolbar = new TalvaVelToolbar { ImageList = images, TextAlign = ToolBarTextAlign.Right };
			ToolBarButton normal = new ToolBarButton("Normal") { ImageIndex = 0 };
			ToolBarButton pushed = new ToolBarButton("Pushed") { Style = ToolBarButtonStyle.ToggleButton, Pushed = true };
			ToolBarButton separator = new ToolBarButton { Style = ToolBarButtonStyle.Separator };
			ToolBarButton dropDown = new ToolBarButton("Drop") { Style = ToolBarButtonStyle.DropDownButton };
			ToolBarButton disabled = new ToolBarButton("Off") { ImageIndex = 0, Enabled = false };
			toolbar.Buttons.AddRange(new[] { normal, pushed, separator, dropDown, disabled });
			IColorScheme cs = toolbar.ColorScheme;
			int mouseEvents = 0;
			toolbar.MouseDown += delegate { mouseEvents++; };
			toolbar.MouseUp += delegate { mouseEvents++; };
			using (Form form = Ui.Show(toolbar))
			{
				Bitmap bmp = Ui.Snapshot(toolbar);
				Ui.Near(cs.Toolbar2, bmp.GetPixel(toolbar.Width - 2, toolbar.Height / 2));
				Rectangle r = pushed.Rectangle;
				Ui.Near(cs.ToolbarCheck1, bmp.GetPixel(r.X + 2, r.Y + 2));
				Ui.Near(cs.SelBorder, bmp.GetPixel(r.X, r.Y + r.Height / 2));
				r = separator.Rectangle;
				Ui.Near(cs.Sep, bmp.GetPixel(r.X + r.Width / 2, r.Y + r.Height / 2));
				r = normal.Rectangle;
				Point image = new Point(r.X + 12, r.Y + r.Height / 2);
				Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(image.X, image.Y).ToArgb());
				Color grey = bmp.GetPixel(disabled.Rectangle.X + 12, image.Y);
				Assert.True(grey.R == grey.G && grey.G == grey.B, "disabled image not grey: " + grey);

				// A mouse press paints the pressed look on the button under it.
				Ui.Call(toolbar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + 2, 0));
				bmp = Ui.Snapshot(toolbar);
				Ui.Near(cs.ToolbarPressed1, bmp.GetPixel(r.X + 2, r.Y + 2));
				Ui.Near(cs.ToolbarPressedBorder, bmp.GetPixel(r.X, r.Y + r.Height / 2));
				Ui.Call(toolbar, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + 2, 0));
				Assert.Equal(2, mouseEvents);

				// The System style leaves the native look: no gradient.
				toolbar.Style = MenuStyles.System;
				bmp = Ui.Snapshot(toolbar);
				Assert.NotEqual(cs.Toolbar2.ToArgb(), bmp.GetPixel(toolbar.Width - 2, toolbar.Height / 2).ToArgb());
			}
		}
	}
}
