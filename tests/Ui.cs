using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TalvaVel;
using Xunit;

// The controls share the gate's flag and the display, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvaVel.Tests
{
	// What the tests share: the gate opened by the test itself, a shown form, protected calls, colour checks.
	internal static class Ui
	{
		public static void OpenGate()
		{
			Win32Caps._supportsAdvancedOptions = true;
		}

		public static Form Show(params Control[] controls)
		{
			Form form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(400, 200) };
			form.Controls.AddRange(controls);
			form.Show();
			Application.DoEvents();
			return form;
		}

		// Raises what Windows would deliver, through the control's protected handler.
		public static void Call(object target, string method, params object[] args)
		{
			Type type = target.GetType();
			MethodInfo m = null;
			while (m == null)
			{
				m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				type = type.BaseType;
			}
			m.Invoke(target, args);
		}

		public static Bitmap Snapshot(Control c)
		{
			Bitmap bmp = new Bitmap(c.Width, c.Height);
			c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
			return bmp;
		}

		// What the control shows on the screen after a repaint, for controls that draw over their window.
		public static Bitmap FromScreen(Control c)
		{
			c.Refresh();
			Application.DoEvents();
			Bitmap bmp = new Bitmap(c.Width, c.Height);
			using (Graphics g = Graphics.FromImage(bmp))
				g.CopyFromScreen(c.PointToScreen(Point.Empty), Point.Empty, c.Size);
			return bmp;
		}

		public static void Near(Color expected, Color actual)
		{
			Assert.True(Math.Abs(expected.R - actual.R) <= 8 && Math.Abs(expected.G - actual.G) <= 8 && Math.Abs(expected.B - actual.B) <= 8,
				"expected " + expected + ", was " + actual);
		}
	}
}
