/*
 * Lets the user choose and order the columns that search results are grouped by, for one of three
 * view types, and saves the choice to a per-user XML file. On Load, the selected columns come from
 * that view's section of the per-user file, or from a default file when that section yields
 * nothing. LoadGroupSettings then fills the selected list, and fills the available list from
 * AvailableList minus the captions already selected. The add, remove and move handlers edit the
 * two list boxes and their caption tables together, and OK writes the selected list back in its
 * displayed order. ViewType, AvailableList and the session must be set before the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using RenreDex;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Lorrono.weldaVo.WorkSite.Windows.Common;

namespace Lorrono.weldaVo.WorkSite.Windows
{
	public class WSGroupByDlg : Form
	{
		private Lorrono.weldaVo.WorkSite.Windows.XmlHelper GroupxmlParser;
		private Lorrono.weldaVo.WorkSite.Windows.XmlHelper DefaultGroupxmlParser;
		private const String CustomConfigFileDirectory = "CustomConfiguration\\";
		/// <summary>
		/// Maps positions 0..n-1 to WSColumn objects in the order of AvailableList; rebuilt by each
		/// LoadGroupSettings call.
		/// </summary>
		private Hashtable tableGrpAvIndexToProperty = new Hashtable();
		/// <summary>
		/// Maps grouping position to WSColumn; filled from XML on load or reset, and rebuilt from
		/// list box order on OK.
		/// </summary>
		private Hashtable tableGrpSelIndexToProperty = new Hashtable();
		/// <summary>
		/// Caption-to-WSColumn tables for the two list boxes; each key should match an item
		/// currently shown in the matching list, because add, remove and OK look columns up by
		/// caption.
		/// </summary>
		private Hashtable tableGrpAvCaptionToProperty = new Hashtable();
		private Hashtable tableGrpSelCaptionToProperty = new Hashtable();
		private IManDatabase preferredDb;
		private WSCaptions captions;
		/// <summary>
		/// Receives the out data type from caption lookups; only the caption is used.
		/// </summary>
		private WSCaptions.CaptionDataTypes dtType;
		private String DefaultGroupXMLFilePath = String.Empty;
		private String GroupXMLFilePath = String.Empty;
		private String strProperty = String.Empty;
		private String AvXMLSection = String.Empty;
		private String SelXMLSection = String.Empty;

		#region Controls
		private System.Windows.Forms.Button btnGrpMoveUp;
		private System.Windows.Forms.Button btnGrpMoveDn;
		private System.Windows.Forms.Button btnGrpRemove;
		private System.Windows.Forms.Button btnGrpAdd;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ListBox lstGrpSelCols;
		private System.Windows.Forms.ListBox lstGrpAvCols;
		private System.Windows.Forms.Button btnGrpOK;
		private System.Windows.Forms.Button btnGrpCancel;
		private Button btnGrpHelp;
		private System.Windows.Forms.HelpProvider helpProvider1;
		#endregion
		private System.ComponentModel.Container components = null;

		private WSOptions.ViewTypes _viewType;
		public WSOptions.ViewTypes ViewType
		{
			get
			{
				return _viewType;
			}

			set
			{
				_viewType = value;
			}
		}

		private List<WSColumn> _AvList = new List<WSColumn>();

		/// <summary>
		/// Must be assigned before the form loads, since LoadGroupSettings reads this list to build
		/// the available side.
		/// </summary>
		public List<WSColumn> AvailableList
		{

			set
			{
				_AvList.Clear();
				_AvList = value;
			}
		}


		public IManSession Session;

		/// <summary>
		/// Must be set before the form is shown, because the Load handler reads Session.Connected
		/// first.
		/// </summary>
		public IManSession SetSession
		{
			set
			{
				Session = value;
			}
		}
		/// <summary>
		/// Forms part of the per-user config path.
		/// </summary>
		string _ApplicaitonName = "DeskSite";
		public WSGroupByDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			// Must run before the two parsers are built, because it sets both file paths; if it
			// fails, the paths stay empty.
			this.InitializeFiles();
			GroupxmlParser = new Lorrono.weldaVo.WorkSite.Windows.XmlHelper(GroupXMLFilePath);
			DefaultGroupxmlParser = new Lorrono.weldaVo.WorkSite.Windows.XmlHelper(DefaultGroupXMLFilePath);

			AvXMLSection = DefaultGroupxmlParser.AvString;
			SelXMLSection = DefaultGroupxmlParser.SelString;
			strProperty = DefaultGroupxmlParser.PropString;

			// The help file is looked up under the install root, the same base used for the
			// default config file.
			RenreDex.IRegReadSpecialized obj1 = new RenreDex.ReadRegCustomClass();
			string strHelpModulePath = obj1.InstallRootPath;
			helpProvider1.HelpNamespace = strHelpModulePath + "WorkSite_Express_Search_Help.chm";
			helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
			helpProvider1.SetHelpKeyword(this, "/Grouping_search_results.htm"); 
		}

		/// <summary>
		/// Opening the file for read also fails when it is locked or access is denied, so any
		/// unreadable custom file counts as absent.
		/// </summary>
		private bool DoesCustomConfigFileExist(String strPath)
		{
			try
			{
				FileStream objCustomConfigFileStream = new FileStream(strPath, FileMode.Open, FileAccess.Read);
				objCustomConfigFileStream.Close();
				return true;
			}
			catch
			{
				// An exception occurs if the custom config file does not exist.

			}
			return false;

		}

		private void InitializeFiles()
		{
			try
			{
				String strTemp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				// Adds a separator only when the folder path lacks a trailing one, so "...\Local"
				// and "...\Local\" both become "...\Local\Jaldenex".
				if (strTemp.LastIndexOf("\\") != strTemp.Length - 1)
				{
					strTemp += "\\Jaldenex";
				}
				else
				{
					strTemp += "Jaldenex";
				}

				if (!Directory.Exists(strTemp))
				{
					Directory.CreateDirectory(strTemp);
				}

				// Per-user file lives under LocalApplicationData\Jaldenex\DeskSite\Config\.
				strTemp = strTemp + "\\" + _ApplicaitonName + "\\Config\\";
				if (!Directory.Exists(strTemp))
				{
					Directory.CreateDirectory(strTemp);
				}
				Lorrono.weldaVo.WorkSite.Windows.XmlHelper objXmlHelper = new Lorrono.weldaVo.WorkSite.Windows.XmlHelper("");
				GroupXMLFilePath = strTemp + objXmlHelper.GroupByXMLFile;

				IRegReadSpecialized obj = new ReadRegCustomClass();
				string strInstallRootPath = obj.InstallRootPath;
				// The Module Path
				String strCustomConfigModulePath = strInstallRootPath + CustomConfigFileDirectory + objXmlHelper.DefaultGroupByXMLFile;

				// Verify if the xml exits within the custom config directory.
				if (DoesCustomConfigFileExist(strCustomConfigModulePath) == true)
				{
					DefaultGroupXMLFilePath = strCustomConfigModulePath;
				}
				else
				{
					DefaultGroupXMLFilePath = strInstallRootPath + objXmlHelper.DefaultGroupByXMLFile;
				}
			}
			catch (Exception e)
			{
				// Any failure is swallowed and leaves whichever paths were not yet assigned empty.
				e.Message.ToString();
			}
		}

		/// <summary>
		/// The final assignments decide the state: Add needs at least one available row selected,
		/// Remove at least one selected row, and Up or Down exactly one selected row that is not
		/// already first or last.
		/// </summary>
		private void SetGrpButtonStatus()
		{
			if (lstGrpAvCols.SelectedIndex >= 0)
			{
				btnGrpAdd.Enabled = true;
			}
			else
			{
				btnGrpAdd.Enabled = false;
			}

			if (lstGrpSelCols.Items.Count <= 0)
			{
				btnGrpRemove.Enabled = false;
			}
			else
			{
				btnGrpRemove.Enabled = true;
			}
			int nNumSel = lstGrpAvCols.SelectedIndices.Count;
			bool bEnable = nNumSel > 0;

			btnGrpAdd.Enabled = bEnable;

			nNumSel = lstGrpSelCols.SelectedIndices.Count;
			bEnable = nNumSel > 0;
			bool bEnableUpDown = nNumSel == 1;
			// The && short-circuits when the count is not 1, so GetSelected(0) is never called on
			// an empty list.
			btnGrpMoveUp.Enabled = bEnableUpDown && !lstGrpSelCols.GetSelected(0);
			btnGrpMoveDn.Enabled = bEnableUpDown && !lstGrpSelCols.GetSelected(lstGrpSelCols.Items.Count - 1);
			btnGrpRemove.Enabled = bEnable;
		}

		private void LoadGroupSettings()
		{
			tableGrpAvIndexToProperty.Clear();
			int i = 0;
			foreach (WSColumn obprop in _AvList)
			{
				tableGrpAvIndexToProperty[i] = obprop;
				i++;
			}


			// The caption view type must be set before the caption lookups below.
			if (this._viewType == WSOptions.ViewTypes.Document_iWS9)
			{
				captions.ViewType = WSCaptions.ViewTypes.DocView;
			}

			if (this._viewType == WSOptions.ViewTypes.Email)
			{
				captions.ViewType = WSCaptions.ViewTypes.EmailView;
			}
			if (this._viewType == WSOptions.ViewTypes.WorkSpace)
			{
				captions.ViewType = WSCaptions.ViewTypes.WorkSpaceView;
			}

			try
			{

				lstGrpSelCols.BeginUpdate();
				lstGrpSelCols.Items.Clear();
				tableGrpSelCaptionToProperty.Clear();

				string strCaption;
				WSColumn obprop;
				// Reads keys 0 to Count-1 in order, so the table must be keyed by consecutive
				// positions starting at 0.
				for (int j = 0; j < tableGrpSelIndexToProperty.Count; j++)
				{
					strCaption = String.Empty;
					obprop = new WSColumn();

					obprop = (WSColumn)tableGrpSelIndexToProperty[j];
					captions.GetCaptionFromProfileAttributeID(preferredDb, obprop.AttrId, out strCaption, out dtType);
					if (strCaption.Length > 0)
					{
						lstGrpSelCols.Items.Add(strCaption);
						// Hashtable.Add throws on a repeated caption, which jumps to the catch and
						// ends filling the list.
						tableGrpSelCaptionToProperty.Add(strCaption, obprop);
					}
				}
				lstGrpSelCols.EndUpdate();
			}
			catch (Exception e)
			{
				e.Message.ToString();
			}

			try
			{
				lstGrpAvCols.BeginUpdate();
				lstGrpAvCols.Items.Clear();
				tableGrpAvCaptionToProperty.Clear();

				string strCaption;
				WSColumn obprop;

				//This is to take care of the reset logic; so that we don not perpetuate duplicates

				for (int j = 0; j < tableGrpAvIndexToProperty.Count; j++)
				{
					strCaption = String.Empty;
					obprop = new WSColumn();
					obprop = (WSColumn)tableGrpAvIndexToProperty[j];
					captions.GetCaptionFromProfileAttributeID(preferredDb, obprop.AttrId, out strCaption, out dtType);
					// Captions already on the selected side are left out, so a column never shows
					// in both lists; the available list is sorted, so its order is alphabetical
					// rather than AvailableList order.
					if (strCaption.Length > 0 && !tableGrpSelCaptionToProperty.ContainsKey(strCaption))
					{
						lstGrpAvCols.Items.Add(strCaption);
						tableGrpAvCaptionToProperty.Add(strCaption, obprop);
					}
				}

				lstGrpAvCols.EndUpdate();
				if (lstGrpAvCols.Items.Count > 0)
				{
					lstGrpAvCols.SetSelected(0, true);
				}
			}

			catch (Exception e)
			{
				e.Message.ToString();
			}
		}


		private void lstDocSelCols_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.SetGrpButtonStatus();
		}

		private void btnGrpAdd_Click(object sender, System.EventArgs e)
		{
			this.AddGroupBy();
		}

		/// <summary>
		/// All selected rows are copied before any are removed, because SelectedItems is live and
		/// shrinks as rows leave the list.
		/// </summary>
		private void AddGroupBy()
		{
			try
			{
				ListBox.SelectedIndexCollection selIndices = lstGrpAvCols.SelectedIndices;
				ListBox.SelectedObjectCollection selItems = lstGrpAvCols.SelectedItems;
				int nFirstSel = 0;
				int numSel = selIndices.Count;
				for (int i = 0; i < numSel; ++i)
				{
					lstGrpSelCols.Items.Add(selItems[i]);
					WSColumn obprop = (WSColumn)tableGrpAvCaptionToProperty[selItems[i]];
					// nFirstSel ends as the last selected index; with rows 2 and 4 selected out of
					// 6, it is 4, the list drops to 4 rows, and row 0 is selected.
					nFirstSel = selIndices[i];
					tableGrpSelCaptionToProperty.Add(selItems[i], obprop);
				}
				// Removing from the end keeps lower indices of the live SelectedItems pointing at
				// rows not yet removed.
				for (int i = numSel - 1; i >= 0; --i)
				{
					string strCol = (string)selItems[i];
					lstGrpAvCols.Items.Remove(strCol);
					tableGrpAvCaptionToProperty.Remove(strCol);
				}

				// Select the same row no or the first row if same counr is selected
				if (nFirstSel == lstGrpAvCols.Items.Count)
				{
					lstGrpAvCols.SetSelected(0, true);
				}
				else
				{
					lstGrpAvCols.SetSelected(nFirstSel, true);
				}
			}
			catch (Exception e)
			{
				e.Message.ToString();
			}
		}

		private void btnGrpRemove_Click(object sender, System.EventArgs e)
		{
			RemoveGroupBy();
		}

		/// <summary>
		/// Mirrors AddGroupBy in the other direction; returned rows land in sorted order on the
		/// available side, but selected rows are appended, so the grouping order is set by the move
		/// buttons.
		/// </summary>
		private void RemoveGroupBy()
		{
			try
			{
				ListBox.SelectedIndexCollection selIndices = lstGrpSelCols.SelectedIndices;
				ListBox.SelectedObjectCollection selItems = lstGrpSelCols.SelectedItems;
				int nFirstSel = 0;
				int numSel = selIndices.Count;

				for (int i = 0; i < numSel; ++i)
				{
					lstGrpAvCols.Items.Add(selItems[i]);
					WSColumn obprop = (WSColumn)tableGrpSelCaptionToProperty[selItems[i]];
					tableGrpAvCaptionToProperty.Add(selItems[i], obprop);
					nFirstSel = selIndices[i];
				}
				for (int i = numSel - 1; i >= 0; --i)
				{
					string strCol = (string)selItems[i];
					lstGrpSelCols.Items.Remove(strCol);
					tableGrpSelCaptionToProperty.Remove(strCol);
				}

				// Select the same row no or the first row if same counr is selected
				if (nFirstSel == lstGrpSelCols.Items.Count)
				{
					lstGrpSelCols.SetSelected(0, true);
				}
				else
				{
					lstGrpSelCols.SetSelected(nFirstSel, true);
				}
			}
			catch (Exception e)
			{
				e.Message.ToString();
			}
		}

		private void btnGrpMoveDn_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (lstGrpSelCols.SelectedIndex == lstGrpSelCols.Items.Count - 1)
				{
					return;
				}
				int curIndex = lstGrpSelCols.SelectedIndex;
				// Only the caption strings are swapped; the caption table is keyed by caption, so
				// it needs no change, and OK takes its order from the list box.
				String strCol = (string)lstGrpSelCols.SelectedItem;
				String strOtherCol = lstGrpSelCols.Items[curIndex + 1].ToString();
				lstGrpSelCols.Items[curIndex + 1] = strCol;
				lstGrpSelCols.Items[curIndex] = strOtherCol;
				lstGrpSelCols.SelectedIndex = lstGrpSelCols.SelectedIndex + 1;

				// The explicit deselect and select leave only the moved row selected in this
				// multi-select list.
				lstGrpSelCols.SetSelected(curIndex, false);
				lstGrpSelCols.SetSelected(curIndex + 1, true);

			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
		}

		private void btnGrpMoveUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (lstGrpSelCols.SelectedIndex == 0)
				{
					return;
				}
				int curIndex = lstGrpSelCols.SelectedIndex;
				String strCol = (string)lstGrpSelCols.SelectedItem;
				String strOtherCol = lstGrpSelCols.Items[curIndex - 1].ToString();
				lstGrpSelCols.Items[curIndex - 1] = strCol;
				lstGrpSelCols.Items[curIndex] = strOtherCol;
				lstGrpSelCols.SelectedIndex = lstGrpSelCols.SelectedIndex - 1;

				lstGrpSelCols.SetSelected(curIndex, false);
				lstGrpSelCols.SetSelected(curIndex - 1, true);
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
		}

		private void lstGrpAvCols_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.SetGrpButtonStatus();
		}

		private void WSGroupByDlg_Load(object sender, System.EventArgs e)
		{
			// Without a connected session the lists stay empty, since captions come from the
			// preferred database.
			if (!Session.Connected)
			{
				ErrorHandling.DisplayError(Handle, WSSearchCommonLocalizableResources.IDS_ERR_SESSIONNOTSET);
				return;
			}
			preferredDb = Session.PreferredDatabase;
			captions = new WSCaptions();
			dtType = WSCaptions.CaptionDataTypes.DataType_BSTR;
			// An unmatched view type leaves this table empty, so only the available side gets
			// filled.
			tableGrpSelIndexToProperty.Clear();

			if (this._viewType == WSOptions.ViewTypes.Document_iWS9)
			{
				this.GroupxmlParser.LoadTablefromSection("Document", out tableGrpSelIndexToProperty);
			}
			if (this._viewType == WSOptions.ViewTypes.Email)
			{
				this.GroupxmlParser.LoadTablefromSection("Email", out tableGrpSelIndexToProperty);
			}
			if (this._viewType == WSOptions.ViewTypes.WorkSpace)
			{
				this.GroupxmlParser.LoadTablefromSection("WorkSpace", out tableGrpSelIndexToProperty);
			}

			// If user file doesn't exist load from default configuration file
			if (tableGrpSelIndexToProperty.Count == 0)
			{
				if (this._viewType == WSOptions.ViewTypes.Document_iWS9)
				{
					this.DefaultGroupxmlParser.LoadTablefromSection("Document", out tableGrpSelIndexToProperty);
				}
				if (this._viewType == WSOptions.ViewTypes.Email)
				{
					this.DefaultGroupxmlParser.LoadTablefromSection("Email", out tableGrpSelIndexToProperty);
				}
				if (this._viewType == WSOptions.ViewTypes.WorkSpace)
				{
					this.DefaultGroupxmlParser.LoadTablefromSection("WorkSpace", out tableGrpSelIndexToProperty);
				}
			}

			LoadGroupSettings();
		}

		private void btnGrpOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				Hashtable objCaptionToPropertyTable = new Hashtable();
				this.tableGrpSelIndexToProperty.Clear();

				string strCaption;
				WSColumn obprop;
				// Rebuilds the position table from the list box, so position 0 is the first
				// grouping column as displayed.
				for (int ic = 0; ic < lstGrpSelCols.Items.Count; ic++)
				{
					strCaption = (string)lstGrpSelCols.Items[ic];
					obprop = new WSColumn();
					obprop = (WSColumn)tableGrpSelCaptionToProperty[strCaption];
					this.tableGrpSelIndexToProperty.Add(ic, obprop);
					// Keyed by AttrId, not caption; a repeated AttrId makes Add throw, which skips
					// saving.
					objCaptionToPropertyTable.Add(obprop.AttrId, strCaption);
				}
				GroupxmlParser.CaptionToPropertyTable = objCaptionToPropertyTable;
				if (this._viewType == WSOptions.ViewTypes.Document_iWS9)
				{
					// The section is cleared before writing, so the saved list replaces the
					// earlier entries.
					this.GroupxmlParser.DeleteAllChildren("Document");
					this.GroupxmlParser.WriteTableToSectionXmlFile("Document", this.tableGrpSelIndexToProperty);
				}
				if (this._viewType == WSOptions.ViewTypes.Email)
				{
					this.GroupxmlParser.DeleteAllChildren("Email");
					this.GroupxmlParser.WriteTableToSectionXmlFile("Email", this.tableGrpSelIndexToProperty);
				}
				if (this._viewType == WSOptions.ViewTypes.WorkSpace)
				{
					this.GroupxmlParser.DeleteAllChildren("WorkSpace");
					this.GroupxmlParser.WriteTableToSectionXmlFile("WorkSpace", this.tableGrpSelIndexToProperty);
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}

			// Outside the try, so the dialog closes even when saving fails.
			Close();
		}

		private void btnGrpCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Restores the default file's selection for the current view and rebuilds both lists;
		/// nothing is saved until OK.
		/// </summary>
		private void btnGrpReset_Click(object sender, System.EventArgs e)
		{
			try
			{

				if (this._viewType == WSOptions.ViewTypes.Document_iWS9)
				{
					this.DefaultGroupxmlParser.LoadTablefromSection("Document", out tableGrpSelIndexToProperty);
				}
				if (this._viewType == WSOptions.ViewTypes.Email)
				{
					this.DefaultGroupxmlParser.LoadTablefromSection("Email", out tableGrpSelIndexToProperty);
				}
				if (this._viewType == WSOptions.ViewTypes.WorkSpace)
				{
					this.DefaultGroupxmlParser.LoadTablefromSection("WorkSpace", out tableGrpSelIndexToProperty);
				}
				LoadGroupSettings();
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
		}


		private void lstGrpAvCols_DoubleClick(object sender, System.EventArgs e)
		{
			this.AddGroupBy();
		}

		private void lstGrpSelCols_DoubleClick(object sender, System.EventArgs e)
		{
			this.RemoveGroupBy();
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region designer collected code

		/// <summary>
		/// Both list boxes allow extended multi-selection and only the available one is sorted; OK
		/// and Cancel double as the Enter and Escape buttons.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSGroupByDlg));
			this.btnGrpMoveUp = new System.Windows.Forms.Button();
			this.btnGrpMoveDn = new System.Windows.Forms.Button();
			this.btnGrpRemove = new System.Windows.Forms.Button();
			this.btnGrpAdd = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.lstGrpSelCols = new System.Windows.Forms.ListBox();
			this.lstGrpAvCols = new System.Windows.Forms.ListBox();
			this.btnGrpOK = new System.Windows.Forms.Button();
			this.btnGrpCancel = new System.Windows.Forms.Button();
			this.btnGrpHelp = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// btnGrpMoveUp
			// 
			resources.ApplyResources(this.btnGrpMoveUp, "btnGrpMoveUp");
			this.btnGrpMoveUp.Name = "btnGrpMoveUp";
			this.btnGrpMoveUp.UseVisualStyleBackColor = true;
			this.btnGrpMoveUp.Click += new System.EventHandler(this.btnGrpMoveUp_Click);
			// 
			// btnGrpMoveDn
			// 
			resources.ApplyResources(this.btnGrpMoveDn, "btnGrpMoveDn");
			this.btnGrpMoveDn.Name = "btnGrpMoveDn";
			this.btnGrpMoveDn.UseVisualStyleBackColor = true;
			this.btnGrpMoveDn.Click += new System.EventHandler(this.btnGrpMoveDn_Click);
			// 
			// btnGrpRemove
			// 
			resources.ApplyResources(this.btnGrpRemove, "btnGrpRemove");
			this.btnGrpRemove.Name = "btnGrpRemove";
			this.btnGrpRemove.UseVisualStyleBackColor = true;
			this.btnGrpRemove.Click += new System.EventHandler(this.btnGrpRemove_Click);
			// 
			// btnGrpAdd
			// 
			resources.ApplyResources(this.btnGrpAdd, "btnGrpAdd");
			this.btnGrpAdd.Name = "btnGrpAdd";
			this.btnGrpAdd.UseVisualStyleBackColor = true;
			this.btnGrpAdd.Click += new System.EventHandler(this.btnGrpAdd_Click);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// lstGrpSelCols
			// 
			this.lstGrpSelCols.FormattingEnabled = true;
			resources.ApplyResources(this.lstGrpSelCols, "lstGrpSelCols");
			this.lstGrpSelCols.Name = "lstGrpSelCols";
			this.lstGrpSelCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstGrpSelCols.DoubleClick += new System.EventHandler(this.lstGrpSelCols_DoubleClick);
			this.lstGrpSelCols.SelectedIndexChanged += new System.EventHandler(this.lstDocSelCols_SelectedIndexChanged);
			// 
			// lstGrpAvCols
			// 
			this.lstGrpAvCols.FormattingEnabled = true;
			resources.ApplyResources(this.lstGrpAvCols, "lstGrpAvCols");
			this.lstGrpAvCols.Name = "lstGrpAvCols";
			this.lstGrpAvCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstGrpAvCols.Sorted = true;
			this.lstGrpAvCols.DoubleClick += new System.EventHandler(this.lstGrpAvCols_DoubleClick);
			this.lstGrpAvCols.SelectedIndexChanged += new System.EventHandler(this.lstGrpAvCols_SelectedIndexChanged);
			// 
			// btnGrpOK
			// 
			this.btnGrpOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnGrpOK, "btnGrpOK");
			this.btnGrpOK.Name = "btnGrpOK";
			this.btnGrpOK.UseVisualStyleBackColor = true;
			this.btnGrpOK.Click += new System.EventHandler(this.btnGrpOK_Click);
			// 
			// btnGrpCancel
			// 
			this.btnGrpCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnGrpCancel, "btnGrpCancel");
			this.btnGrpCancel.Name = "btnGrpCancel";
			this.btnGrpCancel.UseVisualStyleBackColor = true;
			this.btnGrpCancel.Click += new System.EventHandler(this.btnGrpCancel_Click);
			// 
			// btnGrpHelp
			// 
			resources.ApplyResources(this.btnGrpHelp, "btnGrpHelp");
			this.btnGrpHelp.Name = "btnGrpHelp";
			this.btnGrpHelp.UseVisualStyleBackColor = true;
			this.btnGrpHelp.Click += new System.EventHandler(this.btnGrpHelp_Click);
			// 
			// WSGroupByDlg
			// 
			this.AcceptButton = this.btnGrpOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnGrpCancel;
			this.Controls.Add(this.btnGrpHelp);
			this.Controls.Add(this.btnGrpCancel);
			this.Controls.Add(this.btnGrpOK);
			this.Controls.Add(this.btnGrpMoveUp);
			this.Controls.Add(this.btnGrpMoveDn);
			this.Controls.Add(this.btnGrpRemove);
			this.Controls.Add(this.btnGrpAdd);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.lstGrpSelCols);
			this.Controls.Add(this.lstGrpAvCols);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WSGroupByDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.WSGroupByDlg_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion designer collected code

		private void btnGrpHelp_Click(object sender, EventArgs e)
		{
			// Opens the help file and topic set up in the constructor.
			Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Topic, helpProvider1.GetHelpKeyword(this));
		}
	}
}
