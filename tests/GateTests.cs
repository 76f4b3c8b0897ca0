using System.Windows.Forms;
using Xunit;

namespace TalvaVel.Tests
{
	public class GateTests
	{
		[Fact]
		public void ControlsRefuseOutsideTheDesignerUntilTheFlagIsSet()
		{
			Win32Caps._supportsAdvancedOptions = false;
			try
			{
				Assert.False(Win32Caps.SupportsAdvancedOptions);

				// The refusal shows its message box; the test answers it as a user would.
				string caption = null;
				Timer answer = new Timer { Interval = 200 };
				answer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms)
					{
						caption = f.Text;
						f.Close();
						answer.Stop();
						return;
					}
				};
				answer.Start();
				TalvaVelToolbar toolbar = new TalvaVelToolbar();
				Assert.Equal("Unsupported Function", caption);
				Assert.True(toolbar.IsDisposed);
			}
			finally
			{
				Win32Caps._supportsAdvancedOptions = true;
			}
			Assert.True(Win32Caps.SupportsAdvancedOptions);
			Assert.False(new TalvaVelToolbar().IsDisposed);
		}
	}
}
