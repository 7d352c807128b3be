/*
 * Shows the synchronization conflicts between offline documents and their online counterparts in a
 * list, lets the user pick one, and offers only the resolution choices that fit its conflict type
 * and the sync actions allowed for it. A host sets the online DMS, the offline DMS and the sync
 * object through the Set properties, then calls InitDocList, which builds the sync applier,
 * subscribes to list selection and fills the list. Each selection runs SelectedDocuments, which
 * looks up both documents by database name, number and version, fills the modified labels and the
 * reason text, and enables and checks radio buttons. The checked radio sets _resolveOpt, and the
 * Resolve button raises ResolveConflict with that option and the selected items. RemoveItem
 * resolves a conflict through the sync object and drops it from the list, and CloseForm closes a
 * given form once the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using System.Windows.Forms;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.MobileMode.Interfaces;
using Jaldenex.Worksite.Search;
using Jaldenex.Worksite.Common;
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace Jaldenex.Worksite.Offsite
{
	/// <summary>
	/// Provides for viewing and managing local document conflicts
	/// </summary>
	public partial class WsConflictUserControl : LocalizableWsConflictUserControl
	{
        /// <summary>
        /// Resource lookup for the reason texts and the modified-label format strings. It is
        /// assigned in the constructor from ValvoDorource.ResourceManager, so every rm.GetString
        /// call depends on the constructor having run.
        /// </summary>
        private System.Resources.ResourceManager rm;

		#region Public Data Members

		public WsConflictResolutionForm		_calledForm;                // Parent Form for the controll
		/// <summary>
		/// _offlineDocument and _OnlineDocument hold the documents behind the current selection.
		/// DisplayDocInfo sets them, RefreshList and RemoveItem clear them, and the view and
		/// profile buttons do nothing while the matching one is null.
		/// </summary>
		public IOSDocument                  _offlineDocument;           // Current Offline Document
		public IManDocument					_OnlineDocument;			// Current Online Document
		/// <summary>
		/// Online DMS. GetOnlineDocument searches its sessions, and InitDocList passes it to the
		/// SynchronousChangeApplier, so it must be set before InitDocList runs.
		/// </summary>
		public IManDMS						_dms;						// IManDMS Object
		/// <summary>
		/// Changed only by the CheckedChanged handlers when a radio becomes checked. Unchecking
		/// leaves it as it is, so it holds the last option that was checked, and btnResolve_Click
		/// passes that value on.
		/// </summary>
		public ResolveOptions				_resolveOpt;				// Resolve Option 
		/// <summary>
		/// Offline DMS searched by GetOffSiteDoc. While it is null no offline document is found, so
		/// RefreshList and InitDocList add no conflicts to the list.
		/// </summary>
		public IOSDMS						_osdms;						// Current IOSDMS object
		/// <summary>
		/// Conflict behind the first selected item, set by SelectedDocuments. It is reset to null
		/// only when that item is null; an item with an empty Tag leaves the previous value in
		/// place.
		/// </summary>
		public IOSDocumentConflict			_conflictDoc;				// Current Conflict Document
		/// <summary>
		/// Source of the conflict list and the target of the resolveConflict calls. While it is
		/// null, InitDocList and RefreshList list nothing and RemoveItem resolves nothing.
		/// </summary>
		public IOSSync						_Sync;						// IOSSync object
        /// <summary>
        /// Created in InitDocList. Its GetSyncActions result decides which resolution radios are
        /// enabled, and its DefaultSyncAction decides whether the new-version option takes first
        /// place when one is checked.
        /// </summary>
        public SynchronousChangeApplier     _SyncApplier;               // SynchronousChangeApplier object 
        /// <summary>
        /// First selected list item. btnNext_Click and btnPrev_Click move on from it, and
        /// RefreshList and RemoveItem reset it to null.
        /// </summary>
        public ListViewItem                 _SelItem;                   // Currently selected item.
        /// <summary>
        /// The selected-item collection handed over by the document list's SelectedDocs event. The
        /// reference is stored as it is, not copied, and stays null until the first selection.
        /// GetItemIndex reads it and btnResolve_Click passes it on.
        /// </summary>
        private ListView.SelectedListViewItemCollection _SelectedConflictItems;          // currently selected items in the list control.

		/// <summary>
		/// Profile attributes from description through custom fields 1 to 32, kept in a fixed order
		/// as imProfileAttributeID values.
		/// </summary>
		private imProfileAttributeID[] _filter = 
				{
					imProfileAttributeID.imProfileDescription,
					imProfileAttributeID.imProfileName,
					imProfileAttributeID.imProfileAuthor,
					imProfileAttributeID.imProfileOperator,
					imProfileAttributeID.imProfileType,
					imProfileAttributeID.imProfileClass,
					imProfileAttributeID.imProfileSubClass,
					imProfileAttributeID.imProfileRetainDays,
					imProfileAttributeID.imProfileIndexable,
					imProfileAttributeID.imProfileDefaultSecurity,
					imProfileAttributeID.imProfileComment,
					imProfileAttributeID.imProfileCustom1,
					imProfileAttributeID.imProfileCustom2,
					imProfileAttributeID.imProfileCustom3,
					imProfileAttributeID.imProfileCustom4,
					imProfileAttributeID.imProfileCustom5,
					imProfileAttributeID.imProfileCustom6,
					imProfileAttributeID.imProfileCustom7,
					imProfileAttributeID.imProfileCustom8,
					imProfileAttributeID.imProfileCustom9,
					imProfileAttributeID.imProfileCustom10,
					imProfileAttributeID.imProfileCustom11,
					imProfileAttributeID.imProfileCustom12,
					imProfileAttributeID.imProfileCustom13,
					imProfileAttributeID.imProfileCustom14,
					imProfileAttributeID.imProfileCustom15,
					imProfileAttributeID.imProfileCustom16,
					imProfileAttributeID.imProfileCustom17,
					imProfileAttributeID.imProfileCustom18,
					imProfileAttributeID.imProfileCustom19,
					imProfileAttributeID.imProfileCustom20,
					imProfileAttributeID.imProfileCustom21,
					imProfileAttributeID.imProfileCustom22,
					imProfileAttributeID.imProfileCustom23,
					imProfileAttributeID.imProfileCustom24,
					imProfileAttributeID.imProfileCustom25,
					imProfileAttributeID.imProfileCustom26,
					imProfileAttributeID.imProfileCustom27,
					imProfileAttributeID.imProfileCustom28,
					imProfileAttributeID.imProfileCustom29,
					imProfileAttributeID.imProfileCustom30,
					imProfileAttributeID.imProfileCustom31,
					imProfileAttributeID.imProfileCustom32
				};
		/// <summary>
		/// Enumeration for status
		/// </summary>
		enum StatusMode 
		{
			/// <summary>
			/// Chooses which of the two current documents ViewDocument and ViewProperties wrap for
			/// the command.
			/// </summary>
			online = 1,
			offline = 2
		}

		/// <summary>
		/// Enumeration for Resolve options 
		/// </summary>
        public enum ResolveOptions
        {
            /// <summary>
            /// Values carried by ResolveConflict. Each is set by one radio's CheckedChanged
            /// handler: NewVersion by rdAsNewVer, NewDocument by rdAsNewDoc, OverwriteOffline by
            /// rdOverwriteOffline, OverwriteOnline by rdOverwriteOnline and LocalCopy by
            /// rdAsLocalCopy.
            /// </summary>
            NewVersion = 1,
            NewDocument = 2,
            OverwriteOffline = 3,
            OverwriteOnline = 4,
            LocalCopy = 5
        }

        /// <summary>
        /// RM conflict resolve options
        /// </summary>
        public enum SYNC_OPTIONS
        {
            /// <summary>
            /// Single-bit flags that EnableDisableControls combines in one byte. OFF_NEW_VER is 16,
            /// OFF_NEW_DOC 8, OFF_OVERWRITE 4, ON_OVERWRITE 2 and OFF_LOCAL 1, so all five fit in
            /// the low five bits, 0x1F.
            /// </summary>
            NON = 0,
            OFF_NEW_VER = (1 << 4),
            OFF_NEW_DOC = (1 << 3),
            OFF_OVERWRITE = (1 << 2),
            ON_OVERWRITE = (1 << 1),
            OFF_LOCAL = (1 << 0),

        };

		#endregion
		#region Public Events

		/// <summary>
		/// This delegate is used for resolving a conflict. SelectedItemCollection will define what conflicts
		/// are selected.
		/// </summary>
		/// 
		public delegate void ResolveConflictDocumentDelegate(ResolveOptions ResolveOpt, ListView.SelectedListViewItemCollection conflictDocs);

		/// <summary>
		/// This event is used to request that a conflicting document be resolved
		/// </summary>
		public event ResolveConflictDocumentDelegate ResolveConflict;
		#endregion

		#region Public Methods

		/// <summary>
		/// Default constructor
		/// </summary>
		public WsConflictUserControl()
		{
            // Must run first, because it creates wsDocumentsUserControl1, which RefreshList,
            // InitDocList, RemoveItem and CloseForm all use.
            ReplaceDummyUserControl();

            rm = ValvoDorource.ResourceManager;

			// Wire up the checked changed events
			this.rdAsLocalCopy.CheckedChanged += new EventHandler(rdAsLocalCopy_CheckedChanged);
			// The radio buttons and buttons must already exist at this point. Each radio handler
			// only records its option when that radio becomes checked.
			this.rdOverwriteOffline.CheckedChanged += new EventHandler(rdOverwriteOffline_CheckedChanged);
			this.rdOverwriteOnline.CheckedChanged += new EventHandler(rdOverwriteOnline_CheckedChanged);
			this.rdAsNewDoc.CheckedChanged += new EventHandler(rdAsNewDoc_CheckedChanged);
			this.rdAsNewVer.CheckedChanged += new EventHandler(rdAsNewVer_CheckedChanged);
			this.btnOfflineViewProfile.Click += new EventHandler(btnOfflineViewProfile_Click);
			this.btnOfflineViewDoc.Click += new EventHandler(btnOfflineViewDoc_Click);
			this.btnOnlineViewProfile.Click += new EventHandler(btnOnlineViewProfile_Click);
			this.btnOnlineViewDoc.Click += new EventHandler(btnOnlineViewDoc_Click);
			this.btnResolve.Click += new EventHandler(btnResolve_Click);
            // The picture and the radio image layout are set in the Load handler, so they are
            // applied only when the control first loads.
            Load += new EventHandler(WsConflictUserControl_Load);
		}

        /// <summary>
        /// Swaps the placeholder wsDocumentsUserControl1_dummy for a real WsDocumentsUserControl at
        /// the same index in Controls, which keeps the docking and z-order as laid out. Layout is
        /// suspended so the removal and insertion do not rearrange the sibling controls in between.
        /// </summary>
        private void ReplaceDummyUserControl()
        {
            // Replace the _dummy user control now, suspend layout to not mess up the layout
            System.ComponentModel.ComponentResourceManager d = new ComponentResourceManager(typeof(LocalizableWsConflictUserControl));
            this.SuspendLayout();
            // The index is read before Remove. Once the placeholder has been removed from
            // Controls, IndexOf would return -1.
            int origPosition = this.Controls.IndexOf(wsDocumentsUserControl1_dummy);
            this.Controls.Remove(wsDocumentsUserControl1_dummy);
            wsDocumentsUserControl1 = new WsDocumentsUserControl();
            this.Controls.Add(wsDocumentsUserControl1);
            this.Controls.SetChildIndex(wsDocumentsUserControl1, origPosition);
            // The resource key is the placeholder's name, because the localized resources are
            // stored under that name in LocalizableWsConflictUserControl. The Name is set on the
            // next line, after ApplyResources, so the resources cannot overwrite it.
            d.ApplyResources(wsDocumentsUserControl1, "wsDocumentsUserControl1_dummy");
            wsDocumentsUserControl1.Name = "wsDocumentsUserControl1";
            this.ResumeLayout();
        }

		/// <summary>
		/// Set the dialog for the control
		/// </summary>
		public WsConflictResolutionForm SetCalledForm
		{
			set
			{
				this._calledForm = value; 
			}
		}

		/// <summary>
		/// Get the current offline document
		/// </summary>
		public IOSDocument OfflineDocument
		{
			get
			{
				return _offlineDocument;
			}
		}

		/// <summary>
		/// Get the online document
		/// </summary>
		public IManDocument OnlineDocument
		{
			get
			{
				return _OnlineDocument;
			}
		}

		/// <summary>
		/// Set the IManDMS to use for resolving the conflict
		/// </summary>
		public IManDMS SetIManDMS
		{
			// Must be set before InitDocList, which hands _dms to the SynchronousChangeApplier,
			// and before any online document lookup.
			set
			{
				_dms = value;
			}
		}
		/// <summary>
		/// Get the resolve options selected by the user
		/// </summary>
		public ResolveOptions GetResolveOptions
		{
			get
			{
				// Reflects the last radio that became checked, which may not be one that is still
				// enabled.
				return _resolveOpt;
			}
		}
		/// <summary>
		/// Set the offline DMS
		/// </summary>
		public IOSDMS SetOffSiteDMS
		{
			set
			{
				// GetOffSiteDoc reads this DMS, and so does GetDatabaseByName when online is
				// false.
				_osdms = value;
			}
		}

		/// <summary>
		/// Get the conflict document
		/// </summary>
		public IOSDocumentConflict GetConflictDoc
		{
			get
			{
				return _conflictDoc;
			}
		}
		/// <summary>
		/// Set the sync object for this control
		/// </summary>
		public IOSSync SetSync
		{
			set
			{
				// Must be set before InitDocList or RefreshList, otherwise the list stays empty.
				_Sync = value;
			}
		}

        /// <summary>
        /// Get sync applier for this control
        /// </summary>
        public SynchronousChangeApplier GetSyncApplier
        {
            get
            {
                return _SyncApplier;
            }
        }

		/// <summary>
		/// Retreive the index of a conflict.
		/// </summary>
		/// <param name="conflict"></param>
		/// <returns></returns>
		public int GetItemIndex(IOSDocumentConflict conflict)
		{
			// Scans only the selected items and returns the list index of the item whose Tag is
			// this conflict, comparing by reference. When no selected item matches, the result
			// stays 0, the same as the first row.
			int item = 0;

			foreach (ListViewItem lvi in _SelectedConflictItems)
			{
				// Get the conflict
				IOSDocumentConflict currentConflict = (IOSDocumentConflict)lvi.Tag;

				// Compare the conflicts
				if (conflict == currentConflict)
				{
					item = lvi.Index;
					break;
				}
			}
			return item;
		}

		/// <summary>
		/// Refresh the control
		/// </summary>
		public void RefreshList()
		{
			// Rebuilds the list from the sync object's current conflicts and keeps only those
			// whose offline document can still be opened. Unlike InitDocList, it does not resolve
			// the others. Any exception shows one error dialog.
			try
			{
                ListView wsDocuments = this.wsDocumentsUserControl1.GetListView();

				// clear the list first
				wsDocuments.Items.Clear();

				// Clear current displayed information
				this._offlineDocument = null;
				this._OnlineDocument = null;
				// The current documents and the selection are dropped first, so the labels and
				// buttons do not refer to items that are gone.
				_SelItem = null;

				if (_Sync != null)
				{
					// Get all the conflicts
					System.Collections.IEnumerable conflicts = null;
					conflicts = _Sync.getConflicts();

					// Resolve starts disabled and the first conflict added turns it on. With no
					// conflicts, or none that has an offline document, it stays off.
					btnResolve.Enabled = false;
					if (conflicts != null)
					{
						foreach (IOSDocumentConflict conflict in conflicts)
						{
							if (conflict != null)
							{
								// Get the offline document
								IOSDocument offDoc = GetOffSiteDoc(conflict);
								if (offDoc != null)
								{
									// Set before each AddItem, so every item is added while the
									// server name matches its own conflict's offline document.
									wsDocumentsUserControl1._ServerName = offDoc.Database.Session.ServerName;
									wsDocumentsUserControl1.AddItem(conflict);
									btnResolve.Enabled = true;
								}
							}
						}
					}
					// Runs after the loop even when no conflict was added.
					wsDocumentsUserControl1.SelectItem();
				}
			}
			catch(System.Exception exp)
			{
				ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_REFRESHCONFLICTERROR, exp.Message);
			}
		}
        /// <summary>
        /// Remove a conflict from the list
        /// </summary>
        /// <param name="conflict"></param>
        public bool RemoveItem(IOSDocumentConflict conflict, IManDocument imandoc, IOSDocument osdoc, bool bAlreadyResolved, WsConflictResolutionForm form)
        {
            // Takes the conflict out of the list and then, unless bAlreadyResolved is true, tells
            // the sync object it is resolved and moves the selection on. It returns true only when
            // resolveConflict succeeds here. A conflict that was already resolved, or whose
            // resolving failed, is still removed, its state is cleared and false is returned.
            if (conflict != null)
            {
                ListView wsDocuments = this.wsDocumentsUserControl1.GetListView();
                bool onlyoneitem = false;
                // Read before removal, because GetItemIndex searches the selected items and the
                // removed row is no longer among them afterwards.
                int selectedposition = GetItemIndex(conflict);
                // is this the only item in the list?
                if (selectedposition == 0 && wsDocuments.Items.Count == 1)
                    onlyoneitem = true;
                // Works out which row to select after removal. With three rows, removing row 1
                // keeps 1, which then holds the former row 2. Removing row 2, the last, gives 2 >=
                // 2 and wraps to row 0.
                int count = wsDocuments.Items.Count;
                if (selectedposition >= count - 1)
                    selectedposition = 0;
                if (wsDocumentsUserControl1.RemoveItem(conflict))
                {
                    // clear the controls
                    this.ClearOtherControls();
                    bool bSuccessfullyResolved = false;
                    if (_Sync != null && !bAlreadyResolved)
                    {
                            try
                            {
                                // Resolve the conflict
                                if (imandoc != null)
                                {
                                    // When both documents are passed, resolveConflict runs twice,
                                    // and the result of the offline call is the one kept.
                                    bSuccessfullyResolved = _Sync.resolveConflict(conflict, imandoc.Number, imandoc.Version, imandoc.EditDate);
                                }
                                if (osdoc != null)
                                {
                                    bSuccessfullyResolved = _Sync.resolveConflict(conflict, osdoc.Number, osdoc.Version, osdoc.EditDate);
                                }
                            }
                            catch (System.Exception exp)
                            {
                                ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_RESOLVEERROR, exp.Message);
                            }

                            if (bSuccessfullyResolved)
                            {
                                this._offlineDocument = null;
                                this._OnlineDocument = null;
                                // select the next item

                                if (onlyoneitem == false)
                                {
                                    // Skipped when the removed item was the only one, since the
                                    // list is then empty and has no row at that index.
                                    wsDocuments.Items[selectedposition].Selected = true;
                                    wsDocuments.Focus();
                                }
                                return true;
                            }
					}
					// Reached when _Sync is null, the conflict was already resolved, or resolving
					// failed or threw. The selection and both documents are dropped and false is
					// returned.
					this._SelItem = null;
					this._offlineDocument = null;
					this._OnlineDocument = null;
				}
			}
            // Also returned when conflict is null or the document list did not find and remove the
            // item.
            return false;
		}

		/// <summary>
		/// Close the given form.
		/// </summary>
		/// <param name="form"></param>
		public void CloseForm(WsConflictResolutionForm form)
		{
			// if all the conflicts are resolved, close the form 
			ListView wsDocuments = this.wsDocumentsUserControl1.GetListView();
			// Only an empty list closes the form; any remaining conflict keeps it open.
			if (wsDocuments.Items.Count == 0)
			{
				form.Close();
			}
		}

		/// <summary>
		/// Set the status text in the dialog parent
		/// </summary>
		public void SetStatusText(string str)
		{
		}

        /// <summary>
        /// Helper routine which converts and de-transparentizes the incoming bitmap
        /// resources.
        /// </summary>
        public static Bitmap GetLargeBitmapFromResource(object Image)
        {
            // An Icon is redrawn at SystemInformation.IconSize and converted to a new Bitmap.
            // Anything else must be a Bitmap or the cast throws, and that same Bitmap object is
            // made transparent in place and returned. Null input returns null.
            Bitmap ret = null;
            object tempImage = Image;

            if (tempImage != null)
            {
                if (tempImage is System.Drawing.Icon)
                    ret = new System.Drawing.Icon(tempImage as System.Drawing.Icon, SystemInformation.IconSize).ToBitmap();
                else
                {
                    Bitmap orgBitmap = (Bitmap)tempImage;
                    orgBitmap.MakeTransparent();
                    ret = orgBitmap;
                }
            }
            return ret;
        }
        #endregion

        #region Private Methods

		private void WsConflictUserControl_Load(object sender, EventArgs e)
		{
            // The image goes through GetLargeBitmapFromResource, so an icon resource is scaled to
            // the system icon size.
            pictureBox1.Image = GetLargeBitmapFromResource(ValvoDorource.IDI_M_RESOLED_CONFLICT);
            // Overlay draws the text over the image on these three radio buttons.
            rdAsNewVer.TextImageRelation = TextImageRelation.Overlay;
            rdAsNewDoc.TextImageRelation = TextImageRelation.Overlay;
            rdAsLocalCopy.TextImageRelation = TextImageRelation.Overlay;
        }

        /// <summary>
        /// Initialize the document list for the control
        /// </summary>
        public void InitDocList()
        {
            // The applier is built from _dms, so SetIManDMS must run before this. Its
            // synchronization errors go to WSProfiles.ProfileErrorsHandler.
            _SyncApplier = new SynchronousChangeApplier(_dms);
            _SyncApplier.SynchronizationErrors += new SynchronizationErrorsHandler(WSProfiles.ProfileErrorsHandler);
            // Each call adds one more subscription to SelectedDocs. The applier must exist before
            // the first selection, because EnableDisableControlsFromConflictType calls it.
            this.wsDocumentsUserControl1.SelectedDocs += new WsDocumentsUserControl.DocumentSelectionDelegate(this.SelectedDocuments);
            if (_Sync != null)
            {
                // Get all the conflicts
                System.Collections.IEnumerable conflicts = null;

                try
                {
                    // A failure here shows an error and leaves conflicts null, so the list stays
                    // empty and Resolve stays disabled.
                    conflicts = _Sync.getConflicts();
                }
                catch (System.Exception exp)
                {
                    ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_FAILEDTOGETCONFLICTS, exp.Message);
                }
                btnResolve.Enabled = false;
                if (conflicts != null)
                {
                    foreach (IOSDocumentConflict conflict in conflicts)
                    {
                        if (conflict != null)
                        {
                            // Get the offline document
                            IOSDocument offDoc = GetOffSiteDoc(conflict);
                            // A conflict whose offline document cannot be opened is not listed.
                            // Instead it is marked resolved against the online document's number,
                            // version and edit date, and any failure in doing so is ignored.
                            if (offDoc == null)
                            {
                                if (_Sync != null)
                                {
                                    // This conflict should not be in the list... resolve.
                                    try
                                    {
                                        IManDocument imandoc = GetOnlineDocument(conflict);
                                        if (imandoc != null)
                                            _Sync.resolveConflict(conflict, imandoc.Number, imandoc.Version, imandoc.EditDate);
                                    }
                                    catch
                                    {
                                        //  doc must not be there anymore.
                                    }
                                }
                            }
                            else
                            {
                                wsDocumentsUserControl1._ServerName = offDoc.Database.Session.ServerName;
                                wsDocumentsUserControl1.AddItem(conflict);
                                btnResolve.Enabled = true;
                            }
                        }
                    }
                    // Runs only when getConflicts returned a collection.
                    wsDocumentsUserControl1.SelectItem();
                }
            }
		}

        /// <summary>
        /// Get the selected document
        /// </summary>
        /// <param name="Control"></param>
        /// <param name="SelectedItems"></param>
        private void SelectedDocuments(object Control, ListView.SelectedListViewItemCollection SelectedItems)
        {
            // Keeps the event's collection, so GetItemIndex and btnResolve_Click see the list's
            // selection as it stands when they run.
            _SelectedConflictItems = SelectedItems;
            // Only the first selected item drives the displayed details and _conflictDoc.
            _SelItem = SelectedItems[0];
            if (_SelItem != null) // contolled by multiselect = false
            {
                // Get the conflict
                IOSDocumentConflict conflict = (IOSDocumentConflict)_SelItem.Tag;
                // An item whose Tag holds no conflict keeps the previous _conflictDoc and the
                // details already on screen.
                if (conflict != null)
                {
                    this._conflictDoc = conflict;
                    DisplayDocInfo(conflict);
                }
            }
            else
                _conflictDoc = null;
            // Runs for every selection change, including one whose Tag was null.
            EnableDisableControlsFromConflictType(SelectedItems);
        }

        /// <summary>
        /// This routine returns the online document for the conflict
        /// </summary>
        /// <param name="conflictdoc"></param>
        /// <returns></returns>
        public IManDocument GetOnlineDocument(IOSDocumentConflict conflictdoc)
        {
            // Finds the online database whose name matches the conflict's DatabaseName, ignoring
            // case, and takes the first match across the sessions in order. It then opens the
            // conflict's document number and version in that database. Any failure while searching
            // or opening is swallowed and gives null, which callers treat as the online document
            // being absent.
            IManDocument imandoc = null;
            if (_dms != null)
            {
                IManDatabase imandatabase = null;

                // Locate the database needed
                try
                {
                    foreach (IManSession imansession in _dms.Sessions)
                    {
                        bool bfound = false;
                        foreach (IManDatabase imandb in imansession.Databases)
                        {
                            if (imandb.Name.ToUpper().CompareTo(conflictdoc.DatabaseName.ToUpper()) == 0)
                            {
                                imandatabase = imandb;
                                bfound = true;
                                break;
                            }
                        }
                        if (bfound)
                            break;
                    }
                }
                catch
                {

                }

                // Open the document
                try
                {
                    if (imandatabase != null)
                    {
                        // DocNum is cast to int for GetDocument.
                        imandoc = imandatabase.GetDocument((int)conflictdoc.DocNum, conflictdoc.Version);
                    }
                }
                catch
                {
                    // must have been deleted 
                }
            }
            return imandoc;
        }
        /// <summary>
        /// This method will populate the dialog with the conflict information.
        /// </summary>
        /// <param name="conflictdoc"></param>
        private void DisplayDocInfo(IOSDocumentConflict conflictdoc)
        {
            #region Online / read-only
            // First the online version... note that the online may not exist and thus
            // we have a conflict
            try
            {
                // The online part runs first because the reason section below reads
                // _OnlineDocument to name the user.
                IManDocument imandoc = null;
                imandoc = GetOnlineDocument(conflictdoc);
                if (imandoc != null)
                {
                    // Save this online document
                    _OnlineDocument = imandoc;
                    DisplayOnlineInformation(imandoc);
                    this.btnOnlineViewProfile.Enabled = true;
                    this.btnOnlineViewDoc.Enabled = true;
                }
                else
                {
                    // A missing online document clears the online label and disables both online
                    // buttons.
                    _OnlineDocument = null;
                    // Clear the online controls
                    ClearOnlineControls();

                    this.btnOnlineViewProfile.Enabled = false;
                    this.btnOnlineViewDoc.Enabled = false;
                }
            }
            catch
            {
                // must have been deleted 
                _OnlineDocument = null;
                ClearOnlineControls();

                this.btnOnlineViewProfile.Enabled = false;
                this.btnOnlineViewDoc.Enabled = false;
            }
            #endregion

            #region Offline
            try
            {
                IOSDocument osdoc = null;

                // GetOffSiteDoc shows its own error dialogs, so a failed lookup here can show a
                // dialog even when it returns null without throwing.
                osdoc = GetOffSiteDoc(conflictdoc);

                if (osdoc != null)
                {
                    _offlineDocument = osdoc;
                    DisplayOfflineInformation(osdoc);
                    this.btnOfflineViewDoc.Enabled = true;
                    this.btnOfflineViewProfile.Enabled = true;
                }
                else
                {
                    _offlineDocument = null;
                    // Cleared here, but the reason section below writes it again for this
                    // conflict.
                    reason.Text = "";
                    // Clear the offline information
                    ClearOfflineControls();

                    this.btnOfflineViewDoc.Enabled = false;
                    this.btnOfflineViewProfile.Enabled = false;
                }

            }
            catch (System.Exception exp)
            {
                // An exception here shows an error and returns early, so the reason text from the
                // previous selection stays on screen.
                ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_OFFLINEDOCDISPLAYERROR, exp.Message);
                return;
            }
            #endregion

            #region Conflict Reason
            // Determine the conflcit type
            // if the offline user name is available, get the full name
            try
            {
                // userfullname starts empty so each case can fall back to its message key ending
                // in 1, which takes no name, whenever the user cannot be read.
                string userfullname = "";
                string reasonstring = null;
                if (conflictdoc != null)
                {
                    // A conflict type without a case leaves reasonstring null, and the reason box
                    // then shows nothing.
                    switch (conflictdoc.ConflictType)
                    {

                        case eConflictType.OfflineDocumentDeleted:
                            // File Server
                            reasonstring = rm.GetString("IDS_FileServer");

                            break;

                        case eConflictType.OnlineDocumentDeleted:
                            // online document delted
                            reasonstring = rm.GetString("IDS_OnlineDocumentDeleted");
                            break;

                        case eConflictType.OnlineVersionDeleted:
                            // version not found
                            reasonstring = rm.GetString("IDS_OnlineVersionDeleted");
                            break;

                        case eConflictType.OnlineSecurityChangedOnly:
                            // security records modified only
                            reasonstring = rm.GetString("IDS_OnlineSecurityChangeOnly");
                            break;

                        // Checked-out and locked conflicts take the user from imProfileInUseBy,
                        // edited and profile-only conflicts from imProfileLastUser, and
                        // new-version conflicts from imProfileOperator. Each lookup swallows its
                        // own failure.
                        case eConflictType.CheckedOnlineBadProfileOnly:
                            // profile changes to a checked out document
                            try
                            {
                                if (_OnlineDocument != null)
                                {
                                    IManUser userx = _OnlineDocument.GetAttributeByID(imProfileAttributeID.imProfileInUseBy) as IManUser;
                                    if (userx != null)
                                    {
                                        userfullname = userx.FullName;
                                    }
                                }
                            }
                            catch
                            {
                                // unable to get the user 
                            }
                            if (userfullname.Length == 0)
                                reasonstring = rm.GetString("IDS_OnlinedocumentcheckedOut1");
                            else
                                reasonstring = String.Format(rm.GetString("IDS_OnlinedocumentcheckedOut"), userfullname);
                            break;

                        case eConflictType.OnlineDocumentLocked:
                            // document locked by another user
                            try
                            {
                                if (_OnlineDocument != null)
                                {
                                    IManUser userx = _OnlineDocument.GetAttributeByID(imProfileAttributeID.imProfileInUseBy) as IManUser;
                                    if (userx != null)
                                    {
                                        userfullname = userx.FullName;
                                    }
                                }
                            }
                            catch
                            {
                                // unable to get the user 
                            }

                            if (userfullname.Length == 0)
                                reasonstring = rm.GetString("IDS_OnlineDoucmentLocked1");
                            else
                                reasonstring = System.String.Format(rm.GetString("IDS_OnlineDoucmentLocked"), userfullname);
                            break;

                        case eConflictType.OnlineDocumentArchived:
                            // document archived 
                            reasonstring = System.String.Format(rm.GetString("IDS_OnlineDocumentArchived"));
                            break;

                        case eConflictType.CheckedInBadProfileOnly:
                            // profile changes to the document but not modified
                            try
                            {
                                if (_OnlineDocument != null)
                                {
                                    IManUser userx = _OnlineDocument.GetAttributeByID(imProfileAttributeID.imProfileLastUser) as IManUser;
                                    if (userx != null)
                                    {
                                        userfullname = userx.FullName;
                                    }
                                }
                            }
                            catch
                            {
                                // unable to get the user 
                            }
                            if (userfullname.Length == 0)
                                reasonstring = rm.GetString("IDS_OnlineProfilemodifiedOnly1");
                            else
                                reasonstring = System.String.Format(rm.GetString("IDS_OnlineProfilemodifiedOnly"), userfullname);
                            break;

                        case eConflictType.OnlineDocumentEdited:
                            // document modified only
                            try
                            {
                                if (_OnlineDocument != null)
                                {
                                    IManUser userx = _OnlineDocument.GetAttributeByID(imProfileAttributeID.imProfileLastUser) as IManUser;
                                    if (userx != null)
                                    {
                                        userfullname = userx.FullName;
                                    }
                                }
                            }
                            catch
                            {
                                // unable to get the user 
                            }
                            if (userfullname.Length == 0)
                                reasonstring = rm.GetString("IDS_OnlineDocumentModified1");
                            else
                                reasonstring = System.String.Format(rm.GetString("IDS_OnlineDocumentModified"), userfullname);

                            break;

                        case eConflictType.OnlineNewVersionCreated:
                            // new version created 
                            try
                            {
                                if (_OnlineDocument != null)
                                {
                                    IManUser userx = _OnlineDocument.GetAttributeByID(imProfileAttributeID.imProfileOperator) as IManUser;
                                    if (userx != null)
                                    {
                                        userfullname = userx.FullName;
                                    }
                                }
                            }
                            catch
                            {
                                // unable to get the user 
                            }
                            if (userfullname.Length == 0)
                                reasonstring = rm.GetString("IDS_OnlineNewVersionCreated1");
                            else
                                reasonstring = System.String.Format(rm.GetString("IDS_OnlineNewVersionCreated"), userfullname);
                            break;

                        case eConflictType.OnlineNewVersionCreatedAndCheckedOut:
                            // new version created and checked out
                            try
                            {
                                if (_OnlineDocument != null)
                                {
                                    IManUser userx = _OnlineDocument.GetAttributeByID(imProfileAttributeID.imProfileOperator) as IManUser;
                                    if (userx != null)
                                    {
                                        userfullname = userx.FullName;
                                    }
                                }
                            }
                            catch
                            {
                                // unable to get the user 
                            }
                            if (userfullname.Length == 0)
                                reasonstring = rm.GetString("IDS_OnlineNewVersionCreatedAndCheckedou1");
                            else
                                reasonstring = System.String.Format(rm.GetString("IDS_OnlineNewVersionCreatedAndCheckedou"), userfullname);
                            break;

                        case eConflictType.OnlineFolderNotFound:
                            // folder missing or deleted
                            reasonstring = rm.GetString("IDS_OnlineFolderNotfound");
                            break;

                        case eConflictType.OnlineFolderAccessRevoked:
                            // folder access revoked
                            reasonstring = rm.GetString("IDS_OnlinefolderAccessRevoked");
                            break;

                        case eConflictType.OnlineFolderCheckDocumentRemoved:
                            // folder content removed
                            reasonstring = rm.GetString("IDS_OnlineFoldercontentRemoved");
                            break;

                        // Chooses between the bad-profile message and the failed-call message
                        // according to the conflict's OnUpdatedError.
                        case eConflictType.OnUpdatedErrorOccured:
                            // OnUpdated call failed or callback returned a bad profile 
                            if (conflictdoc.OnUpdatedError == eOnUpdatedError.OnUpdateErrorBadProfile)
                                reasonstring = rm.GetString("IDS_BADPROFILE1");
                            else
                                reasonstring = rm.GetString("IDS_OnUpdateCallfailed");
                            break;
                    }
                    reason.Text = reasonstring;
                }
                else
                    reason.Text = "";
            }
            catch (System.Exception exp)
            {
                reason.Text = "";
                ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_FAILEDCONFLICTREASON, exp.Message);
            }
            #endregion
        }
        /// <summary>
        /// Will enable or disable the radio buttons for the given conflicts
        /// </summary>
        /// <param name="conflicts"></param>
        private void EnableDisableControlsFromConflictType(ListView.SelectedListViewItemCollection conflicts)
        {
            try
            {
                foreach (ListViewItem lvi in conflicts)
                {
                    IOSDocumentConflict conflictdoc = (IOSDocumentConflict)lvi.Tag;
                    // get the offline document
                    IOSDocument osdoc = GetOffSiteDoc(conflictdoc);
                    // get the online doc
                    IManDocument imandoc = GetOnlineDocument(conflictdoc);

                    // Get the sync actions
                    SYNCHRONIZATION_ERRORS error;
                    // The allowed actions come from the offline document. They gate the
                    // new-version, new-document and overwrite-online choices below.
                    SYNCHRONIZATION_ACTIONS syncactions = _SyncApplier.GetSyncActions(osdoc, out error);

                    // Clear all the radio buttons
                    this.rdAsNewVer.Checked = false;
                    // Every option is first reset to unchecked and disabled, so only the branch
                    // for this conflict type can enable anything. A type that matches no branch
                    // leaves all five disabled.
                    this.rdAsNewVer.Enabled = false;
                    this.rdAsNewDoc.Enabled = false;
                    this.rdAsNewDoc.Checked = false;
                    this.rdAsLocalCopy.Enabled = false;
                    this.rdAsLocalCopy.Checked = false;
                    this.rdOverwriteOnline.Enabled = false;
                    this.rdOverwriteOnline.Checked = false;
                    this.rdOverwriteOffline.Enabled = false;
                    this.rdOverwriteOffline.Checked = false;
                    // selectively enable things
                    if (conflictdoc.ConflictType == eConflictType.OfflineDocumentDeleted)
                    {
                        this.rdAsNewVer.Enabled = false;
                        this.rdAsNewDoc.Enabled = false;
                        this.rdAsLocalCopy.Enabled = false;
                        this.rdOverwriteOnline.Enabled = false;
                        // Overwriting the offline copy requires the online document to exist.
                        if (imandoc != null)
                            this.rdOverwriteOffline.Enabled = true;
                    }
                    if ((conflictdoc.ConflictType == eConflictType.OnlineDocumentDeleted) ||
                        (conflictdoc.ConflictType == eConflictType.OnlineDocumentArchived))
                    {
                        this.rdAsNewVer.Enabled = false;
                        // For a deleted or archived online document, a new document is offered
                        // only when the applier allows SYNCH_NEW_DOCUMENT, and a local copy is
                        // always offered.
                        if ((syncactions & SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT) != 0)
                            this.rdAsNewDoc.Enabled = true;
                        else
                            this.rdAsNewDoc.Enabled = false;
                        this.rdAsLocalCopy.Enabled = true;
                        // imandoc may be null here when the online document is missing. Overwriting
                        // online is offered only when the online document is present and
                        // not indexable.
                        if (((syncactions & SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL) != 0) && imandoc != null && !imandoc.Indexable)
                            this.rdOverwriteOnline.Enabled = true;
                        else
                            this.rdOverwriteOnline.Enabled = false;
                        this.rdOverwriteOffline.Enabled = false;
                    }
                    if (conflictdoc.ConflictType == eConflictType.OnlineVersionDeleted)
                    {
                        // When the online version is gone, new version and new document each
                        // follow their own sync action bit, local copy is always offered, and
                        // neither overwrite is offered.
                        if ((syncactions & SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION) != 0)
                            this.rdAsNewVer.Enabled = true;
                        else
                            this.rdAsNewVer.Enabled = false;
                        if ((syncactions & SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT) != 0)
                            this.rdAsNewDoc.Enabled = true;
                        else
                            this.rdAsNewDoc.Enabled = false;
                        this.rdAsLocalCopy.Enabled = true;
                        this.rdOverwriteOnline.Enabled = false;
                        this.rdOverwriteOffline.Enabled = false;
                    }
                    if ((conflictdoc.ConflictType == eConflictType.CheckedInBadProfileOnly) ||
                        (conflictdoc.ConflictType == eConflictType.OnlineDocumentEdited) ||
                        (conflictdoc.ConflictType == eConflictType.OnlineNewVersionCreated) || 
                        (conflictdoc.ConflictType == eConflictType.OnlineFolderNotFound) ||
                        (conflictdoc.ConflictType == eConflictType.OnlineFolderAccessRevoked) ||
                        (conflictdoc.ConflictType == eConflictType.OnlineFolderCheckDocumentRemoved) ||
                        (conflictdoc.ConflictType == eConflictType.OnUpdatedErrorOccured))
                    {
                        // For edited, new-version, profile-only, folder and OnUpdated conflicts,
                        // new version and new document follow their sync action bits and local
                        // copy is always offered.
                        if ((syncactions & SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION) != 0)
                            this.rdAsNewVer.Enabled = true;
                        else
                            this.rdAsNewVer.Enabled = false;
                        if ((syncactions & SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT) != 0)
                            this.rdAsNewDoc.Enabled = true;
                        else
                            this.rdAsNewDoc.Enabled = false;
                        this.rdAsLocalCopy.Enabled = true;
                        // Overwrite online needs SYNCH_REPLACE_ORIGINAL and a non-indexable online
                        // document, and is not offered for OnlineDocumentEdited. When the outer
                        // test fails, the option stays disabled from the reset above.
                        if (((syncactions & SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL) != 0) && !imandoc.Indexable)
                            if (conflictdoc.ConflictType != eConflictType.OnlineDocumentEdited)
                            {
                                this.rdOverwriteOnline.Enabled = true;
                            }
                            else
                            {
                                this.rdOverwriteOnline.Enabled = false;
                            }
                        // A locally created offline document cannot overwrite the offline copy.
                        // Otherwise that choice requires the online document.
                        if (osdoc.LocallyCreated)
                            this.rdOverwriteOffline.Enabled = false;
                        else
                            if (imandoc != null)
                                this.rdOverwriteOffline.Enabled = true;
                    }
                    if ((conflictdoc.ConflictType == eConflictType.CheckedOnlineBadProfileOnly) ||
                        (conflictdoc.ConflictType == eConflictType.OnlineDocumentLocked) ||
                        (conflictdoc.ConflictType == eConflictType.OnlineSecurityChangedOnly) ||
                        (conflictdoc.ConflictType == eConflictType.OnlineNewVersionCreatedAndCheckedOut))
                    {
                        // For checked-out, locked, security-only and checked-out new-version
                        // conflicts, neither new version nor overwrite online is offered.
                        this.rdAsNewVer.Enabled = false;
                        if ((syncactions & SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT) != 0)
                            this.rdAsNewDoc.Enabled = true;
                        else
                            this.rdAsNewDoc.Enabled = false;
                        this.rdAsLocalCopy.Enabled = true; 
                        this.rdOverwriteOnline.Enabled = false;
                        if (imandoc != null)
                            this.rdOverwriteOffline.Enabled = true;
                    }
                    // check the first enabled option and stop
                    if ((this.rdAsNewVer.Enabled == true) &&
                        this._SyncApplier.DefaultSyncAction == SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION)
                    {
                        // Checks one option and returns, so the first selected conflict with any
                        // enabled option decides the radios. The priority is new version when it
                        // is the applier's DefaultSyncAction, then overwrite online, new document,
                        // new version, overwrite offline and local copy. When nothing is enabled,
                        // the loop moves on to the next selected item.
                        this.rdAsNewVer.Checked = true;
                        return;
                    }
                    else if (this.rdOverwriteOnline.Enabled == true)
                    {
                        this.rdOverwriteOnline.Checked = true;
                        return;
                    }
                    else if (this.rdAsNewDoc.Enabled == true)
                    {
                        this.rdAsNewDoc.Checked = true;
                        return;
                    }
                    else if (this.rdAsNewVer.Enabled == true)
                    {
                        this.rdAsNewVer.Checked = true;
                        return;
                    }
                    else if (this.rdOverwriteOffline.Enabled == true)
                    {
                        this.rdOverwriteOffline.Checked = true;
                        return;
                    }
                    else if (this.rdAsLocalCopy.Enabled == true)
                    {
                        this.rdAsLocalCopy.Checked = true;
                        return;
                    }
                }
            }
            catch (System.Exception exp)
            {
                // Any exception, such as a failed GetSyncActions, shows one error and leaves the
                // radios in whatever state they had reached.
                ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_FAILEDSYNCOPTIONS, exp.Message);
            }
        }

		/// <summary>
		/// Works out the options for all given conflicts at once as SYNC_OPTIONS bits in one byte,
		/// starting from OFF_LOCAL, then enables and checks each radio whose bit is still set. For
		/// example, one item with an online document whose actions include new version, new
		/// document and replace original gives 1, then 1|4 = 5, then 5|16 = 21, then 21|8 = 29,
		/// then 29|2 = 31.
		/// </summary>
		private void EnableDisableControls(ListView.SelectedListViewItemCollection conflicts)
		{
			// init the current item to local copy
			byte syncoptions = (byte)SYNC_OPTIONS.OFF_LOCAL;
			IOSDocument offlineDoc = null;
			IManDocument onlinedoc = null;
			foreach (ListViewItem lvi in conflicts)
			{
				// Get the conflict
				IOSDocumentConflict conflict = (IOSDocumentConflict)lvi.Tag;

				// Get the offline document
				if (conflict != null)
				{
					// get the offline document
					offlineDoc = GetOffSiteDoc(conflict);
					// A conflict without an offline document adds nothing and leaves the byte as
					// it was.
					if (offlineDoc != null)
					{
						// Get the online Document
						onlinedoc = GetOnlineDocument(conflict);

						// OFF_OVERWRITE is added only while the byte is exactly OFF_LOCAL, which
						// holds for the first item that has an online document. A later item
						// without an online document removes it again.
						if ((onlinedoc != null) && (syncoptions == (byte)SYNC_OPTIONS.OFF_LOCAL))
						{
							// set offline overwrite
							syncoptions = (byte)(syncoptions | (byte)SYNC_OPTIONS.OFF_OVERWRITE);
						}
                        else
                            if (onlinedoc == null)
                            {
                                // clear offline overwrite
                                syncoptions = (byte)(syncoptions & ~((byte)SYNC_OPTIONS.OFF_OVERWRITE));
                            }
						// Get the sync actions
						SYNCHRONIZATION_ERRORS error;
						SYNCHRONIZATION_ACTIONS syncactions = _SyncApplier.GetSyncActions(offlineDoc, out error);

						if ((syncactions & SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION) != 0)
						{
							// OFF_NEW_VER is added only when the byte is exactly 5, local copy
							// plus offline overwrite. Otherwise the mask 0x1F keeps bits 0 to 4,
							// so every flag, OFF_NEW_VER included, keeps its current state.
							if (syncoptions == (byte)(SYNC_OPTIONS.OFF_LOCAL | SYNC_OPTIONS.OFF_OVERWRITE))
							{
								syncoptions = (byte)(syncoptions | (byte)SYNC_OPTIONS.OFF_NEW_VER);
							}
							else
							{
								syncoptions = (byte)(syncoptions & 0x1F);
							}
						}
						else // clear new ver
						{
							syncoptions = (byte)(syncoptions & ~((byte)SYNC_OPTIONS.OFF_NEW_VER));
						}

						// The new-document and online-overwrite bits follow the latest item only:
						// each set or clear replaces whatever earlier items gave.
						if ((syncactions & SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT) != 0)
						{
							// set offline new doc
							syncoptions = (byte)(syncoptions | (byte)SYNC_OPTIONS.OFF_NEW_DOC);
						}
						else // clear new doc
						{
							syncoptions = (byte)(syncoptions & ~((byte)SYNC_OPTIONS.OFF_NEW_DOC));
						}

						if ((syncactions & SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL) != 0)
						{
							// set online overwrite
							syncoptions = (byte)(syncoptions | (byte)SYNC_OPTIONS.ON_OVERWRITE);
						}
						else // clear online overwrite
						{
							syncoptions = (byte)(syncoptions & ~((byte)SYNC_OPTIONS.ON_OVERWRITE));
						}

					}
				}
			}

			// Enable and disable the radio buttons
			bool bFirstCheck = false;
			// Each radio whose bit is set is enabled and checked, in this order. bFirstCheck
			// records that one was, so rdAsLocalCopy is enabled but left unchecked whenever
			// another option is available.
			if ((byte)(syncoptions & (byte)SYNC_OPTIONS.OFF_OVERWRITE) != 0)
			{
				rdOverwriteOffline.Enabled = true;
				rdOverwriteOffline.Checked = true;
				if (bFirstCheck == false)
					bFirstCheck = true;
			}
			else
			{
				rdOverwriteOffline.Enabled = false;
				rdOverwriteOffline.Checked = false;
			}

			if ((byte)(syncoptions & (byte)SYNC_OPTIONS.OFF_NEW_DOC) != 0)
			{
				rdAsNewDoc.Enabled = true;
				rdAsNewDoc.Checked = true;
				bFirstCheck = true; 
			}
			else
			{
				rdAsNewDoc.Enabled = false;
				rdAsNewDoc.Checked = false;
			}

			if ((byte)(syncoptions & (byte)SYNC_OPTIONS.ON_OVERWRITE) != 0)
			{
				rdOverwriteOnline.Enabled = true;
				rdOverwriteOnline.Checked = true;
				if (bFirstCheck == false)
					bFirstCheck = true;
			}
			else
			{
				rdOverwriteOnline.Enabled = false;
				rdOverwriteOnline.Checked = false;
			}

			if ((byte)(syncoptions & (byte)SYNC_OPTIONS.OFF_NEW_VER) != 0)
			{
				rdAsNewVer.Enabled = true;
				rdAsNewVer.Checked = true;
				if (bFirstCheck == false)
					bFirstCheck = true;
			}
			else
			{
				rdAsNewVer.Enabled = false;
				rdAsNewVer.Checked = false;
			}

			if ((byte)(syncoptions & (byte)SYNC_OPTIONS.OFF_LOCAL) != 0)
			{
				rdAsLocalCopy.Enabled = true;
				if (bFirstCheck == false)
				{
					rdAsLocalCopy.Checked = true;
				}
			}
			else
			{
				rdAsLocalCopy.Enabled = false;
				rdAsLocalCopy.Checked = false;
			}

		}
		/// <summary>
		/// Get the offline document for the conflict...
		/// </summary>
		/// <param name="conflict"></param>
		public  IOSDocument GetOffSiteDoc(IOSDocumentConflict conflict)
		{
			// Finds the offline database by case-insensitive name across the offline DMS sessions,
			// stopping at the first match, and opens the conflict's document number and version
			// through it. The database is used as an IManDatabase and the result as an
			// IOSDocument, and a failed cast in either step gives null. Each failure shows its own
			// error dialog, and the method then returns null instead of throwing.
			IOSDocument offlinedoc = null;

			try
			{
				if (_osdms != null)
				{
					IOSDatabase imandbase = null;

					// Locate the database needed
					try
					{
						foreach (IOSSession imansession in _osdms.Sessions)
						{
							foreach (IOSDatabase imandb in imansession.Databases)
							{
								if (imandb.Name.ToUpper().CompareTo(conflict.DatabaseName.ToUpper()) == 0)
								{
									imandbase = imandb;
									break;
								}
							}
                            // Also ends the outer loop once a match is found, so the first
                            // matching session wins.
                            if (imandbase != null)
                            {
                                break;
                            }
						}
					}
					catch (System.Exception exp)
					{
						ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_FAILEDTOGETOFFLINEDB, exp.Message);
					}

					IManDatabase imanDatabase = imandbase as IManDatabase;

					try
					{
						// Open the document
						if (imanDatabase != null)
						{
							offlinedoc = imanDatabase.GetDocument((int)conflict.DocNum, conflict.Version) as IOSDocument;
						}
					}
					catch (System.Exception exp)
					{
						ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_FAILEDTOGETOFFLINEDOC, exp.Message);
					}
				}
			}
			catch (System.Exception exp)
			{
                ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_GETDOCUMENTERROR, exp.Message);
			}
			return offlinedoc;
		}
		/// <summary>
		/// Called to resolve the conflict....
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnResolve_Click(object sender, System.EventArgs e)
		{
			// Call the caller to resolve.
			if (ResolveConflict != null)
			{
				// The subscriber does the resolving. This control only passes the option recorded
				// from the radios and the current selection, and without a subscriber the click
				// does nothing.
				ResolveConflict(this._resolveOpt, this._SelectedConflictItems);
			}
		}
		/// <summary>
		/// Display information about the online document
		/// </summary>
		/// <param name="imandoc"></param>
		private void DisplayOnlineInformation(IManDocument imandoc)
		{
			if (imandoc == null)
				return;

			try
			{
				// Refreshes the document before its edit date, edit time and last user are read.
				imandoc.Refresh();
				// Get user name
				// Get date modified
				string username = "";
				string datetimestr = "";

				try
				{
					// Get the last modified 
					DateTime edited = (DateTime)imandoc.GetAttributeByID(imProfileAttributeID.imProfileEditDate);
					// Date and time are separate attributes: the date part comes from
					// imProfileEditDate and the time part from imProfileEditTime, joined by a
					// space. If either cast fails, the string stays empty.
					DateTime edittime = (DateTime)imandoc.GetAttributeByID(imProfileAttributeID.imProfileEditTime);

					datetimestr = edited.ToShortDateString() + " " + edittime.ToShortTimeString();
				}
				catch
				{
				}

				try
				{
					// A missing last user leaves the name empty, and the label is still formatted
					// with whatever could be read.
					username = imandoc.LastUser.Name.ToUpper();
				}
				catch
				{

				}
                // Arguments are passed in order, so the format's {0} receives the user name and
                // {1} the date and time.
                OnlineModified.Text = string.Format(rm.GetString("IDS_ONMODIFIED"), username, datetimestr);
			}
			catch
			{
			}
		}

		private void ClearOnlineControls()
		{
			OnlineModified.Text = "";
		}

		/// <summary>
		/// Display information about the offline document
		/// </summary>
		/// <param name="offdoc"></param>
		private void DisplayOfflineInformation(IOSDocument offdoc)
		{
			if (offdoc == null)
				return;

			try
			{
				string datetimestr = "";
				string username = "";

				try
				{
					// Unlike the online side, each failed read shows an error dialog, and the
					// label is still written with the empty parts.
					username = offdoc.LastUser.ToUpper();
				}
				catch (System.Exception exp)
				{
					ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_FAILEDOFFLINELASTUSER, exp.Message);
				}
				try
				{
                    // The date comes from EditDate and the time from the imProfileEditTime
                    // attribute.
                    datetimestr = offdoc.EditDate.ToShortDateString() + " " + ((DateTime)offdoc.GetAttributeValueByID(imProfileAttributeID.imProfileEditTime)).ToShortTimeString();
				}
				catch (System.Exception exp)
				{
					ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_FAILEDOFFLINEEDITDATETIME, exp.Message);
				}
                OfflineModified.Text = string.Format(rm.GetString("IDS_OFFMODIFIED"), username, datetimestr);
			}
			catch(System.Exception exp)
			{
				ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_OFFLINEDOCDISPLAYERROR, exp.Message);
			}
		}

		private void ClearOfflineControls()
		{
			OfflineModified.Text = "";
		}

		private void ClearOtherControls()
		{
			// Each label is cleared only while its document field is still set, which is why
			// RemoveItem calls this before setting the fields to null. The reason box is always
			// cleared.
			if (this._OnlineDocument != null)
			{
				OnlineModified.Text = "";

			}
			if (this._offlineDocument != null)
			{
				OfflineModified.Text = "";
			}
			reason.Text = "";
		}
		/// <summary>
		/// Set the current resolve option
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rdAsNewVer_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only a change to checked updates _resolveOpt; the matching unchecked event is
			// ignored, and the same holds for the four handlers below.
			if (this.rdAsNewVer.Checked == true)
			{
				this._resolveOpt = ResolveOptions.NewVersion;
			}

		}

		private void rdAsNewDoc_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdAsNewDoc.Checked == true)
			{
				this._resolveOpt = ResolveOptions.NewDocument;
			}
		}

		private void rdOverwriteOffline_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdOverwriteOffline.Checked == true)
			{
				this._resolveOpt = ResolveOptions.OverwriteOffline;
			}
		}

		private void rdOverwriteOnline_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdOverwriteOnline.Checked == true)
			{
				this._resolveOpt = ResolveOptions.OverwriteOnline;
			}
		}

		private void rdAsLocalCopy_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdAsLocalCopy.Checked == true)
			{
				this._resolveOpt = ResolveOptions.LocalCopy;
			}
		}
		/// <summary>
		/// To view the offline document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOfflineViewDoc_Click(object sender, System.EventArgs e)
		{
			// Does nothing when the selection had no offline document.
			if (this._offlineDocument == null)
			{
				return;
			}
			this.ViewDocument(StatusMode.offline);
		}
		/// <summary>
		/// Get a local copy of the document 
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		private string GetLocalCopy(IManDocument doc)
		{
			// get a temp name for the file
			string tempFileName = Path.ChangeExtension(Path.GetTempFileName(), (doc).Extension);
			// Path.GetTempFileName creates an empty file under its returned name. The copy is
			// written in native format to that name with the document's extension instead, and
			// that path is returned.
			doc.GetCopy(tempFileName, imGetCopyOptions.imNativeFormat);
			return tempFileName;
		}
		/// <summary>
		/// Locate the database by the dbname from any open sessions in current dms
		/// </summary>
		/// <param name="dbName"></param>
		/// <returns></returns>
		private IManDatabase GetDatabaseByName(string dbName, bool online)
		{
			// it is running so lets get a handle to the DMS automation
			IManDatabase database = null;

			// online selects _dms; otherwise _osdms is used as an IManDMS. The first session whose
			// Databases.ItemByName finds dbName wins, a lookup that throws counts as not found,
			// and null means no session has the database.
			IManDMS tmp;
			if (online)
			{
				tmp = this._dms;
			}
			else
			{
				tmp = this._osdms as IManDMS;
			}
			foreach (IManSession session in tmp.Sessions)
			{
				// try to get the database
				try
				{
					database = session.Databases.ItemByName(dbName);
				}
				catch
				{
					// database is not in this session 
				}
				if (database != null)
					break;
			}
			return database;
		}
		/// <summary>
		/// Called to view the profile of the offline file
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOfflineViewProfile_Click(object sender, System.EventArgs e)
		{
			if (this._offlineDocument == null)
				return;

			try
			{
				IManDocument iman = this._offlineDocument as IManDocument;
				iman.Refresh();
				WSProfiles profiles = new WSProfiles(this._offlineDocument as IManDocument);
				// A locally created document, or one with no online counterpart, gets the
				// new-profile dialog. Otherwise the edit dialog receives both the offline and the
				// online document.
				if (this._offlineDocument.LocallyCreated || (this._OnlineDocument == null))
				{
					BringNewProfileDialog(this._offlineDocument, profiles);
				}
				else
				{
					BringEditProfileDialog(this._offlineDocument, this._OnlineDocument, profiles);
				}

			}
			catch (System.Exception exp)
			{
				ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_FAILEDTOVIEW, exp.Message);
			}
			return;
		}
		/// <summary>
		/// View the online or the offline document, depending on the mode
		/// </summary>
		/// <param name="mode"></param>
		private void ViewDocument(StatusMode mode)
		{
			try
			{
				// Runs the view command with a context that holds the parent window handle,
				// refresh turned off, and the one document chosen by mode. The document is wrapped
				// in DispatchWrapper so it is passed as a COM IDispatch. If that document is null,
				// the array passed is null.
				Com.Jaldenex.Worksite.iManExt.ContextItems citems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
				Com.Jaldenex.Worksite.iManExt.ICommand		cmp = new Com.Jaldenex.Worksite.iManExt.ViewCmdClass() as Com.Jaldenex.Worksite.iManExt.ICommand;

				// The parent window handle is passed as a 32-bit integer.
				citems.Add("ParentWindow", this.Parent.Handle.ToInt32());
				citems.Add("IManExt.Refresh", false);

				DispatchWrapper[] idispatch = null;
				System.Collections.Generic.List<DispatchWrapper> docs = new List<DispatchWrapper>();
				// Add the attachment array to the context
				if (this._OnlineDocument != null && mode == StatusMode.online)
				{
					docs.Add(new DispatchWrapper(_OnlineDocument));
				}
				if (this._offlineDocument != null && mode == StatusMode.offline)
				{
					docs.Add(new DispatchWrapper(_offlineDocument));
				}
				if (docs.Count > 0)
				{
					idispatch = new DispatchWrapper[docs.Count];
					docs.CopyTo(idispatch);
				}

				citems.Add("SelectedNRTDocuments", idispatch);

				cmp.Initialize(citems);

				cmp.Update();
				cmp.Execute();

				// The context entries are removed after Execute, in reverse order of adding.
				citems.Remove("SelectedNRTDocuments");
				citems.Remove("IManExt.Refresh");
				citems.Remove("ParentWindow");
			}
			catch (System.Exception exp)
			{
				ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_FAILEDTOVIEW, exp.Message);
			}
		}
		/// <summary>
		/// Called to view the online document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOnlineViewDoc_Click(object sender, System.EventArgs e)
		{
			// Returns when DisplayDocInfo found no online document for the selection.
			if (this._OnlineDocument == null)
			{
				return;
			}
			// Show the online document now
			this.ViewDocument(StatusMode.online);
		}

		private void btnOnlineViewProfile_Click(object sender, System.EventArgs e)
		{
			if (this._OnlineDocument == null)
			{
				return;
			}
			this.ViewProperties(StatusMode.online);
		}
		private void ViewProperties(StatusMode mode)
		{
			try
			{
				Com.Jaldenex.Worksite.iManExt.ContextItems citems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
				// Follows the same steps as ViewDocument but with the properties command, and
				// places the same array under both SelectedIManObjects and SelectedNRTDocuments.
				// It is called only in online mode; the offline profile goes through
				// btnOfflineViewProfile_Click.
				Com.Jaldenex.Worksite.iManExt.ICommand		cmp = new Com.Jaldenex.Worksite.iManExt2.IManPropertiesCmdClass() as Com.Jaldenex.Worksite.iManExt.ICommand;

				citems.Add("ParentWindow", this.Parent.Handle.ToInt32());
				citems.Add("IManExt.Refresh", false);

				DispatchWrapper[] idispatch = null;
				System.Collections.Generic.List<DispatchWrapper> docs = new List<DispatchWrapper>();

				if (this._OnlineDocument != null && mode == StatusMode.online)
				{
					docs.Add(new DispatchWrapper(_OnlineDocument));
				}
				if (this._offlineDocument != null && mode == StatusMode.offline)
				{
					docs.Add(new DispatchWrapper(_offlineDocument));
				}
				if (docs.Count > 0)
				{
					idispatch = new DispatchWrapper[docs.Count];
					docs.CopyTo(idispatch);
				}

				citems.Add("SelectedIManObjects", idispatch);
				citems.Add("SelectedNRTDocuments", idispatch);

				cmp.Initialize(citems);

				cmp.Update();
				cmp.Execute();

				citems.Remove("SelectedIManObjects");
				citems.Remove("SelectedNRTDocuments");
				citems.Remove("IManExt.Refresh");
				citems.Remove("ParentWindow");
			}
			catch (System.Exception exp)
			{
				ErrorHandling.DisplayError(this.Handle, ValvoDorource.IDS_PROPERTIESERROR, exp.Message);
			}
		}
		/// <summary>
		/// Go to the next selected item
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if (_SelItem != null)
			{
				// Moves the selection one row down and wraps. With 3 rows, pos 2 becomes 3, which
				// is not below count, so selection goes to row 0.
				ListView wsDocuments = _SelItem.ListView;

				int pos = wsDocuments.Items.IndexOf(_SelItem);

				int count = wsDocuments.Items.Count;
				wsDocuments.Items[pos].Selected = false;

				// Select the next item
				pos = pos + 1;
				if (pos >= count)
					pos = 0;
				wsDocuments.Items[pos].Selected = true;
				wsDocuments.Focus();
				ListViewItem lvi = wsDocuments.Items[pos];
				_SelItem = lvi;
			}
		}

		private void btnPrev_Click(object sender, System.EventArgs e)
		{
			if (_SelItem != null)
			{
				ListView wsDocuments = _SelItem.ListView;

				int pos = wsDocuments.Items.IndexOf(_SelItem);

				int count = wsDocuments.Items.Count;
				wsDocuments.Items[pos].Selected = false;

				// Select the previous item
				pos = pos - 1;
				// Wraps the other way. With 3 rows, pos 0 becomes -1, which is replaced by count -
				// 1 = 2.
				if (pos < 0)
					pos = count - 1;
				wsDocuments.Items[pos].Selected = true;
				wsDocuments.Focus();
				ListViewItem lvi = wsDocuments.Items[pos];
				_SelItem = lvi;
			}

		}

		private void wsDocumentsUserControl1_Load(object sender, System.EventArgs e)
		{

		}

        private void OfflineModified_TextChanged(object sender, EventArgs e)
        {

        }

        private void OnlineModified_TextChanged(object sender, EventArgs e)
        {

        }

        private void reason_TextChanged(object sender, EventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Docks the placeholder wsDocumentsUserControl1_dummy to the top at 522 by 149 pixels and
        /// sets DPI scaling against 96 by 96. Layout of both group boxes, the picture box and the
        /// control is suspended around these changes and resumed afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // wsDocumentsUserControl1_dummy
            // 
            this.wsDocumentsUserControl1_dummy.Dock = System.Windows.Forms.DockStyle.Top;
            this.wsDocumentsUserControl1_dummy.Location = new System.Drawing.Point(0, 0);
            this.wsDocumentsUserControl1_dummy.Size = new System.Drawing.Size(522, 149);
            // 
            // WsConflictUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "WsConflictUserControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Created by ReplaceDummyUserControl in place of the placeholder; all list work in this
        /// class goes through it.
        /// </summary>
        private WsDocumentsUserControl wsDocumentsUserControl1;

	}
}
