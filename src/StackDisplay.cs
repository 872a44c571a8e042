/*
 * A Windows Forms control that paints its Text as right-aligned lines, one per stack level, inside
 * a black border. Setting Text triggers a repaint, stackSize caps how many lines are drawn, and
 * fontSize picks the font and the top margin that OnPaint uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace YaRPNCalc
{
	public class StackDisplay : System.Windows.Forms.Control
	{
		public enum FontSize {Big, Small}

		private int _stackSize;
		/// <summary>
		/// Defaults to Big until fontSize is set, which gives a top margin of 2.
		/// </summary>
		private FontSize _fontSize;

		public StackDisplay(int stackSize) : base()
		{
			// Two lines are drawn until stackSize is assigned.
			_stackSize = 2;
			this.initialize();
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		private void initialize()
		{
			this.BackColor = MultilineButton.StackColor;
		}

		/// <summary>
		/// Invalidate makes a new Text show on the next paint.
		/// </summary>
		public override string Text
		{
			set
			{
				base.Text = value;
				this.Invalidate();
			}
		}
		public int stackSize
		{
			set
			{
				_stackSize = value;
			}
		}
		public StackDisplay.FontSize fontSize
		{
			set
			{
				_fontSize = value;
				switch(value)
				{
					case FontSize.Big:
						this.Font = new Font("Tahoma", 11, FontStyle.Bold);
						break;
					case FontSize.Small:
						this.Font = new Font("Tahoma", 9, FontStyle.Regular);
						break;
				}
			}			
		}
		
		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics graphics = pe.Graphics;
			SolidBrush backgroundBrush = new SolidBrush(this.BackColor);
			graphics.FillRectangle(backgroundBrush, this.ClientRectangle);
			backgroundBrush.Dispose();

			using(Pen borderPen = new Pen(Color.Black))
			{
				// Width-1 and Height-1 keep the border's far edges inside the client area.
				graphics.DrawRectangle(borderPen, 0, 0, this.Width-1, this.Height-1);
			}

			string text = this.Text;

			string[] lines = text.Split('\n');

			SolidBrush textBrush = new SolidBrush(this.ForeColor);
			float yPosition = _fontSize == FontSize.Big ? 2 : 5;
			// Lines beyond _stackSize are not drawn, and each line moves down by one font height.
			for(int i = 0; i < lines.Length && i < _stackSize; i++)
			{
				string line = lines[i];
				SizeF lineSize = graphics.MeasureString(line, this.Font);
				// Right-aligns the line with a 2-pixel margin from the right edge.
				float xPosition = this.Width - lineSize.Width - 2;
				
				graphics.DrawString(line, this.Font, textBrush, xPosition, yPosition);
				yPosition += this.Font.GetHeight(graphics);
			}
			textBrush.Dispose();

			base.OnPaint(pe);
		}
	}
}
