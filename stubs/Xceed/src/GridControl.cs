// Stand-in for Xceed.Grid.GridControl: shows the items of a data source as data rows with one
// cell per column, sorted by the sorted columns, grouped by the group templates (keys from
// Group.CalculateKey), between fixed header and footer rows; rows are selected with the mouse or
// the arrow keys, and group title rows collapse or expand their group.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Xceed.Grid
{
    public class VisualGridElementStyleList : IEnumerable<VisualGridElementStyle>
    {
        private readonly GridControl _grid;
        private readonly List<VisualGridElementStyle> _list = new List<VisualGridElementStyle>();

        internal VisualGridElementStyleList(GridControl grid) { _grid = grid; }

        public int Count { get { return _list.Count; } }
        public VisualGridElementStyle this[int index] { get { return _list[index]; } }
        public void Add(VisualGridElementStyle style) { _list.Add(style); _grid.Invalidate(); }
        public void Clear() { _list.Clear(); _grid.Invalidate(); }

        public IEnumerator<VisualGridElementStyle> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class GridControl : Control, ISupportInitialize
    {
        private sealed class RootGroup : GroupBase { }

        private struct Entry
        {
            public Row Row;
            public Rectangle Bounds;
            public bool Body;
        }

        private readonly VScrollBar _scroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private readonly RootGroup _root = new RootGroup();
        private readonly List<DataRow> _dataRows = new List<DataRow>();
        private readonly List<Entry> _entries = new List<Entry>();
        private readonly Dictionary<string, bool> _collapsedByPath = new Dictionary<string, bool>();
        private object _dataSource;
        private string _dataMember = string.Empty;
        private IBindingList _boundList;
        private DataRow _dataRowTemplate = new DataRow();
        private DataRow _currentRow;
        private DataRow _anchorRow;
        private int _initCount;
        private bool _dataDirty, _layoutDirty = true;
        private Rectangle _bodyArea;

        public GridControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Columns = new ColumnList(this);
            SortedColumns = new SortedColumnList(this);
            FixedHeaderRows = new RowList(this);
            FixedFooterRows = new RowList(this);
            GroupTemplates = new GroupList(this);
            DataRowTemplateStyles = new VisualGridElementStyleList(this);
            SelectedRows = new List<DataRow>();
            _root.SetGridControl(this);
            _dataRowTemplate.SetGridControl(this);
            SelectionBackColor = SystemColors.Highlight;
            SelectionForeColor = SystemColors.HighlightText;
            InactiveSelectionBackColor = SystemColors.Control;
            InactiveSelectionForeColor = SystemColors.ControlText;
            _scroll.ValueChanged += (s, e) => { _layoutDirty = true; Invalidate(); };
            Controls.Add(_scroll);
        }

        public ColumnList Columns { get; private set; }
        public SortedColumnList SortedColumns { get; private set; }
        public RowList FixedHeaderRows { get; private set; }
        public RowList FixedFooterRows { get; private set; }
        public GroupList GroupTemplates { get; private set; }
        public VisualGridElementStyleList DataRowTemplateStyles { get; private set; }

        public Color SelectionBackColor { get; set; }
        public Color SelectionForeColor { get; set; }
        public Color InactiveSelectionBackColor { get; set; }
        public Color InactiveSelectionForeColor { get; set; }

        /// <summary>The row every data row is copied from (through its CreateInstance).</summary>
        public DataRow DataRowTemplate
        {
            get { return _dataRowTemplate; }
            set
            {
                _dataRowTemplate = value ?? new DataRow();
                _dataRowTemplate.SetGridControl(this);
                ReloadData();
            }
        }

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; ReloadData(); }
        }

        /// <summary>All data rows, in data-source order.</summary>
        public IList<DataRow> DataRows { get { return _dataRows.AsReadOnly(); } }

        /// <summary>The top-level groups, in display order.</summary>
        public IList<Group> Groups { get { return _root.Groups; } }

        public List<DataRow> SelectedRows { get; private set; }

        public event EventHandler CurrentRowChanged;

        public DataRow CurrentRow
        {
            get { return _currentRow; }
            set
            {
                if (_currentRow == value) return;
                _currentRow = value;
                Invalidate();
                CurrentRowChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit() { _initCount++; }

        public void EndInit()
        {
            if (_initCount > 0) _initCount--;
            if (_initCount == 0)
            {
                if (_dataDirty) ReloadData();
                else DataChanged();
            }
        }

        #region data

        private void ReloadData()
        {
            if (_initCount > 0) { _dataDirty = true; return; }
            _dataDirty = false;
            if (_boundList != null) _boundList.ListChanged -= BoundList_ListChanged;
            _boundList = null;
            _dataRows.Clear();
            SelectedRows.Clear();
            _currentRow = null;
            _anchorRow = null;
            if (_dataSource != null)
            {
                IList list = ResolveList(_dataSource, _dataMember);
                PropertyDescriptorCollection props = list is ITypedList typed ? typed.GetItemProperties(null)
                    : list != null && list.Count > 0 ? TypeDescriptor.GetProperties(list[0]) : PropertyDescriptorCollection.Empty;
                foreach (PropertyDescriptor p in props)
                {
                    Column column = Columns[p.Name];
                    if (column == null)
                    {
                        column = new Column(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType) { Title = p.DisplayName };
                        column.Property = p;
                        Columns.Add(column);
                    }
                    else column.Property = p;
                }
                _boundList = list as IBindingList;
                if (_boundList != null) _boundList.ListChanged += BoundList_ListChanged;
                if (list != null)
                    foreach (object item in list) _dataRows.Add(MakeDataRow(item));
            }
            DataChanged();
        }

        /// <summary>The list a data source and member stand for (a table's view, a list, a list property).</summary>
        private static IList ResolveList(object source, string member)
        {
            if (!string.IsNullOrEmpty(member))
            {
                var dataSet = source as System.Data.DataSet;
                if (dataSet != null && dataSet.Tables.Contains(member)) return dataSet.Tables[member].DefaultView;
                PropertyDescriptor p = TypeDescriptor.GetProperties(source)[member];
                source = p == null ? null : p.GetValue(source);
            }
            var listSource = source as IListSource;
            if (listSource != null) return listSource.GetList();
            return source as IList;
        }

        private DataRow MakeDataRow(object item)
        {
            var row = (DataRow)_dataRowTemplate.Clone();
            row.SetGridControl(this);
            row.SourceObject = item;
            FillCells(row);
            return row;
        }

        private void FillCells(DataRow row)
        {
            row.EnsureCells(this);
            foreach (Cell cell in row.Cells)
                if (cell.ParentColumn.Property != null && row.SourceObject != null)
                    cell.Value = cell.ParentColumn.Property.GetValue(row.SourceObject);
        }

        private void BoundList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < _dataRows.Count)
            {
                FillCells(_dataRows[e.NewIndex]);
                DataChanged();
            }
            else if (e.ListChangedType != ListChangedType.ItemChanged)
                ReloadData();
        }

        internal void ColumnsChanged()
        {
            foreach (DataRow row in _dataRows) FillCells(row);
            DataChanged();
        }

        /// <summary>Sorts and groups the data rows again.</summary>
        internal void DataChanged()
        {
            if (_initCount > 0) return;
            foreach (Row r in FixedHeaderRows.Concat(FixedFooterRows)) (r as CellRow)?.EnsureCells(this);
            RememberCollapsed(_root, "");
            _root.GroupList.Clear();
            _root.DataRowList.Clear();
            Build(_root, Sort(_dataRows), 0, "");
            LayoutChanged();
        }

        private List<DataRow> Sort(IEnumerable<DataRow> rows)
        {
            var keys = SortedColumns.Keys.ToList();
            var list = rows.ToList();
            if (keys.Count == 0) return list;
            var indexed = list.Select((r, i) => new { r, i }).ToList();
            indexed.Sort((a, b) =>
            {
                foreach (var k in keys)
                {
                    int c = CompareValues(a.r.Cells[k.Key.FieldName]?.Value, b.r.Cells[k.Key.FieldName]?.Value);
                    if (c != 0) return k.Value == SortDirection.Descending ? -c : c;
                }
                return a.i.CompareTo(b.i);
            });
            return indexed.Select(x => x.r).ToList();
        }

        internal static int CompareValues(object a, object b)
        {
            bool na = a == null || a == DBNull.Value, nb = b == null || b == DBNull.Value;
            if (na || nb) return na == nb ? 0 : (na ? -1 : 1);
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase);
        }

        private static readonly object NullKey = new object();

        private void Build(GroupBase parent, List<DataRow> rows, int level, string path)
        {
            foreach (DataRow r in rows) r.ParentGroup = parent is RootGroup ? null : parent;
            if (level >= GroupTemplates.Count)
            {
                parent.DataRowList.AddRange(rows);
                return;
            }
            Group template = GroupTemplates[level];
            var order = new List<object>();
            var byKey = new Dictionary<object, List<DataRow>>();
            foreach (DataRow r in rows)
            {
                object key = template.KeyOf(r) ?? NullKey;
                List<DataRow> members;
                if (!byKey.TryGetValue(key, out members)) { byKey[key] = members = new List<DataRow>(); order.Add(key); }
                members.Add(r);
            }
            Column column = Columns[template.GroupBy];
            bool descending = column != null && column.SortDirection == SortDirection.Descending;
            order = order.Select((k, i) => new { k, i }).OrderBy(x => x.k == NullKey ? null : x.k, Comparer<object>.Create(CompareValues))
                .ThenBy(x => x.i).Select(x => x.k).ToList();
            if (descending) order.Reverse();
            foreach (object key in order)
            {
                Group g = template.Clone();
                g.SetGridControl(this);
                g.ParentGroup = parent is RootGroup ? null : parent;
                g.Key = key == NullKey ? null : key;
                string p = path + "/" + Convert.ToString(g.Key);
                bool collapsed;
                if (_collapsedByPath.TryGetValue(p, out collapsed)) g.Collapsed = collapsed;
                Build(g, byKey[key], level + 1, p);
                parent.GroupList.Add(g);
            }
        }

        private void RememberCollapsed(GroupBase parent, string path)
        {
            foreach (Group g in parent.GroupList)
            {
                string p = path + "/" + Convert.ToString(g.Key);
                _collapsedByPath[p] = g.Collapsed;
                RememberCollapsed(g, p);
            }
        }

        /// <summary>Sorts by the column: a new column sorts ascending, a sorted one flips.</summary>
        internal void ToggleSort(Column column, bool keepOthers)
        {
            SortDirection next = column.SortDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
            BeginInit();
            if (!keepOthers)
                foreach (Column c in SortedColumns.ToList())
                    if (c != column && !GroupTemplates.Any(g => g.GroupBy == c.FieldName)) SortedColumns.Remove(c);
            column.SortDirection = next;
            EndInit();
        }

        #endregion

        #region layout and painting

        internal void LayoutChanged()
        {
            _layoutDirty = true;
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutChanged();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutChanged();
        }

        private void AddBody(GroupBase group, int level, List<Entry> body)
        {
            int indent = 0;
            for (GroupBase g = group is RootGroup ? null : group; g != null; g = g.ParentGroup) indent += g.SideMargin.Visible ? g.SideMargin.Width : 0;
            foreach (Group g in group.GroupList)
            {
                foreach (Row h in g.HeaderRows) if (h.Visible) { h.Indent = indent; body.Add(new Entry { Row = h, Body = true }); }
                if (!g.Collapsed) AddBody(g, level + 1, body);
            }
            foreach (DataRow r in group.DataRowList) if (r.Visible) { r.Indent = indent; body.Add(new Entry { Row = r, Body = true }); }
        }

        private void DoLayout()
        {
            if (!_layoutDirty) return;
            _layoutDirty = false;
            var headers = FixedHeaderRows.Where(r => r.Visible).ToList();
            var footers = FixedFooterRows.Where(r => r.Visible).ToList();
            var body = new List<Entry>();
            AddBody(_root, 0, body);
            int index = 0;
            foreach (Entry e in body) { var d = e.Row as DataRow; if (d != null) d.DisplayIndex = index++; }

            int headerHeight = headers.Sum(r => r.Height), footerHeight = footers.Sum(r => r.Height);
            int bodyHeight = Math.Max(0, ClientSize.Height - headerHeight - footerHeight);
            int contentHeight = body.Sum(e => e.Row.Height);
            bool scroll = contentHeight > bodyHeight;
            if (_scroll.Visible != scroll) _scroll.Visible = scroll;
            if (scroll)
            {
                _scroll.Maximum = contentHeight;
                _scroll.LargeChange = Math.Max(1, bodyHeight);
                _scroll.SmallChange = 20;
                if (_scroll.Value > contentHeight - bodyHeight) _scroll.Value = Math.Max(0, contentHeight - bodyHeight);
            }
            int offset = scroll ? _scroll.Value : 0;
            int width = ClientSize.Width - (scroll ? _scroll.Width : 0);

            _entries.Clear();
            int y = 0;
            foreach (Row r in headers) { _entries.Add(new Entry { Row = r, Bounds = r.Bounds = new Rectangle(0, y, width, r.Height) }); y += r.Height; }
            _bodyArea = new Rectangle(0, headerHeight, width, bodyHeight);
            y = headerHeight - offset;
            foreach (Entry e in body)
            {
                var b = new Rectangle(0, y, width, e.Row.Height);
                e.Row.Bounds = b;
                _entries.Add(new Entry { Row = e.Row, Bounds = b, Body = true });
                y += b.Height;
            }
            y = headerHeight + bodyHeight;
            foreach (Row r in footers) { _entries.Add(new Entry { Row = r, Bounds = r.Bounds = new Rectangle(0, y, width, r.Height) }); y += r.Height; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DoLayout();
            e.Graphics.Clear(BackColor);
            foreach (Entry entry in _entries)
            {
                Rectangle visible = entry.Body ? Rectangle.Intersect(entry.Bounds, _bodyArea) : entry.Bounds;
                if (visible.IsEmpty || !visible.IntersectsWith(e.ClipRectangle)) continue;
                var state = e.Graphics.Save();
                e.Graphics.SetClip(visible);
                e.Graphics.TranslateTransform(entry.Bounds.X, entry.Bounds.Y);
                entry.Row.Paint(e.Graphics);
                e.Graphics.Restore(state);
            }
        }

        private Entry? HitTest(Point p)
        {
            DoLayout();
            foreach (Entry entry in _entries)
            {
                if (entry.Body && !_bodyArea.Contains(p)) continue;
                if (entry.Bounds.Contains(p)) return entry;
            }
            return null;
        }

        private static MouseEventArgs Local(MouseEventArgs e, Rectangle bounds)
        {
            return new MouseEventArgs(e.Button, e.Clicks, e.X - bounds.X, e.Y - bounds.Y, e.Delta);
        }

        #endregion

        #region mouse and keys

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
            Entry? hit = HitTest(e.Location);
            if (hit == null) return;
            hit.Value.Row.OnRowMouseDown(Local(e, hit.Value.Bounds));
            var row = hit.Value.Row as DataRow;
            if (row == null) return;
            Keys modifiers = Control.ModifierKeys;
            if (e.Button == MouseButtons.Left && (modifiers & Keys.Control) == Keys.Control)
            {
                if (!SelectedRows.Remove(row)) SelectedRows.Add(row);
                _anchorRow = row;
            }
            else if (e.Button == MouseButtons.Left && (modifiers & Keys.Shift) == Keys.Shift && _anchorRow != null)
                SelectRange(_anchorRow, row);
            else if (e.Button != MouseButtons.Right || !SelectedRows.Contains(row))
            {
                SelectedRows.Clear();
                SelectedRows.Add(row);
                _anchorRow = row;
            }
            CurrentRow = row;
            Invalidate();
        }

        private List<DataRow> DisplayedDataRows()
        {
            DoLayout();
            return _entries.Where(x => x.Row is DataRow).Select(x => (DataRow)x.Row).ToList();
        }

        private void SelectRange(DataRow from, DataRow to)
        {
            List<DataRow> rows = DisplayedDataRows();
            int a = rows.IndexOf(from), b = rows.IndexOf(to);
            if (a < 0 || b < 0) return;
            SelectedRows.Clear();
            SelectedRows.AddRange(rows.GetRange(Math.Min(a, b), Math.Abs(a - b) + 1));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Entry? hit = HitTest(e.Location);
            if (hit != null) hit.Value.Row.RaiseClick(Local(e, hit.Value.Bounds));
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!_scroll.Visible) return;
            int max = Math.Max(0, _scroll.Maximum - _scroll.LargeChange + 1);
            _scroll.Value = Math.Max(0, Math.Min(max, _scroll.Value - e.Delta / 120 * _scroll.SmallChange * 3));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            Keys k = keyData & Keys.KeyCode;
            return k == Keys.Up || k == Keys.Down || k == Keys.Home || k == Keys.End || k == Keys.PageUp || k == Keys.PageDown || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            List<DataRow> rows = DisplayedDataRows();
            if (rows.Count == 0) return;
            int i = _currentRow == null ? -1 : rows.IndexOf(_currentRow);
            int page = Math.Max(1, _bodyArea.Height / Math.Max(1, rows[0].Height));
            switch (e.KeyCode)
            {
                case Keys.Down: i++; break;
                case Keys.Up: i--; break;
                case Keys.PageDown: i += page; break;
                case Keys.PageUp: i -= page; break;
                case Keys.Home: i = 0; break;
                case Keys.End: i = rows.Count - 1; break;
                case Keys.A:
                    if (!e.Control) return;
                    SelectedRows.Clear();
                    SelectedRows.AddRange(rows);
                    Invalidate();
                    return;
                default: return;
            }
            DataRow row = rows[Math.Max(0, Math.Min(rows.Count - 1, i))];
            if (e.Shift && _anchorRow != null) SelectRange(_anchorRow, row);
            else { SelectedRows.Clear(); SelectedRows.Add(row); _anchorRow = row; }
            CurrentRow = row;
            BringIntoView(row);
            Invalidate();
            e.Handled = true;
        }

        private void BringIntoView(Row row)
        {
            DoLayout();
            if (!_scroll.Visible) return;
            Rectangle b = row.Bounds;
            if (b.Top < _bodyArea.Top) _scroll.Value = Math.Max(0, _scroll.Value - (_bodyArea.Top - b.Top));
            else if (b.Bottom > _bodyArea.Bottom) _scroll.Value = Math.Min(_scroll.Maximum, _scroll.Value + (b.Bottom - _bodyArea.Bottom));
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && _boundList != null) _boundList.ListChanged -= BoundList_ListChanged;
            base.Dispose(disposing);
        }
    }
}
