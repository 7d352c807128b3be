// Stand-in for SourceGrid2's small types: Position, RectangleBorder, RowInfo, ColumnInfo,
// Selection and the position/sort event arguments and delegates.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SourceGrid2
{
    public struct Position
    {
        public Position(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }

        public static readonly Position Empty = new Position(-1, -1);

        public bool IsEmpty() { return Row < 0 || Column < 0; }

        public override string ToString() { return Row + ";" + Column; }
    }

    public struct RectangleBorder
    {
        public RectangleBorder(Color color, int width)
        {
            Color = color;
            Width = width;
        }

        public Color Color { get; set; }
        public int Width { get; set; }

        public static readonly RectangleBorder NoBorder = new RectangleBorder(Color.Transparent, 0);
    }

    public class RowInfo
    {
        internal RowInfo(Grid grid) { Grid = grid; _height = 20; }

        internal Grid Grid { get; private set; }
        internal readonly List<Cells.Real.Cell> Cells = new List<Cells.Real.Cell>();

        /// <summary>The row's current index in the grid.</summary>
        public int Index { get { return Grid.Rows.IndexOf(this); } }

        private int _height;
        public int Height
        {
            get { return _height; }
            set { _height = value; Grid?.LayoutChanged(); }
        }

        public class RowInfoCollection
        {
            private readonly Grid _grid;
            internal readonly List<RowInfo> List = new List<RowInfo>();

            internal RowInfoCollection(Grid grid) { _grid = grid; }

            public int Count { get { return List.Count; } }

            public RowInfo this[int index] { get { return List[index]; } }

            public int IndexOf(RowInfo row) { return List.IndexOf(row); }

            public void Insert(int index)
            {
                var row = new RowInfo(_grid);
                for (int c = 0; c < _grid.ColumnsCount; c++) row.Cells.Add(null);
                List.Insert(index, row);
                _grid.RowsChanged();
            }

            public void Remove(int index)
            {
                RowInfo row = List[index];
                List.RemoveAt(index);
                foreach (var cell in row.Cells) if (cell != null) cell.Grid = null;
                _grid.Selection.RemoveRow(row);
                _grid.RowsChanged();
            }
        }
    }

    public class ColumnInfo
    {
        private readonly Grid _grid;
        private int _width = 80;

        internal ColumnInfo(Grid grid) { _grid = grid; }

        public int Width
        {
            get { return _width; }
            set { _width = value; _grid.LayoutChanged(); }
        }

        public class ColumnInfoCollection
        {
            internal readonly List<ColumnInfo> List = new List<ColumnInfo>();

            public int Count { get { return List.Count; } }

            public ColumnInfo this[int index] { get { return List[index]; } }
        }
    }

    /// <summary>The selected cells of a grid, kept by row.</summary>
    public class Selection
    {
        private readonly Grid _grid;
        private readonly List<RowInfo> _rows = new List<RowInfo>();

        internal Selection(Grid grid) { _grid = grid; }

        /// <summary>Rows holding a selected cell, in grid order.</summary>
        public RowInfo[] SelectedRows
        {
            get { return _rows.Where(r => r.Grid == _grid && _grid.Rows.IndexOf(r) >= 0).OrderBy(r => r.Index).ToArray(); }
        }

        /// <summary>Number of selected cells.</summary>
        public int Count { get { return SelectedRows.Length * _grid.ColumnsCount; } }

        public bool Contains(int row)
        {
            return row >= 0 && row < _grid.Rows.Count && _rows.Contains(_grid.Rows[row]);
        }

        public void Clear() { _rows.Clear(); _grid.Invalidate(true); }

        public void AddRow(int row)
        {
            RowInfo r = _grid.Rows[row];
            if (!_rows.Contains(r)) _rows.Add(r);
            _grid.Invalidate(true);
        }

        public void RemoveRow(int row) { RemoveRow(_grid.Rows[row]); }

        internal void RemoveRow(RowInfo row) { _rows.Remove(row); _grid.Invalidate(true); }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position, Cells.ICellVirtual cell)
        {
            Position = position;
            Cell = cell;
        }

        public Position Position { get; private set; }
        public Cells.ICellVirtual Cell { get; private set; }
    }

    public class PositionCancelEventArgs : PositionEventArgs
    {
        public PositionCancelEventArgs(Position position, Cells.ICellVirtual cell) : base(position, cell) { }

        public bool Cancel { get; set; }
    }

    public delegate void PositionEventHandler(object sender, PositionEventArgs e);

    public class SortRangeRowsEventArgs : EventArgs
    {
        public SortRangeRowsEventArgs(int startRow, int endRow, int column, bool ascending)
        {
            StartRow = startRow;
            EndRow = endRow;
            Column = column;
            Ascending = ascending;
        }

        public int StartRow { get; private set; }
        public int EndRow { get; private set; }
        public int Column { get; private set; }
        public bool Ascending { get; private set; }
    }
}
