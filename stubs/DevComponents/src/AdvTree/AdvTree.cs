// Stand-in for DevComponents.AdvTree.AdvTree: a control showing a tree of nodes (with optional
// columns of cells), expand buttons that raise BeforeExpand/AfterExpand, node selection by mouse,
// keyboard or code with its events, node hover events, and a vertical scroll bar.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public class AdvTree : Control, ISupportInitialize
    {
        private const int Indent = 16;
        private readonly VScrollBar _vscroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private Node _selected;
        private Node _hover;
        private int _updateCount;

        public AdvTree()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Nodes = new NodeCollection(this);
            Columns = new ColumnHeaderCollection(this);
            Styles = new ElementStyleCollection();
            BackgroundStyle = new ElementStyle();
            ColumnsVisible = true;
            PathSeparator = "\\";
            _vscroll.ValueChanged += (s, e) => Invalidate();
            Controls.Add(_vscroll);
        }

        public NodeCollection Nodes { get; private set; }
        public ColumnHeaderCollection Columns { get; private set; }
        public ElementStyleCollection Styles { get; private set; }
        public ElementStyle BackgroundStyle { get; private set; }
        public ElementStyle NodeStyle { get; set; }
        public NodeConnector NodesConnector { get; set; }
        public ImageList ImageList { get; set; }
        public string LicenseKey { get; set; }
        public string PathSeparator { get; set; }
        public bool ColumnsVisible { get; set; }
        public bool GridColumnLines { get; set; }
        public bool DragDropEnabled { get; set; }
        public bool HotTracking { get; set; }
        public int ExpandWidth { get; set; } = 9;
        public bool FullRowSelect { get; set; }
        public bool MultiSelect { get; set; }
        public eExpandButtonType ExpandButtonType { get; set; }
        public eColorSchemePart ExpandLineColorSchemePart { get; set; }

        /// <summary>The tree's vertical scroll bar.</summary>
        public VScrollBar VScrollBar { get { return _vscroll; } }

        public event AdvTreeNodeCancelEventHandler BeforeExpand;
        public event AdvTreeNodeEventHandler AfterExpand;
        public event AdvTreeNodeEventHandler AfterCollapse;
        public event EventHandler SelectionChanged;
        public event TreeNodeMouseEventHandler NodeMouseLeave;
        public event TreeNodeMouseEventHandler NodeMouseHover;

        public void BeginInit() { }
        public void EndInit() { NodesChanged(); }

        public void BeginUpdate() { _updateCount++; }

        public void EndUpdate()
        {
            if (_updateCount > 0) _updateCount--;
            if (_updateCount == 0) NodesChanged();
        }

        public Node SelectedNode
        {
            get { return _selected; }
            set { SelectNode(value, eTreeAction.Code); }
        }

        /// <summary>Selects the node (null clears the selection), raising the selection events.</summary>
        public void SelectNode(Node node, eTreeAction action)
        {
            if (node == _selected) return;
            _selected = node;
            if (node != null) ScrollIntoView(node);
            Invalidate();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private static IEnumerable<Node> AllNodes(NodeCollection nodes)
        {
            foreach (Node n in nodes)
            {
                yield return n;
                foreach (Node c in AllNodes(n.Nodes)) yield return c;
            }
        }

        internal bool RaiseBeforeExpand(Node node, eTreeAction action)
        {
            var e = new AdvTreeNodeCancelEventArgs(action, node);
            BeforeExpand?.Invoke(this, e);
            return !e.Cancel;
        }

        internal void RaiseAfterExpand(Node node, eTreeAction action) { AfterExpand?.Invoke(this, new AdvTreeNodeEventArgs(action, node)); }

        internal void RaiseAfterCollapse(Node node, eTreeAction action)
        {
            if (_selected != null && IsDescendant(_selected, node)) SelectNode(node.Selectable ? node : null, action);
            AfterCollapse?.Invoke(this, new AdvTreeNodeEventArgs(action, node));
        }

        private static bool IsDescendant(Node node, Node ancestor)
        {
            for (Node p = node.Parent; p != null; p = p.Parent) if (p == ancestor) return true;
            return false;
        }

        internal void NodeRemoved(Node node)
        {
            if (_hover == node || (_hover != null && IsDescendant(_hover, node))) _hover = null;
            if (_selected != null && (_selected == node || IsDescendant(_selected, node))) SelectNode(null, eTreeAction.Code);
            NodesChanged();
        }

        internal void NodesChanged()
        {
            if (_updateCount > 0) return;
            UpdateScroll();
            Invalidate();
        }

        #region layout

        private int RowHeight
        {
            get
            {
                int h = Font.Height + 6;
                if (ImageList != null) h = Math.Max(h, ImageList.ImageSize.Height + 2);
                return h;
            }
        }

        private bool HeaderShown { get { return ColumnsVisible && Columns.Count > 0; } }
        private int HeaderHeight { get { return HeaderShown ? Font.Height + 8 : 0; } }

        private Rectangle BodyArea
        {
            get
            {
                int w = ClientSize.Width - (_vscroll.Visible ? _vscroll.Width : 0);
                return new Rectangle(0, HeaderHeight, Math.Max(0, w), Math.Max(0, ClientSize.Height - HeaderHeight));
            }
        }

        /// <summary>The nodes shown, top to bottom.</summary>
        internal List<Node> VisibleRows()
        {
            var rows = new List<Node>();
            AddRows(Nodes, rows);
            return rows;
        }

        private static void AddRows(NodeCollection nodes, List<Node> rows)
        {
            foreach (Node n in nodes)
            {
                if (!n.Visible) continue;
                rows.Add(n);
                if (n.Expanded) AddRows(n.Nodes, rows);
            }
        }

        private void UpdateScroll()
        {
            int content = VisibleRows().Count * RowHeight;
            int area = Math.Max(0, ClientSize.Height - HeaderHeight);
            bool show = content > area;
            if (_vscroll.Visible != show) _vscroll.Visible = show;
            if (show)
            {
                _vscroll.Maximum = content;
                _vscroll.LargeChange = Math.Max(1, area);
                _vscroll.SmallChange = RowHeight;
                if (_vscroll.Value > content - area) _vscroll.Value = Math.Max(0, content - area);
            }
            else if (_vscroll.Value != 0) _vscroll.Value = 0;
        }

        private int ScrollOffset { get { return _vscroll.Visible ? _vscroll.Value : 0; } }

        internal Rectangle RowBounds(Node node)
        {
            int i = VisibleRows().IndexOf(node);
            if (i < 0) return Rectangle.Empty;
            Rectangle body = BodyArea;
            return new Rectangle(0, body.Top + i * RowHeight - ScrollOffset, body.Width, RowHeight);
        }

        internal void ScrollIntoView(Node node)
        {
            UpdateScroll();
            if (!_vscroll.Visible) return;
            Rectangle r = RowBounds(node), body = BodyArea;
            if (r.IsEmpty) return;
            if (r.Top < body.Top) _vscroll.Value = Math.Max(0, _vscroll.Value - (body.Top - r.Top));
            else if (r.Bottom > body.Bottom) _vscroll.Value = Math.Min(_vscroll.Maximum - _vscroll.LargeChange + 1, _vscroll.Value + (r.Bottom - body.Bottom));
        }

        /// <summary>The node at a client point, or null.</summary>
        public Node GetNodeAt(int x, int y)
        {
            Rectangle body = BodyArea;
            if (!body.Contains(x, y)) return null;
            int i = (y - body.Top + ScrollOffset) / RowHeight;
            List<Node> rows = VisibleRows();
            return i >= 0 && i < rows.Count ? rows[i] : null;
        }

        public Node GetNodeAt(Point p) { return GetNodeAt(p.X, p.Y); }

        private Rectangle ExpandButtonBounds(Node node, Rectangle row)
        {
            int size = Math.Max(5, Math.Min(Indent - 2, ExpandWidth));
            return new Rectangle(row.Left + node.Level * Indent + (Indent - size) / 2, row.Top + (row.Height - size) / 2, size, size);
        }

        private List<int> ColumnWidths(int total)
        {
            if (Columns.Count == 0) return new List<int> { total };
            return Columns.Where(c => c.Visible).Select(c => c.DisplayWidth).ToList();
        }

        #endregion

        #region painting

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            Rectangle body = BodyArea;
            List<int> widths = ColumnWidths(body.Width);
            if (HeaderShown)
            {
                int x = 0, i = 0;
                foreach (ColumnHeader c in Columns.Where(c => c.Visible))
                {
                    var r = new Rectangle(x, 0, widths[i++], HeaderHeight);
                    e.Graphics.FillRectangle(SystemBrushes.Control, r);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.Left, r.Top, r.Width - 1, r.Height - 1);
                    TextRenderer.DrawText(e.Graphics, c.Text, Font, Rectangle.Inflate(r, -3, 0), SystemColors.ControlText,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    x += r.Width;
                }
            }
            e.Graphics.SetClip(body);
            List<Node> rows = VisibleRows();
            int first = ScrollOffset / RowHeight;
            for (int i = first; i < rows.Count; i++)
            {
                var row = new Rectangle(0, body.Top + i * RowHeight - ScrollOffset, body.Width, RowHeight);
                if (row.Top > body.Bottom) break;
                PaintNode(e.Graphics, rows[i], row, widths);
            }
            e.Graphics.ResetClip();
        }

        private void PaintNode(Graphics g, Node node, Rectangle row, List<int> widths)
        {
            bool selected = node == _selected;
            if (selected) g.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.Control, row);
            Color fore = selected && Focused ? SystemColors.HighlightText : (node.Style != null && !node.Style.TextColor.IsEmpty ? node.Style.TextColor : ForeColor);
            if (!node.Enabled) fore = SystemColors.GrayText;
            if (node.HasExpandButton)
            {
                Rectangle b = ExpandButtonBounds(node, row);
                g.FillRectangle(SystemBrushes.Window, b);
                g.DrawRectangle(SystemPens.ControlDark, b);
                int mid = b.Width / 2;
                g.DrawLine(SystemPens.ControlText, b.Left + 2, b.Top + mid, b.Right - 2, b.Top + mid);
                if (!node.Expanded) g.DrawLine(SystemPens.ControlText, b.Left + mid, b.Top + 2, b.Left + mid, b.Bottom - 2);
            }
            int x = node.Level * Indent + Indent;
            Image image = node.Image ?? (ImageList != null && node.ImageIndex >= 0 && node.ImageIndex < ImageList.Images.Count ? ImageList.Images[node.ImageIndex] : null);
            if (image != null)
            {
                g.DrawImage(image, x, row.Top + (row.Height - image.Height) / 2, image.Width, image.Height);
                x += image.Width + 3;
            }
            Font font = node.Style?.Font ?? Font;
            int colLeft = 0;
            for (int c = 0; c < widths.Count && c < node.Cells.Count; c++)
            {
                int left = c == 0 ? x : colLeft;
                var r = Rectangle.FromLTRB(left, row.Top, colLeft + widths[c], row.Bottom);
                if (r.Width > 0 && node.Cells[c].Visible)
                    TextRenderer.DrawText(g, node.Cells[c].Text, font, r, fore,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                colLeft += widths[c];
                if (GridColumnLines && Columns.Count > 0) g.DrawLine(SystemPens.ControlLight, colLeft - 1, row.Top, colLeft - 1, row.Bottom);
            }
            if (selected && Focused) ControlPaint.DrawFocusRectangle(g, row);
        }

        #endregion

        #region mouse and keys

        private TreeNodeMouseEventArgs NodeArgs(Node node, MouseEventArgs e)
        {
            return new TreeNodeMouseEventArgs(node, e.Button, e.Clicks, e.X, e.Y);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            Node node = GetNodeAt(e.X, e.Y);
            if (node != null)
            {
                Rectangle row = RowBounds(node);
                if (node.HasExpandButton && Rectangle.Inflate(ExpandButtonBounds(node, row), 3, 3).Contains(e.Location))
                {
                    if (node.Expanded) node.Collapse(eTreeAction.Mouse); else node.Expand(eTreeAction.Mouse);
                }
                else if (node.Selectable && node.Enabled)
                    SelectNode(node, eTreeAction.Mouse);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Node node = GetNodeAt(e.X, e.Y);
            if (node == null) return;
            if (node.HasExpandButton && e.Button == MouseButtons.Left)
            {
                if (node.Expanded) node.Collapse(eTreeAction.Mouse); else node.Expand(eTreeAction.Mouse);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Node node = GetNodeAt(e.X, e.Y);
            if (node == _hover) return;
            if (_hover != null) NodeMouseLeave?.Invoke(this, NodeArgs(_hover, e));
            _hover = node;
            ResetMouseEventArgs();
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            if (_hover == null) return;
            Point p = PointToClient(Control.MousePosition);
            NodeMouseHover?.Invoke(this, new TreeNodeMouseEventArgs(_hover, MouseButtons.None, 0, p.X, p.Y));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_hover == null) return;
            Node left = _hover;
            _hover = null;
            Point p = PointToClient(Control.MousePosition);
            NodeMouseLeave?.Invoke(this, new TreeNodeMouseEventArgs(left, MouseButtons.None, 0, p.X, p.Y));
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!_vscroll.Visible) return;
            int max = Math.Max(0, _vscroll.Maximum - _vscroll.LargeChange + 1);
            _vscroll.Value = Math.Max(0, Math.Min(max, _vscroll.Value - e.Delta / 120 * RowHeight * 3));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: case Keys.PageUp: case Keys.PageDown:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            List<Node> rows = VisibleRows().Where(n => n.Selectable && n.Enabled).ToList();
            if (rows.Count == 0) return;
            int i = _selected == null ? -1 : rows.IndexOf(_selected);
            int page = Math.Max(1, BodyArea.Height / RowHeight);
            switch (e.KeyCode)
            {
                case Keys.Down: i = Math.Min(rows.Count - 1, i + 1); break;
                case Keys.Up: i = Math.Max(0, i - 1); break;
                case Keys.PageDown: i = Math.Min(rows.Count - 1, i + page); break;
                case Keys.PageUp: i = Math.Max(0, i - page); break;
                case Keys.Home: i = 0; break;
                case Keys.End: i = rows.Count - 1; break;
                case Keys.Right:
                    if (_selected != null && _selected.HasExpandButton && !_selected.Expanded) { _selected.Expand(eTreeAction.Keyboard); e.Handled = true; }
                    return;
                case Keys.Left:
                    if (_selected == null) return;
                    if (_selected.Expanded) _selected.Collapse(eTreeAction.Keyboard);
                    else if (_selected.Parent != null && _selected.Parent.Selectable) SelectNode(_selected.Parent, eTreeAction.Keyboard);
                    e.Handled = true;
                    return;
                default: return;
            }
            if (i >= 0) SelectNode(rows[i], eTreeAction.Keyboard);
            e.Handled = true;
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScroll();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            NodesChanged();
        }

        #endregion
    }
}
