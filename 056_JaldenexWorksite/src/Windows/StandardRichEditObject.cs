/*
 * PictureBox that shows a text label as a bitmap drawn with GDI in the font of a given
 * RichTextBox, with a line under the text. The line is a red zigzag when the item is ambiguous, a
 * green dotted line when showAmbiguousDefault is set, and a solid black line otherwise.
 * QueryRichTextBox.InsertObject creates these and embeds them, keyed by hash code. The constructor
 * and Repaint both call drawBitmap, which reads the current field values, so property changes only
 * show after Repaint.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

namespace Jaldenex.Worksite.Windows
{
	/// <summary>
	/// Summary description for StandardRichEditObject.
	/// </summary>
	public class StandardRichEditObject : PictureBox
	{
		/// <summary>
		/// Set by drawBitmap and otherwise left unchanged. It stays null if the first draw finds no
		/// text to show.
		/// </summary>
		private System.Drawing.Bitmap bitmap;		
		private string id;
		private string name;
		private string description;
		private bool showAlias;
		private bool showDescription;
		private bool ambiguous;
		private bool showAmbiguousDefault;

        [DllImport("Gdi32.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Unicode)]
		private static extern bool GetTextExtentPoint32(IntPtr hdc, string lpString, int cbString, ref Size lpSize);		
		
		/// <summary>
		/// Text alignment flags passed to SetTextAlign. LEFT and TOP are both 0, so they are the
		/// default when combined with other flags.
		/// </summary>
		[Flags()]private enum TA :uint 
		{
			LEFT = 0,
			TOP = 0,
			RIGHT = 2,
			CENTER = 6,
			BOTTOM = 8
		}
        [DllImport("Gdi32.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Unicode)]
            private static extern uint SetTextAlign(IntPtr hdc, TA fMode);
        [DllImport("Gdi32.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Unicode)]
			private static extern bool TextOut(IntPtr hdc, int nXStart, int nYStart, string lpString, int cbString);
		
		private enum BK_MODE : int
		{
			OPAQUE = 2,
			TRANSPARENT = 1
		}

        [DllImport("Gdi32.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Unicode)]
			private static extern int SetBkMode(IntPtr hdc, BK_MODE iBkMode);
        [DllImport("Gdi32.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Unicode)]
			private static extern int SetBkColor(IntPtr hdc, int crColor);
		
		/// <summary>
		/// Pen styles for CreatePen. In this class only SOLID and DOT are used.
		/// </summary>
		private enum PS : int 
		{
			SOLID       = 0, 
			DASH        = 1,        
			DOT         = 2,        
			DASHDOT     = 3,     
			DASHDOTDOT  = 4,  
			NULL        = 5, 
			INSIDEFRAME = 6, 
			USERSTYLE   = 7, 
			ALTERNATE   = 8
		}

        [DllImport("Gdi32.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Unicode)]
			private static extern IntPtr CreatePen(PS fnPenStyle, int nWidth, int crColor);
        [DllImport("Gdi32.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Unicode)]
			private static extern bool Polyline(
				IntPtr hdc,           // handle to DC
				Point[] lppt,     // array of endpoints
				int cPoints   // count of points in array 
				);

		/// <summary>
		/// Horizontal step between zigzag points. It also sets the underline's right end at text
		/// width + 1.
		/// </summary>
		private const int THREAD_DIST = 2;

		public Bitmap Bitmap
		{
			get {return bitmap;}
		}

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool ShowAlias
        {
            get { return showAlias; }
            set { showAlias = value; }
        }

        /// <summary>
        /// Builds the same string that drawBitmap draws. For example, name "Smith" and description
        /// "Sales" with both flags set give "Smith &lt;Sales&gt;", with only ShowAlias set give
        /// "Smith", and with neither flag set give an empty string.
        /// </summary>
        public string DisplayText
        {
            get 
            {
                string temp = string.Empty;
                if (showAlias && showDescription)
                {
                    temp = name;
                    if (string.Empty != description)
                        temp += string.Format(" <{0}>", description);
                }
                else if (showAlias)
                {
                    temp = name;
                }
                else if (showDescription)
                {
                    temp = description;
                }
                
                return temp; 
            }
        }

        public bool ShowDescription
        {
            get { return showDescription; }
            set { showDescription = value; }
        }

        public bool Ambiguous
        {
            get { return ambiguous; }
            set { ambiguous = value; }
        }

        public bool ShowAmbiguousDefault
        {
            get { return showAmbiguousDefault; }
            set { showAmbiguousDefault = value; }
        }

		/// <summary>
		///		Repaint the control.
		/// </summary>
		public void Repaint(RichTextBox rtb)
		{
			// The bitmap is redrawn before Size is read, so this needs drawBitmap to have produced
			// a bitmap, which requires non-empty display text.
			drawBitmap(rtb);
			this.Size = bitmap.Size;
			base.Image = bitmap;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);
		}

		public StandardRichEditObject(string ID, 
								string name, 
								string description, 
								bool showAlias,
								bool showDescription, 
								bool ambiguous, 
								bool showAmbiguousDefaultItem, 
								RichTextBox rtb)
		{
			id = ID;
            this.name = name;
            this.description = description;
            this.showAlias = showAlias;
            this.showDescription = showDescription;
            this.ambiguous = ambiguous;
            showAmbiguousDefault = showAmbiguousDefaultItem;
			bitmap = null;

            // Copied before drawing because drawBitmap uses this.BackColor as the text background
            // colour inside the bitmap.
            this.BackColor = rtb.BackColor;
			
			drawBitmap(rtb);
			// When the display text is empty no bitmap is made, and the control keeps its default
			// size with no image.
			if (bitmap != null)
			{
				this.Size = bitmap.Size;
				base.Image = bitmap;
			}
		}

		private void drawBitmap(RichTextBox rtb)
		{
			// Device context of the rich text box, used only to measure the text in its font. It
			// is released in the outermost finally.
			IntPtr hDc = WIN32.GetDC(rtb.Handle);
            try
            {
                // Throws if name or description is null. When both are empty, no bitmap is drawn
                // and the constructor leaves the image unset.
                int nameSize = description.Length + name.Length;
                if (nameSize == 0)
                    return;

                string text = string.Empty;
                if (showAlias && showDescription)
                {
                    if (description.Length == 0)
                        text = name;
                    else
                        text = string.Format("{0} <{1}>", name, description);
                }
                else if (showAlias)
                {
                    text = name;
                }
                else if (showDescription)
                {
                    text = description;
                }

                // nameSize is reused as the length of the text actually drawn. If the chosen flags
                // give an empty string (for example both flags false), drawing stops here.
                nameSize = text.Length;

                if (nameSize == 0)
                    return;

                Size txtSize = new Size();

                // A GDI font handle is created from the managed font and then deleted after the
                // previous font is selected back into the DC.
                IntPtr hFont = rtb.Font.ToHfont();
                try
                {
                    IntPtr hOldFont = WIN32.SelectObject(hDc, hFont);
                    try
                    {
                        GetTextExtentPoint32(hDc, text, text.Length, ref txtSize);
                    }
                    finally
                    {
                        WIN32.SelectObject(hDc, hOldFont);
                    }
                }
                finally
                {
                    WIN32.DeleteObject(hFont);
                }

                // One column wider than the measured text, leaving room for the underline's right
                // end.
                bitmap = new Bitmap(txtSize.Width + 1, txtSize.Height, PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(bitmap);
                IntPtr hDc1 = g.GetHdc();

                try
                {
                    // With TA.BOTTOM, the y passed to TextOut is the bottom of the text cell.
                    // Passing txtSize.Height therefore aligns the text with the bitmap's bottom
                    // edge.
                    SetTextAlign(hDc1, TA.BOTTOM);
                    SetBkColor(hDc1, RGB(this.BackColor));

                    IntPtr hFont1 = rtb.Font.ToHfont();
                    try
                    {
                        IntPtr hOldFont1 = WIN32.SelectObject(hDc1, hFont1);
                        try
                        {
                            TextOut(hDc1, 0, txtSize.Height, text, nameSize);
                        }
                        finally
                        {
                            WIN32.SelectObject(hDc1, hOldFont1);
                        }
                    }
                    finally
                    {
                        WIN32.DeleteObject(hFont1);
                    }

                    IntPtr hThreadPen = IntPtr.Zero;
                    try
                    {
                        int count = 0;
                        int left = 0;
                        int right = 0;
                        int offSet = 0;
                        Point[] pts = null;

                        left = 0;
                        // Example: text measured as 40×16 gives a 41×16 bitmap, right = 41 and
                        // offSet = 15, so the underline runs along the bottom row.
                        right = txtSize.Width + THREAD_DIST - 1;
                        offSet = txtSize.Height - 1;
                        if (ambiguous)
                        {
                            hThreadPen = CreatePen(PS.SOLID, 1, RGB(255, 0, 0));

                            // Ceiling of the span over the step, plus one. For the 40-wide
                            // example, (41 + 1) / 2 + 1 = 22 points. x runs 0, 2, …, 40, and the
                            // last point is clamped to 41, so the zigzag ends exactly at right.
                            count = (right - left + THREAD_DIST - 1) / THREAD_DIST + 1;
                            pts = new Point[count];

                            int x = left;
                            int y = offSet;
                            for (int i = 0; i < count; ++i)
                            {
                                pts[i].X = x;
                                pts[i].Y = y;

                                x += THREAD_DIST;
                                if (x > right)
                                    x = right;

                                // y alternates between offSet and offSet - 1, which gives a
                                // one-pixel-high zigzag.
                                if (y == offSet)
                                    y--;
                                else
                                    y++;
                            }
                        }
                        else if (showAmbiguousDefault)
                        {
                            hThreadPen = CreatePen(PS.DOT, 1, RGB(0, 127, 0));

                            count = 2;
                            pts = new Point[count];
                            pts[0].X = left;
                            pts[0].Y = offSet;

                            pts[1].X = right;
                            pts[1].Y = offSet;
                        }
                        else
                        {
                            hThreadPen = CreatePen(PS.SOLID, 1, RGB(0, 0, 0));

                            count = 2;
                            pts = new Point[count];
                            pts[0].X = left;
                            pts[0].Y = offSet;

                            pts[1].X = right;
                            pts[1].Y = offSet;
                        }

                        // The pen is selected only for the Polyline call and the old pen is
                        // restored afterwards. The pen is deleted in the outer finally whenever
                        // one was created.
                        IntPtr hOldPen = WIN32.SelectObject(hDc1, hThreadPen);
                        try
                        {
                            Polyline(hDc1, pts, count);
                        }
                        finally
                        {
                            WIN32.SelectObject(hDc1, hOldPen);
                        }
                    }
                    finally
                    {
                        if (IntPtr.Zero != hThreadPen)
                        {
                            WIN32.DeleteObject(hThreadPen);
                        }
                    }

                }
                finally
                {
                    // The HDC is released before the Graphics is disposed. The drawn pixels stay
                    // in bitmap for use as the control's Image.
                    g.ReleaseHdc(hDc1);
                    g.Dispose();
                }
            }
            finally
            {
                WIN32.ReleaseDC(rtb.Handle, hDc);
            }
		}

        /// <summary>
        /// Packs the channels as red + green·256 + blue·65536, the GDI COLORREF layout. For
        /// example, RGB(255, 0, 0) = 255 and RGB(0, 127, 0) = 32512.
        /// </summary>
        static private int RGB(short red, short green, short blue)
        {
            return (red + green * 256 + blue * 256 * 256);
        }

        static private int RGB(Color color)
        {
            return (RGB(color.R, color.G, color.B));
        }
    }
}
