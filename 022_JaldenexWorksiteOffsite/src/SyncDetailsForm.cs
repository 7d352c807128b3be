/*
 * Shows a sync progress window: a step counter, a description label, a progress bar and a
 * collapsible list of sync groups with a status column and icons. Each public update method can be
 * called from any thread; off the UI thread it queues itself with BeginInvoke and returns before
 * the controls change. The ProgressGroups setter stores the group list and builds the sorter once,
 * then fills the list only if the form is already visible. Each row keeps its CSyncProgressGroup
 * in Tag, and later status updates and the sorter read the group from there. The window position
 * is saved to the registry on close and restored on load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using Com.Jaldenex.MobileMode.Interfaces;

namespace Jaldenex.Worksite.Offsite
{
	public class SyncDetailsForm : LocalizableSyncDetailsForm
	{
		#region Private members

		/// <summary>
		/// Total number of steps shown in the step label; it is the second format argument next to
		/// the current stage number.
		/// </summary>
		private const int NUMBER_STEPS = 4;
        /// <summary>
        /// Groups in the order they were supplied; the sorter uses this order to restore the
        /// unsorted list.
        /// </summary>
        private List<CSyncProgressGroup> _progressGroups = null;
        private MySyncOrderListSorter _sorter = null;
		/// <summary>
		/// True while the list area is hidden; buttonDetail_Click flips it and changes the form
		/// height to match.
		/// </summary>
		private bool _bDetailCollapsed = true;
		#endregion

		#region Constructors and Destructor
		public SyncDetailsForm()
		{
			buttonClose.Click += new EventHandler(buttonClose_Click);
            listView.ColumnClick += new ColumnClickEventHandler(listView_ColumnClick);
			buttonDetail.Click += new EventHandler(buttonDetail_Click);
			FormClosing += new FormClosingEventHandler(SyncDetailsForm_FormClosing);
            Load += new EventHandler(SyncDetailsForm_Load);
		}
		#endregion

		#region Methods

        #region Public

        public void Clear()
        {
            if (InvokeRequired)
            {
                // BeginInvoke does not wait, so the list may still hold its items when this call
                // returns.
                ClearDelegate d = new ClearDelegate(Clear);
                BeginInvoke(d);
            }
            else
            {
                listView.Items.Clear();
            }
        }
        
        public List<CSyncProgressGroup> ProgressGroups
        {
            set
            {
                _progressGroups = value;
                // The sorter is built only on the first assignment and keeps a reference to that
                // first list.
                if (_sorter == null)
                {
                    _sorter = new MySyncOrderListSorter(_progressGroups);
                }
                // Fills the list now only if the form is visible; otherwise it returns without
                // adding rows.
                InitializeListViewCtrl();
            }
        }
		public void SetSyncStage(int iStage)
		{
			if (InvokeRequired)
			{
				SetSyncStageDelegate d = new SetSyncStageDelegate(SetSyncStage);
				BeginInvoke(d, new object[] {iStage});
			}
			else
			{
				// The error stage leaves the step counter and the description as they were and
				// only replaces the item text.
				if (iStage != (int) SyncStage.STAGE_ERROR)
				{
					string strInfo = ValvoDorource.IDS_SYNC_STEP;
				
					labelStep.Text = string.Format(strInfo, iStage, NUMBER_STEPS);
				}

				switch (iStage)
				{
					case (int) SyncStage.STAGE_INITIALIZING:
						labelDescription.Text = ValvoDorource.IDS_SYNC_STEP_INITIALIZING;
						labelItem.Text = "";
						break;
					// The item label is kept here so that per-item text from UpdateSyncProgress
					// stays visible while downloading.
					case (int) SyncStage.STAGE_DOWNLOADING:
						labelDescription.Text = ValvoDorource.IDS_SYNC_STEP_SYNCING;
						break;
					case (int) SyncStage.STAGE_CLEANUP:
						labelDescription.Text = ValvoDorource.IDS_SYNC_STEP_CLEANUP;
						labelItem.Text = "";
						break;
					case (int) SyncStage.STAGE_COMPLETED:
						labelDescription.Text = ValvoDorource.IDS_SYNC_STEP_COMPLETED;
						labelItem.Text = "";
						break;
					case (int) SyncStage.STAGE_ERROR:
						labelItem.Text = ValvoDorource.IDS_SYNC_STOPPED;
						break;
				}
			}
		}
		/// <summary>
		/// A null message clears the item label rather than keeping the old text; progress must lie
		/// within the progress bar's Minimum and Maximum, or setting Value throws.
		/// </summary>
		public void UpdateSyncProgress(int progress, string additionalMsg)
		{
			if (InvokeRequired)
			{
				UpdateSyncProgressDelegate d = new UpdateSyncProgressDelegate(UpdateSyncProgress);
                BeginInvoke(d, new object[] { progress, additionalMsg });
			}
			else
			{
				// Update cell text content
				labelItem.Text = "";
				
				if (additionalMsg != null)
				{
					labelItem.Text = additionalMsg;
				}
				
				// For example, a progress of 45 shows "45%".
				labelPct.Text = string.Format("{0}%", progress);

				// Update progress bar
				progressBar.Value = progress;
			}
		}

        public void AddProgressGroup(CSyncProgressGroup group)
        {
            if (InvokeRequired)
            {
                AddProgressGroupDelegate d = new AddProgressGroupDelegate(AddProgressGroup);
                BeginInvoke(d, new object[] { group });
            }
            else
            {
                listView.BeginUpdate();
                // Column 0 holds the group name, column 1 the status text, which
                // UpdateProgressGroup later overwrites through SubItems[1].
                ListViewItem item = new ListViewItem(group.GroupName);
                string status = GetStatusText(group.ProgressStaus);
                ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem(item, status);
                item.SubItems.Add(subItem);
                // Each value cast from iMageEnum is an index into imageList, valid only because
                // SyncDetailsForm_Load adds the bitmaps in the same order as the enum. Object
                // types with no case here get no ImageIndex.
                switch (group.ObjectType)
                {
                    case OSObjectType.OBJ_ROOT:
                        item.ImageIndex = (int)iMageEnum.WORKSPACE;
                        break;
                    case OSObjectType.OBJ_WORKSPACE:
                        item.ImageIndex = (int)iMageEnum.MYMATTERS;
                        break;
                    case OSObjectType.OBJ_WORKLIST:
                        item.ImageIndex = (int)iMageEnum.WORKLIST;
                        break;
                    case OSObjectType.OBJ_FAVORITE:
                        item.ImageIndex = (int)iMageEnum.MYFAVORITES;
                        break;
                    case OSObjectType.OBJ_FOLDER:
                        item.ImageIndex = (int)iMageEnum.FOLDER;
                        break;
                    case OSObjectType.OBJ_SEARCH_FOLDER:
                        item.ImageIndex = (int)iMageEnum.SEARCHFOLDER;
                        break;
                    case OSObjectType.OBJ_TAB:
                        item.ImageIndex = (int)iMageEnum.TAB;
                        break;
                    case OSObjectType.OBJ_CATEGORY:
                        item.ImageIndex = (int)iMageEnum.CATEGORY;
                        break;
                    case OSObjectType.OBJ_WORKAREA:
                        item.ImageIndex = (int)iMageEnum.SUBSCRIBED_MYMATTERS;
                        break;
                    case OSObjectType.OBJ_CHECKOUTLIST:
                        item.ImageIndex = (int)iMageEnum.CHECKOUTLIST;
                        break;
                    case OSObjectType.OBJ_PEROPLE_CATETORY:
                        item.ImageIndex = (int)iMageEnum.CATEGORY_UNDER_MYFAVORITES;
                        break;
                }
                // State indices follow the AddRange order in SyncDetailsForm_Load: 0 ongoing, 1
                // done, 2 failed. Pending and canceled groups get no state icon.
                if (group.ProgressStaus == OSProgressStatus.DONE)
                {
                    item.StateImageIndex = 1;
                }
                else if (group.ProgressStaus == OSProgressStatus.FAILED)
                {
                    item.StateImageIndex = 2;
                }
                else if (group.ProgressStaus == OSProgressStatus.ONGOING)
                {
                    item.StateImageIndex = 0;
                }
                // The group object is stored so that UpdateProgressGroup and the sorter can find
                // the row's group.
                item.Tag = group;
                listView.Items.Add(item);
                listView.EndUpdate();
                // The first added row enables the button that shows or hides the list.
                if (!buttonDetail.Enabled)
                    buttonDetail.Enabled = true;
            }
        }

        /// <summary>
        /// The new status is read from the group stored in the row's Tag, so the caller must set
        /// ProgressStaus on that CSyncProgressGroup before calling this with its ID.
        /// </summary>
        public void UpdateProgressGroup(int groupID)
        {
            if (InvokeRequired)
            {
                UpdateProgressGroupDelegate d = new UpdateProgressGroupDelegate(UpdateProgressGroup);
                BeginInvoke(d, new object[] { groupID });
            }
            else
            {
                listView.BeginUpdate();
                foreach (ListViewItem item in listView.Items)
                {
                    CSyncProgressGroup group = item.Tag as CSyncProgressGroup;
                    if (group.GroupID == groupID)
                    {
                        ListViewItem.ListViewSubItem subItem = item.SubItems[1];
                        subItem.Text = GetStatusText(group.ProgressStaus);
                        if (group.ProgressStaus == OSProgressStatus.FAILED)
                        {
                            item.StateImageIndex = 2;
                        }
                        else if (group.ProgressStaus == OSProgressStatus.DONE)
                        {
                            item.StateImageIndex = 1;
                        }
                        else if (group.ProgressStaus == OSProgressStatus.ONGOING)
                        {
                            item.StateImageIndex = 0;
                        }
                        // Only the first row with a matching ID is updated.
                        break;
                    }
                }
                listView.EndUpdate();
            }
        }

        #endregion Public

        #region Private
        //InitializeListViewCtrl depends on visibility.
        private void InitializeListViewCtrl()
        {
            if (InvokeRequired)
            {
                InitializeListViewCtrlDelegate d = new InitializeListViewCtrlDelegate(InitializeListViewCtrl);
                BeginInvoke(d);
            }
            else
            {
                if (Visible == false) //wait until it is showin
                    return;
                // Each group goes through AddProgressGroup, so adding rows always uses the same
                // icon and status rules.
                foreach (CSyncProgressGroup group in _progressGroups)
                {
                    AddProgressGroup(group);
                }
                buttonDetail.Enabled = (_progressGroups.Count > 0);
                // With no groups, an expanded detail area is collapsed by running the button's own
                // click handler.
                if (!buttonDetail.Enabled && !_bDetailCollapsed)
                {
                    buttonDetail_Click(this, null);
                }
            }
        }

		/// <summary>
		/// Maps a status to its localized label; a status with no case yields an empty string.
		/// </summary>
		private string GetStatusText(OSProgressStatus status)
		{
            switch (status)
			{
                case OSProgressStatus.PENDING:
                    return ValvoDorource.IDS_SYNC_WAITING;
                case OSProgressStatus.ONGOING:
                	return ValvoDorource.IDS_SYNC_STEP_SYNCING;
                case OSProgressStatus.FAILED:
                	return ValvoDorource.IDS_SYNC_FAILED;
                case OSProgressStatus.DONE:
                	return ValvoDorource.IDS_SYNC_COMPLETED;
                case OSProgressStatus.CANCELED:
                    return ValvoDorource.IDS_SYNC_CANCELED;
			}
			return "";
		}
        //Utility function to get associated bitmap from embedded Icons
        //Currently on Sync Detail window uses this 
        //but can be used by anything 
        public static Bitmap GetBitmapFromResource(object Image)
        {
            // An Icon is copied at the system small-icon size and turned into a new bitmap;
            // anything else is cast to Bitmap, made transparent in place and returned as that same
            // object. A null argument returns null.
            object icon = Image;

            Bitmap ResultBitmap = null;
            if (icon != null)
            {
                if (icon is Icon)
                {
                    ResultBitmap = (new Icon(icon as Icon, SystemInformation.SmallIconSize)).ToBitmap();
                }
                else //assume icon to be bitmap
                {
                    Bitmap bitmap = (Bitmap)icon;
                    bitmap.MakeTransparent();
                    ResultBitmap = bitmap;
                }
            }
            return ResultBitmap;
        }

		#region Events
        private void SyncDetailsForm_Load(object sender, EventArgs e)
        {
            // Layout is suspended while both image lists are filled and the saved position is
            // applied.
            this.SuspendLayout();
            Bitmap bmp = null;
            //Add 11 icons to the image list
            imageList.ImageSize = SystemInformation.SmallIconSize;
            //First add WorkSpace
            bmp = GetBitmapFromResource(ValvoDorource.IDB_WORKSPACE);
            // The order of these Adds fixes the image indices, and it must match iMageEnum:
            // workspace 0, checked-out list 1, worklist 2 and so on up to tab 10.
            imageList.Images.Add(bmp);
            bmp.Dispose();
            bmp = GetBitmapFromResource(ValvoDorource.IDB_CHECKEDOUTLIST);
            imageList.Images.Add(bmp);
            bmp.Dispose();
            bmp = GetBitmapFromResource(ValvoDorource.IDB_WORKLIST);
            imageList.Images.Add(bmp);
            bmp.Dispose();
            bmp = GetBitmapFromResource(ValvoDorource.IDB_MYMATTERS);
            imageList.Images.Add(bmp);
            bmp.Dispose();
            bmp = GetBitmapFromResource(ValvoDorource.IDB_FAVORITES);
            imageList.Images.Add(bmp);
            bmp.Dispose();
            bmp = GetBitmapFromResource(ValvoDorource.IDB_FOLDER);
            imageList.Images.Add(bmp);
            bmp.Dispose();
            bmp = GetBitmapFromResource(ValvoDorource.IDB_SEARCHFOLDER);
            imageList.Images.Add(bmp);
            bmp.Dispose();
            bmp = GetBitmapFromResource(ValvoDorource.IDB_OTHERMATTERS);
            imageList.Images.Add(bmp);
            bmp.Dispose();
            bmp = GetBitmapFromResource(ValvoDorource.IDB_CATEGORY);
            imageList.Images.Add(bmp);
            bmp.Dispose();
            bmp = GetBitmapFromResource(ValvoDorource.IDB_CATETORY_UNDER_FAVORITES);
            imageList.Images.Add(bmp);
            bmp.Dispose();
            bmp = GetBitmapFromResource(ValvoDorource.IDB_TAB);
            imageList.Images.Add(bmp);
            bmp.Dispose();

            // Only the Done, Failed, Ongoing icon is shown, Waiting was replaced by nothing. 
            Bitmap doneIcon = GetBitmapFromResource(ValvoDorource.IDB_COMPLETE);
            Bitmap failedIcon = GetBitmapFromResource(ValvoDorource.IDB_ERROR);
            Bitmap ongoingIcon = GetBitmapFromResource(ValvoDorource.IDB_SYNCING);
            imageListState.ImageSize = SystemInformation.SmallIconSize;
            // Order here fixes the state indices 0 ongoing, 1 done, 2 failed used in
            // AddProgressGroup and UpdateProgressGroup.
            imageListState.Images.AddRange(new Image[] { ongoingIcon, doneIcon, failedIcon});
            failedIcon.Dispose();
            ongoingIcon.Dispose();

            this.Icon = ValvoDorource.IDI_M_SYNC_DETAILS;
            labelItem.AutoSize = true;
            LoadWindowPlacement();
            this.ResumeLayout();
        }
        /// <summary>
        /// Values are positions in imageList; SUBSCRIBED_MYMATTERS at 7 points at the bitmap added
        /// eighth in SyncDetailsForm_Load.
        /// </summary>
        enum iMageEnum
        {
            WORKSPACE = 0,
            CHECKOUTLIST,
            WORKLIST,
            MYMATTERS, //SUBSCRIBED_MYMATTERS
            MYFAVORITES,
            FOLDER,
            SEARCHFOLDER,
            SUBSCRIBED_MYMATTERS,
            CATEGORY,
            CATEGORY_UNDER_MYFAVORITES,
            TAB
        };
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		private void buttonDetail_Click(object sender, System.EventArgs e)
		{
			// Expanding adds the list's height plus 2 pixels and collapsing removes the same
			// amount, so the form returns to its earlier height as long as the list height has not
			// changed in between.
			this.SuspendLayout();
			// Expand or collapse?
			if (_bDetailCollapsed)
			{
				// Expand
				Height = Height + listView.Height + 2;
			}
			else
			{
				// Collapse
				Height = Height - listView.Height - 2;
			}

			_bDetailCollapsed = !_bDetailCollapsed;

			if (_bDetailCollapsed)
			{
				// The arrows in the button text show the direction: ">>" while collapsed, "<<"
				// while expanded.
				buttonDetail.Text = buttonDetail.Text.Replace("<<", ">>");
			}
			else
			{
				buttonDetail.Text = buttonDetail.Text.Replace(">>", "<<");
			}
			this.ResumeLayout();
		}

		private void SyncDetailsForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			PersistWindowPlacement();
		}

		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Clicks on column 0 cycle None, Ascending, Descending and back to None; Ascending and
			// Descending use the list view's own text sort.
			if (e.Column == 0) //only allow to do the sorting in the info coloum
			{
				if (listView.Sorting == SortOrder.None)
				{
                    listView.Sorting = SortOrder.Ascending;
				}
                else if (listView.Sorting == SortOrder.Ascending)
				{
                    listView.Sorting = SortOrder.Descending;
				}
                else if (listView.Sorting == SortOrder.Descending)
                {
                    listView.Sorting = SortOrder.None;
                    //restore the original sorting
                    listView.ListViewItemSorter = _sorter;
                    listView.Sort();
                    listView.ListViewItemSorter = null;
                }
			}
		}
		#endregion

		#region Registry

		private void LoadWindowPlacement()
		{
			// Get position info from registry
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey("software\\jaldenex\\worksite\\8.0\\offsite\\windowplacement", false))
			{
				if (key != null)
				{
					// parse the string
					string input = key.GetValue("SyncStatusForm", "").ToString();
			
					// The stored string has the form "x y width height"; only x and y are used.
					// For example, "100 200 640 480" gives x = 100, then the rest "200 640 480"
					// gives y = 200.
					if (!string.IsNullOrEmpty(input))
					{
						int i = input.IndexOf(' ');
						int x = int.Parse(input.Substring(0, i));
				
						input = input.Substring(i + 1);
						i = input.IndexOf(' ');
						int y = int.Parse(input.Substring(0, i));
				
						Location = new Point(x, y);
					}
				}
			}
		}

		private void PersistWindowPlacement()
		{
			// Save position/size info to registry
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("software\\jaldenex\\worksite\\8.0\\offsite\\windowplacement"))
			{
				if (key != null)
				{
					// When the form is minimized or maximized, RestoreBounds gives its normal
					// bounds, so the saved position is the one for the normal window state.
					Rectangle bounds = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;
					key.SetValue("SyncStatusForm", string.Format("{0} {1} {2} {3}", bounds.X, bounds.Y,
						bounds.Width, bounds.Height), RegistryValueKind.String);
				}
			}
		}
        #endregion Registry

        #region Delegate
        delegate void ClearDelegate();
        delegate void InitializeListViewCtrlDelegate();
        delegate void SetSyncStageDelegate(int iStage);
        delegate void UpdateSyncProgressDelegate(int progress, string additionalMsg);
        delegate void AddProgressGroupDelegate(CSyncProgressGroup group);
        delegate void UpdateProgressGroupDelegate(int groupID);
        #endregion //Delegate

        #endregion Private
        #endregion Methods
    }
    internal class MySyncOrderListSorter : IComparer
    {
        private List<CSyncProgressGroup> _progressGroup = null;
        
        private CSyncProgressGroup _xGroup = null;
        private CSyncProgressGroup _yGroup = null;
        
        internal MySyncOrderListSorter(List<CSyncProgressGroup> group)
        {
            _progressGroup = group;
        }

        int IComparer.
            Compare(Object x, Object y)
        {
            ListViewItem xItem = x as ListViewItem;
            ListViewItem yItem = y as ListViewItem;

            _xGroup = xItem.Tag as CSyncProgressGroup;
            _yGroup = yItem.Tag as CSyncProgressGroup;
            if (_progressGroup != null && _xGroup != null && _yGroup != null)
            {
                int iIndexX = _progressGroup.FindIndex(xGroupMatch);
                int iIndexY = _progressGroup.FindIndex(yGroupMatch);

                if (iIndexX == iIndexY) return 0;
                else if (iIndexX > iIndexY) return 1;

                return -1;
            }

            throw new ArgumentNullException();
        }
        private bool xGroupMatch(CSyncProgressGroup group)
        {
            return (group.GroupID == _xGroup.GroupID);
        }
        private bool yGroupMatch(CSyncProgressGroup group)
        {
            return (group.GroupID == _yGroup.GroupID);
        }
        
    }
}
