/*
 * Maps integer indices to display colors and packs colors into opaque RGB integers.
 */
using System.Drawing;
namespace GraphLab
{
	public class GraphLabUtils
	{
		public static readonly	Color	DefaultVertexColor = Color.FromArgb(255,196,116);
		static Color[] color = {Color.Magenta,Color.Blue,Color.Yellow,Color.Green,Color.Orange,Color.Red,Color.Cyan,Color.Pink, Color.FromArgb(100,100,100),Color.FromArgb(170,170,170),Color.DarkMagenta,Color.DarkBlue,Color.DarkGoldenrod,Color.DarkGreen,Color.DarkOrange,Color.DarkRed,Color.DarkCyan,Color.DarkViolet,Color.FromArgb(220,220,220),Color.FromArgb(255,255,255)};
		public static Color GetColor(int i)
		{
			Color	c = Color.Black;

			// Indices 0 to 19 pick palette entries; any other value is read as packed ARGB, so -1
			// yields opaque white.
			if ((i < color.Length) && (i >= 0))
				c = color[i];
			else
				c = Color.FromArgb(i);
			return c;
		}
		
		public static int ToJavaRGB(Color c) {
			// Rebuilding from R, G and B sets alpha to 255, so the returned int is always
			// negative.
			Color cUnsigned =Color.FromArgb(c.R,c.G,c.B); // ignore signed A

			return (cUnsigned.ToArgb());	
		}
	}
}
