// Stand-in for DevComponents.DotNetBar.ButtonX: a Windows Forms button that raises Click; when it
// has sub-items it drops them down as a menu (on any click with AutoExpandOnClick, else on its arrow
// part) and a chosen item raises that item's Click.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonX : Button
    {
        private int _arrowWidth = 14;
        private Image _normalImage;
        private readonly ButtonItem _item = new ButtonItem();
        private ContextMenuStrip _popup;
        private bool _checked;

        public ButtonX()
        {
            _item.SubItems.Changed += (s, e) => Invalidate();
        }

        public SubItemsCollection SubItems { get { return _item.SubItems; } }

        public eButtonColor ColorTable { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public eButtonTextAlignment TextAlignment { get; set; }
        public bool AutoExpandOnClick { get; set; }
        public bool SplitButton { get; set; }
        public bool FocusCuesEnabled { get; set; }
        public string Tooltip { get; set; }
        public bool FadeEffect { get; set; }
        public bool FocusOnLeftMouseButtonDown { get; set; }
        public bool ShowSubItems { get; set; } = true;
        public ColorScheme ColorScheme { get; } = new ColorScheme();

        /// <summary>Width of the part that drops the sub-items down.</summary>
        public int SubItemsExpandWidth
        {
            get { return _arrowWidth; }
            set { _arrowWidth = value; Invalidate(); }
        }

        /// <summary>Image shown while the mouse is over the button.</summary>
        public Image HoverImage { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (HoverImage != null) { _normalImage = Image; Image = HoverImage; }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (HoverImage != null && Image == HoverImage) Image = _normalImage;
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_LBUTTONDOWN = 0x0201;
            if (m.Msg == WM_LBUTTONDOWN && !FocusOnLeftMouseButtonDown && !Focused)
            {
                // a left click does not take the focus unless FocusOnLeftMouseButtonDown is set
                SetStyle(ControlStyles.Selectable, false);
                try { base.WndProc(ref m); }
                finally { SetStyle(ControlStyles.Selectable, true); }
                return;
            }
            base.WndProc(ref m);
        }

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; Invalidate(); }
        }

        public bool Expanded
        {
            get { return _popup != null && _popup.Visible; }
            set { if (value) Expand(); else if (_popup != null) _popup.Close(); }
        }

        public event EventHandler PopupOpen;

        protected override void OnClick(EventArgs e)
        {
            if (SubItems.Count > 0 && (AutoExpandOnClick || ArrowClicked()))
            {
                Expand();
                return;
            }
            base.OnClick(e);
        }

        private bool _pressedOnArrow;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _pressedOnArrow = e.Button == MouseButtons.Left && e.X >= Width - _arrowWidth;
            base.OnMouseDown(e);
        }

        /// <summary>Whether the click came from a mouse press on the arrow part.</summary>
        private bool ArrowClicked()
        {
            bool arrow = _pressedOnArrow;
            _pressedOnArrow = false;
            return arrow;
        }

        /// <summary>Drops the sub-items down as a menu under the button.</summary>
        public void Expand()
        {
            PopupOpen?.Invoke(this, EventArgs.Empty);
            if (!ShowSubItems) return;
            _popup?.Dispose();
            _popup = new ContextMenuStrip();
            _popup.Items.AddRange(BaseItem.SubItemsToToolStripItems(SubItems).ToArray());
            _popup.Show(this, new Point(0, Height));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_checked) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.Highlight, ButtonBorderStyle.Solid);
            if (SubItems.Count > 0)
            {
                int x = Width - _arrowWidth / 2 - 2, y = Height / 2;
                e.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                    new[] { new Point(x - 3, y - 1), new Point(x + 4, y - 1), new Point(x, y + 3) });
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _popup?.Dispose();
            base.Dispose(disposing);
        }
    }
}
