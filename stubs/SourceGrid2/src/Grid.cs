// Stand-in for SourceGrid2.Grid: a grid of cells drawn in a scrollable panel, with row selection,
// a focus cell, keyboard moves, link clicks, tooltips and column sorting.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
    public class Grid : UserControl
    {
        private readonly GridPanel _panel;
        private readonly ToolTip _toolTip = new ToolTip();
        private Position _focus = Position.Empty;
        private int _anchorRow = -1;

        public Grid()
        {
            Rows = new RowInfo.RowInfoCollection(this);
            Columns = new ColumnInfo.ColumnInfoCollection();
            Selection = new Selection(this);
            _panel = new GridPanel(this) { Dock = DockStyle.Fill };
            Controls.Add(_panel);
        }

        public RowInfo.RowInfoCollection Rows { get; private set; }
        public ColumnInfo.ColumnInfoCollection Columns { get; private set; }
        public Selection Selection { get; private set; }
        public int FixedRows { get; set; }

        /// <summary>The panel that shows and scrolls the cells and takes the keyboard focus.</summary>
        public Panel ScrollablePanel { get { return _panel; } }

        public int RowsCount
        {
            get { return Rows.Count; }
            set
            {
                while (Rows.Count < value) Rows.Insert(Rows.Count);
                while (Rows.Count > value) Rows.Remove(Rows.Count - 1);
            }
        }

        public int ColumnsCount
        {
            get { return Columns.Count; }
            set
            {
                while (Columns.Count < value)
                {
                    Columns.List.Add(new ColumnInfo(this));
                    foreach (RowInfo r in Rows.List) r.Cells.Add(null);
                }
                while (Columns.Count > value)
                {
                    Columns.List.RemoveAt(Columns.Count - 1);
                    foreach (RowInfo r in Rows.List) r.Cells.RemoveAt(r.Cells.Count - 1);
                }
                LayoutChanged();
            }
        }

        public Cell this[int row, int column]
        {
            get { return Rows[row].Cells[column]; }
            set
            {
                Cell old = Rows[row].Cells[column];
                if (old != null) old.Grid = null;
                if (value != null)
                {
                    if (value.Grid != null && value.Grid != this) throw new ArgumentException("The cell belongs to another grid.");
                    value.Grid = this;
                }
                Rows[row].Cells[column] = value;
                _panel.Invalidate();
            }
        }

        public void RemoveCell(int row, int column)
        {
            this[row, column] = null;
        }

        internal Position PositionOf(Cell cell)
        {
            for (int r = 0; r < Rows.Count; r++)
            {
                int c = Rows[r].Cells.IndexOf(cell);
                if (c >= 0) return new Position(r, c);
            }
            return Position.Empty;
        }

        internal void RowsChanged()
        {
            if (_focus.Row >= Rows.Count) _focus = Position.Empty;
            LayoutChanged();
        }

        internal void LayoutChanged()
        {
            if (_panel == null) return;
            _panel.AutoScrollMinSize = new Size(Columns.List.Sum(c => c.Width), Rows.List.Sum(r => r.Height));
            _panel.Invalidate();
        }

        /// <summary>Moves the focus to the cell and selects its row alone.</summary>
        public bool SetFocusCell(Position position)
        {
            return SetFocusCell(position, true);
        }

        private bool SetFocusCell(Position position, bool selectAlone)
        {
            if (position.Row < 0 || position.Row >= Rows.Count || position.Column < 0 || position.Column >= Columns.Count)
                return false;
            var e = new PositionCancelEventArgs(position, this[position.Row, position.Column]);
            OnCellGotFocus(e);
            if (e.Cancel) return false;
            _focus = position;
            if (selectAlone)
            {
                Selection.Clear();
                Selection.AddRow(position.Row);
                _anchorRow = position.Row;
            }
            _panel.ScrollToRow(position.Row);
            _panel.Invalidate();
            return true;
        }

        /// <summary>Called before the focus moves to a cell; set Cancel to keep it where it is.</summary>
        protected virtual void OnCellGotFocus(PositionCancelEventArgs e)
        {
        }

        /// <summary>Selects and focuses the clicked cell (Ctrl adds or removes its row, Shift selects a range).</summary>
        public virtual void OnGridMouseDown(MouseEventArgs e)
        {
            Position p = _panel.PositionAt(e.Location);
            if (p.IsEmpty() || p.Row < FixedRows) return;
            Keys modifiers = Control.ModifierKeys;
            if (e.Button == MouseButtons.Right)
            {
                if (!Selection.Contains(p.Row)) SetFocusCell(p, true);
                return;
            }
            if (e.Button != MouseButtons.Left) return;
            if ((modifiers & Keys.Shift) == Keys.Shift && _anchorRow >= 0)
                SelectRange(p);
            else if ((modifiers & Keys.Control) == Keys.Control)
            {
                if (SetFocusCell(p, false))
                {
                    if (Selection.Contains(p.Row)) Selection.RemoveRow(p.Row); else Selection.AddRow(p.Row);
                    _anchorRow = p.Row;
                }
            }
            else
                SetFocusCell(p, true);
        }

        /// <summary>Runs the keys the grid handles itself.</summary>
        public virtual void OnGridKeyDown(KeyEventArgs e)
        {
            ProcessSpecialGridKey(e);
        }

        /// <summary>Arrow keys, Page Up/Down, Home/End move the focus (Shift extends the selection);
        /// Ctrl+A selects every row.</summary>
        public bool ProcessSpecialGridKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && e.Control)
            {
                Selection.Clear();
                for (int r = FixedRows; r < Rows.Count; r++) Selection.AddRow(r);
                return true;
            }
            int row = _focus.IsEmpty() ? FixedRows - 1 : _focus.Row;
            int column = _focus.IsEmpty() ? 0 : _focus.Column;
            int page = Math.Max(1, _panel.ClientSize.Height / 20);
            switch (e.KeyCode)
            {
                case Keys.Down: row++; break;
                case Keys.Up: row--; break;
                case Keys.PageDown: row += page; break;
                case Keys.PageUp: row -= page; break;
                case Keys.Home: row = FixedRows; break;
                case Keys.End: row = Rows.Count - 1; break;
                case Keys.Left: column--; break;
                case Keys.Right: column++; break;
                default: return false;
            }
            row = Math.Max(FixedRows, Math.Min(Rows.Count - 1, row));
            column = Math.Max(0, Math.Min(Columns.Count - 1, column));
            var p = new Position(row, column);
            if (e.Shift && _anchorRow >= 0) SelectRange(p);
            else SetFocusCell(p, true);
            e.Handled = true;
            return true;
        }

        private void SelectRange(Position p)
        {
            if (!SetFocusCell(p, false)) return;
            Selection.Clear();
            for (int r = Math.Min(_anchorRow, p.Row); r <= Math.Max(_anchorRow, p.Row); r++) Selection.AddRow(r);
        }

        /// <summary>Sorts rows startRow..endRow by the text of the column.</summary>
        public void SortRangeRows(int startRow, int endRow, int column, bool ascending)
        {
            OnSortingRangeRows(new SortRangeRowsEventArgs(startRow, endRow, column, ascending));
        }

        protected virtual void OnSortingRangeRows(SortRangeRowsEventArgs e)
        {
            if (e.StartRow < 0 || e.EndRow >= Rows.Count || e.StartRow >= e.EndRow) return;
            List<RowInfo> range = Rows.List.GetRange(e.StartRow, e.EndRow - e.StartRow + 1);
            Func<RowInfo, string> key = r => r.Cells[e.Column] == null ? "" : r.Cells[e.Column].GetDisplayText(new Position(r.Index, e.Column));
            List<RowInfo> sorted = (e.Ascending ? range.OrderBy(key, StringComparer.CurrentCultureIgnoreCase)
                : range.OrderByDescending(key, StringComparer.CurrentCultureIgnoreCase)).ToList();
            Rows.List.RemoveRange(e.StartRow, sorted.Count);
            Rows.List.InsertRange(e.StartRow, sorted);
            _panel.Invalidate();
        }

        internal void ShowToolTip(Cell cell)
        {
            string text = cell == null ? null : cell.ToolTipText;
            if (_toolTip.GetToolTip(_panel) != (text ?? "")) _toolTip.SetToolTip(_panel, text);
        }

        internal void ClickCell(Position p)
        {
            Cell cell = this[p.Row, p.Column];
            if (cell != null) cell.OnClick(new PositionEventArgs(p, cell));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _toolTip.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Draws the cells and passes mouse and keys to the grid.</summary>
        private class GridPanel : Panel
        {
            private readonly Grid _grid;

            public GridPanel(Grid grid)
            {
                _grid = grid;
                AutoScroll = true;
                TabStop = true;
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
                BackColor = Color.White;
            }

            private Rectangle CellBounds(int row, int column)
            {
                int y = AutoScrollPosition.Y, x = AutoScrollPosition.X;
                for (int r = 0; r < row; r++) y += _grid.Rows[r].Height;
                for (int c = 0; c < column; c++) x += _grid.Columns[c].Width;
                return new Rectangle(x, y, _grid.Columns[column].Width, _grid.Rows[row].Height);
            }

            public Position PositionAt(Point pt)
            {
                int y = AutoScrollPosition.Y;
                for (int r = 0; r < _grid.Rows.Count; r++)
                {
                    int h = _grid.Rows[r].Height;
                    if (pt.Y >= y && pt.Y < y + h)
                    {
                        int x = AutoScrollPosition.X;
                        for (int c = 0; c < _grid.Columns.Count; c++)
                        {
                            int w = _grid.Columns[c].Width;
                            if (pt.X >= x && pt.X < x + w) return new Position(r, c);
                            x += w;
                        }
                        return Position.Empty;
                    }
                    y += h;
                }
                return Position.Empty;
            }

            public void ScrollToRow(int row)
            {
                if (_grid.Columns.Count == 0) return;
                Rectangle b = CellBounds(row, 0);
                int top = -AutoScrollPosition.Y;
                if (b.Top < 0) AutoScrollPosition = new Point(-AutoScrollPosition.X, top + b.Top);
                else if (b.Bottom > ClientSize.Height) AutoScrollPosition = new Point(-AutoScrollPosition.X, top + b.Bottom - ClientSize.Height);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                for (int r = 0; r < _grid.Rows.Count; r++)
                {
                    if (_grid.Rows[r].Height <= 0) continue;
                    bool selected = _grid.Selection.Contains(r);
                    for (int c = 0; c < _grid.Columns.Count; c++)
                    {
                        Rectangle b = CellBounds(r, c);
                        if (!b.IntersectsWith(e.ClipRectangle)) continue;
                        Cell cell = _grid[r, c];
                        if (cell == null) continue;
                        cell.VisualModel.DrawCell(e.Graphics, b, cell.GetDisplayText(new Position(r, c)), _grid.Font, selected);
                        if (Focused && _grid._focus.Row == r && _grid._focus.Column == c)
                            ControlPaint.DrawFocusRectangle(e.Graphics, b);
                    }
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                Focus();
                base.OnMouseDown(e);
                _grid.OnGridMouseDown(e);
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);
                Position p = PositionAt(e.Location);
                if (e.Button == MouseButtons.Left && !p.IsEmpty()) _grid.ClickCell(p);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                Position p = PositionAt(e.Location);
                _grid.ShowToolTip(p.IsEmpty() ? null : _grid[p.Row, p.Column]);
            }

            protected override bool IsInputKey(Keys keyData)
            {
                switch (keyData & Keys.KeyCode)
                {
                    case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                    case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End: case Keys.Return:
                        return true;
                }
                return base.IsInputKey(keyData);
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                base.OnKeyDown(e);
                _grid.OnGridKeyDown(e);
            }

            protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
            protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
        }
    }
}
