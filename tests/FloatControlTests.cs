using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TalvaVel.Tests
{
	public class FloatControlTests
	{
		[Fact]
		public void ShowFloatingMakesAClickThroughToolWindow()
		{
			Ui.OpenGate();
			FloatControl panel = new FloatControl();
			using (Form form = Ui.Show(panel))
			{
				panel.ShowFloating();
				Assert.True(panel.IsHandleCreated);

				CreateParams cp = (CreateParams) typeof(Control).GetProperty("CreateParams", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel, null);
				int floating = 0x80 | 0x8000000 | 0x8;
				Assert.Equal(floating, cp.ExStyle & floating);
				Assert.Equal(IntPtr.Zero, cp.Parent);

				object[] args = { Message.Create(panel.Handle, 0x84, IntPtr.Zero, IntPtr.Zero) };
				Ui.Call(panel, "WndProc", args);
				Assert.Equal(new IntPtr(-1), ((Message) args[0]).Result);
			}
		}
	}
}
