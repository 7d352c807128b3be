// Stand-in for SourceGrid2.VisualModels: how a cell looks (colours, font, image, border, alignment)
// and how it is drawn.
using System;
using System.Drawing;

namespace SourceGrid2.VisualModels
{
    public abstract class VisualModelBase
    {
        protected VisualModelBase(bool readOnly)
        {
            ReadOnly = readOnly;
            BackColor = Color.White;
            ForeColor = Color.Black;
            SelectionBackColor = SystemColors.Highlight;
            SelectionForeColor = SystemColors.HighlightText;
            TextAlignment = ContentAlignment.MiddleLeft;
            Border = RectangleBorder.NoBorder;
            SelectionBorder = RectangleBorder.NoBorder;
            WordWrap = true;
        }

        public bool ReadOnly { get; private set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color SelectionBackColor { get; set; }
        public Color SelectionForeColor { get; set; }
        public Font Font { get; set; }
        public Image Image { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public RectangleBorder Border { get; set; }
        public RectangleBorder SelectionBorder { get; set; }
        public StringFormat StringFormat { get; set; }
        public bool WordWrap { get; set; }

        /// <summary>Draws the cell text and image in the bounds.</summary>
        public virtual void DrawCell(Graphics g, Rectangle bounds, string text, Font gridFont, bool selected)
        {
            using (var back = new SolidBrush(selected ? SelectionBackColor : BackColor))
                g.FillRectangle(back, bounds);
            Rectangle content = bounds;
            if (Image != null)
            {
                int y = bounds.Top + Math.Max(0, (bounds.Height - Image.Height) / 2);
                g.DrawImage(Image, bounds.Left + 2, y, Image.Width, Image.Height);
                content = new Rectangle(bounds.Left + Image.Width + 4, bounds.Top, Math.Max(0, bounds.Width - Image.Width - 4), bounds.Height);
            }
            using (var format = StringFormat != null ? (StringFormat)StringFormat.Clone() : new StringFormat())
            using (var fore = new SolidBrush(selected ? SelectionForeColor : ForeColor))
            {
                format.Alignment = Align(TextAlignment, ContentAlignment.TopLeft, ContentAlignment.MiddleLeft, ContentAlignment.BottomLeft,
                    ContentAlignment.TopRight, ContentAlignment.MiddleRight, ContentAlignment.BottomRight);
                format.LineAlignment = Align(TextAlignment, ContentAlignment.TopLeft, ContentAlignment.TopCenter, ContentAlignment.TopRight,
                    ContentAlignment.BottomLeft, ContentAlignment.BottomCenter, ContentAlignment.BottomRight);
                if (!WordWrap) format.FormatFlags |= StringFormatFlags.NoWrap;
                g.DrawString(text, Font ?? gridFont, fore, content, format);
            }
            RectangleBorder border = selected ? SelectionBorder : Border;
            if (border.Width > 0)
                using (var pen = new Pen(border.Color, border.Width))
                    g.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
        }

        private static StringAlignment Align(ContentAlignment a, ContentAlignment near1, ContentAlignment near2, ContentAlignment near3,
            ContentAlignment far1, ContentAlignment far2, ContentAlignment far3)
        {
            if (a == near1 || a == near2 || a == near3) return StringAlignment.Near;
            if (a == far1 || a == far2 || a == far3) return StringAlignment.Far;
            return StringAlignment.Center;
        }
    }

    public class Common : VisualModelBase
    {
        public Common(bool readOnly) : base(readOnly) { }

        public static readonly Common Default = new Common(true);
    }
}
