using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace TalvaVel
{
	public class TalvaVelToolbar : ToolBar
	{
		#region Declarations

		private IColorScheme _customColorScheme;
		private Point mdownPos;
		private bool isMouseDown;
		internal virtual ImageList iml
		{
			get
			{
				return _iml;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_iml = value;
			}
		}

		// Required designer variable.
		private IContainer components;

		private ImageList _iml;
		private MenuStyles _style;

		#endregion Declarations


		#region Constructors & Destructors

		public TalvaVelToolbar()
		{
			InitializeComponent();
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
			Appearance = ToolBarAppearance.Flat;
			Divider = false;
			if (Win32Caps.SupportsAdvancedOptions == false)
			{
				Win32Caps.ShowUnsupportedMessage();
				Dispose();
			}
		}

		#endregion Constructors & Destructors


		#region Properties

		[Category("Appearance")]
		[DefaultValue(MenuStyles.Default)]
		public MenuStyles Style
		{
			get
			{
				return this._style;
			}
			set
			{
				this._style = value;
				if (this.Style == MenuStyles.System)
				{
					this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, false);
				}
				else
				{
					this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
				}
				this.Invalidate();
			}
		}

		[Browsable(false)]
		public IColorScheme ColorScheme
		{
			get
			{
				if (Style == MenuStyles.Default)
				{
					return DefaultColorScheme.getInstance();
				}
				if (Style == MenuStyles.Silver)
				{
					return SilverColorScheme.getInstance();
				}
				if (Style == MenuStyles.OfficeXP)
				{
					return OfficeXPColorScheme.getInstance();
				}
				if (Style == MenuStyles.System)
				{
					return SystemColorScheme.getInstance();
				}

				if (Style == MenuStyles.Custom)
				{
					return CustomColorScheme ?? DefaultColorScheme.getInstance();
				}
				return null;
			}
		}

		[Browsable(false)]
		public IColorScheme CustomColorScheme
		{
			get
			{
				return this._customColorScheme;
			}
			set
			{
				this._customColorScheme = value;
				this.Invalidate();
			}
		}

		#endregion Properties


		#region Methods

		protected override void OnPaint(PaintEventArgs e)
		{
			if (Style == MenuStyles.System)
			{
				base.OnPaint(e);
				return;
			}
			IColorScheme Cs = ColorScheme;
			Rectangle cr = e.ClipRectangle;
			Point CPt = PointToClient(Control.MousePosition);
			Rectangle r = new Rectangle(0, 0, Width, Height);
			LinearGradientBrush bak = new LinearGradientBrush(r, Cs.Toolbar1, Cs.Toolbar2, LinearGradientMode.Horizontal);
			Graphics g = e.Graphics;
			g.FillRectangle(bak, cr);
			bak.Dispose();

			foreach (ToolBarButton b in Buttons)
			{
				r = b.Rectangle;
				if (r.IntersectsWith(cr))
				{
					if (b.Style == ToolBarButtonStyle.Separator)
					{
						Pen p = new Pen(Cs.Sep);
						g.DrawLine(p, r.X + r.Width / 2, r.Top + 3, r.X + r.Width / 2, r.Bottom - 3);
						p.Dispose();
						continue;
					}
					else if (isMouseDown)
					{
						CPt = mdownPos;
					}
					bool mOn = b.Enabled & r.Contains(CPt);
					bool press = mOn & isMouseDown;
					if (b.Pushed)
					{
						if (mOn)
						{
							press = true;
						}
						mOn = true;
					}
					bool hasArrow = b.Style == ToolBarButtonStyle.DropDownButton;
					bool onArrow = false;
					if (hasArrow)
					{
						r = b.Rectangle;
						r = new Rectangle(r.Right - 13, r.Y, 13, r.Height);
						onArrow = r.Contains(CPt);
					}
					if (mOn)
					{
						if (b.Pushed)
						{
							bak = new LinearGradientBrush(b.Rectangle, Cs.ToolbarCheck1, Cs.ToolbarCheck2, LinearGradientMode.Horizontal);
						}
						else
						{
							bak = new LinearGradientBrush(b.Rectangle, Cs.ToolbarSel1, Cs.ToolbarSel2, LinearGradientMode.Horizontal);
						}
						g.FillRectangle(bak, b.Rectangle);
						bak.Dispose();
					}
					Rectangle pressedRect;
					if (press)
					{
						if (onArrow)
						{
							r = b.Rectangle;
							r = new Rectangle(r.Right - 13, r.Top, 13, r.Height);
							pressedRect = r;
						}
						else
						{
							pressedRect = b.Rectangle;
						}
						bak = new LinearGradientBrush(b.Rectangle, Cs.ToolbarPressed1, Cs.ToolbarPressed2, LinearGradientMode.Horizontal);
						g.FillRectangle(bak, pressedRect);
						bak.Dispose();
					}
					if (press | mOn)
					{
						Pen bor;
						if (press)
						{
							bor = new Pen(Cs.ToolbarPressedBorder);
						}
						else
						{
							bor = new Pen(Cs.SelBorder);
						}
						r = b.Rectangle;
						g.DrawRectangle(bor, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
						if (hasArrow)
						{
							r = b.Rectangle;
							g.DrawLine(bor, r.Right - 13, r.Top + 1, r.Right - 13, r.Bottom - 2);
						}
						bor.Dispose();
					}
					if (b.ImageIndex >= 0)
					{
						Image img = ImageList.Images[b.ImageIndex];
						ImageAttributes imAtt = new ImageAttributes();
						if (!b.Enabled)
						{
							imAtt.SetColorMatrix(Constants.DisabledColorMatrix);
						}
						r = b.Rectangle;
						r = new Rectangle(r.Left + 4, r.Top + (r.Height - ImageList.ImageSize.Height) / 2, ImageList.ImageSize.Width, ImageList.ImageSize.Height);
						g.DrawImage(img, r, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imAtt);
					}
					r = b.Rectangle;
					int txX = r.Left + ImageList.ImageSize.Width + 5;
					SolidBrush txB;
					if (b.Enabled)
					{
						txB = new SolidBrush(Cs.Text);
					}
					else
					{
						txB = new SolidBrush(Cs.DisabledText);
					}
					SizeF sz = g.MeasureString(b.Text, Font);
					r = b.Rectangle;
					g.DrawString(b.Text, Font, txB, txX, (float) (r.Top + (long) Math.Round(r.Height - sz.Height) / 2));
					txB.Dispose();
					if (hasArrow)
					{
						r = b.Rectangle;
						g.DrawImageUnscaled(iml.Images[0], r.Right - 9, r.Top + 10);
					}
				}
			}
			base.OnPaint(e);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TalvaVelToolbar));
			this.iml = new System.Windows.Forms.ImageList(this.components);
			//
			//iml
			//
			this.iml.ColorDepth = System.Windows.Forms.ColorDepth.Depth4Bit;
			this.iml.ImageSize = new System.Drawing.Size(5, 3);
			this.iml.ImageStream = (System.Windows.Forms.ImageListStreamer) (resources.GetObject("iml.ImageStream"));
			this.iml.TransparentColor = System.Drawing.Color.White;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.mdownPos = new Point(e.X, e.Y);
			this.isMouseDown = true;
			this.Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			this.isMouseDown = false;
			this.Invalidate();
		}

		#endregion Methods

	}
}
