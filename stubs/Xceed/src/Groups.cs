// Stand-in for Xceed Grid's GroupBase and Group: data rows gathered under a key computed per row,
// with header rows, a title and a collapsed state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xceed.Grid
{
    public abstract class GroupBase
    {
        private bool _collapsed;
        private GridControl _grid;

        protected GroupBase()
        {
            SideMargin = new GroupMargin();
            HeaderRows = new RowList(null, this);
        }

        public virtual GridControl GridControl { get { return _grid ?? ParentGroup?.GridControl; } }

        internal void SetGridControl(GridControl grid) { _grid = grid; }

        public GroupBase ParentGroup { get; internal set; }

        public GroupMargin SideMargin { get; private set; }

        public RowList HeaderRows { get; private set; }

        public bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                if (_collapsed == value) return;
                _collapsed = value;
                GridControl?.LayoutChanged();
            }
        }

        internal readonly List<DataRow> DataRowList = new List<DataRow>();
        internal readonly List<Group> GroupList = new List<Group>();

        /// <summary>The group's data rows in display order; with recursive, those of its subgroups too.</summary>
        public List<DataRow> GetSortedDataRows(bool recursive)
        {
            var rows = new List<DataRow>(DataRowList);
            if (recursive)
                foreach (Group g in GroupList) rows.AddRange(g.GetSortedDataRows(true));
            return rows;
        }

        public IList<Group> Groups { get { return GroupList.AsReadOnly(); } }

        protected void CopyFrom(GroupBase template)
        {
            _collapsed = template._collapsed;
            SideMargin.Width = template.SideMargin.Width;
            SideMargin.Visible = template.SideMargin.Visible;
            SideMargin.BackColor = template.SideMargin.BackColor;
            foreach (Row r in template.HeaderRows) HeaderRows.Add(r.Clone());
        }
    }

    public class Group : GroupBase
    {
        private string _title;

        public Group() { }

        protected Group(Group template)
        {
            CopyFrom(template);
            GroupBy = template.GroupBy;
            _title = template._title;
        }

        /// <summary>Makes the group instance for one key from this template.</summary>
        protected virtual Group CreateInstance() { return new Group(this); }

        internal Group Clone() { return CreateInstance(); }

        /// <summary>Field name of the column whose values group the rows.</summary>
        public string GroupBy { get; set; }

        public object Key { get; internal set; }

        /// <summary>The key that puts the row in a group: by default the row's value in the GroupBy column.</summary>
        protected virtual object CalculateKey(DataRow dataRow)
        {
            Cell cell = dataRow.Cells[GroupBy];
            return cell == null ? null : cell.Value;
        }

        internal object KeyOf(DataRow dataRow) { return CalculateKey(dataRow); }

        protected virtual string DefaultTitle
        {
            get { return Key == null || Key == DBNull.Value ? string.Empty : Convert.ToString(Key, System.Globalization.CultureInfo.CurrentCulture); }
        }

        public string Title
        {
            get { return _title ?? DefaultTitle; }
            set { _title = value; }
        }
    }

    public class GroupList : IEnumerable<Group>
    {
        private readonly GridControl _grid;
        private readonly List<Group> _list = new List<Group>();

        internal GroupList(GridControl grid) { _grid = grid; }

        public int Count { get { return _list.Count; } }

        public Group this[int index] { get { return _list[index]; } }

        public void Add(Group group)
        {
            group.SetGridControl(_grid);
            _list.Add(group);
            _grid.DataChanged();
        }

        public void Remove(Group group)
        {
            if (_list.Remove(group)) _grid.DataChanged();
        }

        public void Clear()
        {
            _list.Clear();
            _grid.DataChanged();
        }

        public IEnumerator<Group> GetEnumerator() { return _list.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }
}
