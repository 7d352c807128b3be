// Jaldenex.WorkSite.Controls.SplitButton: a button with a drop-down part; a click
// on the arrow part opens SplitMenuStrip, a click elsewhere is an ordinary Click.
using System.Drawing;
using System.Windows.Forms;

namespace Jaldenex.WorkSite.Controls
{
    public class SplitButton : Button
    {
        private const int SplitWidth = 18;

        /// <summary>The menu the arrow part opens.</summary>
        public ContextMenuStrip SplitMenuStrip { get; set; }

        private bool OnArrow(Point p)
        {
            return SplitMenuStrip != null && p.X >= Width - SplitWidth;
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            if (mevent.Button == MouseButtons.Left && OnArrow(mevent.Location))
            {
                SplitMenuStrip.Show(this, new Point(0, Height));
                return;
            }
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (OnArrow(mevent.Location))
                return;
            base.OnMouseUp(mevent);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (SplitMenuStrip == null)
                return;
            int x = Width - SplitWidth;
            pevent.Graphics.DrawLine(SystemPens.ButtonShadow, x, 4, x, Height - 5);
            int cx = x + SplitWidth / 2, cy = Height / 2;
            Point[] arrow = { new Point(cx - 3, cy - 1), new Point(cx + 4, cy - 1), new Point(cx, cy + 3) };
            pevent.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, arrow);
        }
    }
}
