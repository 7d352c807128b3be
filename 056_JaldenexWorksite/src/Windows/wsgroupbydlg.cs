/*
 * A Windows Forms dialog that lets the user choose and order the columns a Document, Email or
 * WorkSpace view is grouped by. The constructor works out two XML paths: a per-user file under
 * roaming application data, and a default file taken from a custom configuration folder or else
 * the install root. It also picks a language-specific help file and wires the event handlers. On
 * Load it reads the user file's section for the current view type, falls back to the default file
 * when that section is empty, and fills the selected and available list boxes through
 * caption-keyed hashtables. OK writes the selected list, in list order, back to the user file.
 * Session and ViewType must be set before the dialog is shown.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.IO;
using RenreDex;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Search;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.WorkSite;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;

namespace Jaldenex.Worksite.Windows
{
	public class WSGroupByDlg : LocalizableWSGroupByDlg
	{
		/// <summary>
		/// Chooses which XML section (Document, Email or WorkSpace) is read and written and which
		/// caption view is used; any other value matches no branch, so the tables are left as they
		/// were loaded.
		/// </summary>
		WSOptions.ViewTypes _viewType;
		/// <summary>
		/// Folder under the install root that is checked first for a default group-by file.
		/// </summary>
		private const string CustomConfigFileDirectory = @"CustomConfiguration\";
		public IManSession Session;

		/// <summary>
		/// Converts a locale name to a numeric LCID, which names the localized help subfolder; the
		/// constructor treats a result of zero or less as no match and keeps the default help path.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Winapi)]
		internal static extern int LocaleNameToLCID(string lpName, uint dwFlags);

		/// <summary>
		/// Write-only, and it must be set before the dialog loads, because the Load handler reads
		/// Session.Connected straight away.
		/// </summary>
		public IManSession SetSession
		{
			set
			{
				Session = value;
			}
		}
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
		public List<WSColumn> AvailableList
		{
			set
			{
				// Clear all elements of _AvList
				_AvList.Clear();
				// The old list object is emptied before the reference is replaced, so a list
				// passed in by an earlier set loses its columns too.
				_AvList = value;
			}
		}
		/// <summary>
		/// Index tables map a list position to its WSColumn and carry the saved order; caption
		/// tables map each displayed caption to its WSColumn for the current list box contents.
		/// Captions must be unique because Hashtable.Add throws on a duplicate key.
		/// </summary>
		System.Collections.Hashtable tableGrpAvIndexToProperty = new System.Collections.Hashtable();
		System.Collections.Hashtable tableGrpSelIndexToProperty = new System.Collections.Hashtable();
		System.Collections.Hashtable tableGrpAvCaptionToProperty = new System.Collections.Hashtable();
		System.Collections.Hashtable tableGrpSelCaptionToProperty = new System.Collections.Hashtable();

		/// <summary>
		/// Filled by InitializeFiles; both stay empty if it throws.
		/// </summary>
		string DefaultGroupXMLFilePath = String.Empty;
		string GroupXMLFilePath = String.Empty;
		string strProperty = String.Empty;
		XmlHelper GroupxmlParser;
		XmlHelper DefaultGroupxmlParser;
		string AvXMLSection = String.Empty;
		string SelXMLSection = String.Empty;

		private IManDatabase preferredDb;
		private WSCaptions captions;
		private WSCaptions.CaptionDataTypes dtType;

		List<WSColumn> _AvList = new List<WSColumn>();

		/// <summary>
		/// Gets the Language settings from Registry
		/// </summary>
		/// <returns>Language string based on the Registry setting</returns>
		static private string GetLanguageValueAndInstallPath(ref string installPath)
		{
			// The HKCU InstallLanguage value is tried first; the ReadRegCustomClass lookup is used
			// only when that value is missing, empty or not a string. installPath always comes
			// from ReadRegCustomClass.
			string language = String.Empty;
			RegistryKey key = null;
			key = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\");
			if (key != null)
			{
				object languageOb = key.GetValue("InstallLanguage");
				if (languageOb != null)
				{
					language = languageOb as String;
				}
			}
			RenreDex.ReadRegCustomClass readRegCustomClass = new RenreDex.ReadRegCustomClass();
			if (readRegCustomClass != null)
			{
				installPath = readRegCustomClass.InstallRootPath;
				if (String.IsNullOrEmpty(language))
				{
					language = readRegCustomClass.QueryStringValue("Common\\InstallRoot\\InstallLanguage", null);
				}
			}
			return language;
		}

		/// <summary>
		/// InitializeFiles must run first because both XmlHelper instances are built from the paths
		/// it sets.
		/// </summary>
		public WSGroupByDlg()
		{
			InitializeFiles();

			GroupxmlParser = new XmlHelper(GroupXMLFilePath);
			DefaultGroupxmlParser = new XmlHelper(DefaultGroupXMLFilePath);

			AvXMLSection = DefaultGroupxmlParser.AvString;
			SelXMLSection = DefaultGroupxmlParser.SelString;
			strProperty = DefaultGroupxmlParser.PropString;

			string installPath = String.Empty;
			string language = GetLanguageValueAndInstallPath(ref installPath);

            //Set help file name to display the appropriate help document based on selected language.
            if (language != null)
                language = language.ToLower();
            else
                language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

			// English keeps the help file at the install root. Other languages switch to
			// installPath\<lcid>\, so if the name maps to 1031, the path becomes
			// installPath\1031\WorkSite_Express_Search_Help.chm.
			helpProvider1.HelpNamespace = Path.Combine(installPath, "WorkSite_Express_Search_Help.chm");
			//Dont load the English help file as this location even without chm file can display help information.
			if (language.ToLower() != "en")
			{
				int lcid = LocaleNameToLCID(language, 0);
				if (lcid > 0)
				{
					helpProvider1.HelpNamespace = Path.Combine(installPath, lcid.ToString());
					helpProvider1.HelpNamespace = Path.Combine(helpProvider1.HelpNamespace, "WorkSite_Express_Search_Help.chm");
				}
			}
			helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
			helpProvider1.SetHelpKeyword(this, "7587022.html");

			this.btnGrpMoveUp.Click +=new EventHandler(btnGrpMoveUp_Click);
			this.btnGrpMoveDn.Click +=new EventHandler(btnGrpMoveDn_Click);
			this.btnGrpRemove.Click+=new EventHandler(btnGrpRemove_Click);
			this.btnGrpAdd.Click+=new EventHandler(btnGrpAdd_Click);
			this.lstGrpSelCols.SelectedIndexChanged+=new EventHandler(lstDocSelCols_SelectedIndexChanged);
			this.lstGrpSelCols.DoubleClick+=new EventHandler(lstGrpSelCols_DoubleClick);
			this.lstGrpAvCols.SelectedIndexChanged+=new EventHandler(lstGrpAvCols_SelectedIndexChanged);
			this.lstGrpAvCols.DoubleClick+=new EventHandler(lstGrpAvCols_DoubleClick);
			this.btnGrpOK.Click+=new EventHandler(btnGrpOK_Click);

			this.btnGrpCancel.Click+=new EventHandler(btnGrpCancel_Click);
			this.btnGrpHelp.Click+=new EventHandler(btnGrpHelp_Click);
			// Data is loaded on Load rather than in the constructor, so the caller has time to set
			// Session, ViewType and AvailableList first.
			this.Load += new EventHandler(WSGroupByDlg_Load);
		}

		/// <summary>
		/// Builds the user path as AppData\Jaldenex\QuickSearch\Config\ plus the helper's group-by
		/// file name, creating the folders when they are missing. Any exception is swallowed, which
		/// leaves the paths empty.
		/// </summary>
		private void InitializeFiles()
		{
			try
			{
				string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

				// Adds a separator only when AppData lacks a trailing backslash, so "...\Roaming"
				// becomes "...\Roaming\Jaldenex" with no doubled backslash.
				if (folderPath.LastIndexOf(@"\") != (folderPath.Length - 1))
				{
					folderPath = folderPath + @"\Jaldenex";
				}
				else
				{
					folderPath = folderPath + @"Jaldenex";
				}

				if (!Directory.Exists(folderPath))
					Directory.CreateDirectory(folderPath);

				folderPath = folderPath + @"\QuickSearch\Config\";

				if (!Directory.Exists(folderPath))
					Directory.CreateDirectory(folderPath);

				XmlHelper xmlHelper = new XmlHelper(String.Empty);
				GroupXMLFilePath = folderPath + xmlHelper.GroupByXMLFile;

				ReadRegCustomClass oClass = new ReadRegCustomClass();
				string sProductRootDir = string.Empty;
				if (oClass != null)
				{
					sProductRootDir = oClass.InstallRootPath;
				}

				// The custom folder's copy of the default file wins over the one in the install
				// root.
				string customConfigFile = Path.Combine(sProductRootDir, CustomConfigFileDirectory, xmlHelper.DefaultGroupByXMLFile);
				if (DoesCustomConfigFileExist(customConfigFile))
				{
					DefaultGroupXMLFilePath = customConfigFile;
				}
				else
				{
					DefaultGroupXMLFilePath = Path.Combine(sProductRootDir, xmlHelper.DefaultGroupByXMLFile);
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
		}

		/// <summary>
		/// Check to determine if custom config file exists
		/// </summary>
		/// <param name="strPath">Path to the custom config file</param>
		/// <returns>Boolean value that indicates if the custom config file is available or not</returns>
		private bool DoesCustomConfigFileExist(string strPath)
		{
			// Existence is tested by opening the file for reading. A file that exists but cannot
			// be opened counts as absent, and the install-root default is used instead.
			try
			{
				System.IO.FileStream f = new System.IO.FileStream(strPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				f.Close();
				return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// The later assignments decide the final state. Add needs a selected available item,
		/// Remove needs a selected chosen item, and Up or Down need exactly one selected item that
		/// is not first or last. For example, with three items and the middle one selected, both
		/// move buttons are enabled.
		/// </summary>
		private void SetGrpButtonStatus()
		{
			if ( lstGrpAvCols.SelectedIndex >= 0)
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

			bool notEmpty = (lstGrpAvCols.SelectedIndices.Count > 0);
			btnGrpAdd.Enabled = notEmpty;

			int selectedItemsCount = lstGrpSelCols.SelectedIndices.Count;
			notEmpty = (selectedItemsCount > 0);
			bool isSingleItem = (selectedItemsCount == 1);
			btnGrpMoveUp.Enabled = (isSingleItem && (lstGrpSelCols.GetSelected(0) == false));
			btnGrpMoveDn.Enabled = (isSingleItem && (lstGrpSelCols.GetSelected(lstGrpSelCols.Items.Count - 1) == false));
			btnGrpRemove.Enabled = notEmpty;
		}

		/// <summary>
		/// Requires captions and preferredDb, which the Load handler sets. It rebuilds the
		/// available index table from _AvList, fills the selected list in saved index order, and
		/// then lists every available column not already selected.
		/// </summary>
		private void LoadGroupSettings()
		{
			tableGrpAvIndexToProperty.Clear();

			int CurrentIndex = 0;

			foreach (WSColumn GetProperty in _AvList)
			{
				tableGrpAvIndexToProperty[CurrentIndex] = GetProperty;
				CurrentIndex++;
			}

			if (_viewType == WSOptions.ViewTypes.Document)
			{
				captions.ViewType = WSCaptions.ViewTypes.DocView;
			}
			if (_viewType == WSOptions.ViewTypes.Email)
			{
				captions.ViewType = WSCaptions.ViewTypes.EmailView;
			}
			if (_viewType == WSOptions.ViewTypes.WorkSpace)
			{
				captions.ViewType = WSCaptions.ViewTypes.WorkSpaceView;
			}
			
			try
			{
				lstGrpSelCols.BeginUpdate();
				lstGrpSelCols.Items.Clear();
				tableGrpSelCaptionToProperty.Clear();
				string strSelCaption;
				WSColumn grpSelProperty;

				// Keys are read as 0..Count-1, so the table must use consecutive integer keys from
				// 0. A missing key gives a null column, and the thrown exception ends the loop
				// through the catch.
				for (int index = 0; index < tableGrpSelIndexToProperty.Count; index++)
				{
					grpSelProperty = new WSColumn();
					grpSelProperty = (WSColumn) tableGrpSelIndexToProperty[index];

					// Columns whose attribute yields an empty caption are skipped and never shown.
					captions.GetCaptionFromProfileAttributeID(preferredDb, grpSelProperty.AttrId, out strSelCaption, out dtType);
					if (strSelCaption.Length > 0)
					{
						lstGrpSelCols.Items.Add(strSelCaption);
						tableGrpSelCaptionToProperty.Add(strSelCaption, grpSelProperty);
					}
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
			finally
			{
				lstGrpSelCols.EndUpdate();
			}

			try
			{
				lstGrpAvCols.BeginUpdate();
				lstGrpAvCols.Items.Clear();
				tableGrpAvCaptionToProperty.Clear();
				string strAvCaption;
				WSColumn grpAvProperty;

				for (int index = 0; index < tableGrpAvIndexToProperty.Count; index++)
				{
					grpAvProperty = new WSColumn();
					grpAvProperty = (WSColumn) tableGrpAvIndexToProperty[index];

					captions.GetCaptionFromProfileAttributeID(preferredDb, grpAvProperty.AttrId, out strAvCaption, out dtType);

					// Excluding captions that are already selected keeps each column in only one
					// of the two lists.
					if (strAvCaption.Length > 0 && tableGrpSelCaptionToProperty.ContainsKey(strAvCaption) == false)
					{
						lstGrpAvCols.Items.Add(strAvCaption);
						tableGrpAvCaptionToProperty.Add(strAvCaption, grpAvProperty);
					}
				}
				if (lstGrpAvCols.Items.Count >= 0)
				{
					// Preselects the first available caption so Add can be used at once. On an
					// empty list the call throws, the catch absorbs it, and EndUpdate still runs.
					lstGrpAvCols.SetSelected(0, true);
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
			finally
			{
				lstGrpAvCols.EndUpdate();
			}
		}
		private void lstDocSelCols_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetGrpButtonStatus();
		}
		private void btnGrpAdd_Click(object sender, EventArgs e)
		{
			AddGroupBy();
		}
		/// <summary>
		/// Appends the selected available captions to the end of the selected list and moves their
		/// WSColumn mappings across. It then reselects at the last moved index: picking B from
		/// A,B,C,D leaves A,C,D with C selected, while picking D (index 3 of 3 remaining) wraps to
		/// index 0.
		/// </summary>
		private void AddGroupBy()
		{
			int GroupByavIndex = 0;
			try
			{
				System.Windows.Forms.ListBox.SelectedIndexCollection indexCollection = lstGrpAvCols.SelectedIndices;
				System.Windows.Forms.ListBox.SelectedObjectCollection objCollection = lstGrpAvCols.SelectedItems;
				int len1 = indexCollection.Count;

				for (int i = 0; i < len1; i++)
				{
					lstGrpSelCols.Items.Add(objCollection[i]);

					WSColumn grpSelProperty = (WSColumn) tableGrpAvCaptionToProperty[objCollection[i]];
					GroupByavIndex = indexCollection[i];

					tableGrpSelCaptionToProperty.Add(objCollection[i], grpSelProperty);
				}

				// Runs backwards in a separate pass because objCollection is a live view of the
				// selection that shrinks as items are removed.
				for (int i = (len1 - 1); i >= 0; i--)
				{
					string item = (string) objCollection[i];
					lstGrpAvCols.Items.Remove(item);
					tableGrpAvCaptionToProperty.Remove(item);
				}

				if (GroupByavIndex == lstGrpAvCols.Items.Count)
				{
					lstGrpAvCols.SetSelected(0, true);
				}
				else
				{
					lstGrpAvCols.SetSelected(GroupByavIndex, true);
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
		}
		private void btnGrpRemove_Click(object sender, EventArgs e)
		{
			RemoveGroupBy();
		}
		/// <summary>
		/// Mirror of AddGroupBy. Removed captions go to the end of the available list, not back to
		/// their original position.
		/// </summary>
		private void RemoveGroupBy()
		{
			try
			{
				int len1;
				int GroupByavIndex = 0;

				System.Windows.Forms.ListBox.SelectedIndexCollection indexCollection = lstGrpSelCols.SelectedIndices;
				System.Windows.Forms.ListBox.SelectedObjectCollection objCollection = lstGrpSelCols.SelectedItems;
				len1 = indexCollection.Count;

				for( int i = 0; i < len1; i++)
				{
					lstGrpAvCols.Items.Add(objCollection[i]);
					WSColumn grpSelProperty = (WSColumn) tableGrpSelCaptionToProperty[objCollection[i]];
					tableGrpAvCaptionToProperty.Add(objCollection[i], grpSelProperty);

					GroupByavIndex = indexCollection[i];
				}
				for( int i = (len1 - 1); i >= 0; i--)
				{
					string item = (string)objCollection[i];
					lstGrpSelCols.Items.Remove(item);
					tableGrpSelCaptionToProperty.Remove(item);
				}

				if (GroupByavIndex == lstGrpSelCols.Items.Count)
				{
					lstGrpSelCols.SetSelected(0, true);
				}
				else
				{
					lstGrpSelCols.SetSelected(GroupByavIndex, true);
				}
			}
			catch(Exception ex)
			{
				ex.Message.ToString();
			}
		}
		
		/// <summary>
		/// Only the caption strings are swapped; the caption-keyed table needs no change, since
		/// list order alone is what OK saves.
		/// </summary>
		private void btnGrpMoveDn_Click(object sender, EventArgs e)
		{
			try
			{
				if (lstGrpSelCols.SelectedIndex == (lstGrpSelCols.Items.Count - 1))
				{
					return;
				}
				else
				{
					int currItemIndex = lstGrpSelCols.SelectedIndex;
					string currItem = (String)lstGrpSelCols.SelectedItem;

					string dnItem = lstGrpSelCols.Items[currItemIndex+1].ToString();

					lstGrpSelCols.Items[currItemIndex+1] = currItem;
					lstGrpSelCols.Items[currItemIndex] = dnItem;

					// Selection follows the moved item so repeated clicks keep moving the same
					// caption.
					lstGrpSelCols.SelectedIndex = (lstGrpSelCols.SelectedIndex + 1);
					lstGrpSelCols.SetSelected(currItemIndex, false);
					lstGrpSelCols.SetSelected(currItemIndex+1, true);
				}
			}
			catch(Exception ex)
			{
				ex.Message.ToString();
			}
		}

		private void btnGrpMoveUp_Click(object sender, EventArgs e)
		{
			try
			{
				// Already at the top; the button is normally disabled in this case.
				if (lstGrpSelCols.SelectedIndex == 0)
				{
					return;
				}
				else
				{
					int currItemIndex = lstGrpSelCols.SelectedIndex;
					string currItem = (String)lstGrpSelCols.SelectedItem;

					string upItem = lstGrpSelCols.Items[currItemIndex-1].ToString();

					lstGrpSelCols.Items[currItemIndex-1] = currItem;
					lstGrpSelCols.Items[currItemIndex] = upItem;

					lstGrpSelCols.SelectedIndex = (lstGrpSelCols.SelectedIndex - 1);
					lstGrpSelCols.SetSelected(currItemIndex, false);
					lstGrpSelCols.SetSelected(currItemIndex - 1, true);
				}
			}
			catch(Exception ex)
			{
				ex.Message.ToString();
			}
		}
		
		private void lstGrpAvCols_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetGrpButtonStatus();
		}
		
		/// <summary>
		/// If the session is not connected, an error is shown and nothing loads, leaving both lists
		/// empty.
		/// </summary>
		private void WSGroupByDlg_Load(object sender, EventArgs e)
		{
			if (!Session.Connected)
			{
				ErrorHandling.DisplayError(this.Handle, Windows.Properties.LocalizableResources.IDS_ERR_SESSIONNOTSET);
				return;
			}
			preferredDb = Session.PreferredDatabase;
			captions = new WSCaptions();
			dtType = WSCaptions.CaptionDataTypes.DataType_BSTR;
			tableGrpSelIndexToProperty.Clear();
			if (_viewType == WSOptions.ViewTypes.Document)
			{
				GroupxmlParser.LoadTablefromSection("Document", out tableGrpSelIndexToProperty);
			}
			if (_viewType == WSOptions.ViewTypes.Email)
			{
				GroupxmlParser.LoadTablefromSection("Email", out tableGrpSelIndexToProperty);
			}
			if (_viewType == WSOptions.ViewTypes.WorkSpace)
			{
				GroupxmlParser.LoadTablefromSection("WorkSpace", out tableGrpSelIndexToProperty);
			}
			// An empty user section, such as a user file with no entries for this view, falls back
			// to the default file's section.
			if ( tableGrpSelIndexToProperty.Count == 0 )
			{
				if ( _viewType == WSOptions.ViewTypes.Document )
				{
					DefaultGroupxmlParser.LoadTablefromSection("Document", out tableGrpSelIndexToProperty);
				}
				if (_viewType == WSOptions.ViewTypes.Email)
				{
					DefaultGroupxmlParser.LoadTablefromSection("Email", out tableGrpSelIndexToProperty);
				}
				if (_viewType == WSOptions.ViewTypes.WorkSpace)
				{
					DefaultGroupxmlParser.LoadTablefromSection("WorkSpace", out tableGrpSelIndexToProperty);
				}
			}
			LoadGroupSettings();

		}

		/// <summary>
		/// Rebuilds the index table as 0..n-1 from the visible order and builds an
		/// AttrId-to-caption table for the parser. It then clears and rewrites only the current
		/// view's section. The dialog closes even if writing throws.
		/// </summary>
		private void btnGrpOK_Click(object sender, EventArgs e)
		{
			try
			{
				System.Collections.Hashtable GetCaptionsTable = new System.Collections.Hashtable();
				tableGrpSelIndexToProperty.Clear();
				WSColumn currProperty;
				string currCaption;

				for(int i = 0; i < lstGrpSelCols.Items.Count; i++)
				{
					currCaption = (string) lstGrpSelCols.Items[i];
					currProperty = new WSColumn();
					currProperty = (WSColumn)tableGrpSelCaptionToProperty[currCaption];
					tableGrpSelIndexToProperty.Add(i, currProperty);

					GetCaptionsTable.Add(currProperty.AttrId, currCaption);
				}

				// The parser is handed the captions before the write, which receives only the
				// index table.
				GroupxmlParser.CaptionToPropertyTable = GetCaptionsTable;

				if (_viewType == WSOptions.ViewTypes.Document)
				{
					GroupxmlParser.DeleteAllChildren("Document");
					GroupxmlParser.WriteTableToSectionXmlFile("Document", tableGrpSelIndexToProperty );
				}
				if (_viewType == WSOptions.ViewTypes.Email)
				{
					GroupxmlParser.DeleteAllChildren("Email");
					GroupxmlParser.WriteTableToSectionXmlFile("Email", tableGrpSelIndexToProperty );
				}
				if (_viewType == WSOptions.ViewTypes.WorkSpace)
				{
					GroupxmlParser.DeleteAllChildren("WorkSpace");
					GroupxmlParser.WriteTableToSectionXmlFile("WorkSpace", tableGrpSelIndexToProperty );
				}
			}
			catch(Exception ex)
			{
				ex.Message.ToString();
			}
			this.Close();
		}

		/// <summary>
		/// Closes without writing, so the user file keeps its earlier contents.
		/// </summary>
		private void btnGrpCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// Reloads the default file's section for the current view and rebuilds both lists; nothing
		/// is stored until OK writes it.
		/// </summary>
		private void btnGrpReset_Click(object sender, EventArgs e)
		{
			try
			{
				if (_viewType == WSOptions.ViewTypes.Document)
				{
					DefaultGroupxmlParser.LoadTablefromSection("Document", out tableGrpSelIndexToProperty);
				}
				if (_viewType == WSOptions.ViewTypes.Email)
				{
					DefaultGroupxmlParser.LoadTablefromSection("Email", out tableGrpSelIndexToProperty);
				}
				if (_viewType == WSOptions.ViewTypes.WorkSpace)
				{
					DefaultGroupxmlParser.LoadTablefromSection("WorkSpace", out tableGrpSelIndexToProperty);
				}
				LoadGroupSettings();
			}
			catch(Exception ex)
			{
				ex.Message.ToString();
			}
		}

		/// <summary>
		/// Double-clicking an available caption works the same as the Add button.
		/// </summary>
		private void lstGrpAvCols_DoubleClick(object sender, EventArgs e)
		{
			AddGroupBy();
		}

		/// <summary>
		/// Double-clicking a selected caption works the same as the Remove button.
		/// </summary>
		private void lstGrpSelCols_DoubleClick(object sender, EventArgs e)
		{
			RemoveGroupBy();
		}

		/// <summary>
		/// Opens the help file and topic keyword set in the constructor.
		/// </summary>
		private void btnGrpHelp_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Topic, helpProvider1.GetHelpKeyword(this));
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();

			this.lstGrpSelCols.Size = new System.Drawing.Size(171, 262);
			this.lstGrpAvCols.Size = new System.Drawing.Size(171, 262);

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(454, 378);
			this.Name = "WSGroupByDlg";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
