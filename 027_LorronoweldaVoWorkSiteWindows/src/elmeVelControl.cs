/*
 * Shows a WorkSite item list in a WinForms user control that wraps a WSGridControl, bound through
 * a BindingSource to the WSMiner table of a WorkSiteDataSet. Public properties pass the context,
 * options, command manager, view and data source on to the inner grid, and the grid's events are
 * raised again with this control as the sender. InternalRefresh builds a WSOptions from the
 * session and from DeskSite registry values (columns, widths, sort order, row colors and height).
 * It then fills the table through a WSDataAdapter chosen from the context's current container and
 * shows the grid. Zooming rescales the font and row heights relative to the previous zoom, and
 * RefreshItems and RemoveItems update single rows matched by moniker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Xceed.Grid;
using Xceed.Grid.Editors;
using Microsoft.Win32;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class ElmeVelControl : UserControl
    {
        /// <summary>
        /// Name of the subkey under KEY_WORKSITE80_DESKSITE that PayLoadDeskSiteOptions reads the
        /// column layout from. SetView replaces it, and RefreshItems and PayLoadDeskSiteOptions
        /// also compare it with "WorklistView".
        /// </summary>
        private string _strViewRegKey = "CheckoutlistView";
        private const string KEY_VALUE_RETAIN_SORTING_ORDER_FOR_SEARCH_RESULTS = "RetainSortingOrderforSearchResults";
        /// <summary>
        /// Both paths are opened under HKEY_CURRENT_USER; "General" or the view subkey name is
        /// appended to the DeskSite path, and the Advanced Options path is used as is.
        /// </summary>
        public static string KEY_WORKSITE80_DESKSITE = @"Software\\Jaldenex\\WorkSite\\8.0\\DeskSite\\";
        public static string KEY_ADVANCEDOPTION8_PATH = @"Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options";
        /// <summary>
        /// Raw context object; each method that needs it wraps it in a new WSContextItems instead
        /// of keeping a wrapper.
        /// </summary>
        private ContextItems _contexts;
        private WSOptions _options;
        private SDCommandManager _commandManager;
        /// <summary>
        /// Holds only what the View setter was given; PayLoadDeskSiteOptions sets the grid's view
        /// directly, so the getter can differ from the grid's view.
        /// </summary>
        private WSCaptions.ViewTypes _view;
        private WSCustomFooterRow _footerRow;
        private object _dataSource;
        /// <summary>
        /// View number set by SetView. It is compared with the Search and UniversalSearch view
        /// types, and its decimal text is the value name holding the saved sort order in the
        /// General key.
        /// </summary>
        private int _sortingKey = 0;
        /// <summary>
        /// Zoom percentage the grid is currently drawn at; ScaleRow divides by it, so it must only
        /// change after the rows are rescaled.
        /// </summary>
        private int _zooming = 100;
        /// <summary>
        /// Options that this control builds itself, separate from _options. The Zooming setter or
        /// InternalRefresh create it on first use, InternalRefresh hands it to the grid, and
        /// SaveView saves it.
        /// </summary>
        private WSOptions _wsOptions;

        /// <summary>
        /// Caption IDs of the email columns that MappingDeskSiteColumnIDToProfileID maps by name
        /// instead of by position in ProfileExMappingArray.
        /// </summary>
        enum DeskSiteCaptionID
        {
            FROM_FIELD = 1248,
            TO_FIELD = 1249,
            CC_FIELD = 1250,
            BCC_FIELD = 1251,
            SUBJECT_FIELD = 1252,
            SENDTIME_FIELD = 1253,
            RECEIVETIME_FIELD = 1254
        }

        public ElmeVelControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter casts with "as", so a value of any other type is stored and passed to the
        /// grid as null. The getter returns the stored value, not one read back from the grid.
        /// </summary>
        public object ContextItems
        {
            get { return _contexts; }
            set
            {
                _contexts = value as ContextItems;
                this.wsGridControl.Contexts = this._contexts;
            }
        }

        /// <summary>
        /// InternalRefresh later gives the grid _wsOptions directly, so after a refresh this getter
        /// may no longer return what the grid is using.
        /// </summary>
        public WSOptions Options
        {
            get { return _options; }
            set
            {
                _options = value;
                this.wsGridControl.Options = this._options;
            }
        }

        public SDCommandManager CommandManager
        {
            get { return _commandManager; }
            set
            {
                _commandManager = value;
                this.wsGridControl.CommandManager = this._commandManager;
            }
        }

        public WSCaptions.ViewTypes View
        {
            get { return _view; }
            set
            {
                this._view = value;
                this.wsGridControl.View = this._view;
            }
        }
        /// <summary>
        /// InternalRefresh binds the grid to wSMinerBindingSource without updating _dataSource, so
        /// the getter keeps returning the last value set here.
        /// </summary>
        public object DataSource
        {
            get { return _dataSource; }
            set { this._dataSource = value;
            this.wsGridControl.DataSource = this._dataSource;
            }
        }

        /// <summary>
        /// The Xceed grid inside wsGridControl; the zoom, appearance and sorting code changes it
        /// directly.
        /// </summary>
        public Xceed.Grid.GridControl XceedGridControl
        {
            get
            {
                return this.wsGridControl.XceedGridControl;
            }
        }

        /// <summary>
        /// The footer is fetched and its link handler attached only when the Load event runs, so
        /// footer clicks are not handled before then.
        /// </summary>
        private void ElmeVelControl_Load(System.Object sender, System.EventArgs e)
        {
            _footerRow = this.wsGridControl.Footer;
            _footerRow.LinkClicked += new LinkLabelLinkClickedEventHandler(footerRow_LinkClicked);
        }

        /// <summary>
        /// The grid is invalidated after the subscribers run so that changes they make to it are
        /// repainted.
        /// </summary>
        private void wsGridControl_ContextMenu(object sender, MouseEventArgs e)
        {
            this.OnContextMenu(e);
            this.XceedGridControl.Invalidate();
        }

        private void wsGridControl_CurrentRowChanged(object sender, EventArgs e)
        {
            OnCurrentRowChanged(e);
        }

        private void wsGridControl_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        private void wsGridControl_DragDropComplete(object sender, DragEventArgs e)
        {
            OnDragDropComplete(e);
        }

        private const int MAXIMUMROWS = 9999;
        /// <summary>
        /// Left clicks only: raises both the search and the non-search row limits of the current
        /// session to MAXIMUMROWS. Nothing here reloads the list.
        /// </summary>
        private void footerRow_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                WSContextItems wsContext = new WSContextItems(_contexts);
                wsContext.GetIManSession().MaxRowsForSearch = MAXIMUMROWS;
                wsContext.GetIManSession().MaxRowsNonSearch = MAXIMUMROWS;
            }
        }

        #region Zooming

        /// <summary>
        /// Percentage zoom, 100 meaning normal size. Setting the current value returns early, so no
        /// rescale happens.
        /// </summary>
        public int Zooming
        {
            get
            {
                return _zooming;
            }

            set
            {
                if (value == _zooming)
                {
                    return;
                }

                // Create a font from the grid's current font and the new zoom size.
                // Since the grid's font is larger than WSOptions's default font, we
                // must base off of the grid's font.
                if (_wsOptions == null)
                {
                    _wsOptions = new WSOptions();
                }

                // The arithmetic is integer and truncates before the float conversion: at 150 it
                // gives 9 * 150 / 100 = 13, and at 125 it gives 1125 / 100 = 11.
                float fFontSize = 9 * value / 100;
                Font zoomFont = new Font(this.XceedGridControl.Font.FontFamily, fFontSize, this.XceedGridControl.Font.Style);
                _wsOptions.Font = zoomFont;
                // Only the column manager rows and group-by rows among the fixed header rows are
                // rescaled, plus the data row template; other header rows keep their height.
                XceedGridControl.BeginInit();
                foreach (Row row in this.XceedGridControl.FixedHeaderRows)
                {
                    if (row is ColumnManagerRow || row is WSCustomGroupByRow)
                    {
                        ScaleRow(value, row);
                    }
                }

                ScaleRow(value, this.XceedGridControl.DataRowTemplate);
                this.XceedGridControl.Font = zoomFont;
                XceedGridControl.EndInit();
                // Stored last because ScaleRow uses the old zoom as its divisor while the loop
                // runs.
                _zooming = value;
            }
        }

        private void ScaleColumn(int value, Column column)
        {
            // Scales relative to the current zoom: a 100-pixel column going from 100 to 150
            // becomes 100 * 150 / 100 = 150. A fixed-width column (equal bounds) gets both bounds
            // moved. Otherwise only a MaxWidth other than -1 that the new width exceeds is raised.
            int coveredWidth = column.Width * value / _zooming;
            //if we had a fixed width for our column then split size
            if ((column.MinWidth == column.MaxWidth))
            {
                column.MinWidth = coveredWidth;
                column.MaxWidth = coveredWidth;
            }
            else if (column.MaxWidth != -1 && coveredWidth > column.MaxWidth)
            {
                column.MaxWidth = coveredWidth;
            }

            column.Width = coveredWidth;
        }

        private void ScaleRow(int value, Xceed.Grid.Row row)
        {
            // Multiplies before dividing to keep precision, but truncation still drifts: a
            // 17-pixel row zoomed from 100 to 125 becomes 2125 / 100 = 21, and back to 100 becomes
            // 2100 / 125 = 16. Rows with equal min and max heights, like the data row template
            // after SetOtherGridAppearanceOptions, have both bounds moved.
            int coveredHeight = value * row.Height / _zooming;
            //if we had a fixed height for our row then split size
            if ((row.MinHeight == row.MaxHeight))
            {
                row.MinHeight = coveredHeight;
                row.MaxHeight = coveredHeight;
            }
            else if (row.MaxHeight != -1 && coveredHeight > row.MaxHeight)
            {
                row.MaxHeight = coveredHeight;
            }

            row.Height = coveredHeight;
        }
        #endregion

        #region <<< Overridden for Zooming >>>
        /// <summary>
        /// Reloads the data through InternalRefresh instead of calling the base repaint. Zoom is
        /// set to 100 first so that the row height InternalRefresh reads from the registry is
        /// applied at normal size; restoring the zoom afterwards scales it along with the font.
        /// </summary>
        public override void Refresh()
        {
            int currentZooming = this.Zooming;
            if (currentZooming != 100)
            {
                this.Zooming = 100;
            }
            InternalRefresh();
            if (currentZooming != 100)
            {
                this.Zooming = currentZooming;
            }
        }
        #endregion

        #region <<< Expose wsGridControl properties and methods >>>
        /// <summary>
        /// These members only forward to the inner WSGridControl.
        /// </summary>
        public void CloseMenu()
        {
             this.wsGridControl.CloseMenu();           
        }

        public void SetContextItems(WSContextItems contexts)
        {
            this.wsGridControl.SetContextItems(contexts);
        }

        public void SaveCurrentView()
        {
            this.wsGridControl.SaveCurrentView();
        }

        public void UpdateCurrentView()
        {
            this.wsGridControl.UpdateCurrentView();
        }
        #endregion

        #region <<< Public Properties >>>
        /// <summary>
        /// Set RegKey and View type 
        /// </summary>
        /// <param name="strRegKey">DeskSite reg key</param>
        /// <param name="enumView">DOCVIEW, EMAILVIEW, RECVIEW, etc</param>
        public void SetView(string strRegKey, int enumView)
        {
            this._strViewRegKey = strRegKey;
            this._sortingKey = enumView;
        }

        /// <summary>
        /// _wsOptions exists only after a zoom change or a refresh, so before that only the grid's
        /// own view is saved.
        /// </summary>
        public void SaveView()
        {
            this.wsGridControl.SaveCurrentView();
            if (this._wsOptions != null)
            {
                this._wsOptions.SaveAll();
            }
        }

        /// <summary>
        /// Empties the table and hides both this control and the grid; InternalRefresh calls this
        /// before filling and makes both visible again when it ends normally.
        /// </summary>
        public void ClearView()
        {
            Lorrono.weldaVo.WorkSite.Windows.WorkSiteDataSet.WSMinerDataTable table = workSiteDataSet.WSMiner;
            table.Clear();
            this.Visible = false;
            this.XceedGridControl.Visible = false;
        }

        /// <summary>
        /// Uses the context's "SelectedIManObjects" entry; when it is absent nothing happens.
        /// </summary>
        public void RefreshSelectedItems()
        {
            WSContextItems otDMSContexts = new WSContextItems(_contexts);
            object arrObject = otDMSContexts.Item("SelectedIManObjects");
            if (arrObject != null)
            {
                this.RefreshItems(arrObject);
            }
        }

        /// <summary>
        /// Picks one of three updates. If every object is already a row, those rows are updated in
        /// place. In the worklist view, the contents object is refreshed and the whole list
        /// reloaded. Otherwise the list is reloaded only when the first object is a document filed
        /// in the selected or destination folder. Returns the row count afterwards.
        /// </summary>
        public int RefreshItems(object arrObject)
        {
            if (this.IsObjectsInGrid(arrObject))
            {
                object[] arrObj = arrObject as object[];
                WorkSiteDataSet.WSMinerDataTable table = this.workSiteDataSet.WSMiner;

                // Updates only the matching rows rather than refilling the table.
                WSDataAdapter.Update(ref table, arrObj, null);
            }
            else if (_strViewRegKey.CompareTo("WorklistView") == 0)
            {
                WSContextItems otDMSContexts = new WSContextItems(_contexts);

                IManContents contents = otDMSContexts.Item(WSContextItems.g_bstrIManContents) as IManContents;
                if (contents != null)
                {
                    contents.Refresh();
                    this.InternalRefresh();
                }
            }
            else
            {
                WSContextItems otDMSContexts = new WSContextItems(_contexts);

                // The selected folder takes precedence; the destination object is the fallback.
                IManFolder folder = otDMSContexts.Item("SelectedFolderObject") as IManFolder;
                if (folder == null)
                {
                    folder = otDMSContexts.Item(WSContextItems.g_bstrIManDestinationObject) as IManFolder;
                }
                if (folder != null)
                {
                    object[] arrObj = arrObject as object[];
                    if (arrObj.Length > 0)
                    {
                        // Only the first object is tested for folder membership; the rest of the
                        // array is not looked at.
                        IManDocument item = arrObj[0] as IManDocument;
                        if (IsDocumentInFolder(folder, item))
                        {
                            IManContents contents = otDMSContexts.Item(WSContextItems.g_bstrIManContents) as IManContents;
                            if (contents != null)
                            {
                                contents.Refresh();
                            }
                            else if (folder != null)
                            {
                                folder.Contents.Refresh();
                            }
                            this.InternalRefresh();
                        }
                    }
                }
            }

            return this.workSiteDataSet.WSMiner.Rows.Count;
        }

        /// <summary>
        /// For each object, takes the ObjectID of an IManObject or else the object's string form,
        /// and removes every row whose moniker matches. A null or empty array returns at once, and
        /// null elements are skipped.
        /// </summary>
        public void RemoveItems(object arrObject)
        {
            object[] arrObj = arrObject as Object[];
            if (arrObj == null || arrObj.Length <= 0)
            {
                return;
            }

            Lorrono.weldaVo.WorkSite.Windows.WorkSiteDataSet.WSMinerDataTable table = this.workSiteDataSet.WSMiner;
            table.BeginInit();
            foreach (Object obj in arrObj)
            {
                if (obj != null)
                {
                    IManObject item = obj as IManObject;
                    string objectID;
                    if (item != null)
                    {
                        objectID = item.ObjectID;
                    }
                    else
                    {
                        objectID = obj.ToString();
                    }

                    if (objectID.Length > 0)
                    {
                        string strMonikerDoesNotEnd = objectID;
                        int nIndex = objectID.LastIndexOf(',');
                        // An ID with a comma after its first character keeps everything up to its
                        // last comma and ends with a wildcard, so "a,b,3" becomes "a,b,*" and
                        // removes "a,b,1" as well as "a,b,3". An ID without such a comma has no
                        // wildcard, and LIKE then needs an exact match.
                        if (nIndex > 0)
                        {
                            strMonikerDoesNotEnd = objectID.Substring(0, objectID.LastIndexOf(',') + 1) + '*';
                        }

                        // Single quotes are doubled so the ID cannot end the quoted literal in the
                        // DataTable filter expression.
                        System.Data.DataRow[] rows = table.Select("moniker LIKE '" + strMonikerDoesNotEnd.Replace("'", "''") + "'");
                        if (rows != null)
                        {
                            foreach (System.Data.DataRow row in rows)
                            {
                                table.Rows.Remove(row);
                            }
                        }
                    }
                }
            }
            table.EndInit();
        }
        #endregion

        #region <<< Events >>>
        /// <summary>
        /// Each event below is raised by its On method with this control as sender, called from the
        /// matching wsGridControl handler above.
        /// </summary>
        public event MouseEventHandler ContextMenu;
        protected virtual void OnContextMenu(MouseEventArgs e)
        {
            if (this.ContextMenu != null)
            {
                this.ContextMenu(this, e);
            }
        }

        public event EventHandler CurrentRowChanged;
        protected virtual void OnCurrentRowChanged(EventArgs e)
        {
            if (this.CurrentRowChanged != null)
            {
                this.CurrentRowChanged(this, e);
            }
        }

        /// <summary>
        /// This declaration shares its name with Control.DoubleClick, so code subscribing through a
        /// Control-typed reference gets the inherited event, not this one.
        /// </summary>
        public event EventHandler DoubleClick;
        protected virtual void OnDoubleClick(EventArgs e)
        {
            if (this.DoubleClick != null)
            {
                this.DoubleClick(this, e);
            }
        }

        public event DragEventHandler DragDropComplete;
        protected virtual void OnDragDropComplete(DragEventArgs e)
        {
            if (this.DragDropComplete != null)
            {
                this.DragDropComplete(this, e);
            }
        }
        #endregion


        #region Private functions
        /// <summary>
        /// Rebuilds the whole list. It sets up options and layout, clears and hides the view,
        /// chooses a data adapter, fills the table with the needed profile attributes, and applies
        /// the saved sort order. The grid's BeginInit is paired with EndInit in the finally block,
        /// and the control is shown again at the end.
        /// </summary>
        private void InternalRefresh()
        {
            try
            {
                WSContextItems wsContext = new WSContextItems(_contexts);

                // Without a session in the context, the first session of the DMS is used; the
                // collection is indexed from 1 here.
                IManSession session = wsContext.GetIManSession() as IManSession;
                if (session == null)
                {
                    IManDMS dms = wsContext.GetIManDMS() as IManDMS;
                    if (dms.Sessions.Count > 0)
                    {
                        session = dms.Sessions.ItemByIndex(1) as IManSession;
                    }
                }

                // set gridControl options by regkey
                if (this._wsOptions == null)
                {
                    this._wsOptions = new WSOptions();
                }
                this._wsOptions.Session = session;
                this._wsOptions.ViewType = WSOptions.ViewTypes.Document;
                this.wsGridControl.Options = this._wsOptions;
                // An empty key skips the registry layout, leaving the columns already in
                // _wsOptions.
                if (_strViewRegKey.Length > 0)
                {
                    this.PayLoadDeskSiteOptions(ref _wsOptions, _strViewRegKey);
                }

                WorkSiteDataSet.WSMinerDataTable table = this.workSiteDataSet.WSMiner;
                ClearView();

                // Get TheItem and column info
                WSDataAdapter dataAdapter = null;
                // The container to list is chosen in order: contents, then the selected folder,
                // then the destination object. If the factory returns no adapter, the table stays
                // empty.
                IManObject TheItem = wsContext.Item(WSContextItems.g_bstrIManContents) as IManObject;
                if (TheItem == null)
                {
                    TheItem = wsContext.Item("SelectedFolderObject") as IManObject;
                }
                if (TheItem == null)
                {
                    TheItem = wsContext.Item(WSContextItems.g_bstrIManDestinationObject) as IManObject;
                }
                dataAdapter = WSDataAdapter.WSDataAdapterFactory(TheItem);

                // Load 
                this.XceedGridControl.BeginInit();
                this.SetOtherGridAppearanceOptions();
                // Binds the grid to the WSMiner table through the binding source, so filling the
                // table below fills the grid.
                this.wsGridControl.DataSource = this.wSMinerBindingSource;

                // load item data
                List<imProfileAttributeID> profileIDs = new List<imProfileAttributeID>(new imProfileAttributeID[]
                    {
                        imProfileAttributeID.imProfileCheckoutPath,					// 82
                        imProfileAttributeID.imProfileArchived,						// 22
                        imProfileAttributeID.imProfileCheckedOut,					// 21
                        imProfileAttributeID.imProfileComment,						// 23
                        imProfileAttributeID.imProfileWorkspaceID,					// 111
                        imProfileAttributeID.imProfileLocation,						// 15
                        imProfileAttributeID.imProfileCheckoutLocation,				// 84
                        imProfileAttributeID.imProfileMessageUniqueID,				// 101
                        imProfileAttributeID.imProfileContainerID					// 102
                    });
                // Adds each selected column's attribute after the fixed ones, skipping attributes
                // already listed, so none is requested twice.
                foreach (WSColumn wsColumn in _wsOptions.SelectedCols)
                {
                    if (!profileIDs.Contains(wsColumn.AttrId))
                    {
                        profileIDs.Add(wsColumn.AttrId);
                    }
                }

                if (profileIDs.Count > 0)
                {
                    // this will be used by optimizing algorithm to only return required columns during GetProfile call
                    wsContext.Add("WeldaVo.ProfileList", profileIDs);
                }

                // A missing entry unboxes null to bool and throws, and a non-bool value fails the
                // cast; both land in the catch and mean refresh as usual.
                bool doNotRefresh = false;
                try
                {
                    object DoNotRefreshContent = (bool)wsContext.Item("ElmeVel.DoNotRefreshContent");
                    if (DoNotRefreshContent != null)
                    {
                        doNotRefresh = (bool)DoNotRefreshContent;
                    }
                }
                catch
                {
                    doNotRefresh = false;
                }

                if (dataAdapter != null)
                {
                    dataAdapter.Fill(table, profileIDs, null, doNotRefresh);
                }

                // Removed right after the fill so the list does not stay in the shared context for
                // later calls.
                wsContext.Remove("WeldaVo.ProfileList");

                // The saved sort order is applied unless the view is a search view, in which case
                // it is applied only when the RetainSortingOrderforSearchResults option is set.
                if ((_sortingKey != (int)Windows.WSCaptions.ViewTypes.Search && _sortingKey != (int)Windows.WSCaptions.ViewTypes.UniversalSearch) || RetainSortingOrderForSearchResults())
                {
                    using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(KEY_WORKSITE80_DESKSITE + "General"))
                    {
                        if (regKey == null)
                        {
                            // The visibility lines below are skipped when returning here, so the
                            // grid and this control are shown first. EndInit still runs in finally.
                            this.XceedGridControl.Visible = true;
                            this.Visible = true;
                            return;
                        }
                        if (regKey.GetValue(_sortingKey.ToString()) != null)
                        {
                            // The value is a comma-separated list of "index|order" entries with a
                            // 1-based index into the selected columns. "2|0,1|1" calls SortColumn
                            // for the second column with false and then the first with true. An
                            // entry without "|" keeps the defaults and sorts the first column with
                            // true; an unparsable index becomes 0 and is skipped.
                            string[] astrSortOrders = regKey.GetValue(_sortingKey.ToString()).ToString().Split(',');
                            foreach (string astrSortOrder in astrSortOrders)
                            {
                                int nSortIndex = 1;
                                int nSortOrder = 1;
                                string[] aSortIndexAndOrder = astrSortOrder.Split('|');
                                if (aSortIndexAndOrder.Length > 1)
                                {
                                    int.TryParse(aSortIndexAndOrder[0], out nSortIndex);
                                    int.TryParse(aSortIndexAndOrder[1], out nSortOrder);
                                }
                                if (nSortIndex > 0 && nSortIndex <= _wsOptions.SelectedCols.Count)
                                {
                                    _wsOptions.SortColumn(_wsOptions.SelectedCols[nSortIndex - 1].AttrId, (nSortOrder == 1));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
                this.XceedGridControl.EndInit();
            }

            this.XceedGridControl.Visible = true;
            this.Visible = true;
        }

        /// <summary>
        /// Replaces the columns of the options with those stored as values under the given DeskSite
        /// subkey, then sets the sort order. A missing subkey, or one with no values, returns early
        /// and also skips the sort handling below.
        /// </summary>
        private void PayLoadDeskSiteOptions(ref WSOptions wsOptions, string strSubRegKey)
        {
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(KEY_WORKSITE80_DESKSITE + strSubRegKey))
            {
                if (regKey == null)
                {
                    return;
                }

                string[] astrValues = regKey.GetValueNames();
                if (astrValues.Length == 0)
                {
                    return;
                }
                // Only the "EmailFolderProfileHeadings" subkey switches the grid and options to
                // the email view; every other subkey gives the document view.
                if (strSubRegKey.CompareTo("EmailFolderProfileHeadings") == 0)
                {
                    this.wsGridControl.View = WSCaptions.ViewTypes.EmailView;
                    wsOptions.ViewType = WSOptions.ViewTypes.Email;
                }
                else
                {
                    this.wsGridControl.View = WSCaptions.ViewTypes.DocView;
                }

                // Clears the field's columns, while the loop adds to the parameter; in
                // InternalRefresh both are the same object.
                this._wsOptions.RemoveColumns();  
                foreach (string keyValue in astrValues)
                {
                    string colMeta = regKey.GetValue(keyValue).ToString();
                    // Each value holds "captionId|width". A non-numeric caption ID skips the
                    // value. A missing width gives 100, but an unparsable width gives 0 because
                    // TryParse sets its output to 0 on failure.
                    string[] aColumnMetadata = colMeta.Split('|');
                    if (aColumnMetadata.Length > 0)
                    {
                        int nCaptionId = Int32.MaxValue;
                        if (Int32.TryParse(aColumnMetadata[0], out nCaptionId))
                        {
                            // An unknown caption ID at or past the array length throws here, and
                            // the exception leaves InternalRefresh.
                            imProfileAttributeID profileId = MappingDeskSiteColumnIDToProfileID(nCaptionId);
                            int width = 100;
                            if (aColumnMetadata.Length > 1)
                            {
                                Int32.TryParse(aColumnMetadata[1], out width);
                            }

                            wsOptions.AddColumn(profileId);
                            wsOptions.SetWidth(profileId, width);
                            wsOptions.SetSortedColumn(profileId, false);
                        }
                    }
                }
            }

            bool bAlwaysSortWorkListbyEditDate = false;
            if (strSubRegKey.CompareTo("WorklistView") == 0)
            {
                // If the Advanced Options key is missing, the method returns here, so the worklist
                // view then gets no sort handling at all.
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(KEY_ADVANCEDOPTION8_PATH))
                {
                    if (regKey == null)
                    {
                        return;
                    }

                    object value = regKey.GetValue("AlwaysSortWorkListbyEditDate");
                    // Matches "Y" regardless of case; any other value or no value leaves the
                    // option off.
                    if (value != null && value.ToString().ToUpper().CompareTo("Y") == 0)
                    {
                        bAlwaysSortWorkListbyEditDate = true;
                    }
                }
            }
            // Existing grid sorts are cleared first so the stored order replaces them instead of
            // adding to them.
            this.wsGridControl.XceedGridControl.SortedColumns.Clear();
            if (bAlwaysSortWorkListbyEditDate == true)
            {
                wsOptions.SortColumn(imProfileAttributeID.imProfileEditDateTime, false);
            }
            else if ((_sortingKey != (int)Windows.WSCaptions.ViewTypes.Search && _sortingKey != (int)Windows.WSCaptions.ViewTypes.UniversalSearch) || RetainSortingOrderForSearchResults())
            {
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(KEY_WORKSITE80_DESKSITE + "General"))
                {
                    if (regKey == null)
                    {
                        return;
                    }
                    if (regKey.GetValue(_sortingKey.ToString()) != null)
                    {
                        string[] astrSortOrders = regKey.GetValue(_sortingKey.ToString()).ToString().Split(',');
                        foreach (string astrSortOrder in astrSortOrders)
                        {
                            int nSortIndex = 1;
                            int nSortOrder = 1;
                            string[] aSortIndexAndOrder = astrSortOrder.Split('|');
                            if (aSortIndexAndOrder.Length > 1)
                            {
                                int.TryParse(aSortIndexAndOrder[0], out nSortIndex);
                                int.TryParse(aSortIndexAndOrder[1], out nSortOrder);
                            }
                            if (nSortIndex > 0 &&  nSortIndex <= wsOptions.SelectedCols.Count)
                            {
                                wsOptions.SortColumn(wsOptions.SelectedCols[nSortIndex - 1].AttrId, (nSortOrder == 1));
                            }
                            else if (nSortIndex >= -3 && nSortIndex <= 0)
                            {
                                this.XceedGridControl.SortedColumns.Add(this.XceedGridControl.Columns[nSortIndex + 3]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The seven email caption IDs are mapped by name. Any other ID is used as a position in
        /// ProfileExMappingArray: 1252 maps to imProfileDescription, and 37 maps to
        /// imProfileDocNum.
        /// </summary>
        private imProfileAttributeID MappingDeskSiteColumnIDToProfileID(int id)
        {
            imProfileAttributeID profileId;

            switch (id)
            {
                case (int)DeskSiteCaptionID.FROM_FIELD: profileId = imProfileAttributeID.imProfileCustom13; break;
                case (int)DeskSiteCaptionID.TO_FIELD: profileId = imProfileAttributeID.imProfileCustom14; break;
                case (int)DeskSiteCaptionID.CC_FIELD: profileId = imProfileAttributeID.imProfileCustom15; break;
                case (int)DeskSiteCaptionID.BCC_FIELD: profileId = imProfileAttributeID.imProfileCustom16; break;
                case (int)DeskSiteCaptionID.SUBJECT_FIELD: profileId = imProfileAttributeID.imProfileDescription; break;
                case (int)DeskSiteCaptionID.SENDTIME_FIELD: profileId = imProfileAttributeID.imProfileCustom21; break;
                case (int)DeskSiteCaptionID.RECEIVETIME_FIELD: profileId = imProfileAttributeID.imProfileCustom22; break;
                default:
                    if (id >= Math.Abs(ProfileExMappingArray.Length))
                    {
                        throw new Exception("Invalid Caption ID");
                    }
                    profileId = ProfileExMappingArray[id];
                    break;
            }
            return profileId;
        }
    #region <<< Private Variables >>>
        /// <summary>
        /// The position of each entry is the DeskSite caption ID it maps, as the trailing numbers
        /// show, so inserting or removing an entry shifts every later ID.
        /// </summary>
        private imProfileAttributeID[] ProfileExMappingArray = new imProfileAttributeID[]
        {
        imProfileAttributeID.imProfileDescription,			// 0
        imProfileAttributeID.imProfileAuthor,				// 1
        imProfileAttributeID.imProfileOperator,				// 2
        imProfileAttributeID.imProfileType,					// 3
        imProfileAttributeID.imProfileClass,				// 4
        imProfileAttributeID.imProfileSubClass,				// 5
        imProfileAttributeID.imProfileCustom1,				// 6
        imProfileAttributeID.imProfileCustom2,				// 7
        imProfileAttributeID.imProfileCustom3,				// 8
        imProfileAttributeID.imProfileCustom4,				// 9
        imProfileAttributeID.imProfileCustom5,				// 10
        imProfileAttributeID.imProfileCustom6,				// 11
        imProfileAttributeID.imProfileCustom7,				// 12
        imProfileAttributeID.imProfileCustom8,				// 13
        imProfileAttributeID.imProfileCustom9,				// 14
        imProfileAttributeID.imProfileCustom10,				// 15
        imProfileAttributeID.imProfileCustom11,				// 16
        imProfileAttributeID.imProfileCustom12,				// 17
        imProfileAttributeID.imProfileCustom13,				// 18
        imProfileAttributeID.imProfileCustom14,				// 19
        imProfileAttributeID.imProfileCustom15,				// 20
        imProfileAttributeID.imProfileCustom16,				// 21
        imProfileAttributeID.imProfileCustom17,				// 22
        imProfileAttributeID.imProfileCustom18,				// 23
        imProfileAttributeID.imProfileCustom19,				// 24
        imProfileAttributeID.imProfileCustom20,				// 25
        imProfileAttributeID.imProfileCustom21,				// 26
        imProfileAttributeID.imProfileCustom22,				// 27
        imProfileAttributeID.imProfileCustom23,				// 28
        imProfileAttributeID.imProfileCustom24,				// 29
        imProfileAttributeID.imProfileCustom25,				// 30
        imProfileAttributeID.imProfileCustom26,				// 31
        imProfileAttributeID.imProfileCustom27,				// 32
        imProfileAttributeID.imProfileCustom28,				// 33
        imProfileAttributeID.imProfileCustom29,				// 34
        imProfileAttributeID.imProfileCustom30,				// 35
        imProfileAttributeID.imProfileEditDate,				// 36
        imProfileAttributeID.imProfileDocNum,				// 37
        imProfileAttributeID.imProfileVersion,				// 38
        imProfileAttributeID.imProfileDatabase,				// 39
        imProfileAttributeID.imProfileRetainDays,			// 40
        imProfileAttributeID.imProfileCreateDate,			// 41
        imProfileAttributeID.imProfileInUseBy,				// 42
        imProfileAttributeID.imProfileSize,					// 43
        imProfileAttributeID.imProfileIndexable,			// 44
        imProfileAttributeID.imProfileIsRelated,			// 45
        imProfileAttributeID.imProfileLocation,				// 46
        imProfileAttributeID.imProfileDefaultSecurity,		// 47
        imProfileAttributeID.imProfileLastUser,				// 48
        imProfileAttributeID.imProfileNetNode,				// 49
        imProfileAttributeID.imProfileInUse,				// 50
        imProfileAttributeID.imProfileCheckedOut,			// 51
        imProfileAttributeID.imProfileArchived,				// 52
        imProfileAttributeID.imProfileComment,				// 53
        imProfileAttributeID.imProfileFullText,				// 54
        imProfileAttributeID.imProfileEditTime,				// 55
        imProfileAttributeID.imProfileCheckoutPath,			// 56
        imProfileAttributeID.imProfileAuthorDescription,	// 57
        imProfileAttributeID.imProfileOperatorDescription,	// 58
        imProfileAttributeID.imProfileTypeDescription,		// 59
        imProfileAttributeID.imProfileClassDescription,		// 60
        imProfileAttributeID.imProfileSubClassDescription,	// 61
        imProfileAttributeID.imProfileLastUserDescription,	// 62
        imProfileAttributeID.imProfileInUseByDescription,	// 63
        imProfileAttributeID.imProfileCustom1Description,	// 64
        imProfileAttributeID.imProfileCustom2Description,	// 65
        imProfileAttributeID.imProfileCustom3Description,	// 66
        imProfileAttributeID.imProfileCustom4Description,	// 67
        imProfileAttributeID.imProfileCustom5Description,	// 68
        imProfileAttributeID.imProfileCustom6Description,	// 69
        imProfileAttributeID.imProfileCustom7Description,	// 70
        imProfileAttributeID.imProfileCustom8Description,	// 71
        imProfileAttributeID.imProfileCustom9Description,	// 72
        imProfileAttributeID.imProfileCustom10Description,	// 73
        imProfileAttributeID.imProfileCustom11Description,	// 74
        imProfileAttributeID.imProfileCustom12Description,	// 75
        imProfileAttributeID.imProfileCustom29Description,	// 76
        imProfileAttributeID.imProfileCustom30Description,	// 77
        imProfileAttributeID.imProfileEditDateTime,			// 78
        imProfileAttributeID.imProfileCheckoutDueDate,		// 79
        imProfileAttributeID.imProfileCheckoutComment,		// 80
        imProfileAttributeID.imProfileExtension,			// 81
        imProfileAttributeID.imProfileCheckoutDate,			// 82
        imProfileAttributeID.imProfileAccessTime			// 83
        };
    #endregion
        /// <summary>
        /// True only when every IManObject in the array has a row whose moniker equals its ObjectID
        /// exactly. Elements that are not IManObject are ignored, so an empty array or one with no
        /// such elements gives true.
        /// </summary>
        private bool IsObjectsInGrid(object arrObj)
        {
            object[] arrObject = arrObj as object[];
            WorkSiteDataSet.WSMinerDataTable table = this.workSiteDataSet.WSMiner;
            foreach (object obj in arrObject)
            {
                IManObject item = obj as IManObject;
                if (item != null)
                {
                    System.Data.DataRow[] rows = table.Select("moniker = '" + item.ObjectID.Replace("'", "''") + "'");
                    if (rows.Length == 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the folder's ObjectID with those of the document's folders. A null argument, or
        /// a failure while reading the document's folders, counts as not filed.
        /// </summary>
        private bool IsDocumentInFolder(IManFolder folder, IManDocument doc)
        {
            if (folder == null || doc == null)
            {
                return false;
            }

            IManFolders folders = null;
            try
            {
                folders = doc.Folders;
            }
            catch
            {
                folders = null;
            }
            if (folders == null)
            {
                return false;
            }

            foreach (IManFolder workFolder in doc.Folders)
            {
                if (folder.ObjectID.CompareTo(workFolder.ObjectID) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits a Windows COLORREF, laid out as 0x00BBGGRR, into its channels: 255 gives (255, 0,
        /// 0), 65280 gives (0, 255, 0) and 16711680 gives (0, 0, 255).
        /// </summary>
        private System.Drawing.Color ConvertColorRefToColor(int colorRef)
        {
            int redMask = 255,
                greenMask = 65280,
                blueMask = 16711680;

            int red = colorRef & redMask;
            int green = (colorRef & greenMask) >> 8;
            int blue = (colorRef & blueMask) >> 16;
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Applies the row colors and row height from the Advanced Options key; without that key
        /// the grid appearance is left unchanged.
        /// </summary>
        private void SetOtherGridAppearanceOptions()
        {
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(KEY_ADVANCEDOPTION8_PATH))
            {
                if (regKey == null)
                {
                    return;
                }

                // alternate row color if high contrast is not on
                if (!SystemInformation.HighContrast)
                {
                    // Both values must exist and parse as COLORREF integers. Otherwise the current
                    // data row styles are left as they are. The first style added uses
                    // AlternateColorBK and the second uses AlternateColor.
                    if (regKey.GetValue("AlternateColorBK") != null && regKey.GetValue("AlternateColor") != null)
                    {
                        string alternateColorBK = regKey.GetValue("AlternateColorBK").ToString();
                        string alternateColorFrontKey = regKey.GetValue("AlternateColor").ToString();
                        int value = 0;
                        if (Int32.TryParse(alternateColorBK, out value))
                        {
                            int alternateColorFront = 0;
                            if (Int32.TryParse(alternateColorFrontKey, out alternateColorFront))
                            {
                                this.XceedGridControl.DataRowTemplateStyles.Clear();
                                // Set the alternate colors to the grid
                                VisualGridElementStyle elementStyle = new VisualGridElementStyle();
                                elementStyle.BackColor = this.ConvertColorRefToColor(value);
                                this.XceedGridControl.DataRowTemplateStyles.Add(elementStyle);
                                elementStyle = new VisualGridElementStyle();
                                elementStyle.BackColor = this.ConvertColorRefToColor(alternateColorFront);
                                this.XceedGridControl.DataRowTemplateStyles.Add(elementStyle);
                            }
                        }
                    }
                }
                else
                {
                    // The same window-colored style is added twice so that both entries use the
                    // system colors, and selection uses the system highlight colors whether or not
                    // the grid has focus.
                    this.XceedGridControl.DataRowTemplateStyles.Clear();
                    VisualGridElementStyle elementStyle = new VisualGridElementStyle();
                    elementStyle.BackColor = SystemColors.Window;
                    elementStyle.ForeColor = SystemColors.WindowText;
                    this.XceedGridControl.DataRowTemplateStyles.Add(elementStyle);
                    this.XceedGridControl.DataRowTemplateStyles.Add(elementStyle);
                    this.XceedGridControl.SelectionBackColor = System.Drawing.SystemColors.Highlight;
                    this.XceedGridControl.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
                    this.XceedGridControl.InactiveSelectionBackColor = System.Drawing.SystemColors.Highlight;
                    this.XceedGridControl.InactiveSelectionForeColor = System.Drawing.SystemColors.HighlightText; 
                }

                // row height
                const string KEY_GRID_ROW_HEIGHT = "Grid row height";
                object gridRowHeight = regKey.GetValue(KEY_GRID_ROW_HEIGHT);
                if (gridRowHeight != null)
                {
                    // The initial 25 is overwritten by TryParse. Only a parsed height from 6 to 99
                    // is applied, and it fixes both bounds, so ScaleRow later treats the template
                    // as fixed-height.
                    int nHeight = 25;
                    if (Int32.TryParse(gridRowHeight.ToString(), out nHeight) && nHeight > 5 && nHeight < 100)
                    {
                        this.XceedGridControl.DataRowTemplate.MinHeight = nHeight;
                        this.XceedGridControl.DataRowTemplate.MaxHeight = nHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the option again on every call. It is true only for a value of "Y" in any case; a
        /// missing key or value gives false.
        /// </summary>
        private bool RetainSortingOrderForSearchResults()
        {
            bool returnValue = false;
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(KEY_ADVANCEDOPTION8_PATH))
            {
                if (regKey == null)
                {
                    return returnValue;
                }

                object retainSortOrderValue = regKey.GetValue(KEY_VALUE_RETAIN_SORTING_ORDER_FOR_SEARCH_RESULTS);
                if (retainSortOrderValue != null && retainSortOrderValue.ToString().ToUpper().CompareTo("Y") == 0)
                {
                    returnValue = true;
                }
            }
            return returnValue;
        }

        #endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private WSGridControl wsGridControl;
        private WorkSiteDataSet workSiteDataSet;
        private System.Windows.Forms.BindingSource wSMinerBindingSource;

        /// <summary>
        /// Disposes the designer container; the grid and data set are child controls and components
        /// created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid, data set and binding source and connects the grid's four events to the
        /// handlers above. It also wires the Load handler that attaches the footer link.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.wsGridControl = new Lorrono.weldaVo.WorkSite.Windows.WSGridControl();
            this.workSiteDataSet = new Lorrono.weldaVo.WorkSite.Windows.WorkSiteDataSet();
            this.wSMinerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.workSiteDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wSMinerBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // wsGridControl
            // 
            this.wsGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wsGridControl.Location = new System.Drawing.Point(0, 0);
            this.wsGridControl.Name = "wsGridControl";
            this.wsGridControl.Size = new System.Drawing.Size(639, 444);
            this.wsGridControl.TabIndex = 0;
            this.wsGridControl.View = Lorrono.weldaVo.WorkSite.Windows.WSCaptions.ViewTypes.DocView;
            this.wsGridControl.DoubleClick += new System.EventHandler(this.wsGridControl_DoubleClick);
            this.wsGridControl.ContextMenu += new System.Windows.Forms.MouseEventHandler(this.wsGridControl_ContextMenu);
            this.wsGridControl.DragDropComplete += new System.Windows.Forms.DragEventHandler(this.wsGridControl_DragDropComplete);
            this.wsGridControl.CurrentRowChanged += new System.EventHandler(this.wsGridControl_CurrentRowChanged);
            // 
            // workSiteDataSet
            // 
            this.workSiteDataSet.DataSetName = "WorkSiteDataSet";
            this.workSiteDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // wSMinerBindingSource
            // 
            this.wSMinerBindingSource.AllowNew = true;
            this.wSMinerBindingSource.DataMember = "WSMiner";
            this.wSMinerBindingSource.DataSource = this.workSiteDataSet;
            // 
            // ElmeVelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wsGridControl);
            this.Name = "ElmeVelControl";
            this.Size = new System.Drawing.Size(639, 444);
            this.Load += new System.EventHandler(this.ElmeVelControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.workSiteDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wSMinerBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
