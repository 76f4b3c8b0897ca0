using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TalvaVel.Tests
{
	public class ComboBoxTests
	{
		[Fact]
		public void DrawsFrameArrowAreaAndListText()
		{
			Ui.OpenGate();
			TalvaVelFlatComboBox combo = new TalvaVelFlatComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 10), Width = 150 };
			combo.Items.Add("Item");
			combo.SelectedIndex = 0;
			IColorScheme cs = combo.ColorScheme;
			int arrowX = combo.Width - SystemInformation.VerticalScrollBarWidth - 2;
			Button other = new Button { Location = new Point(10, 60) };
			List<string> raised = new List<string>();
			combo.MouseEnter += delegate { raised.Add("MouseEnter"); };
			combo.MouseLeave += delegate { raised.Add("MouseLeave"); };
			combo.MouseUp += delegate { raised.Add("MouseUp"); };
			combo.GotFocus += delegate { raised.Add("GotFocus"); };
			combo.LostFocus += delegate { raised.Add("LostFocus"); };
			combo.DropDown += delegate { raised.Add("DropDown"); };
			using (Form form = Ui.Show(combo, other))
			{
				// Focused, it shows the hover frame and arrow area and the highlighted text.
				combo.Focus();
				Bitmap bmp = Ui.FromScreen(combo);
				int middle = combo.Height / 2;
				Ui.Near(cs.SelBorder, bmp.GetPixel(0, middle));
				Ui.Near(SystemColors.Highlight, bmp.GetPixel(4, 4));
				Ui.Near(cs.ToolbarSel1, bmp.GetPixel(arrowX + 4, middle));

				other.Focus();
				bmp = Ui.FromScreen(combo);
				Ui.Near(SystemColors.ControlDark, bmp.GetPixel(0, middle));
				Ui.Near(combo.BackColor, bmp.GetPixel(arrowX - 3, middle));
				Ui.Near(ColorOp.Blend(cs.Toolbar1, cs.Toolbar2, 0.5f), bmp.GetPixel(arrowX + 4, middle));
				Ui.Near(combo.BackColor, bmp.GetPixel(arrowX, middle));

				// Dropped down, the arrow area takes the pressed look with its border ...
				combo.DroppedDown = true;
				bmp = Ui.FromScreen(combo);
				Ui.Near(cs.ToolbarPressed1, bmp.GetPixel(arrowX + 4, middle));
				Ui.Near(cs.ToolbarPressedBorder, bmp.GetPixel(arrowX, middle));

				// ... until the timer sees the list closed.
				combo.DroppedDown = false;
				for (int i = 0; i < 10; i++)
				{
					Thread.Sleep(50);
					Application.DoEvents();
				}
				bmp = Ui.FromScreen(combo);
				Ui.Near(combo.BackColor, bmp.GetPixel(arrowX, middle));

				combo.Enabled = false;
				bmp = Ui.FromScreen(combo);
				Ui.Near(SystemColors.Control, bmp.GetPixel(arrowX + 4, middle));
				Ui.Near(SystemColors.ControlDark, bmp.GetPixel(0, middle));

				// The System style leaves the native look.
				combo.Enabled = true;
				combo.Style = MenuStyles.System;
				bmp = Ui.FromScreen(combo);
				Assert.NotEqual(ColorOp.Blend(cs.Toolbar1, cs.Toolbar2, 0.5f).ToArgb(), bmp.GetPixel(arrowX + 4, middle).ToArgb());

				// The flat look's handlers still raise the control's events.
				Ui.Call(combo, "OnMouseEnter", System.EventArgs.Empty);
				Ui.Call(combo, "OnMouseLeave", System.EventArgs.Empty);
				Ui.Call(combo, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
				Assert.Equal(new[] { "DropDown", "GotFocus", "LostFocus", "MouseEnter", "MouseLeave", "MouseUp" }, new SortedSet<string>(raised));
			}
			// Disposed with its form, it stops its timer.
			Assert.False(combo.Timer1.Enabled);
		}
	}
}
