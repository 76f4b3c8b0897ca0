using System.Drawing.Imaging;

namespace TalvaVel
{
	internal class Constants
	{
		// Drop-down menu items are at least this high.
		public const int MIN_MENU_HEIGHT = 22;

		// Width of the picture column on the left of a drop-down menu item.
		public const int PIC_AREA_SIZE = 24;

		// Turns an image into grey shades of its brightness, for disabled items and buttons.
		public static readonly ColorMatrix DisabledColorMatrix = new ColorMatrix(new float[][]
		{
			new float[] {0.3f, 0.3f, 0.3f, 0, 0},
			new float[] {0.59f, 0.59f, 0.59f, 0, 0},
			new float[] {0.11f, 0.11f, 0.11f, 0, 0},
			new float[] {0, 0, 0, 1, 0},
			new float[] {0, 0, 0, 0, 1}
		});
	}
}
