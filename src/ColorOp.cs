using System.Drawing;

namespace TalvaVel
{
	internal class ColorOp
	{
		// Mixes two colours: amount is the share of the second colour, from 0 (all c1) to 1 (all c2).
		public static Color Blend(Color c1, Color c2, float amount)
		{
			return Color.FromArgb(
				(int) (c1.R + (c2.R - c1.R) * amount),
				(int) (c1.G + (c2.G - c1.G) * amount),
				(int) (c1.B + (c2.B - c1.B) * amount));
		}
	}
}
