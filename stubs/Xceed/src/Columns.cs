// Stand-in for Xceed Grid's Column, ColumnList and SortedColumnList.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Xceed.Grid
{
    public class Column
    {
        private int _width = 80, _minWidth = 0, _maxWidth = -1;
        private bool _visible = true;
        private int _visibleIndex;

        public Column(string fieldName, Type dataType)
        {
            FieldName = fieldName;
            Title = fieldName;
            DataType = dataType ?? typeof(object);
        }

        internal PropertyDescriptor Property { get; set; }

        public GridControl GridControl { get; internal set; }
        public string FieldName { get; private set; }
        public string Title { get; set; }
        public Type DataType { get; private set; }
        public int Index { get { return GridControl == null ? -1 : GridControl.Columns.IndexOf(this); } }

        public int VisibleIndex
        {
            get { return _visibleIndex; }
            set { _visibleIndex = value; GridControl?.LayoutChanged(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; GridControl?.LayoutChanged(); }
        }

        public int Width
        {
            get { return _width; }
            set
            {
                int w = Math.Max(_minWidth, value);
                if (_maxWidth != -1) w = Math.Min(_maxWidth, w);
                _width = w;
                GridControl?.LayoutChanged();
            }
        }

        public int MinWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; if (_width < value) Width = value; }
        }

        /// <summary>-1 means no limit.</summary>
        public int MaxWidth
        {
            get { return _maxWidth; }
            set { _maxWidth = value; if (value != -1 && _width > value) Width = value; }
        }

        public SortDirection SortDirection
        {
            get { return GridControl != null && GridControl.SortedColumns.Contains(this) ? GridControl.SortedColumns.DirectionOf(this) : SortDirection.None; }
            set
            {
                if (GridControl == null) return;
                if (value == SortDirection.None) GridControl.SortedColumns.Remove(this);
                else GridControl.SortedColumns.Add(this, value);
            }
        }
    }

    public class ColumnList : IEnumerable<Column>
    {
        private readonly GridControl _grid;
        private readonly List<Column> _list = new List<Column>();

        internal ColumnList(GridControl grid) { _grid = grid; }

        public int Count { get { return _list.Count; } }

        public Column this[int index] { get { return _list[index]; } }

        /// <summary>The column bound to the field, or null.</summary>
        public Column this[string fieldName]
        {
            get { return _list.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)); }
        }

        public int IndexOf(Column column) { return _list.IndexOf(column); }

        public void Add(Column column)
        {
            column.GridControl = _grid;
            column.VisibleIndex = _list.Count;
            _list.Add(column);
            _grid.ColumnsChanged();
        }

        public void Remove(Column column)
        {
            if (!_list.Remove(column)) return;
            _grid.SortedColumns.Remove(column);
            column.GridControl = null;
            _grid.ColumnsChanged();
        }

        public void Clear()
        {
            _grid.SortedColumns.Clear();
            foreach (Column c in _list) c.GridControl = null;
            _list.Clear();
            _grid.ColumnsChanged();
        }

        /// <summary>Visible columns in display order.</summary>
        internal List<Column> Displayed()
        {
            return _list.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ThenBy(c => _list.IndexOf(c)).ToList();
        }

        public IEnumerator<Column> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    /// <summary>The columns the data rows are sorted by, first key first.</summary>
    public class SortedColumnList : IEnumerable<Column>
    {
        private readonly GridControl _grid;
        private readonly List<KeyValuePair<Column, SortDirection>> _list = new List<KeyValuePair<Column, SortDirection>>();

        internal SortedColumnList(GridControl grid) { _grid = grid; }

        public int Count { get { return _list.Count; } }

        public Column this[int index] { get { return _list[index].Key; } }

        public bool Contains(Column column) { return _list.Any(p => p.Key == column); }

        internal SortDirection DirectionOf(Column column) { return _list.First(p => p.Key == column).Value; }

        public void Add(Column column) { Add(column, SortDirection.Ascending); }

        public void Add(Column column, SortDirection direction)
        {
            int i = _list.FindIndex(p => p.Key == column);
            if (i >= 0) _list[i] = new KeyValuePair<Column, SortDirection>(column, direction);
            else _list.Add(new KeyValuePair<Column, SortDirection>(column, direction));
            _grid.DataChanged();
        }

        public void Remove(Column column)
        {
            if (_list.RemoveAll(p => p.Key == column) > 0) _grid.DataChanged();
        }

        public void Clear()
        {
            if (_list.Count == 0) return;
            _list.Clear();
            _grid.DataChanged();
        }

        internal IEnumerable<KeyValuePair<Column, SortDirection>> Keys { get { return _list; } }

        public IEnumerator<Column> GetEnumerator() { return _list.Select(p => p.Key).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
