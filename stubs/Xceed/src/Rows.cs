// Stand-in for Xceed Grid's rows and cells: Row, RowList, TextRow, CellRow, Cell, CellList,
// DataRow, RowSelector, ColumnManagerRow/ColumnManagerCell (column titles, click to sort),
// GroupByRow/GroupByCell (the grouped columns) and GroupManagerRow (a group's title row).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Xceed.Grid
{
    public abstract class Row : VisualGridElement
    {
        private GridControl _grid;
        private int _height = -1, _minHeight = 0, _maxHeight = -1;
        private bool _visible = true;

        protected Row() { }

        protected Row(Row template)
        {
            CopyLook(template);
            _height = template._height;
            _minHeight = template._minHeight;
            _maxHeight = template._maxHeight;
            _visible = template._visible;
        }

        /// <summary>Makes the copy of this row (its template) the grid puts on screen.</summary>
        protected abstract Row CreateInstance();

        internal Row Clone() { return CreateInstance(); }

        internal override VisualGridElement ParentElement { get { return null; } }

        public override GridControl GridControl { get { return _grid ?? ParentGroup?.GridControl; } }

        internal void SetGridControl(GridControl grid) { _grid = grid; }

        public GroupBase ParentGroup { get; internal set; }

        /// <summary>Border widths around the row; by default a line below it.</summary>
        public virtual Borders Borders { get { return new Borders(0, 0, 0, 1); } }

        protected virtual int DefaultHeight { get { return Font.Height + 6; } }

        public int Height
        {
            get { return _height >= 0 ? _height : Clamp(DefaultHeight); }
            set { _height = Clamp(value); GridControl?.LayoutChanged(); }
        }

        private int Clamp(int h)
        {
            h = Math.Max(_minHeight, h);
            return _maxHeight != -1 ? Math.Min(_maxHeight, h) : h;
        }

        public int MinHeight
        {
            get { return _minHeight; }
            set { _minHeight = value; GridControl?.LayoutChanged(); }
        }

        /// <summary>-1 means no limit.</summary>
        public int MaxHeight
        {
            get { return _maxHeight; }
            set { _maxHeight = value; GridControl?.LayoutChanged(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value) return;
                _visible = value;
                OnVisibleChanged(EventArgs.Empty);
                GridControl?.LayoutChanged();
            }
        }

        public event EventHandler VisibleChanged;
        public event EventHandler Click;

        protected virtual void OnVisibleChanged(EventArgs e)
        {
            VisibleChanged?.Invoke(this, e);
        }

        /// <summary>Raised with MouseEventArgs in the row's own coordinates when the row is clicked.</summary>
        protected virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        internal void RaiseClick(MouseEventArgs local) { OnClick(local); }

        /// <summary>Where the row was last laid out, in grid coordinates.</summary>
        internal Rectangle Bounds { get; set; }
        internal int Indent { get; set; }

        /// <summary>Converts a rectangle in the row's coordinates to the grid's.</summary>
        public Rectangle ClientRectangleToGrid(Rectangle rectangle)
        {
            rectangle.Offset(Bounds.Location);
            return rectangle;
        }

        public void Invalidate()
        {
            GridControl?.Invalidate(Bounds);
        }

        /// <summary>Paints the row with the graphics origin at the row's top left.</summary>
        internal void Paint(Graphics g)
        {
            Borders b = Borders;
            var display = new Rectangle(b.Left, b.Top, Math.Max(0, Bounds.Width - b.Left - b.Right), Math.Max(0, Bounds.Height - b.Top - b.Bottom));
            var client = new Rectangle(display.Left + Indent, display.Top, Math.Max(0, display.Width - Indent), display.Height);
            OnPaint(new GridPaintEventArgs(g, display, client, display.Width + b.Right));
        }

        protected virtual void OnPaint(GridPaintEventArgs e)
        {
            PaintBackground(e);
            PaintForeground(e);
            PaintBorders(e);
        }

        protected virtual void PaintBackground(GridPaintEventArgs e)
        {
            using (var brush = new SolidBrush(GetDisplayBackColor()))
                e.Graphics.FillRectangle(brush, e.DisplayRectangle);
        }

        protected virtual void PaintForeground(GridPaintEventArgs e)
        {
        }

        protected virtual void PaintBorders(GridPaintEventArgs e)
        {
            Borders b = Borders;
            Rectangle d = e.DisplayRectangle;
            using (var brush = new SolidBrush(SystemColors.ControlLight))
            {
                if (b.Top > 0) e.Graphics.FillRectangle(brush, d.Left - b.Left, d.Top - b.Top, d.Width + b.Left + b.Right, b.Top);
                if (b.Bottom > 0) e.Graphics.FillRectangle(brush, e.ClientRectangle.Left, d.Bottom, e.BottomBorderWidth - (e.ClientRectangle.Left - d.Left), b.Bottom);
                if (b.Left > 0) e.Graphics.FillRectangle(brush, d.Left - b.Left, d.Top, b.Left, d.Height);
                if (b.Right > 0) e.Graphics.FillRectangle(brush, d.Right, d.Top, b.Right, d.Height);
            }
        }

        internal VisualGridElementState DisplayStateOf()
        {
            var dataRow = this as DataRow;
            if (dataRow == null || !dataRow.IsSelected) return VisualGridElementState.Normal;
            return GridControl.ContainsFocus ? VisualGridElementState.Selected : VisualGridElementState.InactiveSelected;
        }

        /// <summary>Mouse press in the row's own coordinates, before Click.</summary>
        internal virtual void OnRowMouseDown(MouseEventArgs local) { }
    }

    public class RowList : IEnumerable<Row>
    {
        private readonly GridControl _ownerGrid;
        private readonly GroupBase _group;
        private readonly List<Row> _list = new List<Row>();

        internal RowList(GridControl grid, GroupBase group = null) { _ownerGrid = grid; _group = group; }

        private GridControl _grid { get { return _ownerGrid ?? _group?.GridControl; } }

        public int Count { get { return _list.Count; } }

        public Row this[int index] { get { return _list[index]; } }

        public void Add(Row row) { Insert(_list.Count, row); }

        public void Insert(int index, Row row)
        {
            if (_ownerGrid != null) row.SetGridControl(_ownerGrid);
            if (_group != null) row.ParentGroup = _group;
            _list.Insert(index, row);
            _grid?.LayoutChanged();
        }

        public void Remove(Row row)
        {
            if (_list.Remove(row)) _grid?.LayoutChanged();
        }

        public void Clear()
        {
            _list.Clear();
            _grid?.LayoutChanged();
        }

        public IEnumerator<Row> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    /// <summary>A row showing one line of text.</summary>
    public class TextRow : Row
    {
        private string _text = string.Empty;

        public TextRow() { }

        public TextRow(string text) { _text = text ?? string.Empty; }

        protected TextRow(TextRow template) : base(template) { _text = template._text; }

        protected override Row CreateInstance() { return new TextRow(this); }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; Invalidate(); }
        }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            TextRenderer.DrawText(e.Graphics, Text, Font, e.ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    public class Cell : VisualGridElement
    {
        private object _value;
        private bool _visible = true;

        public Cell() { }

        public Row ParentRow { get; internal set; }
        public Column ParentColumn { get; internal set; }

        internal override VisualGridElement ParentElement { get { return ParentRow; } }

        public override GridControl GridControl { get { return ParentRow?.GridControl ?? ParentColumn?.GridControl; } }

        public string FieldName { get { return ParentColumn == null ? null : ParentColumn.FieldName; } }

        public virtual object Value
        {
            get { return _value; }
            set { _value = value; ParentRow?.Invalidate(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; ParentRow?.Invalidate(); }
        }

        /// <summary>Where the cell was last painted, in its row's coordinates.</summary>
        public Rectangle DisplayRectangle { get; internal set; }

        public virtual string GetDisplayText()
        {
            object v = Value;
            if (v == null || v == DBNull.Value || v is Image) return string.Empty;
            return Convert.ToString(v, System.Globalization.CultureInfo.CurrentCulture);
        }

        internal override VisualGridElementState DisplayState { get { return ParentRow != null ? ParentRow.DisplayStateOf() : VisualGridElementState.Normal; } }

        /// <summary>The row's look for the state, with the cell's own colours and font on top.</summary>
        public override VisualGridElementStyle GetDisplayVisualStyle(VisualGridElementState state)
        {
            if (ParentRow == null) return base.GetDisplayVisualStyle(state);
            VisualGridElementStyle style = ParentRow.GetDisplayVisualStyle(state);
            if (state == VisualGridElementState.Normal)
            {
                if (!OwnBackColor.IsEmpty) style.BackColor = OwnBackColor;
                if (!OwnForeColor.IsEmpty) style.ForeColor = OwnForeColor;
            }
            if (OwnFont != null) style.Font = OwnFont;
            return style;
        }

        internal void Paint(Graphics g, Rectangle bounds)
        {
            DisplayRectangle = bounds;
            var e = new GridPaintEventArgs(g, bounds, bounds, bounds.Width);
            PaintBackground(e);
            PaintForeground(e);
        }

        protected virtual void PaintBackground(GridPaintEventArgs e)
        {
            using (var brush = new SolidBrush(GetDisplayBackColor()))
                e.Graphics.FillRectangle(brush, e.DisplayRectangle);
        }

        protected virtual void PaintForeground(GridPaintEventArgs e)
        {
            var image = Value as Image;
            if (image != null)
            {
                e.Graphics.DrawImage(image, e.ClientRectangle.Left + 2, e.ClientRectangle.Top + Math.Max(0, (e.ClientRectangle.Height - image.Height) / 2), image.Width, image.Height);
                return;
            }
            VisualGridElementStyle style = GetDisplayVisualStyle(DisplayState);
            var r = Rectangle.Inflate(e.ClientRectangle, -2, 0);
            TextRenderer.DrawText(e.Graphics, GetDisplayText(), style.Font, r, style.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
        }
    }

    public class CellList : IEnumerable<Cell>
    {
        internal readonly List<Cell> List = new List<Cell>();

        public int Count { get { return List.Count; } }

        public Cell this[int index] { get { return List[index]; } }

        /// <summary>The cell of the column bound to the field, or null.</summary>
        public Cell this[string fieldName]
        {
            get { return List.FirstOrDefault(c => c.ParentColumn != null && string.Equals(c.ParentColumn.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator<Cell> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }

    /// <summary>A row with one cell per column.</summary>
    public abstract class CellRow : Row
    {
        protected CellRow() { Cells = new CellList(); }

        protected CellRow(CellRow template) : base(template) { Cells = new CellList(); }

        public CellList Cells { get; private set; }

        /// <summary>Makes the cell of this row for a column.</summary>
        protected virtual Cell CreateCell(Column parentColumn) { return new Cell(); }

        /// <summary>Makes sure the row has one cell per column of the grid.</summary>
        internal void EnsureCells(GridControl grid)
        {
            var old = Cells.List.ToList();
            Cells.List.Clear();
            foreach (Column column in grid.Columns)
            {
                Cell cell = old.FirstOrDefault(c => c.ParentColumn == column) ?? CreateCell(column);
                cell.ParentRow = this;
                cell.ParentColumn = column;
                Cells.List.Add(cell);
            }
        }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            GridControl grid = GridControl;
            if (grid == null) return;
            int x = e.DisplayRectangle.Left;
            foreach (Column column in grid.Columns.Displayed())
            {
                var bounds = new Rectangle(x, e.DisplayRectangle.Top, column.Width, e.DisplayRectangle.Height);
                x += column.Width;
                if (bounds.Right <= e.ClientRectangle.Left) continue;
                if (bounds.Left < e.ClientRectangle.Left) bounds = Rectangle.FromLTRB(e.ClientRectangle.Left, bounds.Top, bounds.Right, bounds.Bottom);
                Cell cell = Cells.List.FirstOrDefault(c => c.ParentColumn == column);
                if (cell == null || !cell.Visible) continue;
                var state = e.Graphics.Save();
                e.Graphics.SetClip(bounds);
                cell.Paint(e.Graphics, bounds);
                e.Graphics.Restore(state);
            }
        }

        /// <summary>The cell under a point in the row's coordinates, or null.</summary>
        internal Cell CellAt(int x)
        {
            GridControl grid = GridControl;
            if (grid == null) return null;
            int left = Borders.Left;
            foreach (Column column in grid.Columns.Displayed())
            {
                if (x >= left && x < left + column.Width) return Cells.List.FirstOrDefault(c => c.ParentColumn == column);
                left += column.Width;
            }
            return null;
        }
    }

    /// <summary>The row header at the left of a data row.</summary>
    public class RowSelector
    {
        public RowSelector() { Width = 0; Visible = true; }

        public int Width { get; set; }
        public bool Visible { get; set; }
    }

    /// <summary>A row showing one item of the grid's data source.</summary>
    public class DataRow : CellRow
    {
        public DataRow() { }

        public DataRow(RowSelector rowSelector) { RowSelector = rowSelector; }

        protected DataRow(DataRow template) : base(template) { RowSelector = template.RowSelector; }

        protected override Row CreateInstance() { return new DataRow(this); }

        public RowSelector RowSelector { get; private set; }

        /// <summary>The data-source item the row shows.</summary>
        public object SourceObject { get; internal set; }

        /// <summary>Position among the displayed data rows, for alternating styles.</summary>
        internal int DisplayIndex { get; set; }

        public bool IsSelected { get { return GridControl != null && GridControl.SelectedRows.Contains(this); } }

        internal override VisualGridElementState DisplayState { get { return DisplayStateOf(); } }

        public override VisualGridElementStyle GetDisplayVisualStyle(VisualGridElementState state)
        {
            VisualGridElementStyle style = base.GetDisplayVisualStyle(state);
            GridControl grid = GridControl;
            if (state == VisualGridElementState.Normal && grid != null && grid.DataRowTemplateStyles.Count > 0)
            {
                VisualGridElementStyle alternate = grid.DataRowTemplateStyles[DisplayIndex % grid.DataRowTemplateStyles.Count];
                if (!alternate.BackColor.IsEmpty) style.BackColor = alternate.BackColor;
                if (!alternate.ForeColor.IsEmpty) style.ForeColor = alternate.ForeColor;
                if (alternate.Font != null) style.Font = alternate.Font;
            }
            return style;
        }
    }

    /// <summary>The row of column titles; clicking a title sorts by that column.</summary>
    public class ColumnManagerRow : CellRow
    {
        public ColumnManagerRow() { }

        protected ColumnManagerRow(ColumnManagerRow template) : base(template) { }

        protected override Row CreateInstance() { return new ColumnManagerRow(this); }

        protected override Cell CreateCell(Column parentColumn) { return new ColumnManagerCell(); }

        internal override void OnRowMouseDown(MouseEventArgs local)
        {
            Cell cell = CellAt(local.X);
            if (cell != null && local.Button == MouseButtons.Left)
                GridControl.ToggleSort(cell.ParentColumn, (Control.ModifierKeys & Keys.Shift) == Keys.Shift);
        }
    }

    public class ColumnManagerCell : Cell
    {
        public ColumnManagerCell() { }

        public override string GetDisplayText() { return ParentColumn == null ? string.Empty : ParentColumn.Title; }

        protected override void PaintBackground(GridPaintEventArgs e)
        {
            e.Graphics.FillRectangle(SystemBrushes.Control, e.DisplayRectangle);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, e.DisplayRectangle.Left, e.DisplayRectangle.Top, e.DisplayRectangle.Width - 1, e.DisplayRectangle.Height - 1);
        }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            var r = Rectangle.Inflate(e.ClientRectangle, -3, 0);
            TextRenderer.DrawText(e.Graphics, GetDisplayText(), Font, r, SystemColors.ControlText,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            SortDirection direction = ParentColumn == null ? SortDirection.None : ParentColumn.SortDirection;
            if (direction != SortDirection.None)
            {
                int x = r.Right - 8, y = r.Top + r.Height / 2;
                Point[] arrow = direction == SortDirection.Ascending
                    ? new[] { new Point(x - 4, y + 2), new Point(x + 4, y + 2), new Point(x, y - 2) }
                    : new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) };
                e.Graphics.FillPolygon(SystemBrushes.ControlDark, arrow);
            }
        }
    }

    /// <summary>The row listing the columns the grid is grouped by.</summary>
    public class GroupByRow : Row
    {
        public GroupByRow() { }

        protected GroupByRow(GroupByRow template) : base(template) { }

        protected override Row CreateInstance() { return new GroupByRow(this); }

        protected override int DefaultHeight { get { return Font.Height * 2 + 8; } }

        public override Borders Borders { get { return new Borders(0, 0, 0, 1); } }

        /// <summary>One cell per grouping level, laid out left to right.</summary>
        public GroupByCell[] GetCells()
        {
            GridControl grid = GridControl;
            if (grid == null) return new GroupByCell[0];
            var cells = new List<GroupByCell>();
            int x = 4, height = Math.Max(0, Math.Min(Font.Height + 6, Height - 8));
            foreach (Group template in grid.GroupTemplates)
            {
                Column column = grid.Columns[template.GroupBy];
                string title = column != null ? column.Title : template.GroupBy;
                int width = TextRenderer.MeasureText(title ?? "", Font).Width + 24;
                var cell = new GroupByCell(grid, title, template.GroupBy) { ParentRow = this, ParentColumn = column };
                cell.DisplayRectangle = new Rectangle(x, 4 + cells.Count * 4, width, height);
                cells.Add(cell);
                x += width + 6;
            }
            return cells.ToArray();
        }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            foreach (GroupByCell cell in GetCells())
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, cell.DisplayRectangle);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, cell.DisplayRectangle);
                TextRenderer.DrawText(e.Graphics, cell.Title, Font, cell.DisplayRectangle, SystemColors.ControlText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        internal override void OnRowMouseDown(MouseEventArgs local)
        {
            if (local.Button != MouseButtons.Left) return;
            GroupByCell cell = GetCells().FirstOrDefault(c => c.DisplayRectangle.Contains(local.Location));
            Column column = cell == null ? null : GridControl.Columns[cell.FieldName];
            if (column != null) GridControl.ToggleSort(column, true);
        }

        public class GroupByCell : Cell
        {
            internal GroupByCell(GridControl grid, string title, string fieldName)
            {
                RelatedGrid = grid;
                Title = title;
                GroupByFieldName = fieldName;
            }

            private string GroupByFieldName { get; set; }

            public GridControl RelatedGrid { get; private set; }
            public string Title { get; private set; }
            public new string FieldName { get { return GroupByFieldName; } }

            public override string GetDisplayText() { return Title; }
        }
    }

    /// <summary>The title row of a group; clicking its button collapses or expands the group.</summary>
    public class GroupManagerRow : Row
    {
        private string _titleFormat = "%GroupTitle%";

        public GroupManagerRow() { }

        protected GroupManagerRow(GroupManagerRow template) : base(template) { _titleFormat = template._titleFormat; }

        protected override Row CreateInstance() { return new GroupManagerRow(this); }

        /// <summary>Title pattern: %ColumnTitle%, %GroupTitle%, %DataRowCount% and %GroupKey% are replaced.</summary>
        public string TitleFormat
        {
            get { return _titleFormat; }
            set { _titleFormat = value ?? string.Empty; Invalidate(); }
        }

        public string Title
        {
            get
            {
                var group = ParentGroup as Group;
                if (group == null) return _titleFormat;
                Column column = GridControl == null ? null : GridControl.Columns[group.GroupBy];
                return _titleFormat.Replace("%ColumnTitle%", column != null ? column.Title : group.GroupBy)
                    .Replace("%GroupTitle%", group.Title ?? string.Empty)
                    .Replace("%DataRowCount%", group.GetSortedDataRows(true).Count.ToString())
                    .Replace("%GroupKey%", Convert.ToString(group.Key));
            }
        }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            Rectangle c = e.ClientRectangle;
            var box = new Rectangle(c.Left + 3, c.Top + (c.Height - 9) / 2, 9, 9);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
            e.Graphics.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
            if (ParentGroup != null && ParentGroup.Collapsed)
                e.Graphics.DrawLine(SystemPens.ControlText, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
            TextRenderer.DrawText(e.Graphics, Title, Font, Rectangle.FromLTRB(c.Left + 16, c.Top, c.Right, c.Bottom), ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
        }

        protected override void OnClick(EventArgs e)
        {
            var mouse = e as MouseEventArgs;
            if (mouse != null && ParentGroup != null && mouse.X < Indent + 16)
                ParentGroup.Collapsed = !ParentGroup.Collapsed;
            base.OnClick(e);
        }
    }
}
