/*
 * A rounded search box: a borderless TextBox sits inside a UserControl that paints rounded ends
 * and an outline around it. Load, resize and font changes re-place the inner box so it is inset by
 * half the control height on each side. Paint fills a path of two half-circles joined by lines
 * with the text box back color, then strokes it in a color picked by the border style. For Fixed3D
 * the border color is sampled from a system-drawn text box and cached in a field, with White
 * meaning "not sampled", and reset when style or system colors change.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Jaldenex.Worksite.Windows
{
    public class WSSearchEditBox : UserControl
    {

        [DllImport("gdi32.dll")]
        static private extern uint GetPixel(IntPtr hdc,int nXPos,int nYPos);
        private IContainer components;
        private TextBox textBox1;

        private BorderStyle m_borderStyle = BorderStyle.Fixed3D;
        /// <summary>
        /// White marks "not yet sampled". Paint replaces it, and the StyleChanged and
        /// SystemColorsChanged handlers set it back, so the next paint samples it again.
        /// </summary>
        private Color m_clrBorder3D = Color.White;

        public WSSearchEditBox()
        {
            InitializeComponent();
        }

        public event KeyEventHandler TextBoxKeyUp;
        public event KeyPressEventHandler TextBoxKeyPress;

        public Color TextBoxBackColor
        {
            get
            {
                return textBox1.BackColor;
            }
            set
            {
                textBox1.BackColor = value;
                Refresh();
            }
        }

        public BorderStyle TextBoxBorderStyle
        {
            get
            {
                return m_borderStyle;
            }
            set
            {
                m_borderStyle = value;
                Refresh();
            }
        }

        public string TextBoxText
        {
            get
            {
                return textBox1.Text;
            }
            set
            {
                textBox1.Text = value;
            }
        }

        public TextBox TextBoxControl
        {
            get
            {
                return textBox1;
            }
        }

        private void WSSearchEditBox_Load(object sender, EventArgs e)
        {
            AdjustEditboxPos();
        }

        private void AdjustEditboxPos()
        {
            SuspendLayout();
            // Example: height 24 and inner height 18 give location (12, 3). A width of 200 gives
            // an inner width of 176, leaving half the height free at each end for the rounded
            // caps.
            textBox1.Location = new Point(Size.Height / 2, (Size.Height - textBox1.Size.Height) / 2);
            textBox1.Size = new Size(Size.Width - Size.Height, textBox1.Size.Height);
            ResumeLayout();
        }

        private void WSSearchEditBox_Paint(object sender, PaintEventArgs e)
        {
            int nRadius = Size.Height / 2;

            if (m_borderStyle == BorderStyle.Fixed3D && m_clrBorder3D == Color.White)
            {
                // get the system text box 3d border color
                TextBoxRenderer.DrawTextBox(e.Graphics, new Rectangle(
                    new Point(nRadius, 0), new Size(2, 2)), TextBoxState.Normal);
                // GetPixel returns a COLORREF laid out as 0x00BBGGRR. The variables named r and b
                // therefore hold blue and red, and FromArgb(b, g, r) swaps them back. The HDC must
                // be released before the Graphics is used again.
                uint dwPxl = GetPixel(e.Graphics.GetHdc(), nRadius, 0);
                e.Graphics.ReleaseHdc();
                int r = ((int)dwPxl & 0x00FF0000) >> 16;
                int g = ((int)dwPxl & 0x0000FF00) >> 8;
                int b = (int)dwPxl & 0x000000FF;
                m_clrBorder3D = Color.FromArgb(b,g,r);
            }

            SolidBrush br = new SolidBrush(textBox1.BackColor);

            GraphicsPath path = new GraphicsPath();
            // The arc from 90 degrees sweeping 180 is the left half-circle. The arc from -90
            // degrees below is the right one; each has a diameter equal to the control height.
            path.AddArc(new Rectangle(0, 0, Size.Height - 1, Size.Height - 1), 90, 180);
            path.AddLine(new Point(nRadius, 0), new Point(Size.Width - nRadius - nRadius, 0));
            path.AddArc(new Rectangle(Size.Width - Size.Height, 0, Size.Height - 1, Size.Height - 1), -90, 180);
            path.AddLine(new Point(Size.Width - nRadius - nRadius, Size.Height - 1), new Point(nRadius - 1, Size.Height - 1));
            // Filling with the inner box's back color makes the borderless text box appear to
            // reach into the rounded ends.
            e.Graphics.FillPath(br, path);

            Color clr;
            // With None, the outline is drawn in the fill color, so no visible border remains.
            switch (m_borderStyle)
            {
                case BorderStyle.FixedSingle:
                    clr = Color.Black;
                    break;
                case BorderStyle.Fixed3D:
                    clr = m_clrBorder3D;
                    break;
                default:
                    clr = textBox1.BackColor;
                    break;
            }
            e.Graphics.DrawPath(new Pen(clr), path);

            br.Dispose();
        }

        private void WSSearchEditBox_Resize(object sender, EventArgs e)
        {
            AdjustEditboxPos();
        }

        private void WSSearchEditBox_FontChanged(object sender, EventArgs e)
        {
            // The inner box gets its own Font instance. Layout runs again because the new font
            // changes the text box height.
            textBox1.Font = Font.Clone() as Font;
            AdjustEditboxPos();
        }

        private void WSSearchEditBox_ForeColorChanged(object sender, EventArgs e)
        {
            textBox1.ForeColor = ForeColor;
            Refresh();
        }

        private void WSSearchEditBox_StyleChanged(object sender, EventArgs e)
        {
            // Resetting to White forces Paint to sample the 3D border color again.
            m_clrBorder3D = Color.White;
            Refresh();
        }

        private void WSSearchEditBox_SystemColorsChanged(object sender, EventArgs e)
        {
            m_clrBorder3D = Color.White;
            Refresh();
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The inner box's key events are re-raised with this control as the sender.
            if (TextBoxKeyPress != null)
                TextBoxKeyPress(this, e);
        }

        private void textBox1_KeyUp(object sender, KeyEventArgs e)
        {
            if (TextBoxKeyUp != null)
                TextBoxKeyUp(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The inner text box has no border of its own, so only the painted outline shows. Its key
        /// events are wired here to the re-raising handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSSearchEditBox));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(textBox1_KeyPress);
            this.textBox1.KeyUp += textBox1_KeyUp;
            // 
            // WSSearchEditBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Name = "WSSearchEditBox";
            this.Load += new System.EventHandler(this.WSSearchEditBox_Load);
            this.FontChanged += new System.EventHandler(this.WSSearchEditBox_FontChanged);
            this.ForeColorChanged += new System.EventHandler(this.WSSearchEditBox_ForeColorChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.WSSearchEditBox_Paint);
            this.Resize += new System.EventHandler(this.WSSearchEditBox_Resize);
            this.StyleChanged += new System.EventHandler(this.WSSearchEditBox_StyleChanged);
            this.SystemColorsChanged += new System.EventHandler(this.WSSearchEditBox_SystemColorsChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
