/*
 * Draws a calculator key as a custom control: a rounded-corner shape filled with a category color,
 * showing either up to two lines of centred text or the output of a drawing routine supplied by
 * the caller. Each constructor picks a fixed pixel size and font from the ButtonSize group, then
 * sets the bounds, color and text. Setting Text or Selected invalidates the control, so OnPaint
 * redraws it. Left mouse down and up toggle a pressed flag, which OnPaint uses to fill the key
 * black and draw its text white. A word ending in a caret plus one character is drawn with that
 * character raised as a superscript.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace YaRPNCalc
{
    /// <summary>
    /// Control for the yarpncalc calcultor to have buttons that have 2 lines text
    /// </summary>
    public class MultilineButton : Control
    {
        /// <summary>
        /// Callback that replaces the text drawing; it receives the paint Graphics, the drawable
        /// size (control size minus one each way) and whether the left button is held down on the
        /// key.
        /// </summary>
        public delegate void DrawSpecific(Graphics graphics, Size buttonSize, bool pressed);

        /// <summary>
        /// Pixel dimensions per ButtonSize, read by getButtonWith and getButtonHeight.
        /// </summary>
        private const int BigWidth = 54;
        private const int BigHeight = 38;
        private const int BigSmallerWidth = 39;
        private const int BigSmallerHeight = 27;
        private const int BigLargerWidth = 234;
        private const int BigLargerHeight = 38;

        private const int SmallWidth = 42;
        private const int SmallHeight = 29;
        private const int SmallSmallerWidth = 30;
        private const int SmallSmallerHeight = 21;
        private const int SmallLargerWidth = 186;
        private const int SmallLargerHeight = 29;

        /// <summary>
        /// Sizes fall into two groups that also decide the font in initialize: 10 point bold Tahoma
        /// for the Big variants, 8 point for the Small ones.
        /// </summary>
        public enum ButtonSize
        {
            Big,
            BigSmaller,
            BigLarger,
            Small,
            SmallSmaller,
            SmallLarger,
        }

        /// <summary>
        /// A plain Button kept only as a source of default colors: its ForeColor becomes the text
        /// color, and its BackColor fills buttons built without an explicit color.
        /// </summary>
        static Button referenceButton = new Button();
        
        /// <summary>
        /// Shared palette of category colors that callers pass to the color-taking constructors.
        /// </summary>
        public static readonly Color NumberSystemColor = Color.LightCyan;
        public static readonly Color DisplayModeColor = Color.LemonChiffon;
        public static readonly Color AngleModeColor = Color.LawnGreen;
        public static readonly Color StackColor = Color.MintCream;
        public static readonly Color PageColor = Color.LightBlue;
        public static readonly Color ConversionCategoryColor = Color.DarkKhaki;
        public static readonly Color ConversionColor = Color.Khaki;
        public static readonly Color ConstantColor = Color.Orange;
        public static readonly Color FunctionColor = Color.Moccasin;
        public static readonly Color DigitColor = Color.Snow;
        public static readonly Color NumberManipColor = Color.Snow;

        private bool _disableMultiline;
        private bool _pressed = false;
        /// <summary>
        /// Starts true, but initialize sets Selected to false, so every constructed button begins
        /// unselected.
        /// </summary>
        private bool _selected = true;
        private string _name;
        private Color _color;
        /// <summary>
        /// When set, OnPaint calls this instead of drawing Text.
        /// </summary>
        DrawSpecific _drawSpecific;

        /// <summary>
        /// Create a button with a default color
        /// </summary>
        /// <param name="name">name of button</param>
        /// <param name="position">Position of the button</param>
        /// <param name="size">Size of the button</param>
        public MultilineButton(string name, Point position, ButtonSize size)
        {
            initialize(size);

            _color = referenceButton.BackColor;
            // Size comes only from the ButtonSize lookup; for example, Big yields a 54 by 38
            // rectangle at the given position.
            this.Bounds = new Rectangle(position.X,position.Y,getButtonWith(size),getButtonHeight(size));

            _name = name;
            this.Text = name;

        }

        /// <summary>
        /// Returns the pixel width for a size; an unrecognised enum value gives 0, a zero-width
        /// control.
        /// </summary>
        public static int getButtonWith(ButtonSize size)
        {
            switch (size)
            {
                case ButtonSize.Big: return BigWidth;
                case ButtonSize.BigSmaller: return BigSmallerWidth;
                case ButtonSize.BigLarger: return BigLargerWidth;
                case ButtonSize.Small: return SmallWidth;
                case ButtonSize.SmallSmaller: return SmallSmallerWidth;
                case ButtonSize.SmallLarger: return SmallLargerWidth;
                default: return 0;
            }
        }
        /// <summary>
        /// The Larger variants reuse their group's normal height, so BigLarger is 234 by 38 and
        /// SmallLarger is 186 by 29.
        /// </summary>
        public static int getButtonHeight(ButtonSize size)
        {
            switch (size)
            {
                case ButtonSize.Big: return BigHeight;
                case ButtonSize.BigSmaller: return BigSmallerHeight;
                case ButtonSize.BigLarger: return BigHeight;
                case ButtonSize.Small: return SmallHeight;
                case ButtonSize.SmallSmaller: return SmallSmallerHeight;
                case ButtonSize.SmallLarger: return SmallHeight;
                default: return 0;
            }
        }

        /// <summary>
        /// Create a button with a user-defined color
        /// </summary>
        /// <param name="name">name of button</param>
        /// <param name="position">Position of the button</param>
        /// <param name="color">Color of the button</param>
        /// <param name="size">Size of the button</param>
        public MultilineButton(string name, Point position,Color color, ButtonSize size)
        {
            initialize(size);

            _color = color;
            this.Bounds = new Rectangle(position.X,position.Y,getButtonWith(size),getButtonHeight(size));

            _name = name;
            this.Text = name;

        }
        /// <summary>
        /// Builds a button whose face is drawn entirely by the callback; Text stays empty and
        /// DisableMultiline has no effect.
        /// </summary>
        public MultilineButton(DrawSpecific drawSpecific, Point position, Color color, ButtonSize size)
        {
            initialize(size);

            _color = color;
            this.Bounds = new Rectangle(position.X, position.Y, getButtonWith(size), getButtonHeight(size));
            _drawSpecific = drawSpecific;
        }
        /// <summary>
        /// Create a incognito button
        /// </summary>
        /// <param name="position">Position of the button</param>
        /// <param name="color">Color of the button</param>
        /// <param name="size">Size of the button</param>
        public MultilineButton(Point position, Color color, ButtonSize size)
        {
            // No Text is set, so OnPaint draws the shape with an empty label.
            initialize(size);

            _color = color;
            this.Bounds = new Rectangle(position.X,position.Y,getButtonWith(size),getButtonHeight(size));
        }

        protected override void Dispose (bool disposing)
        {
            base.Dispose(disposing);
        }

        private void initialize(ButtonSize size)
        {
            // Init button values
            this.ForeColor = referenceButton.ForeColor;
            // WinForms accepts a transparent BackColor only after this style is enabled;
            // transparency lets the parent show through outside the rounded outline.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;

            // Init size specific
            switch (size)
            {
                // A new Font is created per instance here; a value outside the enum keeps the
                // inherited font.
                case ButtonSize.Big:
                case ButtonSize.BigSmaller:
                case ButtonSize.BigLarger:
                    this.Font = new Font("Tahoma", 10, FontStyle.Bold);
                    break;

                case ButtonSize.Small:
                case ButtonSize.SmallSmaller:
                case ButtonSize.SmallLarger:
                    this.Font = new Font("Tahoma", 8, FontStyle.Bold);
                    break;
            }
            // Goes through the property so the selection ring is cleared and a repaint is queued.
            this.Selected = false;

            // Handlers are attached once per instance, since initialize is called only from the
            // constructors.
            this.MouseDown += new MouseEventHandler(onMouseDown);
            this.MouseUp += new MouseEventHandler(onMouseUp);
        }

        /// <summary>
        /// Write-only; when true, OnPaint draws a second, inner outline plus extra top and bottom
        /// lines, thickening the border.
        /// </summary>
        public bool Selected
        {
            set
            {
                _selected = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Only the setter is overridden, so reads fall through to Control.Text; the added
        /// Invalidate makes a label change appear at once.
        /// </summary>
        public override string Text
        {
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Separate from Text after construction: changing Name leaves the label as it is, and the
        /// reverse also holds.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Disables splitting name to display more lines on the button
        /// </summary>
        public bool DisableMultiline
        {
            // Takes effect only on the next repaint, because this setter does not invalidate.
            set
            {
                _disableMultiline = value;
            }

        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;
            // One is subtracted because polygon outlines include their end pixels; for a 54 by 38
            // control the shape spans x 0 to 53 and y 0 to 37.
            int width = this.Width - 1;
            int height = this.Height - 1;


            // Traces the outline clockwise from the top edge, stepping each corner in over five
            // pixels to round it; for a Big button the top edge runs from (5,0) to (48,0).
            Point[] points = new Point[28];
            points[0] = new Point(5,0);
            points[1] = new Point(width - 5, 0);

            points[2] = new Point(width - 4, 1);
            points[3] = new Point(width - 3, 1);
            points[4] = new Point(width - 2, 2);
            points[5] = new Point(width - 1, 3);
            points[6] = new Point(width - 1, 4);
            points[7] = new Point(width - 0, 5);

            points[8] = new Point(width, height - 5);

            points[9] = new Point(width - 1, height - 4);
            points[10] = new Point(width - 1, height - 3);
            points[11] = new Point(width - 2, height - 2);
            points[12] = new Point(width - 3, height - 1);
            points[13] = new Point(width - 4, height - 1);
            points[14] = new Point(width - 5, height);

            points[15] = new Point(5, height);

            points[16] = new Point(4, height - 1);
            points[17] = new Point(3, height - 1);
            points[18] = new Point(2, height - 2);
            points[19] = new Point(1, height - 3);
            points[20] = new Point(1, height - 4);
            points[21] = new Point(0, height - 5);

            points[22] = new Point(0,5);

            points[23] = new Point(1,4);
            points[24] = new Point(1,3);
            points[25] = new Point(2,2);
            points[26] = new Point(3,1);
            points[27] = new Point(4,1);

            // Pressed keys fill black, matching the white text chosen below.
            SolidBrush b = new SolidBrush(_pressed ? Color.Black : _color);

            g.FillPolygon(b, points);
            b.Dispose();


            // The try/finally releases the pen even if a draw call throws.
            Pen p = new Pen(Color.Black);
            try
            {
                g.DrawPolygon(p, points);

                if (_selected)
                {
                    // The inner ring sits one pixel inside the outer outline.
                    points = new Point[16];
                    points[0]  = new Point(4, 1);
                    points[1]  = new Point(width - 4, 1);
                    points[2]  = new Point(width - 3, 2);
                    points[3]  = new Point(width - 2, 3);
                    points[4]  = new Point(width - 1, 4);
                    points[5]  = new Point(width - 1, height - 4);
                    points[6]  = new Point(width - 2, height - 3);
                    points[7]  = new Point(width - 3, height - 2);
                    points[8]  = new Point(width - 4, height - 1);
                    points[9]  = new Point(4, height - 1);
                    points[10]  = new Point(3, height - 2);
                    points[11] = new Point(2, height - 3);
                    points[12] = new Point(1, height - 4);
                    points[13] = new Point(1, 4);
                    points[14] = new Point(2, 3);
                    points[15] = new Point(3, 2);

                    g.DrawPolygon(p, points);
                    // These two lines double the top and bottom edges of the selection ring.
                    g.DrawLine(p, 4, 2, width - 4, 2);
                    g.DrawLine(p, 4, height - 2, width - 4, height - 2);
                }
            }
            finally
            {
                if (p != null)
                    p.Dispose();
            }

            // DRAW TEXT
            if (_drawSpecific != null)
            {
                // Background and outline are already drawn, so the callback paints only the face
                // content.
                _drawSpecific(g, new Size(width, height), _pressed);
            }
            else
            {
                string[] stringArr;
                if (_disableMultiline)
                {
                    stringArr = new string[] { Text };
                }
                else
                {
                    // Each space starts a new line and only the first two pieces are drawn, so
                    // "sin hyp x" shows "sin" and "hyp"; a double space yields an empty piece that
                    // still takes a line slot.
                    stringArr = Text.Split(' ');
                }

                Color textColor;
                // Pressed takes priority over disabled, so a pressed disabled button still shows
                // white text.
                if (_pressed)
                    textColor = Color.White;
                else if (this.Enabled)
                    textColor = this.ForeColor;
                else
                    textColor = Color.Gray;

                SolidBrush colorBrush = new SolidBrush(textColor);
                // Lines are spaced evenly, with line i centred at (i+1)*Height/(n+1) in integer
                // arithmetic; for height 38 and two lines that gives 12 and 25, and for one line
                // it gives 19.
                int n = Math.Min(stringArr.Length, 2);
                for (int i = 0; i < n; i++)
                {
                    string s = stringArr[i];
                    // A piece such as "x^2" (more than two characters, caret second to last) is
                    // split into "x" in the button font and "2" in an 8 point superscript.
                    if (s.Length > 2 && '^' == s[s.Length-2])
                    {
                        // Draw ^-2-looking
                        string str1 = s.Substring(0, s.Length-2);
                        string strSuper = s.Substring(s.Length-1);
                        Font superscriptFont = new Font("Tahoma", 8, FontStyle.Bold);

                        SizeF size1 = g.MeasureString(str1, this.Font);
                        SizeF sizeSuper = g.MeasureString(strSuper, superscriptFont);
                        float totalWidth = size1.Width + sizeSuper.Width;

                        // Centres the base text and the superscript together as one run.
                        float baseX = (this.Width - totalWidth)/2;
                        float str1X = baseX;
                        float strSuperX = baseX + size1.Width;
                        float str1Y  = ((i+1) * this.Height / (n+1) - size1.Height / 2);
                        // Raises the superscript a quarter of the base text height above the base
                        // text's top.
                        float strSuperY = (str1Y - size1.Height / 4);

                        g.DrawString(str1, this.Font, colorBrush, str1X, str1Y);
                        g.DrawString(strSuper, superscriptFont, colorBrush, strSuperX, strSuperY);
                        superscriptFont.Dispose();
                    }
                    else
                    {
                        // Draw normal string
                        SizeF size = g.MeasureString(s, this.Font);
                        // Horizontal centring uses the full control width, not the inset width
                        // used for the outline.
                        float x = (this.Width - size.Width) / 2;
                        float y = ((i + 1) * this.Height / (n + 1) - size.Height / 2);
                        g.DrawString(s, this.Font, colorBrush, x, y);
                    }
                }
                colorBrush.Dispose();
            }



            // The base call raises the Paint event after the custom drawing.
            base.OnPaint(pe);
        }

        private void onMouseDown(object sender, MouseEventArgs e)
        {
            // Only the left mouse button changes the pressed look; other buttons are ignored.
            if (MouseButtons.Left == e.Button)
            {
                _pressed = true;
                Invalidate();
            }
        }

        private void onMouseUp(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button)
            {
                // Clearing the flag and repainting restores the normal fill and text colors.
                _pressed = false;
                Invalidate();
            }
        }

    }
}
