using System;
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace TalvaVel.Tests
{
	public class ColorSchemeTests
	{
		private class CustomScheme : DefaultColorScheme
		{
		}

		[Fact]
		public void EachStylePicksItsSchemeOnEveryControl()
		{
			Ui.OpenGate();
			TalvaVelMenu menu = new TalvaVelMenu();
			TalvaVelToolbar toolbar = new TalvaVelToolbar();
			TalvaVelFlatComboBox combo = new TalvaVelFlatComboBox();
			IColorScheme custom = new CustomScheme();
			menu.CustomColorScheme = toolbar.CustomColorScheme = combo.CustomColorScheme = custom;
			Dictionary<MenuStyles, IColorScheme> schemes = new Dictionary<MenuStyles, IColorScheme>
			{
				{ MenuStyles.Default, DefaultColorScheme.getInstance() },
				{ MenuStyles.Silver, SilverColorScheme.getInstance() },
				{ MenuStyles.OfficeXP, OfficeXPColorScheme.getInstance() },
				{ MenuStyles.System, SystemColorScheme.getInstance() },
				{ MenuStyles.Custom, custom }
			};
			HashSet<string> palettes = new HashSet<string>();
			foreach (KeyValuePair<MenuStyles, IColorScheme> pair in schemes)
			{
				menu.Style = toolbar.Style = combo.Style = pair.Key;
				Assert.Same(pair.Value, menu.ColorScheme);
				Assert.Same(pair.Value, toolbar.ColorScheme);
				Assert.Same(pair.Value, combo.ColorScheme);
				palettes.Add(pair.Value.MenuBack + " " + pair.Value.MenuItemBack + " " + pair.Value.Toolbar1);
			}
			// Each built-in style has its own palette; the custom one here copies the default.
			Assert.Equal(4, palettes.Count);

			// Custom with no scheme set paints with the default one.
			menu.CustomColorScheme = toolbar.CustomColorScheme = combo.CustomColorScheme = null;
			Assert.Same(DefaultColorScheme.getInstance(), menu.ColorScheme);
			Assert.Same(DefaultColorScheme.getInstance(), toolbar.ColorScheme);
			Assert.Same(DefaultColorScheme.getInstance(), combo.ColorScheme);
		}

		[Fact]
		public void DefaultSchemeBlendsTowardTheSecondColour()
		{
			IColorScheme cs = DefaultColorScheme.getInstance();
			Assert.True(Distance(cs.MenuBack, SystemColors.ControlLight) < Distance(cs.MenuBack, SystemColors.ControlDark));
			Assert.True(Distance(cs.Border, SystemColors.ControlDarkDark) < Distance(cs.Border, SystemColors.Control));
			Assert.True(Distance(cs.MenuItemSel1, SystemColors.Window) < Distance(cs.MenuItemSel1, SystemColors.Highlight));
		}

		private static int Distance(Color a, Color b)
		{
			return Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B);
		}
	}
}
