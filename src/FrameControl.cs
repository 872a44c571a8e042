/*
 * A control that fills its area with its background color and can draw a one-pixel black border
 * around it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace YaRPNCalc
{
	public class FrameControl : Control
	{
		private bool _border;
		
		public FrameControl(Color color, bool border)
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = color;
			_border = border;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		
		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
			// A transparent background is not filled. Otherwise the fill is inset by one pixel so
			// that it leaves the border line untouched.
			if (BackColor != Color.Transparent)
			{
				Brush brush = new SolidBrush(BackColor);
				g.FillRectangle(brush, 1, 1, this.Width - 2, this.Height - 2);
				brush.Dispose();
			}
			if (_border)
			{
				using (Pen pen = new Pen(Color.Black))
				{
					// DrawRectangle covers width+1 pixels, so Width-1 and Height-1 keep the border
					// inside the control.
					g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
				}
			}
			base.OnPaint (pe);
		}
	}
}
