// The results grid ElmeVelControl wraps: an Xceed grid over the
// WSMiner table whose columns, widths, sort order and grouping follow the WSOptions settings
// (the selected columns of the view, in order; GroupByCols as WSCustomGroup groups), with captions
// from WSCaptions. SaveCurrentView writes the widths and sort order back to the options.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Xceed.Grid;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class WSGridControl : UserControl
    {
        private readonly GridControl _grid = new GridControl();
        private readonly WSCustomGroupByRow _groupByRow = new WSCustomGroupByRow();
        private readonly ColumnManagerRow _columnManagerRow = new ColumnManagerRow();
        private readonly WSCustomFooterRow _footer = new WSCustomFooterRow();
        private ContextItems _contexts;
        private WSContextItems _wsContexts;
        private WSOptions _options;
        private SDCommandManager _commandManager;
        private WSCaptions.ViewTypes _view;
        private object _dataSource;
        private ContextMenuStrip _menu;

        public WSGridControl()
        {
            _grid.Dock = DockStyle.Fill;
            _grid.DataRowTemplate = new WSCustomDataRow();
            _grid.FixedHeaderRows.Add(_groupByRow);
            _grid.FixedHeaderRows.Add(_columnManagerRow);
            _footer.Visible = false;
            _grid.FixedFooterRows.Add(_footer);
            _grid.CurrentRowChanged += (s, e) => CurrentRowChanged?.Invoke(this, e);
            _grid.DoubleClick += (s, e) => DoubleClick?.Invoke(this, e);
            _grid.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) ContextMenu?.Invoke(this, e); };
            _grid.AllowDrop = true;
            _grid.DragEnter += (s, e) => e.Effect = e.AllowedEffect & DragDropEffects.Copy;
            _grid.DragDrop += (s, e) => DragDropComplete?.Invoke(this, e);
            Controls.Add(_grid);
        }

        public new event EventHandler DoubleClick;
        public new event MouseEventHandler ContextMenu;
        public event DragEventHandler DragDropComplete;
        public event EventHandler CurrentRowChanged;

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

        public WSCaptions.ViewTypes View
        {
            get { return _view; }
            set { _view = value; }
        }

        /// <summary>What the grid shows (ElmeVelControl gives it a BindingSource over the WSMiner table).</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                _grid.BeginInit();
                _grid.DataSource = value;
                AddColumns(value as System.ComponentModel.ITypedList);
                ApplyView();
                _grid.EndInit();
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

        /// <summary>Closes the grid's context menu if one is open.</summary>
        public void CloseMenu()
        {
            if (_menu != null && _menu.Visible)
                _menu.Close();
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
            if (_options == null || _options.SelectedCols == null)
                return;
            foreach (WSColumn wsColumn in _options.SelectedCols.ToList())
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
            _options.SaveAll();
        }

        private static string FieldName(imProfileAttributeID id)
        {
            return ((int)id).ToString();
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
                _grid.GroupTemplates.Add(new WSCustomGroup { GroupBy = column.FieldName });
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
