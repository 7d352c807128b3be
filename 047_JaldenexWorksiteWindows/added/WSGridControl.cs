// The Miner window's results grid: an Xceed grid over the WSMiner
// table whose columns, widths, sort order and grouping follow the WSOptions settings of the current
// view (the selected columns, in order; GroupByCols as WSCustomGroup groups), with captions from
// WSCaptions. The selected rows go into the host contexts as SelectedIManObjects for the command
// manager's menu; the current document goes to the reading pane. The View drop-down of the search
// pane is filled here (reading pane position, group by, ungroup, sort by, expand/collapse, change
// columns) and the grid exports its rows to a CSV file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Search;
using Jaldenex.Worksite.Windows.Properties;
using Xceed.Grid;

namespace Jaldenex.Worksite.Windows
{
    public class WSGridControl : UserControl
    {
        public delegate void FilteringEventHandler(object sender, WSFilteringEventArgs e);

        private readonly GridControl _grid = new GridControl();
        private readonly WSCustomGroupByRow _groupByRow = new WSCustomGroupByRow();
        private readonly ColumnManagerRow _columnManagerRow = new ColumnManagerRow();
        private readonly WSCustomFooterRow _footer = new WSCustomFooterRow(MinerLocalizableResources.IDS_SEE_MORE_RESULTS);
        private ContextItems _contexts;
        private WSContextItems _wsContexts;
        private WSOptions _options;
        private SDCommandManager _commandManager;
        private WSReadingPaneControl _readingPane;
        private WSCaptions.ViewTypes _view;
        private object _dataSource;
        private ContextMenuStrip _menu;
        private ToolStripMenuItem _sortItem;
        private ToolStripMenuItem _ungroupItem;

        public WSGridControl()
        {
            _grid.Dock = DockStyle.Fill;
            _grid.FixedHeaderRows.Add(_groupByRow);
            _grid.FixedHeaderRows.Add(_columnManagerRow);
            _footer.Visible = false;
            _grid.FixedFooterRows.Add(_footer);
            _grid.CurrentRowChanged += new EventHandler(grid_CurrentRowChanged);
            _grid.DoubleClick += new EventHandler(grid_DoubleClick);
            _grid.MouseUp += new MouseEventHandler(grid_MouseUp);
            _grid.KeyDown += new KeyEventHandler(grid_KeyDown);
            Controls.Add(_grid);
        }

        public event FilteringEventHandler Filtering;
        public event EventHandler PreferencesChanged;
        public event EventHandler QuickViewDockRight;
        public event EventHandler QuickViewDockBottom;
        public event EventHandler QuickViewOff;
        public event EventHandler QueryBuilderExpandingEvent;

        public ContextItems Contexts
        {
            get { return _contexts; }
            set { _contexts = value; _wsContexts = new WSContextItems(value); }
        }

        public WSOptions Options
        {
            get { return _options; }
            set { _options = value; }
        }

        public SDCommandManager CommandManager
        {
            get { return _commandManager; }
            set { _commandManager = value; }
        }

        public WSReadingPaneControl ReadingPane
        {
            get { return _readingPane; }
            set { _readingPane = value; }
        }

        /// <summary>
        /// The kind of result shown; its column settings apply at the next refresh. The attributes of
        /// the view's columns go into the contexts as WeldaVo.ProfileList, which the Miner's search
        /// reads (the attribute selections asked of the server, and the columns the data adapter fills).
        /// </summary>
        public WSCaptions.ViewTypes View
        {
            get { return _view; }
            set
            {
                _view = value;
                if (_contexts == null || _options == null)
                    return;
                SetOptionsView();
                List<imProfileAttributeID> profileIDs = new List<imProfileAttributeID>();
                foreach (WSColumn wsColumn in _options.SelectedCols ?? new List<WSColumn>())
                {
                    if (!profileIDs.Contains(wsColumn.AttrId))
                        profileIDs.Add(wsColumn.AttrId);
                }
                _contexts.Add(WSContextItems.g_strProfileList, profileIDs);
            }
        }

        /// <summary>What the grid shows (the Miner form gives it a BindingSource over the WSMiner table).</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                System.ComponentModel.IBindingList list = value as System.ComponentModel.IBindingList;
                if (list != null)
                    list.ListChanged += (s, e) => { if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset) RefreshGrid(); };
                RefreshGrid();
            }
        }

        public GridControl XceedGridControl
        {
            get { return _grid; }
        }

        public WSCustomFooterRow Footer
        {
            get { return _footer; }
        }

        public void SetContextItems(WSContextItems contexts)
        {
            _wsContexts = contexts;
        }

        public int GetRowCount()
        {
            return _grid.DataRows.Count;
        }

        /// <summary>Reloads the rows from the data source and shows them as the current view's settings say.</summary>
        public void RefreshGrid()
        {
            _grid.BeginInit();
            _grid.DataSource = null;
            _grid.DataSource = _dataSource;
            AddColumns(_dataSource as System.ComponentModel.ITypedList);
            ApplyView();
            _grid.EndInit();
        }

        /// <summary>Writes the object's current profile into its row (the row is found by its moniker).</summary>
        public void RefreshUnboundedObject(IManObject obj)
        {
            if (obj == null)
                return;
            System.Data.DataTable table = Table();
            if (table == null)
                return;
            WorkSiteDataSet.WSMinerDataTable miner = table as WorkSiteDataSet.WSMinerDataTable;
            if (miner == null)
                return;
            object objects = obj is IManDocument ? (object)new IManDocument[] { (IManDocument)obj } : obj;
            WSDataAdapter.Update(ref miner, objects, null);
            RefreshGrid();
        }

        /// <summary>Shows the columns, sorting and grouping the options hold for the view.</summary>
        public void UpdateCurrentView()
        {
            _grid.BeginInit();
            ApplyView();
            _grid.EndInit();
        }

        /// <summary>Writes the shown columns' widths and the sort order back to the options and saves them.</summary>
        public void SaveCurrentView()
        {
            if (_options == null)
                return;
            SetOptionsView();
            List<WSColumn> selected = _options.SelectedCols;
            if (selected == null)
                return;
            foreach (WSColumn wsColumn in selected.ToList())
            {
                Column column = _grid.Columns[FieldName(wsColumn.AttrId)];
                if (column == null)
                    continue;
                _options.SetWidth(wsColumn.AttrId, column.Width);
                SortDirection direction = column.SortDirection;
                _options.SetSortedColumn(wsColumn.AttrId, direction != SortDirection.None);
                if (direction != SortDirection.None)
                    _options.SortColumn(wsColumn.AttrId, direction == SortDirection.Ascending);
            }
        }

        /// <summary>Writes the shown columns (titles, then one line per row in the grid's order) to a CSV file.</summary>
        public void ExportToCSVFile(string fileName)
        {
            List<Column> columns = _grid.Columns.Where(c => c.Visible).ToList();
            columns.Sort(new GridColumnSorting());
            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Join(",", columns.Select(c => Csv(c.Title))));
            foreach (Xceed.Grid.DataRow row in SortedRows())
                text.AppendLine(string.Join(",", columns.Select(c => Csv(row.Cells[c.FieldName].GetDisplayText()))));
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
        }

        /// <summary>For a workspace result: "search within" the current workspace.</summary>
        public void AppendSearchWithinMenuItem(ref ToolStripDropDown menu)
        {
            string moniker = CurrentMoniker();
            ToolStripItem item = new ToolStripMenuItem(MinerLocalizableResources.IDS_SEARCH_DOCUMENTS);
            item.Enabled = moniker != null;
            item.Click += delegate
            {
                WSFilteringEventArgs args = new WSFilteringEventArgs();
                args.SearchWithin = true;
                args.Add(imProfileAttributeID.imProfileDocNum, moniker);
                Filtering?.Invoke(this, args);
            };
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(item);
        }

        /// <summary>Fills the search pane's View drop-down.</summary>
        public void PopulateViewDropDownItems(ref ToolStripDropDown menu)
        {
            menu.Items.Clear();

            ToolStripMenuItem readingPane = new ToolStripMenuItem(MinerLocalizableResources.IDS_VIEW_QUICK_VIEW_PANE);
            readingPane.DropDownItems.Add(MinerLocalizableResources.IDS_VIEW_RIGHT, null, delegate { SetReadingPane(DockStyle.Right, QuickViewDockRight); });
            readingPane.DropDownItems.Add(MinerLocalizableResources.IDS_VIEW_BOTTOM, null, delegate { SetReadingPane(DockStyle.Bottom, QuickViewDockBottom); });
            readingPane.DropDownItems.Add(MinerLocalizableResources.IDS_VIEW_OFF, null, delegate { SetReadingPane(DockStyle.None, QuickViewOff); });
            menu.Items.Add(readingPane);
            menu.Items.Add(new ToolStripSeparator());

            menu.Items.Add(MinerLocalizableResources.IDS_VIEW_GROUP_RESULTS_BY, null, delegate { GroupBy(); });
            _ungroupItem = new ToolStripMenuItem(MinerLocalizableResources.IDS_VIEW_UNGROUP);
            menu.Items.Add(_ungroupItem);
            _sortItem = new ToolStripMenuItem(MinerLocalizableResources.IDS_VIEW_SORT_RESULTS_BY);
            menu.Items.Add(_sortItem);
            menu.Items.Add(MinerLocalizableResources.IDS_VIEW_EXPAND_ALL, null, delegate { SetCollapsed(false); });
            menu.Items.Add(MinerLocalizableResources.IDS_VIEW_COLLAPSE_ALL, null, delegate { SetCollapsed(true); });
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(MinerLocalizableResources.IDS_CHANGE_COLUMNS, null, delegate { ChangeColumns(); });
        }

        /// <summary>Fills "Sort results by" with the shown columns: choosing one sorts by it (again: the other way).</summary>
        public void PopulateSortDrowDownItems()
        {
            if (_sortItem == null)
                return;
            _sortItem.DropDownItems.Clear();
            List<Column> columns = _grid.Columns.Where(c => c.Visible).ToList();
            columns.Sort(new GridColumnSorting());
            foreach (Column column in columns)
            {
                Column sortColumn = column;
                ToolStripMenuItem item = new ToolStripMenuItem(column.Title);
                item.Checked = column.SortDirection != SortDirection.None;
                item.Click += delegate { SortBy(sortColumn); };
                _sortItem.DropDownItems.Add(item);
            }
            _sortItem.Enabled = _sortItem.DropDownItems.Count > 0;
        }

        /// <summary>Fills "Ungroup" with the group-by columns and "ungroup all".</summary>
        public void PopulateUnGroupDrowDownItems()
        {
            if (_ungroupItem == null)
                return;
            _ungroupItem.DropDownItems.Clear();
            List<WSColumn> groupBy = _options == null ? new List<WSColumn>() : _options.GroupByCols.ToList();
            foreach (WSColumn wsColumn in groupBy)
            {
                imProfileAttributeID id = wsColumn.AttrId;
                Column column = _grid.Columns[FieldName(id)];
                _ungroupItem.DropDownItems.Add(column == null ? id.ToString() : column.Title, null, delegate { Ungroup(id); });
            }
            if (groupBy.Count > 0)
                _ungroupItem.DropDownItems.Add(MinerLocalizableResources.IDS_UNGROUP_ALL, null, delegate { UngroupAll(); });
            _ungroupItem.Enabled = groupBy.Count > 0;
        }

        /// <summary>Stops grouping by the column and shows the grid again.</summary>
        public void Ungroup(imProfileAttributeID id)
        {
            if (_options == null)
                return;
            _options.RemoveGroupByColumn(id);
            UpdateCurrentView();
        }

        private void UngroupAll()
        {
            foreach (WSColumn wsColumn in _options.GroupByCols.ToList())
                _options.RemoveGroupByColumn(wsColumn.AttrId);
            UpdateCurrentView();
        }

        private void GroupBy()
        {
            if (_options == null)
                return;
            SetOptionsView();
            if (_options.ShowGroupByDlg() == DialogResult.OK)
                UpdateCurrentView();
        }

        private void ChangeColumns()
        {
            SaveCurrentView();
            WSPreferencesForm preferences = new WSPreferencesForm(_options.Session);
            if (preferences.ShowDialog() == DialogResult.OK)
            {
                UpdateCurrentView();
                PreferencesChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void SortBy(Column column)
        {
            SortDirection direction = column.SortDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
            _grid.SortedColumns.Clear();
            _grid.SortedColumns.Add(column, direction);
            SaveCurrentView();
        }

        private void SetCollapsed(bool collapsed)
        {
            foreach (Group group in _grid.Groups)
                SetCollapsed(group, collapsed);
        }

        private static void SetCollapsed(Group group, bool collapsed)
        {
            group.Collapsed = collapsed;
            foreach (Group child in group.Groups)
                SetCollapsed(child, collapsed);
        }

        private void SetReadingPane(DockStyle position, EventHandler handler)
        {
            if (_options != null)
                _options.QuickViewPosition = position;
            handler?.Invoke(this, EventArgs.Empty);
        }

        private static string Csv(string value)
        {
            value = value ?? string.Empty;
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private IEnumerable<Xceed.Grid.DataRow> SortedRows()
        {
            if (_grid.Groups.Count == 0)
                return _grid.DataRows;
            return _grid.Groups.SelectMany(g => g.GetSortedDataRows(true));
        }

        private System.Data.DataTable Table()
        {
            BindingSource binding = _dataSource as BindingSource;
            if (binding != null)
            {
                System.Data.DataSet set = binding.DataSource as System.Data.DataSet;
                if (set != null && !string.IsNullOrEmpty(binding.DataMember))
                    return set.Tables[binding.DataMember];
                return binding.DataSource as System.Data.DataTable;
            }
            return _dataSource as System.Data.DataTable;
        }

        private string CurrentMoniker()
        {
            Xceed.Grid.DataRow row = _grid.CurrentRow;
            if (row == null)
                return null;
            return row.Cells["moniker"].Value as string;
        }

        private IManObject ObjectOf(Xceed.Grid.DataRow row)
        {
            string moniker = row.Cells["moniker"].Value as string;
            if (string.IsNullOrEmpty(moniker) || _wsContexts == null)
                return null;
            try
            {
                return _wsContexts.GetIManDMS().GetObjectBySID(moniker) as IManObject;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>The selected rows' objects go into the contexts the commands read.</summary>
        private void SetSelection()
        {
            if (_contexts == null)
                return;
            List<Xceed.Grid.DataRow> rows = _grid.SelectedRows.Count > 0 ? _grid.SelectedRows.ToList()
                : (_grid.CurrentRow != null ? new List<Xceed.Grid.DataRow> { _grid.CurrentRow } : new List<Xceed.Grid.DataRow>());
            object[] objects = rows.Select(ObjectOf).Where(o => o != null).Cast<object>().ToArray();
            _wsContexts.Remove(WSContextItems.g_bstrSelectedIManObjects);
            _wsContexts.Remove(WSContextItems.g_bstrSelectedIManObject);
            if (objects.Length == 0)
                return;
            _contexts.Add(WSContextItems.g_bstrSelectedIManObjects, objects);
            _contexts.Add(WSContextItems.g_bstrSelectedIManObject, objects[0]);
        }

        private void grid_CurrentRowChanged(object sender, EventArgs e)
        {
            SetSelection();
            if (_readingPane == null || _grid.CurrentRow == null)
                return;
            IManDocument doc = ObjectOf(_grid.CurrentRow) as IManDocument;
            if (doc == null)
                return;
            try
            {
                // The reading pane hosts an ActiveX viewer; under Mono AxHost throws and the pane stays empty.
                _readingPane.IManDoc = doc;
            }
            catch (Exception)
            {
            }
        }

        private void grid_DoubleClick(object sender, EventArgs e)
        {
            if (_commandManager == null || _grid.CurrentRow == null)
                return;
            SetSelection();
            ToolStripDropDown menu = new ContextMenuStrip();
            _commandManager.PopulateMenuStrip(ref menu, true);
            _commandManager.Update();
            _commandManager.InvokeDefaultCommand();
        }

        private void grid_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || _commandManager == null)
                return;
            SetSelection();
            if (_menu != null && _menu.Visible)
                _menu.Close();
            _menu = new ContextMenuStrip();
            _commandManager.PopulateMenuStrip(ref _menu);
            _commandManager.Update();
            _menu.Show(_grid, e.Location);
        }

        private void grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Control | Keys.Alt | Keys.W))
                QueryBuilderExpandingEvent?.Invoke(this, e);
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new WSGridControlAccessibleObject(this);
        }

        private static string FieldName(imProfileAttributeID id)
        {
            return ((int)id).ToString();
        }

        private void SetOptionsView()
        {
            if (_options == null)
                return;
            switch (_view)
            {
                case WSCaptions.ViewTypes.EmailView:
                    _options.ViewType = WSOptions.ViewTypes.Email;
                    break;
                case WSCaptions.ViewTypes.WorkSpaceView:
                    _options.ViewType = WSOptions.ViewTypes.WorkSpace;
                    break;
                default:
                    _options.ViewType = WSOptions.ViewTypes.Document;
                    break;
            }
        }

        /// <summary>
        /// The grid makes its columns when it loads the data (at EndInit); making them now lets the
        /// view's settings apply to them first.
        /// </summary>
        private void AddColumns(System.ComponentModel.ITypedList source)
        {
            if (source == null)
                return;
            foreach (System.ComponentModel.PropertyDescriptor property in source.GetItemProperties(null))
            {
                if (_grid.Columns[property.Name] == null)
                    _grid.Columns.Add(new Column(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType) { Title = property.DisplayName });
            }
        }

        private void ApplyView()
        {
            if (_options == null)
                return;
            SetOptionsView();
            List<WSColumn> selected = _options.SelectedCols ?? new List<WSColumn>();
            var shown = new Dictionary<string, WSColumn>();
            foreach (WSColumn wsColumn in selected)
                shown[FieldName(wsColumn.AttrId)] = wsColumn;

            IManDatabase database = null;
            try
            {
                if (_options.Session != null)
                    database = _options.Session.PreferredDatabase;
            }
            catch
            {
            }
            WSCaptions captions = new WSCaptions();
            captions.ViewType = _view;

            _grid.SortedColumns.Clear();
            _grid.GroupTemplates.Clear();
            foreach (Column column in _grid.Columns)
                column.Visible = shown.ContainsKey(column.FieldName);

            int index = 0;
            foreach (WSColumn wsColumn in selected)
            {
                Column column = _grid.Columns[FieldName(wsColumn.AttrId)];
                if (column == null)
                    continue;
                column.VisibleIndex = index++;
                if (wsColumn.Width > 0)
                    column.Width = wsColumn.Width;
                column.Title = Caption(captions, database, wsColumn.AttrId);
            }

            foreach (WSColumn wsColumn in _options.GroupByCols)
            {
                Column column = _grid.Columns[FieldName(wsColumn.AttrId)];
                if (column == null)
                    continue;
                column.Title = Caption(captions, database, wsColumn.AttrId);
                WSCustomGroup group = new WSCustomGroup();
                group.GroupBy = column.FieldName;
                group.HeaderRows.Add(new WSCustomGroupManagerRow());
                _grid.GroupTemplates.Add(group);
            }

            foreach (WSColumn wsColumn in selected)
            {
                if (!wsColumn.bSorted)
                    continue;
                Column column = _grid.Columns[FieldName(wsColumn.AttrId)];
                if (column != null)
                    _grid.SortedColumns.Add(column, wsColumn.bAsc ? SortDirection.Ascending : SortDirection.Descending);
            }
        }

        private static string Caption(WSCaptions captions, IManDatabase database, imProfileAttributeID id)
        {
            string caption = null;
            WSCaptions.CaptionDataTypes type;
            try
            {
                if (database != null)
                    captions.GetCaptionFromProfileAttributeID(database, id, out caption, out type);
            }
            catch
            {
            }
            return string.IsNullOrEmpty(caption) ? id.ToString() : caption;
        }
    }
}
