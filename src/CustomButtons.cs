/*
 * Draws the drop and enter buttons directly onto a Graphics: drop as a filled arrow, and enter as
 * the letters E, N and T stacked vertically. The big and small drop variants differ only in their
 * margins, and the pressed state draws in white.
 */
using System.Drawing;
using System.Windows.Forms;

namespace YaRPNCalc
{
	/// <summary>
	/// This class implements the drawing procedures for the drop and enter buttons. These warrant 
	/// special drawing since they are not 'normal' buttons
	/// </summary>
	public class CustomButtons
	{
		public static void drawDropButtonBig(Graphics graphics, Size buttonSize, bool pressed)
		{
			int hmargin = 15;
			int vmargin = 9;
			drawDropButton(graphics, buttonSize, pressed, hmargin, vmargin);
		}

		public static void drawDropButtonSmall(Graphics graphics, Size buttonSize, bool pressed)
		{
			int hmargin = 9;
			int vmargin = 4;
			drawDropButton(graphics, buttonSize, pressed, hmargin, vmargin);
		}

		/// <summary>
		/// Seven-point left-pointing arrow: the tip is at the left middle, the head's back edge is
		/// at the horizontal centre, and the shaft reaches the right margin. The shaft is half the
		/// inner height; for example, height 30 with vmargin 9 gives inner 12, arrowHeight 6 and
		/// arrowDiff 3, so the shaft runs from y 12 to y 18.
		/// </summary>
		private static void drawDropButton(Graphics graphics, Size buttonSize, bool pressed, int hmargin, int vmargin)
		{
			int arrowHeight = (buttonSize.Height - 2 * vmargin) / 2;
			int arrowDiff = (buttonSize.Height - 2 * vmargin - arrowHeight) / 2;
			Point[] points = new Point[7] 
			{ 
				new Point(hmargin + 1, buttonSize.Height / 2), 
				new Point(hmargin + (buttonSize.Width - 2 * hmargin) / 2, vmargin - 1),
				new Point(hmargin + (buttonSize.Width - 2 * hmargin) / 2, vmargin + arrowDiff),
				new Point(buttonSize.Width - hmargin, vmargin + arrowDiff), 
				new Point(buttonSize.Width - hmargin, buttonSize.Height - vmargin - arrowDiff), 
				new Point(hmargin + (buttonSize.Width - 2 * hmargin) / 2, buttonSize.Height - vmargin - arrowDiff),
				new Point(hmargin + (buttonSize.Width - 2 * hmargin) / 2, buttonSize.Height - vmargin) 
			};

			SolidBrush arrowBrush = new SolidBrush(pressed ? Color.White : Color.Black);
			graphics.FillPolygon(arrowBrush, points);
			arrowBrush.Dispose();
		}

		public static void drawVerticalEnter(Graphics graphics, Size buttonSize, bool pressed)
		{
			string text = "ENT";
			// Unpressed text uses the ForeColor of a default Button.
			Color brushColor = pressed ? Color.White : (new Button()).ForeColor;
			SolidBrush brush = new SolidBrush(brushColor);
			Font font = new Font("Tahoma", 13, FontStyle.Regular);

			SizeF size = graphics.MeasureString("E", font);
			float centerOffset = (buttonSize.Width - size.Width) / 2;
			float marginOffset = 2;

			int letterIndex = 0;
			foreach (char letter in text)
			{
				// Rows step by the line height minus 4 to pack the letters closer, and each letter
				// is centred using the width of "E".
				float verticalOffset = marginOffset + letterIndex * (size.Height - 4);
				graphics.DrawString(letter.ToString(), font, brush, centerOffset, verticalOffset);
				letterIndex++;
			}

			brush.Dispose();
			font.Dispose();
		}
	}
}
