// Painting helpers the Miner window and its search pane call:
// the splitter bar between the grid and the reading pane, and the pane's gradient background.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Jaldenex.Worksite.Drawing
{
    public static class WSGraphicsHelper
    {
        /// <summary>Fills the splitter bar with a gradient from edge to middle to edge.</summary>
        public static void DrawSplitter(Graphics g, SplitContainer container, Color edge, Color middle, Color border)
        {
            Rectangle bar = container.SplitterRectangle;
            if (bar.Width <= 0 || bar.Height <= 0)
                return;
            LinearGradientMode mode = container.Orientation == Orientation.Vertical
                ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical;
            using (LinearGradientBrush brush = new LinearGradientBrush(bar, edge, edge, mode))
            {
                ColorBlend blend = new ColorBlend();
                blend.Colors = new Color[] { edge, middle, edge };
                blend.Positions = new float[] { 0f, 0.5f, 1f };
                brush.InterpolationColors = blend;
                g.FillRectangle(brush, bar);
            }
            using (Pen pen = new Pen(border))
                g.DrawRectangle(pen, bar.X, bar.Y, bar.Width - 1, bar.Height - 1);
        }

        /// <summary>Fills the box top to bottom with the colours at their positions (0..1) and draws its border.</summary>
        public static void DrawGradientBox(Graphics g, Rectangle box, Color[] colors, float[] positions, Color border)
        {
            if (box.Width <= 0 || box.Height <= 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(box, colors[0], colors[colors.Length - 1], LinearGradientMode.Vertical))
            {
                ColorBlend blend = new ColorBlend();
                blend.Colors = colors;
                blend.Positions = positions;
                brush.InterpolationColors = blend;
                g.FillRectangle(brush, box);
            }
            using (Pen pen = new Pen(border))
                g.DrawRectangle(pen, box.X, box.Y, box.Width - 1, box.Height - 1);
        }
    }
}
