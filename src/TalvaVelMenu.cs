/*
 * Owner-draws WinForms menu items with per-item icons, fonts and shortcut text in a selectable
 * colour scheme, and paints the popup menu windows' borders, optional drop shadow and the line
 * joining a popup to its top-level item. Per-item settings are MenuStyle records in the items
 * table, filled through the designer's Get/Set extender pairs. Initialize must run after those
 * settings: it applies image indexes, attaches measure, draw and select handlers to every item,
 * and installs a thread message hook. The hook subclasses each menu popup window as it is created,
 * and the static sarrSubClass tables link those windows to the top-level item rectangles recorded
 * while drawing. Dispose and Unhook remove the hook.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Resources;
using System.Drawing.Imaging;

namespace TalvaVel
{
	/// <summary>
	/// The designer shows these four as extra properties on every MenuItem and reads and writes
	/// them through the matching GetX/SetX methods below; CanExtend limits them to MenuItem
	/// instances.
	/// </summary>
	[ProvideProperty("Icon", typeof(MenuItem))]
	[ProvideProperty("Font", typeof(MenuItem))]
	[ProvideProperty("ImageIndex", typeof(MenuItem))]
	[ProvideProperty("CustomShortcut", typeof(MenuItem))]
	public class TalvaVelMenu : Component, IExtenderProvider
	{
		
		#region  Component Designer generated code 
		
		/// <summary>
		/// Adding itself to the container lets the designer's container dispose this component
		/// together with the form.
		/// </summary>
		public TalvaVelMenu(IContainer Container) : this()
		{
			
			//Required for Windows.Forms Class Composition Designer support
			Container.Add(this);
			
		}
		
		public TalvaVelMenu() : base()
		{

            // This call is required by the Component Designer.
			items = new Hashtable();
			InitializeComponent();


            // When Win32Caps reports missing support, the user is told and the instance disposes
            // itself at once, which also runs Unhook.
            if (!Win32Caps.SupportsAdvancedOptions)
            {
                // Show message about Windows requirements.
                Win32Caps.ShowUnsupportedMessage();

                // Dispose object, it is not usable without
                // these options.
                Dispose();
            }
		}
		
		//Component overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			// Only managed cleanup is done, so nothing runs when called from a finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// Unhook is static and removes the single thread hook shared by every instance,
				// not only this one's.
				Unhook();
			}
			base.Dispose(disposing);
		}
		
		//Required by the Component Designer
		private IContainer components;
		
		private System.Windows.Forms.ImageList _iml;
		internal virtual System.Windows.Forms.ImageList iml
		{
			get
			{
				return this._iml;
			}
			// The setter locks on this instance, while the getter takes no lock.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._iml = value;
			}
		}

		//NOTE: The following procedure is required by the Component Designer
		//It can be modified using the Component Designer
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TalvaVelMenu));
			this.iml = new System.Windows.Forms.ImageList(this.components);
			this.iml.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.iml.ImageSize = new System.Drawing.Size(16, 16);
			this.iml.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("iml.ImageStream")));
			this.iml.TransparentColor = System.Drawing.Color.White;
		}
		#endregion 
		
		/// <summary>
		/// Top-level menus handed to Initialize; every item under them gets the owner-draw
		/// handlers.
		/// </summary>
		private Menu[] Menus;
		/// <summary>
		/// Form whose client width decides how many rows the wrapped menu bar takes when painting
		/// its background.
		/// </summary>
		private Control ownerForm;
		/// <summary>
		/// Greyed copy of iml.Images[0], built in Initialize and drawn for checked, disabled items
		/// that have no MenuStyle.
		/// </summary>
		private Bitmap DisabledCheck;
		/// <summary>
		/// MenuItem to MenuStyle map; an item has an entry only after one of the Set methods has
		/// been called for it.
		/// </summary>
		private Hashtable items;
		
		/// <summary>
		/// Call once after all extender properties are set and the owner is a Form with a menu.
		/// Context menus get a Popup handler so that stale top-level rectangles are dropped before
		/// a context menu opens.
		/// </summary>
		public void Initialize(Control owner, params Menu[] MainAndContextMenus)
		{
			ownerForm = owner;
			Menus = MainAndContextMenus;
			for (int i = 0; i < Menus.Length; i++)
			{
				if (Menus[i] is ContextMenu)
					((ContextMenu) (Menus[i])).Popup += Popup;
			}

			// SetIcon writes back into items, and writing into a Hashtable while enumerating its
			// keys would throw, so the loop walks a copy.
			Hashtable clone = (Hashtable) items.Clone();
			foreach (MenuItem mnu in clone.Keys)
			{
				// An index above -1 is resolved against imlicons, so SetImageList must have been
				// called first whenever any item has an index.
				if (((MenuStyle) items[mnu]).ImageIndex > -1)
					SetIcon(mnu, imlicons.Images[((MenuStyle) items[mnu]).ImageIndex]);
			}
			AddEventHandlers();
			// The owner is cast to Form, so it must be one; Hook also removes any hook left by an
			// earlier Initialize.
			Hook((Form) owner);
			// The first image of the embedded list is the check glyph; its disabled variant is
			// built once here at the same size.
			DisabledCheck = new Bitmap(iml.Images[0].Width, iml.Images[0].Height);
			MakeDisabledImage(DisabledCheck, (Bitmap) iml.Images[0]);
		}

		public Form GetContainer()
		{
			return (Form) base.Container;
		}
		
		/// <summary>
		/// Read once when the type is first used, so later changes to the system menu font are not
		/// picked up.
		/// </summary>
		static readonly Font DefaultFont = SystemInformation.MenuFont;
		
		/// <summary>
		/// Per-item appearance record; a new one carries no image, no font, index -1 and an empty
		/// custom shortcut.
		/// </summary>
		private class MenuStyle
		{
			
			public Image Image;
			public Font Font;
			public Image DisabledImage;
			public int ImageIndex;
			public string CustomShortcut;
			
			public MenuStyle()
			{
				// -1 means "no image list index"; Initialize skips such items.
				ImageIndex = -1;
				CustomShortcut = "";
			}
			
			/// <summary>
			/// Uses non-short-circuit &amp;, and ImageIndex and DisabledImage play no part in the
			/// result.
			/// </summary>
			public bool IsDefault()
			{
				return Image == null & Font == null & string.IsNullOrEmpty(CustomShortcut);
			}
		}
		
		public bool CanExtend(object extendee)
		{
			return extendee is MenuItem;
		}
		
		[System.ComponentModel.DefaultValue(typeof(Image), null), System.ComponentModel.Category("Appearance")]
		public Image GetIcon(MenuItem m)
		{
			return GetMenuStyle(m).Image;
		}
		
		/// <summary>
		/// Stores a private copy of the image plus a greyed copy for the disabled state; a null
		/// value clears both.
		/// </summary>
		[System.ComponentModel.DefaultValue(typeof(Image), null), System.ComponentModel.Category("Appearance")]
		public void SetIcon(MenuItem m, Image value)
		{
			MenuStyle info = GetMenuStyle(m);
			
			if (value == null)
			{
				info.Image = value;
				info.DisabledImage = null;
			}
			else
			{
				// Redrawing into a new bitmap of the same size gives a Bitmap that MakeTransparent
				// and MakeDisabledImage can work on, whatever the source type.
				Bitmap image = new Bitmap(value.Width, value.Height);
				Graphics newGfx = Graphics.FromImage(image);
				newGfx.DrawImage(value, 0, 0);
				newGfx.Dispose();
				// The top-left pixel sets the transparent colour unless it is already fully
				// transparent; for example an icon with a magenta corner loses every magenta
				// pixel.
				if (image.GetPixel(0, 0).A > 0)
					image.MakeTransparent(image.GetPixel(0, 0));
				info.Image = image;
				// The disabled copy is drawn from the copy that is already transparent, so the two
				// images share transparency.
				image = new Bitmap(info.Image.Width, info.Image.Height);
				MakeDisabledImage(image, (Bitmap) info.Image);

				info.DisabledImage = image;
			}

			SetMenuStyle(m, info);
		}

		/// <summary>
		/// Draws basedOn into bmp through Constants.DisabledColorMatrix, scaling or cropping to
		/// bmp's size; bmp must already exist and is drawn over, not cleared.
		/// </summary>
		private void MakeDisabledImage(Bitmap bmp, Bitmap basedOn)
		{
			ImageAttributes imgattr = new ImageAttributes();
			imgattr.SetColorMatrix(Constants.DisabledColorMatrix);
			Graphics newGfx2 = Graphics.FromImage(bmp);
			newGfx2.DrawImage(basedOn, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, imgattr);
			imgattr.Dispose();

            newGfx2.Dispose();
		}
		
		[System.ComponentModel.DefaultValue(typeof(Font), null), System.ComponentModel.Category("Appearance")]
		public Font GetFont(MenuItem m)
		{
			return GetMenuStyle(m).Font;
		}
		
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(typeof(Font), null)]
		public void SetFont(MenuItem m, Font value)
		{
			TalvaVelMenu.MenuStyle info = GetMenuStyle(m);
			info.Font = value;
			SetMenuStyle(m, info);
		}
		
		[System.ComponentModel.DefaultValue(typeof(string), null), System.ComponentModel.Category("Appearance")]
		public string GetCustomShortcut(MenuItem m)
		{
			return GetMenuStyle(m).CustomShortcut;
		}
		
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(typeof(string), null)]
		public void SetCustomShortcut(MenuItem m, string value)
		{
			TalvaVelMenu.MenuStyle info = GetMenuStyle(m);
			info.CustomShortcut = value;
			SetMenuStyle(m, info);
		}

        private MenuStyles _style;
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(MenuStyles.Default)]
		public MenuStyles Style
		{
			get
			{
				return this._style;
			}
			set
			{
				this._style = value;
			}
		}

		/// <summary>
		/// Maps Style to the shared scheme instance each time it is read, so changing Style takes
		/// effect at the next paint.
		/// </summary>
		[Browsable(false)]
		public IColorScheme ColorScheme {
			get {
				if (this.Style == MenuStyles.Default) {
					return DefaultColorScheme.getInstance();
				} else if (this.Style == MenuStyles.Silver) {
					return SilverColorScheme.getInstance();
				} else if (this.Style == MenuStyles.OfficeXP) {
					return OfficeXPColorScheme.getInstance();
				} else if (this.Style == MenuStyles.System) {
					return SystemColorScheme.getInstance();
				} else if (this.Style == MenuStyles.Custom) {
					// Custom with no CustomColorScheme set falls back to the default scheme.
					return this.CustomColorScheme ?? DefaultColorScheme.getInstance();
				}
				// Any Style value not listed yields null, which the drawing code then
				// dereferences.
				return null;
			} 
		}

        private IColorScheme _customColorScheme;
		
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
            }
        }
		
		/// <summary>
		/// An unknown item gets a fresh record that is not stored, so the Get methods never add
		/// entries and callers must pass changes to SetMenuStyle.
		/// </summary>
		private TalvaVelMenu.MenuStyle GetMenuStyle(MenuItem m)
		{
			if (items.Contains(m))
			{
				return (TalvaVelMenu.MenuStyle) items[m];
			}
			return new TalvaVelMenu.MenuStyle();
		}
		
		/// <summary>
		/// Adds or replaces the record; the Set methods always pass back the record they just
		/// edited.
		/// </summary>
		private void SetMenuStyle(MenuItem m, TalvaVelMenu.MenuStyle ms)
		{
			if (!items.Contains(m))
			{
				items.Add(m, ms);
				return;
			}
			items[m] = ms;
		}
		
		/// <summary>
		/// Public so items created after Initialize can be drawn too; each call adds another set of
		/// handlers, so call it once per item.
		/// </summary>
		public void HandleMenuItem(MenuItem m)
		{
			m.OwnerDraw = true;
			m.MeasureItem += Client_MeasureItem;
			m.DrawItem += Client_DrawItem;
			m.Select += Client_Select;
		}
		
		private void AddEventHandlers()
		{
			foreach (Menu menu in this.Menus)
			{
				AddEventHandlersToMenu(menu);
			}
		}
		
		/// <summary>
		/// MenuItem derives from Menu, so the recursion covers nested submenus, handling children
		/// before their parent.
		/// </summary>
		private void AddEventHandlersToMenu(Menu m)
		{
			foreach (MenuItem mi in m.MenuItems)
			{
				AddEventHandlersToMenu(mi);
				HandleMenuItem(mi);
			}
		}
		
		/// <summary>
		/// True only for items placed directly on a MainMenu, i.e. menu bar entries.
		/// </summary>
		private bool IsTopLevel(MenuItem m)
		{
			return m.GetMainMenu() != null && m.Parent is MainMenu;
		}
		
		private bool IsInContextMenu(MenuItem m)
		{
			return m.GetContextMenu() != null;
		}
		
		/// <summary>
		/// External image list that Initialize uses to resolve ImageIndex values.
		/// </summary>
		private ImageList imlicons;
		public void SetImageList(ImageList iml)
		{
			imlicons = iml;
		}
		
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(typeof(int), "-1")]
		public int GetImageIndex(MenuItem m)
		{
			return GetMenuStyle(m).ImageIndex;
		}
		
		[System.ComponentModel.DefaultValue(typeof(int), "-1"), System.ComponentModel.Category("Appearance")]
		public void SetImageIndex(MenuItem m, int value)
		{
			MenuStyle style = GetMenuStyle(m);
			style.ImageIndex = value;
			SetMenuStyle(m, style);
		}
		
		/// <summary>
		/// Indexed by top-level item position: measured widths for the wrap calculation in
		/// Client_DrawItem, and each item's last drawn selection state.
		/// </summary>
		private int[] menuSizes = null;
		private bool[] menuSel = null;
		/// <summary>
		/// Sizes each item before it is drawn; the draw handler depends on the arrays this fills
		/// for top-level items.
		/// </summary>
		private void Client_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			MenuItem m = (MenuItem) sender;
			TalvaVelMenu.MenuStyle info = GetMenuStyle(m);
			
			// A "-" text marks a separator, which needs only a 3-pixel line.
			if (m.Text == "-")
			{
				e.ItemHeight = 3;
			}
			else
			{
				// For items already in the table this writes DefaultFont into their stored record,
				// so GetFont reports it afterwards; for others it only affects this measurement.
				if (info.Font == null)
					info.Font = DefaultFont;

				int h;
				SizeF fontsize = e.Graphics.MeasureString(m.Text, info.Font);
				int shortcutWidth = 0;
				
				if (m.Parent is MainMenu)
				{
					e.ItemWidth = (int) Math.Round(fontsize.Width);
					e.ItemHeight = (int) Math.Round(fontsize.Height);
					
					// Resizing to the current count keeps earlier entries and adapts when
					// top-level items are added or removed.
					Array.Resize(ref menuSizes, m.Parent.MenuItems.Count);
					Array.Resize(ref menuSel, menuSizes.Length);
					
					// 16 pixels of padding are added to the text width to get the width the bar
					// really uses.
					menuSizes[m.Index] = e.ItemWidth + 16;
					menuSel[m.Index] = false;
				}
				else
				{
					// Room is kept for shortcut text when a real shortcut is shown or a custom one
					// is set; the custom text wins, as it does when drawing.
					if (m.ShowShortcut & !(m.Shortcut == 0) || !string.IsNullOrEmpty(info.CustomShortcut))
					{
						Keys k = (Keys) m.Shortcut;
						string sk = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(k);
						if (!string.IsNullOrEmpty(info.CustomShortcut))
							sk = info.CustomShortcut;
						SizeF shortcutSize = e.Graphics.MeasureString(sk, info.Font);
						shortcutWidth = Convert.ToInt32(shortcutSize.Width);
					}
					
					// Seven pixels of padding on the text height; any result below 25 is raised to
					// Constants.MIN_MENU_HEIGHT, e.g. a 13-pixel font gives 20, which is replaced.
					h = Convert.ToInt32(fontsize.Height) + 7;
					if (h < 25)
					{
						h = Constants.MIN_MENU_HEIGHT;
					}
					e.ItemHeight = h;
					
					if (e.ItemHeight < Constants.MIN_MENU_HEIGHT)
					{
						e.ItemHeight = Constants.MIN_MENU_HEIGHT;
					}
					
					// The picture area is counted twice, once for the icon column on the left and
					// once as right-hand space around the shortcut.
					e.ItemWidth = Convert.ToInt32(fontsize.Width) + shortcutWidth + Constants.PIC_AREA_SIZE * 2;
				}
			}
		}
		
		/// <summary>
		/// The last selected item is static because HookProc, a static callback, pairs the next
		/// popup window it sees with this item.
		/// </summary>
		private void Client_Select(object sender, EventArgs e)
		{
			smnuLastSelected = (MenuItem) sender;
		}
		/// <summary>
		/// Draws either a menu bar entry (background, hover or open highlight, shadow, centred
		/// text) or a dropdown entry (side bar, highlight, text, shortcut, check box, icon).
		/// </summary>
		private void Client_DrawItem(object sender, DrawItemEventArgs e)
		{
			IColorScheme cs = this.ColorScheme;
			Font font = null;
			MenuItem m = (MenuItem) sender;
			// Only a stored font overrides the one the system passes in.
			if (items.Contains(m))
				font = ((TalvaVelMenu.MenuStyle) items[m]).Font;
			if (font == null)
				font = e.Font;
			Graphics g = e.Graphics;
			
			if (IsTopLevel(m))
			{
				Rectangle rc = e.Bounds;
				// Six pixels are trimmed to leave room for the shadow drawn to the right of an
				// open item.
				rc.Width -= 6;
				if (sarrSubClass != null)
				{
					// The rectangle is kept so HookProc can give it to the popup window that opens
					// from this item, for the joining line in DrawBorder.
					sarrSubClass[cintMnuRec][sender] = rc;
				}
				
				SolidBrush backb;
				backb = new SolidBrush(cs.MenuBack);

				bool TrueResizePaint = false;
				bool isSelected = (e.State & DrawItemState.Selected) != 0 | (e.State & DrawItemState.HotLight) != 0;
				
				// When the first item changes selection only its own cell is repainted, so the
				// full-bar fill below cannot paint over the other items.
				if (m.Index == 0 && menuSel[m.Index] != isSelected)
				{
					TrueResizePaint = true;
				}
				menuSel[m.Index] = isSelected;
				
				// When the first item is drawn otherwise, the whole bar background is filled
				// across the form width and over as many rows as the bar wraps to.
				if (m.Index == 0 && !TrueResizePaint)
				{
					int tempWidth = 0;
					int resizeCount = 1;
					
					// Counts rows by adding widths until the form width is passed; e.g. width 200
					// with sizes 80, 80, 80 gives totals 80, 160, then 240, which starts row two,
					// so two rows are filled.
					for (int i = 0; i < menuSizes.Length; i++)
					{
						tempWidth += menuSizes[i];
						if (tempWidth > ownerForm.ClientSize.Width && tempWidth > menuSizes[i])
						{
							tempWidth = menuSizes[i];
							resizeCount++;
						}
					}
					
					g.FillRectangle(backb, rc.X, rc.Y, ownerForm.ClientSize.Width, rc.Height * resizeCount);
				}
				else
				{
					g.FillRectangle(backb, rc);
				}
				backb.Dispose();
				
				LinearGradientBrush gb;
				Pen p;
				if ((e.State & DrawItemState.Disabled) == 0)
				{
					// Hover gets a full border; an open item (Selected) gets left, top and right
					// lines only, leaving the bottom open towards the popup below.
					if ((e.State & DrawItemState.HotLight) != 0)
					{
						gb = new LinearGradientBrush(rc, cs.MenuHover1, cs.MenuHover2, LinearGradientMode.Vertical);
						p = new Pen(cs.MenuHoverBorder);
						g.FillRectangle(gb, rc);
						g.DrawRectangle(p, new Rectangle(rc.X, rc.Y, rc.Width - 1, rc.Height - 1));
						p.Dispose();
						gb.Dispose();
					}
					else if ((e.State & DrawItemState.Selected) != 0)
					{
						gb = new LinearGradientBrush(rc, cs.MenuSel1, cs.MenuSel2, LinearGradientMode.Vertical);
						p = new Pen(cs.MenuSelBorder);
						g.FillRectangle(gb, rc);
						g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
						g.DrawLine(p, rc.X, rc.Y, rc.Right - 1, rc.Y);
						g.DrawLine(p, rc.Right - 1, rc.Y, rc.Right - 1, rc.Bottom - 1);
						p.Dispose();
						gb.Dispose();
					}
				}
				
				if ((e.State & DrawItemState.Disabled) == 0 && (e.State & DrawItemState.Selected) != 0)
				{
					// The shadow is drawn when no hook tables exist or when a popup window is
					// already recorded for this item.
					if (sarrSubClass == null || sarrSubClass[cintMnuHwnd][sender] != null)
					{
						// The strip starts 6 pixels below the top and uses one pen per column,
						// from dark to light, moving right.
						Rectangle shadowBounds = new Rectangle(rc.Right, rc.Y + 6, cintShadow, rc.Height - 6);
						Pen[] shadowPens = GetShadowPens();
						int leftEdge = shadowBounds.X;
						for (int i = 0; i < shadowPens.Length; i++)
						{
							g.DrawLine(shadowPens[i], leftEdge + i, shadowBounds.Y, leftEdge + i, shadowBounds.Bottom);
							shadowPens[i].Dispose();
						}
					}
				}

				Brush textBrush;
				if ((e.State & DrawItemState.Disabled) != 0)
				{
					textBrush = new SolidBrush(cs.DisabledText);
				}
				else if ((e.State & DrawItemState.HotLight) != 0 || (e.State & DrawItemState.Selected) != 0)
				{
					textBrush = new SolidBrush(cs.SelText);
				}
				else
				{
					textBrush = new SolidBrush(cs.Text);
				}
				
				StringFormat sf = new StringFormat();
				// Show makes the ampersand-marked letter appear underlined instead of printing the
				// ampersand.
				sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(m.Text, font, textBrush, new RectangleF(rc.X, rc.Y, rc.Width, rc.Height), sf);
				textBrush.Dispose();
				sf.Dispose();
			}
			else
			{
				// Context menu items have no top-level item, so recorded rectangles are dropped
				// and their popups get no joining line.
				if (IsInContextMenu(m) && sarrSubClass != null)
				{
					sarrSubClass[cintMnuRec].Clear();
				}
				
				LinearGradientBrush sideBack;
				SolidBrush br;
				Rectangle sideBackRect = new Rectangle(e.Bounds.X, e.Bounds.Y, Constants.PIC_AREA_SIZE, e.Bounds.Height);

                // The gradient brush spans the picture area width, but the fill is a fixed 23
                // pixels; the rest of the row gets the item background.
                sideBack = new LinearGradientBrush(sideBackRect, cs.SideBar1, cs.SideBar2, LinearGradientMode.Horizontal);
                g.FillRectangle(sideBack, new Rectangle(e.Bounds.X, e.Bounds.Y, 23, e.Bounds.Height));
                sideBack.Dispose();
                br = new SolidBrush(cs.MenuItemBack);
                g.FillRectangle(br, new Rectangle(e.Bounds.X + 23, e.Bounds.Y, e.Bounds.Width - 23, e.Bounds.Height));
                br.Dispose();

				Pen p2;
                // Separators draw one line from the text column onward and return, so they never
                // get text, check box or icon.
                if (m.Text == "-")
                {
                    p2 = new Pen(cs.Sep);
                    g.DrawLine(p2, e.Bounds.X + 32, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Y + 1);
                    p2.Dispose();
                    return;
                }
                else if ((e.State & DrawItemState.Selected) != 0 & !((e.State & DrawItemState.Disabled) != 0))
                {
                    LinearGradientBrush lgb;

                    Rectangle noBorder = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
                    lgb = new LinearGradientBrush(noBorder, cs.MenuItemSel1, cs.MenuItemSel2, LinearGradientMode.Vertical);
                    p2 = new Pen(cs.SelBorder);

                    g.FillRectangle(lgb, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));
                    g.DrawRectangle(p2, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));

                    p2.Dispose();
                    lgb.Dispose();
                }

				Brush textBrush;
				if ((e.State & DrawItemState.Disabled) != 0) {
					textBrush = new SolidBrush(cs.DisabledText);
				} else if ((e.State & DrawItemState.Selected) != 0) {
					textBrush = new SolidBrush(cs.SelText);
				} else {
					textBrush = new SolidBrush(cs.Text);
				}
				
				StringFormat sf = new StringFormat();
				sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				
				// Text starts at the 32-pixel text column and is centred vertically from its
				// measured height.
				g.DrawString(m.Text, font, textBrush, e.Bounds.X + 32, e.Bounds.Y + (e.Bounds.Height - e.Graphics.MeasureString(m.Text, font).Height) / 2, sf);
				
				// Shortcut text is drawn when a real shortcut is shown or a custom text is stored.
				if (m.ShowShortcut & !(m.Shortcut == 0) || items.Contains(m) && !string.IsNullOrEmpty(((TalvaVelMenu.MenuStyle) items[m]).CustomShortcut))
				{
					sf.Alignment = StringAlignment.Far;
					string Shortcut = "";
					if (items.Contains(m) && !string.IsNullOrEmpty(((TalvaVelMenu.MenuStyle) items[m]).CustomShortcut))
					{
						Shortcut = ((TalvaVelMenu.MenuStyle) items[m]).CustomShortcut;
					}
					else
					{
						// Each modifier flag found is removed from the value and named, and the
						// rest is converted to the key name, e.g. Ctrl+Shift+S gives "Ctrl+" then
						// "Shift+" then "S".
						int key = (int) m.Shortcut;
						if ((key & (int) Keys.Control) != 0)
						{
							key -= (int) Keys.Control;
							Shortcut += "Ctrl+";
						}
						if ((key & (int) Keys.Alt) != 0)
						{
							key -= (int) Keys.Alt;
							Shortcut += "Alt+";
						}
						if ((key & (int) Keys.Shift) != 0)
						{
							key -= (int) Keys.Shift;
							Shortcut += "Shift+";
						}
						Shortcut += System.ComponentModel.TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(key);
					}
					// Right-aligned in a box ending 20 pixels short of the right edge; the
					// vertical offset reuses the item text height.
					g.DrawString(Shortcut, font, textBrush, new RectangleF(e.Bounds.X, e.Bounds.Y + (e.Bounds.Height - e.Graphics.MeasureString(m.Text, font).Height) / 2, e.Bounds.Width - 20, e.Bounds.Height), sf);
				}
				textBrush.Dispose();
				sf.Dispose();
				
				if ((e.State & DrawItemState.Checked) != 0)
				{
					SolidBrush br2;
					Pen p3;
					if ((e.State & DrawItemState.Selected) != 0)
					{
						br2 = new SolidBrush(cs.MenuItemCheckSelBack);
						p3 = new Pen(cs.MenuItemCheckSelBorder);
					}
					else
					{
						br2 = new SolidBrush(cs.MenuItemCheckBack);
						p3 = new Pen(cs.SelBorder);
					}
					
					
					// The 18-pixel box and its 19-pixel border are drawn only for enabled checked
					// items, centred in the row.
					if ((e.State & DrawItemState.Disabled) == 0)
					{
						g.FillRectangle(br2, new Rectangle(e.Bounds.X + 2, e.Bounds.Y + (e.Bounds.Height - 18) / 2, 18, 18));
						g.DrawRectangle(p3, new Rectangle(e.Bounds.X + 1, e.Bounds.Y + (e.Bounds.Height - 20) / 2, 19, 19));
					}
					br2.Dispose();

					p3.Dispose();
				}
				
				Image icon = null;
				// An item with a stored record shows only its own image, or its greyed copy when
				// disabled, so a checked item with a record but no icon gets no check glyph.
				if (items.Contains(m))
				{
					if ((e.State & DrawItemState.Disabled) != 0)
					{
						icon = ((TalvaVelMenu.MenuStyle) items[m]).DisabledImage;
					}
					else
					{
						icon = ((TalvaVelMenu.MenuStyle) items[m]).Image;
					}

				}
				else
				{
					// Items without a record fall back to the built-in check glyph when checked.
					if ((e.State & DrawItemState.Checked) != 0)
					{
						if ((e.State & DrawItemState.Disabled) != 0)
						{
							icon = DisabledCheck;
						}
						else
						{
							icon = iml.Images[0];
						}
					}
				}
				
				if (icon != null)
				{
					// Icons are scaled to 16 by 16 at 4 pixels from the left and centred in the
					// row.
					g.DrawImage(icon, e.Bounds.X + 4, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16);
				}
			}
		}
		/// <summary>
		/// Runs just before a context menu opens, dropping recorded top-level rectangles so its
		/// popup window is not linked to a bar item.
		/// </summary>
		private void Popup(object sender, EventArgs e)
		{
			if (sarrSubClass != null)
			{
				sarrSubClass[cintMnuRec].Clear();
			}
		}
		/// <summary>
		/// Returns new pens the caller must dispose.
		/// </summary>
		private static Pen[] GetShadowPens()
		{
			Pen[] p = new Pen[cintShadow];
			int grad = 35;
			int start = 3 * grad;
			for (int i = 0; i < p.Length; i++)
			{
				// Alpha falls by 35 per column from 3*35, so three columns get alphas 105, 70 and
				// 35 of black.
				p[i] = new Pen(Color.FromArgb(start - (i * grad), Color.Black));
			}
			return p;
		}
		
		/// <summary>
		/// Removes every table entry for the window and puts back its original window procedure
		/// through index -4, the window procedure slot.
		/// </summary>
		private static void Unsubclass(IntPtr hwnd, IntPtr wndproc)
		{
			sarrSubClass[cintWndProc].Remove(hwnd);
			sarrSubClass[cintHwndRec].Remove(hwnd);
			if (sarrSubClass[cintHwndMnu][hwnd] != null)
			{
				MenuItem m = (MenuItem) sarrSubClass[cintHwndMnu][hwnd];
				sarrSubClass[cintMnuHwnd].Remove(m);
				sarrSubClass[cintHwndMnu].Remove(hwnd);
			}
			Win32API.SetWindowLong(hwnd, -4, wndproc);
		}
		/// <summary>
		/// Replacement window procedure for subclassed popup menu windows; every path ends by
		/// forwarding to the procedure saved in the first table, except WM_NCPAINT.
		/// </summary>
		private int WndProc(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam)
		{
			// Read before anything else because Unsubclass below removes this entry, and the saved
			// procedure is still needed for the final forward.
			IntPtr prevwndproc = (IntPtr) sarrSubClass[cintWndProc][hwnd];
			int rc;
			switch (msg)
			{
				// WM_NCCALCSIZE: after the default sizing, the client area is shrunk by the shadow
				// width on the right and bottom, leaving non-client space for the shadow.
				case 0x83:
					if (sblnDrawShadow)
					{
						rc = Win32API.CallWindowProc(prevwndproc, hwnd, msg, wparam, lparam);
						Win32API.NCCALCSIZE_PARAMS m = (Win32API.NCCALCSIZE_PARAMS) Marshal.PtrToStructure(lparam, typeof(Win32API.NCCALCSIZE_PARAMS));
						m.rgrc0.Right -= cintShadow;
						m.rgrc0.Bottom -= cintShadow;
						Marshal.StructureToPtr(m, lparam, true);
						return rc;
					}
					
					break;
				// WM_WINDOWPOSCHANGING: when shadows are drawn the window grows by the shadow
				// size, matching the space taken from the client area above.
				case 0x46:
					if (sblnDrawShadow || sarrSubClass[cintHwndRec][hwnd] == null)
					{
						Win32API.WINDOWPOS m = (Win32API.WINDOWPOS) Marshal.PtrToStructure(lparam, typeof(Win32API.WINDOWPOS));
						if (sblnDrawShadow)
						{
							m.cx += cintShadow;
							m.cy += cintShadow;
						}
						Marshal.StructureToPtr(m, lparam, true);
					}
					break;
				// WM_NCPAINT: the frame is painted here and 0 returned, so the default frame is
				// never drawn.
				case 0x85:
					DrawBorder(hwnd, IntPtr.Zero);
					return 0;
				// WM_PRINT: the default output comes first, then the frame is drawn onto the
				// device context passed in wparam.
				case 0x317:
					rc = Win32API.CallWindowProc(prevwndproc, hwnd, msg, wparam, lparam);
					DrawBorder(hwnd, wparam);
					return rc;
				// WM_DESTROY: mappings are dropped and the original procedure restored, then the
				// message still goes on to it.
				case 0x2:
					Unsubclass(hwnd, prevwndproc);
					break;
				// WM_SHOWWINDOW with a zero wparam means the window is being hidden, so it is
				// unsubclassed then as well.
				case 0x18:
					if (wparam.Equals(System.IntPtr.Zero))
						Unsubclass(hwnd, prevwndproc);
					break;
			}
			
			return Win32API.CallWindowProc(prevwndproc, hwnd, msg, wparam, lparam);
		} 
		
		/// <summary>
		/// Thread hook that sees messages before they reach their window; a code of 0 means the
		/// message can be examined.
		/// </summary>
		private static int HookProc(int code, IntPtr wparam, ref Win32API.CWPSTRUCT cwp)
		{
			if (code == 0)
			{
				// Reacts to WM_CREATE, or to the other listed message for a window not yet
				// subclassed, so each popup is subclassed only once.
				if (cwp.message == 0x1 || (cwp.message == 0x1E2 && sarrSubClass[cintWndProc][cwp.hwnd] == null))
				{
					// A 10-character buffer holds the menu window class name compared next, with
					// room for its terminator.
					System.Text.StringBuilder sb = new System.Text.StringBuilder(10);
					Win32API.GetClassName(cwp.hwnd, sb, sb.Capacity);
					if (sb.ToString() == "#32768")
					{
						// The previous window procedure returned by SetWindowLong is stored for
						// forwarding and restoring.
						sarrSubClass[cintWndProc][cwp.hwnd] = Win32API.SetWindowLong(cwp.hwnd, -4, sdelWndProc);
						// When the last selected item is a bar entry with a recorded rectangle,
						// the window and the item are linked both ways and the rectangle copied.
						if (smnuLastSelected != null && sarrSubClass[cintMnuRec][smnuLastSelected] != null)
						{
							sarrSubClass[cintHwndRec][cwp.hwnd] = sarrSubClass[cintMnuRec][smnuLastSelected];
							sarrSubClass[cintMnuHwnd][smnuLastSelected] = cwp.hwnd;
							sarrSubClass[cintHwndMnu][cwp.hwnd] = smnuLastSelected;
						}
					}
				}
			}
			// Always passes the message on so other hooks in the chain still run.
			return Win32API.CallNextHookEx(spintHookHandle, code, wparam, ref cwp);
		}

		[DllImport("user32", EntryPoint = "GetMenu", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
		static extern IntPtr GetMenu(IntPtr hWnd);

		[DllImport("user32", EntryPoint = "SetWindowLongA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
		static extern int SetWindowLong(IntPtr hwnd, int nIndex, int dwNewLong);
		
		/// <summary>
		/// Paints the popup frame onto the given device context, or onto the window's own one when
		/// hDc is zero, which is then released.
		/// </summary>
		private void DrawBorder(IntPtr hwnd, IntPtr hDc)
		{
			bool releaseDC = false;
			if (hDc.Equals(IntPtr.Zero))
			{
				hDc = Win32API.GetWindowDC(hwnd);
				releaseDC = true;
			}
			
			Graphics g = Graphics.FromHdc(hDc);
			// The drawable size comes from the visible clip bounds of the context, which covers
			// the whole window when taken from GetWindowDC.
			Rectangle r = new Rectangle(0, 0, Convert.ToInt32(g.VisibleClipBounds.Width), Convert.ToInt32(g.VisibleClipBounds.Height));
			Pen p;
			// The shadow strips are first filled with the control colour, then overdrawn with the
			// fading pens along the right and bottom edges, offset 6 pixels from the corner.
			if (sblnDrawShadow)
			{
				r.Width -= cintShadow;
				r.Height -= cintShadow;
				Rectangle shadowBounds = new Rectangle(r.Right, r.Top + 6, cintShadow, r.Height - 3);
				g.FillRectangle(SystemBrushes.Control, shadowBounds);
				Rectangle shadowBoundsBottom = new Rectangle(r.X + 6, r.Bottom, r.Width - 3, cintShadow);
				g.FillRectangle(SystemBrushes.Control, shadowBoundsBottom);
				Pen[] shadowPens = GetShadowPens();
				for (int i = 0; i < shadowPens.Length; i++)
				{
					p = shadowPens[i];
					g.DrawLine(p, shadowBounds.X + i, shadowBounds.Y, shadowBounds.X + i, shadowBounds.Bottom - 3 + i);
					g.DrawLine(p, shadowBoundsBottom.X, shadowBoundsBottom.Y + i, shadowBoundsBottom.Right - 3 + i, shadowBoundsBottom.Y + i);
					p.Dispose();
				}
			}
			
			// One outer line in the Border colour, then two inner lines in the item background
			// colour.
			r.Width -= 1;
			r.Height -= 1;
			p = new Pen(this.ColorScheme.Border);
			g.DrawRectangle(p, r);
			p.Dispose();
			// The inner lines cover what the default frame would leave between the border and the
			// items.
			p = new Pen(this.ColorScheme.MenuItemBack);
			r.X += 1;
			r.Y += 1;
			r.Width -= 2;
			r.Height -= 2;
			g.DrawRectangle(p, r);
			r.X += 1;
			r.Y += 1;
			r.Width -= 2;
			r.Height -= 2;
			g.DrawRectangle(p, r);
			p.Dispose();
			// For a popup linked to a bar item, part of the top border is redrawn in MenuSel2 so
			// the popup joins the open item's highlight.
			if (sarrSubClass[cintHwndRec][hwnd] != null)
			{
				r = (Rectangle) sarrSubClass[cintHwndRec][hwnd];
				// The length is the item's right edge plus the active form's X, capped at the item
				// width, minus one; e.g. X 40, width 50, form X 100 gives 190, capped to 50, then
				// 49, so the line runs from 1 to 48.
				int mpos = r.Width + r.X;
				mpos += Form.ActiveForm.Location.X;
				if (mpos > r.Width)
					mpos = r.Width;
				mpos -= 1;
				if (mpos > 0)
				{
					p = new Pen(this.ColorScheme.MenuSel2);
					g.DrawLine(p, 1, 0, mpos - 1, 0);
					p.Dispose();
				}
			}
			
			g.Dispose();
			
			if (releaseDC)
			{
				Win32API.ReleaseDC(hwnd, hDc);
			}
		}
		/// <summary>
		/// Delegates kept in static fields stay reachable while native code holds pointers to them.
		/// </summary>
		private static Win32API.HookProc sdelHookProc;
		private static Win32API.WndProc sdelWndProc;
		private static IntPtr spintHookHandle;
		/// <summary>
		/// Five tables, reset by Hook and nulled by Unhook; the constants below are their indexes.
		/// </summary>
		private static Hashtable[] sarrSubClass = null;
		/// <summary>
		/// Shadow width in pixels, also the number of shadow pens.
		/// </summary>
		private const int cintShadow = 3;
        /// <summary>
        /// Window handle to the window procedure it had before subclassing.
        /// </summary>
        private const int cintWndProc = 0;
        /// <summary>
        /// Bar item to the rectangle it was last drawn in.
        /// </summary>
        private const int cintMnuRec = 1;
        /// <summary>
        /// Popup window handle to the rectangle of the bar item it opened from.
        /// </summary>
        private const int cintHwndRec = 2;
		/// <summary>
		/// Bar item to its popup window handle; Client_DrawItem checks it before drawing the item
		/// shadow.
		/// </summary>
		private const int cintMnuHwnd = 3;
        /// <summary>
        /// Popup window handle back to its bar item, used by Unsubclass to clear the reverse link.
        /// </summary>
        private const int cintHwndMnu = 4;
		/// <summary>
		/// Last item that raised Select, set by Client_Select and read by HookProc.
		/// </summary>
		private static MenuItem smnuLastSelected;
		/// <summary>
		/// True when this code draws the popup shadow itself; Hook sets it from the Windows
		/// version.
		/// </summary>
		private static bool sblnDrawShadow;

		/// <summary>
		/// All hook state is static, so only one instance is hooked at a time; a later call
		/// replaces the earlier one's hook.
		/// </summary>
		private void Hook(Form Form)
		{
			// Make sure we are unhooked
			Unhook();

			OperatingSystem OS = Environment.OSVersion;
            // On Windows NT 5.1 or later no shadow is drawn here; every other version gets the
            // drawn shadow.
            if (OS.Platform == PlatformID.Win32NT && (OS.Version.Major > 5 || (OS.Version.Major == 5 && OS.Version.Minor > 0)))
            {
                sblnDrawShadow = false;
            }
            else
            {
                sblnDrawShadow = true;
            }

			// Start fresh
            sarrSubClass = new Hashtable[]
		    {
		        new Hashtable(),
		        new Hashtable(),
		        new Hashtable(),
		        new Hashtable(),
		        new Hashtable()
		    };
			
			// Set up our delegates - saving them in class-level
			// variables so they don't get garbage collected (which would
			// obviously cause a crash)
			sdelHookProc = new Win32API.HookProc(HookProc);
			sdelWndProc = new Win32API.WndProc(WndProc);
			
			// Go ahead and do the hook (4 = WH_CALLWNDPROC)
			spintHookHandle = Win32API.SetWindowsHookEx(4, sdelHookProc, IntPtr.Zero, Win32API.GetWindowThreadProcessId(Form.Handle, 0));
		}
		
		/// <summary>
		/// Safe to call repeatedly; it returns early once the handle is zero, and a null
		/// sarrSubClass afterwards makes the drawing code skip its rectangle bookkeeping.
		/// </summary>
		public static void Unhook()
		{
			// If we are already unset then we just leave
			if (spintHookHandle.Equals(IntPtr.Zero))
				return;
			
			// Unhook
			Win32API.UnhookWindowsHookEx(spintHookHandle);
			
			// And clear the values out
			spintHookHandle = IntPtr.Zero;
            sarrSubClass = null;
            sdelHookProc = null;
            sdelWndProc = null;
		}
	}
}
