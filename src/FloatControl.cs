/*
 * A panel that turns its own window into a topmost, non-activating tool window with no parent, and
 * lets mouse hit tests pass through it. Outside design mode, CreateParams adds the extended styles
 * and clears the parent, and WndProc answers every non-client hit test as transparent.
 * ShowFloating creates the control if needed, detaches it from any parent window, shows it and
 * gives it focus.
 */
using System;
using System.Windows.Forms;

namespace TalvaVel
{
	public class FloatControl : System.Windows.Forms.Panel
	{
		#region "TalvaVel Embedded Code"
		[System.Runtime.InteropServices.DllImport ("user32", EntryPoint = "SetParent", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true)]
		private static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
		[System.Runtime.InteropServices.DllImport ("user32", EntryPoint = "ShowWindow", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true)]
		private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
		public void ShowFloating()
		{
			if (Handle.Equals(IntPtr.Zero)) {
				CreateControl();
			}
			// Passing a zero parent to SetParent makes the window top-level, matching the cleared
			// parent in CreateParams.
			SetParent(Handle, IntPtr.Zero);
			ShowWindow(Handle, 1);
			this.Focus();
		}

		private const int WS_EX_TOOLWINDOW = 0x80;
		private const int WS_EX_NOACTIVATE = 0x8000000;
		private const int WS_EX_TOPMOST = 0x8;
		protected override System.Windows.Forms.CreateParams CreateParams {
			get {
				if (this.DesignMode) {
					return base.CreateParams;
				}

				System.Windows.Forms.CreateParams cp = base.CreateParams;
				// These flags are ORed onto the base styles, so any extended styles already set by
				// the base class are kept.
				cp.ExStyle = cp.ExStyle | WS_EX_NOACTIVATE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST;
				cp.Parent = IntPtr.Zero;

				return cp;
			}
		}

		private const int WM_NCHITTEST = 0x84;
		private const int HTTRANSPARENT = -1;
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if (this.DesignMode) {
				base.WndProc(ref m);
			} else if (m.Msg == WM_NCHITTEST) {
                // HTTRANSPARENT is returned without calling the base, so no hit test ever reports
                // a spot on this control outside design mode.
                m.Result = (System.IntPtr)HTTRANSPARENT;
			} else {
				base.WndProc(ref m);
			}
		}

		public FloatControl()
		{
			#region "TalvaVel Embedded Code"
			// When the capability check fails, the message is shown and the new instance is
			// disposed inside its own constructor.
			if (!Win32Caps.SupportsAdvancedOptions) {
				Win32Caps.ShowUnsupportedMessage();
				this.Dispose();
			}
			#endregion
		}
		#endregion
	}
}
