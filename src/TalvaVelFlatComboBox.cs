/*
 * A ComboBox that paints a flat look over the native drawing. After each WM_PAINT, unless Style is
 * System, WndProc draws the background, an optional border, a gradient strip for the drop button,
 * a small arrow image from iml and, for DropDownList, the selected text. The mouse, focus and
 * drop-down overrides keep the Hover and Pushed flags current and invalidate the control. A timer
 * clears the pressed look once the list has closed. Colors come from ColorScheme, which picks a
 * scheme from Style.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace TalvaVel
{
	public class TalvaVelFlatComboBox : System.Windows.Forms.ComboBox
	{
		#region "TalvaVel Embedded Code (remove only if you know what you're doing!)"

		public TalvaVelFlatComboBox()
		{
			// The border flag is set before InitializeComponent, so Border defaults to true.
			_border = true;
			InitializeComponent();
			this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			#region "TalvaVel Embedded Code (Do not remove!)"

			if (!Win32Caps.SupportsAdvancedOptions) {
				Win32Caps.ShowUnsupportedMessage();
				this.Dispose();
			}

			#endregion
		}
		#endregion

		private System.Windows.Forms.Timer _Timer1;

		/// <summary>
		/// The setter moves the Tick handler from the old timer to the new one, so only the current
		/// timer drives Timer1_Tick.
		/// </summary>
		internal virtual System.Windows.Forms.Timer Timer1 {
			get { return _Timer1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (_Timer1 != null) {
					_Timer1.Tick -= Timer1_Tick;
				}

				_Timer1 = value;
				if (_Timer1 != null) {
					_Timer1.Tick += Timer1_Tick;
				}
			}
		}
		private MenuStyles _style;

		#region " Designer crap "
		//Required by the component designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the component designer
		//It can be modified using the component designer.
		//Do not modify it using the code editor.
		private System.Windows.Forms.ImageList _iml;

		internal virtual System.Windows.Forms.ImageList iml {
			get { return _iml; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_iml = value;
			}
		}

		//Component overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			// The components container owns the timer and the image list made in
			// InitializeComponent, so disposing it releases both.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TalvaVelFlatComboBox));
			this.iml = new System.Windows.Forms.ImageList(this.components);
			this.Timer1 = new System.Windows.Forms.Timer(this.components);
			//
			//iml
			//
			this.iml.ColorDepth = System.Windows.Forms.ColorDepth.Depth4Bit;
			this.iml.ImageSize = new System.Drawing.Size(5, 3);
			this.iml.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("iml.ImageStream");
			this.iml.TransparentColor = System.Drawing.Color.White;
			//
			//Timer1
			//
			this.Timer1.Enabled = true;

		}

		#endregion

		#region "Control Properties"
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(typeof(TalvaVel.MenuStyles), "Default")]
		public TalvaVel.MenuStyles Style {
			get { return _style; }
			set {
				_style = value;
				// System turns user painting off so the native combo draws itself. Every other
				// style turns it on, and WndProc also skips its own drawing for System.
				if (Style == TalvaVel.MenuStyles.System) {
					this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.DoubleBuffer, false);
				} else {
					this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.DoubleBuffer, true);
				}
				this.Invalidate();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TalvaVel.IColorScheme ColorScheme {
			get {
				// Falls back to null for a style not covered below; Custom uses the default scheme
				// until CustomColorScheme is set.
				switch (Style) {
					case TalvaVel.MenuStyles.Default:
						return TalvaVel.DefaultColorScheme.getInstance();
					case TalvaVel.MenuStyles.Silver:
						return TalvaVel.SilverColorScheme.getInstance();
					case TalvaVel.MenuStyles.OfficeXP:
						return TalvaVel.OfficeXPColorScheme.getInstance();
					case TalvaVel.MenuStyles.System:
						return TalvaVel.SystemColorScheme.getInstance();
					case TalvaVel.MenuStyles.Custom:
						return CustomColorScheme ?? TalvaVel.DefaultColorScheme.getInstance();
				}
				return null;
			}
		}

		private TalvaVel.IColorScheme _customColorScheme;
		[System.ComponentModel.Browsable(false)]
		public TalvaVel.IColorScheme CustomColorScheme {
			get { return _customColorScheme; }
			// Invalidate makes the change visible, but it only affects drawing while Style is
			// Custom.
			set {
				_customColorScheme = value;
				this.Invalidate();
			}
		}

		bool _border;
		[System.ComponentModel.Category("Appearance")]
		public bool Border {
			get { return _border; }
			set {
				_border = value;
				this.Invalidate();
			}
		}
		#endregion

		#region "Microangelo On"
		/// <summary>
		/// Hover comes from mouse enter and focus. Pushed comes from a left press on the arrow
		/// strip or from the list opening. LooksPushed keeps the pressed state seen at the last
		/// paint so the timer can reset it.
		/// </summary>
		private bool Hover;
		private bool Pushed;
		private bool LooksPushed;

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// The base paints first and the custom drawing then goes over it through
			// CreateGraphics, which is disposed at the end.
			base.WndProc(ref m);

			// 0x000F is the WM_PAINT message
			if (m.Msg != 0xF) {
				return;
			}

			// Dont do anything if system style
			if (this.Style == TalvaVel.MenuStyles.System) {
				return;
			}

			//Set looks pushed if paint occurs without mousedown!
			LooksPushed = Pushed | DroppedDown;

			Brush br = default(Brush);
			TalvaVel.IColorScheme myColor = ColorScheme;
			Rectangle r = default(Rectangle);
			Pen p = default(Pen);
			Graphics gfx = this.CreateGraphics();
			Pen pen = default(Pen);
			Rectangle rc = default(Rectangle);
			ImageAttributes ia = default(ImageAttributes);
			ColorMap cm = default(ColorMap);
			SolidBrush br2 = default(SolidBrush);
			StringFormat sf = default(StringFormat);

			r = this.ClientRectangle;
			if (this.Enabled) {
				br = new System.Drawing.SolidBrush(this.BackColor);
			} else {
				br = new System.Drawing.SolidBrush(SystemColors.Control);
			}
			gfx.FillRectangle(br, r);
			br.Dispose();
			if (Hover) {
				p = new System.Drawing.Pen(myColor.SelBorder);
			} else {
				p = new System.Drawing.Pen(SystemColors.ControlDark);
			}
			// With Border false, the outline appears only while hovering or when disabled. The pen
			// is SelBorder on hover and ControlDark otherwise.
			if ((Border | !this.Enabled | Hover)) {
				gfx.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
			}
			p.Dispose();
			if (this.Enabled) {
				//gradient background
				//First decide location
				rc = new System.Drawing.Rectangle(r.Right - this.getArrowSize(), r.Top, this.getArrowSize(), r.Height);
				if ((Pushed | DroppedDown)) {
					br = new System.Drawing.Drawing2D.LinearGradientBrush(rc, myColor.ToolbarPressed1, myColor.ToolbarPressed2, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
					pen = new Pen(myColor.ToolbarPressedBorder);
				} else if (Hover) {
					br = new System.Drawing.Drawing2D.LinearGradientBrush(rc, myColor.ToolbarSel1, myColor.ToolbarSel2, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
					pen = new Pen(myColor.SelBorder);
				} else {
					br = new System.Drawing.Drawing2D.LinearGradientBrush(rc, myColor.Toolbar1, myColor.Toolbar2, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
				}

				// When pressed or hovered, the whole strip is filled and outlined. Otherwise only
				// an inset area is filled, 1 px in from the left and 2 px down, with no outline.
				// The pen is created and disposed only in the outlined case.
				if (Pushed | DroppedDown | Hover) {
					gfx.FillRectangle(br, rc);
					gfx.DrawRectangle(pen, new Rectangle(rc.X, rc.Y, rc.Width - 1, rc.Height - 1));
					pen.Dispose();
				} else {
					gfx.FillRectangle(br, rc.X + 1, rc.Y + 2, rc.Width - 3, rc.Height - 4);
				}
				br.Dispose();
			}
			// When disabled, black pixels in the arrow image are remapped to ControlDark so the
			// arrow looks grayed.
			ia = new ImageAttributes();
			if (!this.Enabled) {
				cm = new ColorMap();
				cm.OldColor = Color.Black;
				cm.NewColor = SystemColors.ControlDark;
				ia.SetRemapTable(new ColorMap[] {
					cm
				});
			}
			//draw the bitmap (the little triangle)
			gfx.DrawImage(this.iml.Images[0], new Rectangle(r.Width - 12, r.Top + 9, 5, 3), 0, 0, 5, 3, GraphicsUnit.Pixel, ia);
			ia.Dispose();

			// Text and the focus highlight are drawn only in DropDownList style.
			if (this.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDownList) {
				if (this.Focused) {
					br = new System.Drawing.SolidBrush(SystemColors.Highlight);
					// The highlight is inset 3 px and its width leaves out the arrow strip.
					gfx.FillRectangle(br, new RectangleF(3, 3, r.Width - this.getArrowSize() - 4, r.Height - 6));
					br.Dispose();
				}

				//FOR THE TEXT
				sf = new System.Drawing.StringFormat();
				sf.Alignment = System.Drawing.StringAlignment.Near;
				sf.LineAlignment = System.Drawing.StringAlignment.Center;
				// The text turns HighlightText while focused so it stays readable on the highlight
				// fill.
				br2 = new System.Drawing.SolidBrush(Focused ? SystemColors.HighlightText : ForeColor);
				gfx.DrawString(this.Text, this.Font, br2, new RectangleF(2, 2, r.Width - this.getArrowSize() - 3, r.Height - 3), sf);
				br2.Dispose();
				sf.Dispose();
			}

			gfx.Dispose();
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			base.OnMouseEnter(e);
			Hover = true;
			this.Invalidate();
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave(e);
			// Hover is kept while focused, so a focused control stays highlighted after the
			// pointer leaves.
			if (!Focused) {
				Hover = false;
				this.Invalidate();
			}
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != System.Windows.Forms.MouseButtons.Left) {
				return;
			}
			// Only a left press inside the arrow strip sets Pushed. For example, with Width 120
			// and an arrow size of 19, that means X >= 101.
			if (e.X >= this.Width - this.getArrowSize()) {
				Pushed = true;
				this.Invalidate();
			}

		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Any button release clears Pushed, wherever the press happened.
			Pushed = false;
			this.Invalidate();
		}

		protected override void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus(e);
			Hover = true;
			this.Invalidate();
		}

		protected override void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus(e);
			Point p = this.PointToClient(System.Windows.Forms.Control.MousePosition);
			// Hover is cleared only when the pointer lies outside the control. Points exactly at
			// Width or Height still count as inside.
			if (p.X < 0 | p.Y < 0 | p.X > this.Width | p.Y > this.Height) {
				Hover = false;
				this.Invalidate();
			}
		}

		protected override void OnDropDown(System.EventArgs e)
		{
			base.OnDropDown(e);
			// Pushed is set however the list was opened, so the button looks pressed while the
			// list is shown.
			Pushed = true;
			this.Invalidate();
		}


		#region "Functions"

		private int getArrowSize()
		{
			// The strip is the system scroll bar width plus 2 px.
			return System.Windows.Forms.SystemInformation.VerticalScrollBarWidth + 2;
		}

		#endregion


		private void Timer1_Tick(System.Object sender, System.EventArgs e)
		{
			// Pushed is otherwise cleared only by OnMouseUp. This tick drops the pressed look once
			// the list has closed, even when no MouseUp reached the control.
			if (LooksPushed & !DroppedDown) {
				LooksPushed = false;
				Pushed = false;
				this.Invalidate();
			}
		}
		#endregion
	}
}
