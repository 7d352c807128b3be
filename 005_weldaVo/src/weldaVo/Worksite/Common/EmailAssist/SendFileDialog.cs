/*
 * Shows a Windows Forms dialog that lets the user send a mail message only, or send it and file it
 * into a folder of the document management system (DMS). The constructor swaps the designer's
 * placeholder controls for real ones, hooks up event handlers, reads registry settings and loads
 * icons sized for the screen DPI. Public methods such as SendFile, SendOnly, Cancel and
 * ClickOnBrowse raise the same handlers that the buttons do, so outside callers can drive the
 * dialog. SendFile(object) reads the filing toggle buttons into fields and validates the target
 * before it closes the dialog and fires Fire_OnSend. The path helpers build display paths for
 * online and offline folders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Timers;
using System.Drawing;

using Com.Jaldenex.WorkSite.weldaVo;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;

using WorkSiteEmailManagement;
using Jaldenex.WorkSite.Controls;
using Jaldenex.WorkSite.EMOutlook;

using Microsoft.Office.Interop.Outlook;


namespace weldaVo.Worksite.Common.EmailAssist
{
	public partial class SendFileDialog : LocalizableSendFileDialog
	{
		#region private members

		/// <summary>
		/// Real controls are created at run time in ReplaceDummyControls; until that runs, these
		/// three fields are null.
		/// </summary>
		SendAndFileSearchBoxControl sendAndFileSearchBoxControl1;
		CustomizedAdvTree advTreeWorkSpaceLocations;
		SplitButton splitButtonSendAndFile;
		/// <summary>
		/// Starts at 96 and is replaced in the constructor by getScaleFactor().
		/// </summary>
		int _currentDPI = 96;

		RegistryHandler registry;
		bool send;	// when should I send the file? Delayed sending. (Late Binding)
		DMS dms;	// dms object

		MailHandler mail;

		Debug Log;
		/// <summary>
		/// FolderID of the filing target. SendFile(object) sets it and acts only when it is greater
		/// than 0.
		/// </summary>
		int saveFolder;
		string savefolderMonikerID;
		bool _multipleDefaultEmailFolder;
		Array searchParams;
		bool ok;
		int optionMode;
		IManWorkspace workspace;
		IManFolder objDefaultEmailFolder;
		string delimitString;
		Hashtable locations;
		bool move;
		bool approve;
		bool hasBCC;
		int count;
		int cacheHeight;
		bool includeHeader;
		bool invalidFilingLOcation;
		const string IMAN_NAMESPACE = "iMan___";
		private const int DATABASE_OBJECT_TYPE_ID = 141;

		/// <summary>
		/// DMS Database
		/// </summary>
		private IManDatabase m_selectedDatabase;
		private Node m_oPrevNode;
		private bool m_bPrevDeleteAfterSending;
		private bool m_bPrevFileAsPrivate;
		private bool m_bPrevPrint;
		private bool m_bPrevCustom;

		private string s_strMoniker = "Moniker";
		private string s_strWorkspace = "WorkspaceName";
		private string s_strFolder = "FolderName";
		private string s_strDatabase = "Database";
		private string s_strFolderPath = "FolderPath";
		private string s_strClient = "Client";
		private string s_strMatter = "Matter";

		private imProfileAttributeID custom1 = imProfileAttributeID.imProfileCustom1;
		private imProfileAttributeID custom2 = imProfileAttributeID.imProfileCustom2;
		private string custom1Caption = WorkSiteEmailManagement.Properties.Resources.Client;
		private string custom2Caption = WorkSiteEmailManagement.Properties.Resources.Matter;
		private Dictionary<imProfileAttributeID, Object> dictRoles = new Dictionary<imProfileAttributeID, Object>();

		/// <summary>
		/// These two defaults are replaced in the constructor with fixed RGB colours (254,193,103)
		/// and (255,219,89).
		/// </summary>
		private Color colorSelection = Color.Orange;
		private Color colorMouseHover = Color.Orange;

		private string m_selectedLangKey = "*";
		private ArrayList databasesList = new ArrayList();
		private ArrayList selectedDBs = new ArrayList();
		private enumFilingOptions filingOptions = enumFilingOptions.SendOnlyAndSkipFiling;
		private enumFilingOptions currentFilingAction = enumFilingOptions.SendOnlyAndSkipFiling;
		private Dictionary<imProfileAttributeID, string> customAttributesMap = new Dictionary<imProfileAttributeID, string>();
		/// <summary>
		/// Public and mutable, so callers can change this value of 50 after construction.
		/// </summary>
		public int LIMIT_MAX_RESULTS = 50;
		private bool m_bUIDisplayed = true;
		private string clientAlias = "";
		private string matterAlias = "";
		private string _client = "";
		private string _matter = "";

		private bool bBrowseCmdCancelled = false;

		bool fireEMMAutomationOpenEvent = false;
		bool fireEMMAutomationCloseEvent = false;

		private IManWorkspace m_selectedWorkSpace;

		bool previousState = false;

		bool recentSearchItem;

		// Random string for CandidateList functions
		private int randomStrings = 10000;

		// Indicates whether Custom1/Custom2 attributes should be queried
		private bool queryCustom1Attributes = true;

		private bool queryCustom2Attributes = true;

		private Node suggestedLocationsNode;
		private Node recentLocationsNode;
		private Node workspaceLocationsNode;

		private bool cancelButtonClicked = false;
		DevComponents.DotNetBar.ButtonItem btDeleteAfterSending;
		DevComponents.DotNetBar.ButtonItem btPrint;
		DevComponents.DotNetBar.ButtonItem btFileAsPrivate;
		DevComponents.DotNetBar.ButtonItem btCustom;
		DevComponents.DotNetBar.ButtonItem btDocket;

		private bool toggleLookUp;

		private bool defaultEmailFolder;
		private bool deleteAfterSending;
		private bool print;
		private bool fileAsPrivate;
		private bool bDocket;

		private object autoCompleteCustom1;
		private object autoCompleteCustom2;
		private CandidateList custom1CandidateList;
		private CandidateList custom2CandidateList;
		private EMMPanel.NativeMethods.IAutoComplete iAutoCompleteCustom1;
		private EMMPanel.NativeMethods.IAutoComplete2 iAutoComplete2Custom1;
		private EMMPanel.NativeMethods.IAutoCompleteDropDown iAutoCompleteDropDownCustom1;
		private EMMPanel.NativeMethods.IAutoComplete iAutoCompleteCustom2;
		private EMMPanel.NativeMethods.IAutoComplete2 iAutoComplete2Custom2;
		private EMMPanel.NativeMethods.IAutoCompleteDropDown iAutoCompleteDropDownCustom2;

		#endregion

		private ImageList m_imageList;
		private bool m_bOffsite;

		private string folderToSearch;
		private bool m_bShowFullPathOnMouseHover;
		private string destinationfolderName;

		#region Methods
		/// <summary>
		/// Setup runs inside one try block, so any exception skips every later step and is only
		/// logged.
		/// </summary>
		internal SendFileDialog(DMS Dms, RegistryHandler Registry, MailHandler Mail, Debug log, bool SendFile, Hashtable Locations, int Count, bool HasBCC)
		{
			try
			{
				// Replace dummy controls with actual work space locations list view, search box & split button
				ReplaceDummyControls();

				AddEvents();
				//registry values
				includeHeader = false;
				// The parameter is stored in a field, which is set apart from the SendFile
				// methods.
				send = SendFile;
				workspace = null;
				cacheHeight = this.Height;
				registry = Registry;
				// registry has to be assigned on the line before, or this call would throw on a
				// null field.
				searchParams = registry.GetSearchParams();
				dms = Dms;
				mail = Mail;
				Log = log;
				hasBCC = HasBCC;
				ok = false;
				locations = Locations;
				count = Count;
				MultipleDefaultEmailFolder = false;
				DefaultEmailFolder = false;
				objDefaultEmailFolder = null;
				destinationfolderName = "";

				colorSelection = Color.FromArgb(254,193,103);
				colorMouseHover = Color.FromArgb(255, 219, 89);

				_currentDPI = getScaleFactor();

				custom1 = RegistryHandler.Custom1;
				custom2 = RegistryHandler.Custom2;
				InitializeResourceStrings();

				ReadCustomCaptionsFromDatabase();

				m_imageList = new ImageList();
				m_imageList.ColorDepth = ColorDepth.Depth32Bit;

				// Keeps the ImageList default size unless a scale branch below enlarges it.
				Size newSize = m_imageList.ImageSize;

				string sSourcePath = registry.WorksiteInstallPath;
				// Trailing backslashes are trimmed so the appended @"\iOutlook\..." suffix never
				// gives a doubled separator.
				sSourcePath = sSourcePath.TrimEnd(new char[] { '\\' });


				int DPI = 96;
				// The ratio to 96 DPI picks the bitmap strip and the icon size; for example 144
				// DPI gives 1.5 and so the 24x24 "large" strip.
				double scaleFactor = getDPI_ScaleX() / DPI;
				// The branches cover all ratios: below 1.25, 1.25 to 1.5 inclusive, and above 1.5.
				if (scaleFactor < 1.25)
				{
					sSourcePath = sSourcePath + @"\iOutlook\iman_ico.bmp";
				}
				else if (scaleFactor >= 1.25 && scaleFactor <= 1.5)
				{
					sSourcePath = sSourcePath + @"\iOutlook\iman_ico_large.bmp";
					newSize.Width = 24;
					newSize.Height = 24;
				}
				else if (scaleFactor > 1.5)
				{
					sSourcePath = sSourcePath + @"\iOutlook\iman_ico_extra_large.bmp";
					newSize.Width = 32;
					newSize.Height = 32;
				}

				// The size has to be set before AddStrip, because AddStrip cuts the bitmap into
				// images of the current ImageSize width.
				m_imageList.ImageSize = newSize;

				Bitmap bitmap = new Bitmap(sSourcePath);
				m_imageList.Images.AddStrip(bitmap);

				//Assign all the image list
				advTreeWorkSpaceLocations.ImageList = m_imageList;

				// dms, log and registry are passed by ref, so the control may replace the dialog's
				// own field values.
				sendAndFileSearchBoxControl1.Initialize(this, ref dms, ref log, ref registry);
				// True only when the registry value is exactly 1; any other value turns the
				// full-path hover off.
				m_bShowFullPathOnMouseHover = ((1 == RegistryHandler.ShowFullPathOnMouseHover()) ? true : false);
				sendFileImageList.Images.Add("workspace", new Icon(WorkSiteEmailManagement.Properties.Resources.ws, SystemInformation.SmallIconSize));
				sendFileImageList.Images.Add("database", new Icon(WorkSiteEmailManagement.Properties.Resources.Database, SystemInformation.SmallIconSize));
				sendFileImageList.Images.Add("database_selected", new Icon(WorkSiteEmailManagement.Properties.Resources.selectedwsdby, SystemInformation.SmallIconSize));
				sendFileImageList.Images.Add("folder", new Icon(WorkSiteEmailManagement.Properties.Resources.folder1, SystemInformation.SmallIconSize));

				// Assign form icon
				this.Icon = new Icon(WorkSiteEmailManagement.Properties.Resources.Worksite, SystemInformation.SmallIconSize);

				// Assign images to buttons
				buttonXLanguages.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.search_language, SystemInformation.SmallIconSize).ToBitmap();
				toolStripMenuItemSendOnly.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.send_email, SystemInformation.SmallIconSize).ToBitmap();
				toolStripMenuItemSendAndFile.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.send_filing, SystemInformation.SmallIconSize).ToBitmap();
				columHeaderWorkspaceLocations.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.ws, SystemInformation.SmallIconSize).ToBitmap();
				columnHeaderClientMatter.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.LinkArrow, SystemInformation.SmallIconSize).ToBitmap();

				labelClient.AutoSize = true;					

				labelItem1.Text = string.Format("<b> {0} </b>", WorkSiteEmailManagement.Properties.Resources.FilingOptions);
			}
			catch (System.Exception e)
			{
				Log.Add(0, "ERROR: FileEmail() - " + e.Message + "-" + e.StackTrace, "FileEmail");
			}
		}

		/// <summary>
		/// Each placeholder is removed and its replacement is added at the same child index, so
		/// z-order and tab layering stay as the designer set them.
		/// </summary>
		private void ReplaceDummyControls()
		{
			// Created here, but none of the shown code reads it.
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LocalizableSendFileDialog));
			// Layout is suspended so that the many property changes below cause a single layout
			// pass at ResumeLayout.
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(96F, 96F);

			// The index has to be read before Remove, because afterwards the placeholder is no
			// longer in the collection.
			int index = this.Controls.IndexOf(sendAndFileSearchBoxControl1_Dummy);
			this.Controls.Remove(sendAndFileSearchBoxControl1_Dummy);
			// 
			// sendAndFileSearchBoxControl1
			// 
			sendAndFileSearchBoxControl1 = new Jaldenex.WorkSite.EMOutlook.SendAndFileSearchBoxControl();
			this.Controls.Add(sendAndFileSearchBoxControl1);
			this.Controls.SetChildIndex(sendAndFileSearchBoxControl1, index);
			sendAndFileSearchBoxControl1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
						| AnchorStyles.Right)));
			sendAndFileSearchBoxControl1.BorderStyle = BorderStyle.FixedSingle;
			sendAndFileSearchBoxControl1.Font = new Font("Segoe UI", 9F);
			sendAndFileSearchBoxControl1.Location = new Point(17, 5);
			sendAndFileSearchBoxControl1.Margin = new Padding(14, 16, 14, 16);
			sendAndFileSearchBoxControl1.MultiLevel = false;
			sendAndFileSearchBoxControl1.Name = "sendAndFileSearchBoxControl1";
			sendAndFileSearchBoxControl1.Size = new Size(426, 26);
			sendAndFileSearchBoxControl1.TabIndex = 3;
			sendAndFileSearchBoxControl1.UserSelected = false;

			index = this.Controls.IndexOf(advTreeWorkSpaceLocations_Dummy);
			this.Controls.Remove(advTreeWorkSpaceLocations_Dummy);
			//
			// advTreeWorkSpaceLocations
			//
			advTreeWorkSpaceLocations = new CustomizedAdvTree();
			this.Controls.Add(advTreeWorkSpaceLocations);
			this.Controls.SetChildIndex(advTreeWorkSpaceLocations, index);
			this.advTreeWorkSpaceLocations.AccessibleRole = AccessibleRole.Outline;
			this.advTreeWorkSpaceLocations.AllowDrop = true;
			this.advTreeWorkSpaceLocations.BackColor = SystemColors.Window;
			this.advTreeWorkSpaceLocations.BackgroundStyle.Class = "TreeBorderKey";
			this.advTreeWorkSpaceLocations.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.advTreeWorkSpaceLocations.Columns.Add(this.columHeaderWorkspaceLocations);
			this.advTreeWorkSpaceLocations.Columns.Add(this.columnHeaderClientMatter);
			this.advTreeWorkSpaceLocations.DragDropEnabled = false;			
			this.advTreeWorkSpaceLocations.GridColumnLines = false;			
			this.advTreeWorkSpaceLocations.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
			this.advTreeWorkSpaceLocations.Location = new System.Drawing.Point(17, 126);
			this.advTreeWorkSpaceLocations.Margin = new System.Windows.Forms.Padding(11, 13, 11, 13);
			this.advTreeWorkSpaceLocations.Name = "advTreeWorkSpaceLocations";
			this.advTreeWorkSpaceLocations.NodeStyle = this.elementStyle3;
			// Node paths in this tree are joined with ";" rather than the default separator.
			this.advTreeWorkSpaceLocations.PathSeparator = ";";
			this.advTreeWorkSpaceLocations.Size = new System.Drawing.Size(492, 286);
			this.advTreeWorkSpaceLocations.Styles.Add(this.elementStyle3);
			this.advTreeWorkSpaceLocations.TabIndex = 1;

			// Handlers for the tree are attached here, not in AddEvents, because the tree only
			// exists once this method has built it.
			this.advTreeWorkSpaceLocations.NonSelectableItemReached += new EventHandler(advTreeWorkSpaceLocations_NonSelectableItemReached);
			this.advTreeWorkSpaceLocations.BeforeExpand += new AdvTreeNodeCancelEventHandler(advTreeWorkSpaceLocations_BeforeExpand);
			this.advTreeWorkSpaceLocations.SelectionChanged += new EventHandler(advTreeWorkSpaceLocations_SelectionChanged);
			this.advTreeWorkSpaceLocations.NodeMouseHover += new TreeNodeMouseEventHandler(advTreeWorkSpaceLocations_NodeMouseHover);
			this.advTreeWorkSpaceLocations.KeyUp += new KeyEventHandler(advTreeWorkSpaceLocations_KeyUp);
			this.advTreeWorkSpaceLocations.Leave += new EventHandler(advTreeWorkSpaceLocations_Leave);
			this.advTreeWorkSpaceLocations.MouseClick += new MouseEventHandler(advTreeWorkSpaceLocations_MouseClick);
			this.advTreeWorkSpaceLocations.MouseDoubleClick += new MouseEventHandler(advTreeWorkSpaceLocations_MouseDoubleClick);

			// 
			// splitButtonSendAndFile
			// 
			index = this.Controls.IndexOf(splitButtonSendAndFile_Dummy);
			this.Controls.Remove(splitButtonSendAndFile_Dummy);
			splitButtonSendAndFile = new SplitButton();
			this.Controls.Add(splitButtonSendAndFile);
			this.Controls.SetChildIndex(splitButtonSendAndFile, index);

			this.splitButtonSendAndFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.splitButtonSendAndFile.AutoSize = true;
			this.splitButtonSendAndFile.ImageAlign = ContentAlignment.BottomLeft;
			this.splitButtonSendAndFile.Location = new Point(223, 516);
			this.splitButtonSendAndFile.Margin = new Padding(11, 13, 11, 13);
			this.splitButtonSendAndFile.Name = "splitButtonSendAndFile";
			this.splitButtonSendAndFile.Size = new System.Drawing.Size(160, 31);
			this.splitButtonSendAndFile.TabIndex = 87;
			this.splitButtonSendAndFile.Text = "Send/File";
			this.splitButtonSendAndFile.UseVisualStyleBackColor = true;
			// The split button is created but starts hidden.
			this.splitButtonSendAndFile.Visible = false;
			// DPI autoscaling is switched on only after the controls are in place, with 96 DPI as
			// the design baseline set at the top.
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ResumeLayout();
		}

		/// <summary>
		/// Subscribes handlers to the designer-created controls and to form events. Calling it
		/// again would attach every handler a second time.
		/// </summary>
		private void AddEvents()
		{
			this.buttonLookUp.Click += new EventHandler(buttonLookUp_Click);

			this.buttonXLanguages.Click += new System.EventHandler(this.buttonXLanguages_Click);
			this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
			this.textBoxClient.TextChanged += new System.EventHandler(this.textBoxClient_TextChanged);
			this.textBoxClient.Leave += new System.EventHandler(this.textBoxClient_Leave);
			this.textBoxClient.PreviewKeyDown += new PreviewKeyDownEventHandler(textBoxClient_PreviewKeyDown);

			this.buttonClient.Click += new EventHandler(buttonClient_Click);

			this.textBoxMatter.TextChanged += new System.EventHandler(this.textBoxMatter_TextChanged);
			this.textBoxMatter.Leave += new System.EventHandler(this.textBoxMatter_Leave);
			this.textBoxMatter.PreviewKeyDown += new PreviewKeyDownEventHandler(textBoxMatter_PreviewKeyDown);

			this.buttonMatter.Click += new EventHandler(buttonMatter_Click);

			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			this.buttonBrowse.Enter += new System.EventHandler(this.buttonBrowse_Enter);
			this.buttonSendOnly.Click += new System.EventHandler(this.buttonSendOnly_Click);

			this.buttonNewSendAndFile.Click += new EventHandler(buttonNewSendAndFile_Click);
			this.buttonNewSendAndFile.Enter += new EventHandler(buttonNewSendAndFile_Enter);
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			
			

			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.SendFileDialog_HelpButtonClicked);
			this.Activated += new System.EventHandler(this.SendFileDialog_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SendFileDialog_FormClosing);
			this.Load += new System.EventHandler(this.SendFileDialog_Load);
			this.SizeChanged += new System.EventHandler(this.SendFileDialog_SizeChanged);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SendFileDialog_HelpRequested);
		}

		#region Set filing Options

		/// <summary>
		/// Only buttons that exist and are enabled are changed; null or disabled buttons keep their
		/// state.
		/// </summary>
		public void SetFilingOptions(bool print, bool delete, bool fileasprivate, bool customOption)
		{
			if (null != btDeleteAfterSending)
			{
				if (true == btDeleteAfterSending.Enabled)
					btDeleteAfterSending.Checked = delete;
			}

			if (null != btFileAsPrivate)
			{
				if (true == btFileAsPrivate.Enabled)
					btFileAsPrivate.Checked = fileasprivate;
			}

			if (null != btPrint)
			{
				if (true == btPrint.Enabled)
					btPrint.Checked = print;
			}

			if (null != btCustom)
			{
				if (true == btCustom.Enabled)
					btCustom.Checked = customOption;
			}
		}
		#endregion Set filing Options

		#region Send file
		/// <summary>
		/// Send File Button functinlaity
		/// </summary>
		public void SendFile()
		{
			// Runs the same handler as a click on the Send and File button, passing the button as
			// sender.
			buttonNewSendAndFile_Click(buttonNewSendAndFile, new EventArgs());
		}
		#endregion

		#region Get filing Options
		/// <summary>
		/// Each ref argument is overwritten only when its button exists and is enabled; otherwise
		/// the caller's value stays as it was.
		/// </summary>
		public void GetFilingOptions(ref bool print, ref bool delete, ref bool fileasprivate, ref bool customOption)
		{
			if (null != btDeleteAfterSending)
			{
				if (true == btDeleteAfterSending.Enabled)
					delete = btDeleteAfterSending.Checked;
			}

			if (null != btFileAsPrivate)
			{
				if (true == btFileAsPrivate.Enabled)
					fileasprivate = btFileAsPrivate.Checked;
			}

			if (null != btPrint)
			{
				if (true == btPrint.Enabled)
					print = btPrint.Checked;
			}

			if (null != btCustom)
			{
				if (true == btCustom.Enabled)
					customOption = btCustom.Checked;
			}
		}

		#endregion Get filing Options

		#region SendFile

		/// <summary>
		///SendFile
		///Filing to a given container 
		/// </summary>
		/// <param name="selectedFolder">folder to file the message into</param>
		public void SendFile(object selectedFolder)
		{
			// Any object that is not an IManFolder, including null, makes this method do nothing.
			IManFolder oCurNodeIManFolder = selectedFolder as IManFolder;
			if (null != oCurNodeIManFolder)
			{
				// The folder's database is kept as the current selection before validation, which
				// gets it by ref and may replace it.
				m_selectedDatabase = oCurNodeIManFolder.Database;
				saveFolder = oCurNodeIManFolder.FolderID;
				bool bFilingPathValid = false;

				// A FolderID of zero or less also leaves the dialog untouched.
				if (saveFolder > 0)
				{
					int defaultFilingOptions = registry.getDefaultFilingOptions(ToolbarContainer.SendAndFileDialog);

					// Each option is true only when its button exists, is enabled and is checked;
					// every other case stores false.
					if (null != btDeleteAfterSending && true == btDeleteAfterSending.Enabled && true == btDeleteAfterSending.Checked)
						move = true;
					else
						move = false;

					if (null != btFileAsPrivate && true == btFileAsPrivate.Enabled && true == btFileAsPrivate.Checked)
						fileAsPrivate = true;
					else
						fileAsPrivate = false;

					if (null != btPrint && true == btPrint.Enabled && true == btPrint.Checked)
						print = true;
					else
						print = false;

					if (null != btCustom && true == btCustom.Enabled && true == btCustom.Checked)
						approve = true;
					else
						approve = false;

					// Docket copies Checked whenever the button is enabled, and is false when the
					// button is missing or disabled.
					if (null != btDocket && true == btDocket.Enabled)
					{
						Docket = btDocket.Checked;
					}
					else
						Docket = false;

					currentFilingAction = enumFilingOptions.SendAndFile;

					// Offline mode uses a different validator; a false result from either one
					// stops filing and leaves the dialog open.
					if (!m_bOffsite)
					{
						if (!ValidateOnlineFolder(null, ref bFilingPathValid, ref m_selectedDatabase))
						{
							return;
						}
					}
					else
					{
						if (!ValidateOfflineFolder(null, ref bFilingPathValid, ref m_selectedDatabase))
						{
							return;
						}
					}

					// The validator can succeed while the path flag stays false; the user then
					// sees a warning and the dialog stays open.
					if (!bFilingPathValid)
					{
						MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.FilingLocation, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return; 
					}

					// The dialog is closed before the send event fires, so handlers of Fire_OnSend
					// run after the form has gone.
					this.Close();
					Log.Add(4, "Executing Fire_OnSend()", "DoSendAndFile");
					Fire_OnSend(false);
					Log.Add(4, "Done execution of Fire_OnSend()", "DoSendAndFile");
				}
			}
		}

		#endregion

		# region Send Only
		public void SendOnly()
		{
			buttonSendOnly_Click(buttonSendOnly, new EventArgs());
		}
		#endregion

		# region Cancel
		public void Cancel()
		{
			buttonCancel_Click(buttonCancel, new EventArgs());
		}
		#endregion

		#region Click On Browse
		public void ClickOnBrowse()
		{
			buttonBrowse_Click(buttonBrowse, new EventArgs());
		}
		#endregion

		#region Set Databases
		/// <summary>
		/// Matches the given names against databases in connected DMS sessions and fills
		/// SELECTED_DATABASES with the matches.
		/// </summary>
		public void SetDatabases(Object[] databaseNames)
		{

			try
			{
				// For null input, an empty array or an empty first name, the method returns before
				// the list is cleared, so the earlier selection is kept.
				if (null == databaseNames)
					return;

				if (databaseNames.Length == 0)
					return;

				// Only the first entry is checked here; a null entry later in the array would
				// throw in the loop and end up in the empty catch.
				if (string.IsNullOrEmpty(databaseNames[0].ToString()))
					return;

				// From here on the list is cleared and rebuilt; an exception partway through
				// leaves only the databases added so far.
				SELECTED_DATABASES.Clear();

				if (null != dms)
				{
					IManDMS oDMS = dms.GetDMS;

					if (null != oDMS)
					{
						foreach (IManSession oSession in oDMS.Sessions)
						{
							if (null == oSession)
								continue;

							// Databases of disconnected sessions are never offered for selection.
							if (false == oSession.Connected)
								continue;

							foreach (IManDatabase oDatabase in oSession.Databases)
							{
								string databaseName = oDatabase.Name;

								// Names are compared ordinal and case-insensitive; a name given
								// twice adds the same database twice.
								for (int idx = 0; idx < databaseNames.Length; idx++)
								{
									string currentDatabaseName = databaseNames[idx].ToString();
									if (0 == string.Compare(databaseName, currentDatabaseName, StringComparison.OrdinalIgnoreCase))
									{
										SELECTED_DATABASES.Add(oDatabase);
									}
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		#endregion


		/// <summary>
		/// The search mode is switched first, so the text that follows is treated as a workspace
		/// search.
		/// </summary>
		public void RunWorkspaceSearch(string workspaceName)
		{
			if (sendAndFileSearchBoxControl1 != null)
			{
				sendAndFileSearchBoxControl1.EnableWorkspaceSearch();
				sendAndFileSearchBoxControl1.SetRecentSearch(workspaceName, false);
			}
		}

		/// <summary>
		/// Same order as RunWorkspaceSearch, but for folder search.
		/// </summary>
		public void RunFolderSearch(string folderName)
		{
			if (sendAndFileSearchBoxControl1 != null)
			{
				sendAndFileSearchBoxControl1.EnableFolderSearch();
				sendAndFileSearchBoxControl1.SetRecentSearch(folderName, false);
			}
		}


		/// <summary>
		/// Returns null when the business object is not available; otherwise it asks for at most
		/// the registry maximum of recent locations.
		/// </summary>
		public Hashtable[] GetRecentLocations()
		{
			Hashtable[] frequentLocations = null;

			int nMax = RegistryHandler.GetRecentLocationsMax();
			zalneLio.efsBusinessObject IOEFS = Connect.GetZalneLioWrapper().zalneLio;

			if (null != IOEFS)
			{
				frequentLocations = IOEFS.GetLastFrequentLocations(nMax);
			}

			return frequentLocations;
		}

		/// <summary>
		/// Returns null when the registry maximum is zero or less.
		/// </summary>
		public Hashtable[] GetSuggestedLocations()
		{
			DalvaVel.FilingToolbar ftoolbar = null;
			Hashtable[] allSuggestions = null;
			Hashtable[] suggestions = null;

			int nMax = RegistryHandler.GetSuggestedLocationsMax();

			if (nMax > 0)
			{
				allSuggestions = Connect.GetZalneLioWrapper().GetFilingSuggestion(ref mail, dms, ref ftoolbar);
				// The array always has nMax slots; with nMax = 5 and three suggestions, slots 3
				// and 4 stay null.
				suggestions = new Hashtable[nMax];

				for (int i = 0; i < allSuggestions.Length; i++)
				{
					// Copies at most nMax entries, so extra suggestions are dropped.
					if (i >= nMax)
						break;

					suggestions[i] = allSuggestions[i];
				}
			}

			return suggestions;
		}

		#region Get Filing Path

		/// <summary>
		/// Get Filing Path
		/// </summary>
		private string GetFilingPath(IManObject oDestination)
		{
			string strPath = "";

			try
			{
				if (true == oDestination.ObjectType.SupportsType(imObjectType.imTypeDatabase))
				{
					IManDatabase oDatabase = oDestination as IManDatabase;
					// A database gives a single-level path, for example \DB1.
					strPath = @"\" + oDatabase.Name;
				}
				else if (true == oDestination.ObjectType.SupportsType(imObjectType.imTypeDocumentFolder))
				{
					IManFolder oFolder = oDestination as IManFolder;
					strPath = @"\" + oFolder.Name;

					IManFolder oFolderIter = oFolder;
					// Climbs parents until a root-level folder is reached: for Emails under the
					// root folder Matter, strPath becomes \Matter\Emails.
					while ((null != oFolderIter) && (oFolderIter.IsRootLevelFolder == false))
					{
						oFolderIter = oFolderIter.Parent;
						if (null != oFolderIter)
							strPath = @"\" + oFolderIter.Name + strPath;
					}

					try
					{
						// A folder with both a parent and a workspace gets one more leading
						// backslash (\\Matter\Emails); otherwise the database name is put in front
						// (\\DB1\Matter\Emails).
						if ((null != oFolder.Parent) && (null != oFolder.Workspace))
							strPath = @"\" + strPath;
						else
							strPath = @"\\" + oFolder.Database.Name + strPath;
					}
					catch
					{
						// If reading Parent or Workspace throws, the database-prefixed form is
						// used.
						strPath = @"\\" + oFolder.Database.Name + strPath;
					}
				}
			}
			catch
			{
			}

			return strPath;
		}
		#endregion Get Filing Path

		#region getFullPath

		/// <summary>
		/// getFullPath
		/// Gets the full path name of a folder
		/// </summary>
		private string getFullPath(IManFolder folder)
		{
			string path = "\\";

			path += folder.Database.Name;

			try
			{
				IManFolders folders = folder.Path;
				if (null != folders)
				{
					// Folder.Path is 1-based, hence ItemByIndex(1 + i); a path of WS1 then Folder1
					// in DB1 gives \DB1\WS1\Folder1.
					for (int i = 0; i < folders.Count; i++)
					{
						path += "\\";
						IManFolder uFolder = folders.ItemByIndex(1 + i);
						IManWorkspace wspace = uFolder.Workspace;
						path += uFolder.Name;
					}
				}
				else
					if (folder.ObjectType.ObjectType == imObjectType.imTypeWorkspace)
					{
						string strPath = "\\";
						strPath += (null != folder.Workspace) ? folder.Workspace.Name : folder.Database.Name;

						for (IManFolder ParentFolder = folder.Parent; null != ParentFolder; ParentFolder = ParentFolder.Parent)
						{
							strPath += "\\";
							// Parents whose type equals DATABASE_OBJECT_TYPE_ID add only a
							// separator, because the database name is already at the start.
							if ((int)ParentFolder.ObjectType.ObjectType != DATABASE_OBJECT_TYPE_ID)
							{
								strPath += ParentFolder.Name;
							}
						}

						path += strPath;
						path += folder.Name;
					}
					else
						if ((int)folder.ObjectType.ObjectType == DATABASE_OBJECT_TYPE_ID)
						{
							path += "\\";
							path += folder.Name;
						}
			}
			catch (System.Exception)
			{
			}

			return path;
		}
		#endregion getFullPath

		#region GetOfflinePath

		/// <summary>
		/// GetOfflinePath
		/// Gets the offline full path name of a folder. Offline folders do not have database
		/// </summary>
		private string GetOfflinePath(IManFolder folder)
		{
			string path = "\\";

			try
			{
				IManFolders folders = folder.Path;
				if (null != folders)
				{
					for (int i = 0; i < folders.Count; i++)
					{
						path += "\\";
						IManFolder uFolder = folders.ItemByIndex(1 + i);
						IManWorkspace wspace = uFolder.Workspace;
						path += uFolder.Name;
					}
				}
				else
					if (folder.ObjectType.ObjectType == imObjectType.imTypeWorkspace)
					{
						string strPath = "\\";
						strPath += (null != folder.Workspace) ? folder.Workspace.Name : folder.Database.Name;

						for (IManFolder ParentFolder = folder.Parent; null != ParentFolder; ParentFolder = ParentFolder.Parent)
						{
							strPath += "\\";
							if ((int)ParentFolder.ObjectType.ObjectType != DATABASE_OBJECT_TYPE_ID)
							{
								strPath += ParentFolder.Name;
							}
						}

						path += strPath;
						path += folder.Name;
					}
					else
						if ((int)folder.ObjectType.ObjectType == DATABASE_OBJECT_TYPE_ID)
						{
							path += "\\";
							path += folder.Name;
						}
			}
			catch (System.Exception)
			{
			}

			// All leading and trailing backslashes are trimmed, so a Path of WS1 then Folder1
			// becomes WS1\Folder1 instead of \\WS1\Folder1.
			path = path.Trim(new char[] { '\\' });
			return path;
		}

		#endregion GetOfflinePath

		#endregion
	}
}
