/*
 * Lets the user pick an original and a revised document for a Word compare or combine, and
 * remembers the compare options per mode in the current user's registry. On load, recent and
 * currently open Word documents are gathered into m_files, a sorted map from display name to a
 * token-prefixed value that says whether the entry is a repository object ID, a disk path or an
 * unsaved in-memory document; browsing adds more entries. The OK button turns the two chosen
 * display names into WSFile results and writes the options back, and FormClosing then checks the
 * results before the dialog may close. Callers must set ApplicationObject, WSCache,
 * ApplicationMode and Compare before the form loads, because loading reads them to build the list
 * and choose the registry subkey, and they read the public m_ fields after the dialog closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

using Com.Jaldenex.WorkSite.weldaVo;


using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Word = Microsoft.Office.Interop.Word;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
	/// <summary>
	/// The m_ public fields are the dialog's outputs: the two resolved documents, the revised
	/// author, the granularity, the destination and one flag per compare option.
	/// </summary>
	public class WSCompareForm : LocalizableWSCompareForm
	{
		private WSCache m_oWSCache;
		private int m_hParentWnd = 0;
		private object m_applicationObject = null;

		private MiscUtil _miscUtil;
		public Com.weldaVo.WorkSiteAddinInterfaces.WSFile m_OriginalDocument = null;
		public Com.weldaVo.WorkSiteAddinInterfaces.WSFile m_RevisedDocument = null;
		/// <summary>
		/// Prefixes stored in front of each m_files value; GetResolvedDocument and GetDocLastUser
		/// strip them again with Remove(0, token.Length) to recover the ID or path.
		/// </summary>
		const string m_tokenObjectID = ":ObjectID:";
		const string m_tokenFilePath = ":FilePath:";
		const string m_tokenInMemory = ":InMemory:";
		/// <summary>
		/// Lower-case path fragment; AddToFileList lower-cases a path before testing whether it
		/// contains this, so the match ignores case.
		/// </summary>
		const string m_tokenRecentFilePath = @"jaldenex\worksite\integration\filemru";
		const string m_ignoreAllComparisonWarnings = "ignoreAllComparisonWarnings";
		const string m_Moves = "Moves";
		const string m_Comments = "Comments";
		const string m_Formatting = "Formatting";
		const string m_CaseChanges = "CaseChanges";
		const string m_strdestination = "destination";
		const string m_Fields = "Fields";
		const string m_Footnotes = "Footnotes";
		const string m_Headers = "Headers";
		const string m_Tables = "Tables";
		const string m_Textboxes = "Textboxes";
		const string m_WhiteSpace = "WhiteSpace";
		const string m_strLevel = "Level";
		const string m_strWordLevel = "WordLevel";
		const string m_strCompare = "Compare";
		const string m_strCombine = "Combine";
		/// <summary>
		/// Base subkey under HKEY_CURRENT_USER; "Compare" or "Combine" is appended according to
		/// m_Compare, so the two modes keep separate option sets.
		/// </summary>
		const string m_strIntegrationKey = @"Software\Jaldenex\WorkSite\8.0\integration\";
		public Word.WdGranularity m_Level;
		public bool m_chkignoreAllComparisonWarnings = false;
		public bool m_chkCompareMoves = false;
		public bool m_chkCompareComments = false;
		public bool m_chkCompareFormatting = false;
		public bool m_chkCompareCaseChanges = false;
		public bool m_chkCompareWhiteSpace = false;
		public bool m_chkCompareTables = false;
		public bool m_chkCompareHeaders = false;
		public bool m_chkCompareFootnotes = false;
		public bool m_chkCompareTextboxes = false;
		public bool m_chkCompareFields = false;
		public Word.WdCompareDestination m_destination;
		public string m_RevisedAuthor = null;
        /// <summary>
        /// Chooses the registry subkey and the load-time labels; it is set through the Compare
        /// property, not by the constructor argument, so it must be assigned before Load runs.
        /// </summary>
        public bool m_Compare = true;
		FileUtil _fileUtil = new FileUtil();

		/// <summary>
		/// Created in WSCompareForm_Load, so AddToFileList and the lookups can only be used after
		/// the form has loaded.
		/// </summary>
		SortedList<string, string> m_files;

		EnumApplicationMode _appMode = EnumApplicationMode.Desktop;

		#region Constructor
		public WSCompareForm(bool bCompare)
			: base(bCompare)
		{
			_miscUtil = new MiscUtil();

			string strHtmlInstallPath = _miscUtil.GetInstallPath();
			// Converts the install language, or the UI culture's two-letter name when none is set,
			// into a locale ID; a result of 0 or less means the lookup failed.
			int LCID = NativeMethods.LocaleNameToLCID(_miscUtil.GetInstallLanguage()?.ToLower() ?? System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, 0);
			string Locale = strHtmlInstallPath;
            // Only a valid ID other than 1033 adds a language subfolder, e.g. 1031 gives
            // "<install>\1031\"; for 1033 or a failed lookup the install folder itself is used.
            if (LCID > 0 && LCID != 1033)
			{
				Locale += @"\" + LCID + @"\";
			}
            // The help file name is appended only when that folder exists; otherwise HelpNamespace
            // holds just the folder path.
            if (Directory.Exists(Locale))
			{
				Locale = Locale + @"iMan02K.chm";
			}
			helpProvider1.HelpNamespace = Locale;
            if (bCompare)
            {
                // Topic IDs used by buttonHelp_Click through HelpNavigator.TopicId: "2014" for
                // compare mode, "2013" for combine mode.
                helpProvider1.SetHelpKeyword(this, "2014");
            }
            else
            {
                helpProvider1.SetHelpKeyword(this, "2013");
            }

			this.comboBoxOriginal.SelectedIndexChanged += new System.EventHandler(this.comboBoxOriginal_SelectedIndexChanged);
			this.comboBoxOriginal.TextUpdate += new System.EventHandler(this.comboBoxOriginal_TextUpdate);
			this.buttonBrowseOriginal.Click += new System.EventHandler(this.buttonBrowseOriginal_Click);
			this.comboBoxRevised.SelectedIndexChanged += new System.EventHandler(this.comboBoxRevised_SelectedIndexChanged);
			this.comboBoxRevised.TextUpdate += new System.EventHandler(this.comboBoxRevised_TextUpdate);
			this.buttonBrowseRevised.Click += new System.EventHandler(this.buttonBrowseRevised_Click);
			this.buttonSwap.Click += new System.EventHandler(this.buttonSwap_Click);
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			this.buttonOK1.Click += new System.EventHandler(this.buttonOK1_Click);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSCompareForm_FormClosing);
			this.Load += new System.EventHandler(this.WSCompareForm_Load);
		}
		#endregion

		#region Property

		public object WSCache
		{
			get
			{
				return m_oWSCache;
			}
			set
			{
				// The cast throws InvalidCastException for any non-null object that is not a
				// WSCache.
				m_oWSCache = (WSCache)value;
			}
		}

		public object ApplicationObject
		{
			set
			{
				m_applicationObject = value;
			}
		}

		public Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode ApplicationMode
		{
			set
			{
				_appMode = value;
			}
		}
		public bool Compare { 
			set { m_Compare=value; }
		}
		public int ParentWindowHandle
		{
			set
			{
				m_hParentWnd = value;
			}
		}
		#endregion

		#region WSCompareForm control handing
		private void WSCompareForm_Load(object sender, System.EventArgs e)
		{
			// Replaces the MiscUtil made in the constructor, and creates m_files fresh so that
			// repeated loads start from an empty list.
			_miscUtil = new MiscUtil();
			m_files = new SortedList<string, string>();
			// InitFileList adds entries to the combos as it goes; RefreshComboList then clears
			// both combos and adds every key again, so after load the items come out in the
			// SortedList's key order.
			InitFileList();
			RefreshComboList();
			LoadOptionsFromReg();

			if (m_Compare)
			{
				// In compare mode both labels get the same text, and each author box is then
				// fitted to its label's new width.
				lblOriginal.Text = LocalizableResources.LABEL_LABELCHANGESWITH;
				lblRevised.Text = LocalizableResources.LABEL_LABELCHANGESWITH;

				// Keeps the box's right edge fixed and moves its left edge to 3 pixels past the
				// label, e.g. label right 100 and box right 300 give width 197 and left 103.
				textBoxOriginal.Width = (textBoxOriginal.Right - lblOriginal.Right) - 3;
				textBoxOriginal.Left = lblOriginal.Right + 3;
				textBoxRevised.Width = (textBoxRevised.Right - lblRevised.Right) - 3;
				textBoxRevised.Left = lblRevised.Right + 3;
			}
			textBoxOriginal.Text = "";
			textBoxRevised.Text = "";
		}

		private void SaveOptionsToReg()
		{
			// Each checkbox is copied both to its public m_chk field and to a registry value: 1
			// for checked, 0 for unchecked.
			if (chkignoreAllComparisonWarnings.Checked)
			{
				m_chkignoreAllComparisonWarnings = true;
				SetRegOptions(m_ignoreAllComparisonWarnings, 1);
			}
			else
			{
				m_chkignoreAllComparisonWarnings = false;
				SetRegOptions(m_ignoreAllComparisonWarnings, 0);
			}
			if (chkCompareMoves.Checked)
			{
				m_chkCompareMoves = true;
				SetRegOptions(m_Moves, 1);
			}
			else
			{
				SetRegOptions(m_Moves, 0);
				m_chkCompareMoves = false;
			}
			if (chkCompareComments.Checked)
			{
				m_chkCompareComments = true;
				SetRegOptions(m_Comments, 1);
			}
			else
			{
				m_chkCompareComments = false;
				SetRegOptions(m_Comments, 0);
			}
			if (chkCompareFormatting.Checked)
			{
				m_chkCompareFormatting = true;
				SetRegOptions(m_Formatting, 1);
			}
			else
			{
				m_chkCompareFormatting = false;
				SetRegOptions(m_Formatting, 0);
			}
			if (chkCompareCaseChanges.Checked)
			{
				m_chkCompareCaseChanges = true;
				SetRegOptions(m_CaseChanges, 1);
			}
			else
			{
				m_chkCompareCaseChanges = false;
				SetRegOptions(m_CaseChanges, 0);
			}
			if (chkCompareWhiteSpace.Checked)
			{
				m_chkCompareWhiteSpace = true;
				SetRegOptions(m_WhiteSpace, 1);
			}
			else
			{
				m_chkCompareWhiteSpace = false;
				SetRegOptions(m_WhiteSpace, 0);
			}
			if (chkCompareTables.Checked)
			{
				m_chkCompareTables = true;
				SetRegOptions(m_Tables, 1);
			}
			else
			{
				m_chkCompareTables = false;
				SetRegOptions(m_Tables, 0);
			}
			if (chkCompareHeaders.Checked)
			{
				m_chkCompareHeaders = true;
				SetRegOptions(m_Headers, 1);
			}
			else
			{
				m_chkCompareHeaders = false;
				SetRegOptions(m_Headers, 0);
			}
			if (chkCompareFootnotes.Checked)
			{
				m_chkCompareFootnotes = true;
				SetRegOptions(m_Footnotes, 1);
			}
			else
			{
				m_chkCompareFootnotes = false;
				SetRegOptions(m_Footnotes, 0);
			}
			if (chkCompareTextboxes.Checked)
			{
				m_chkCompareTextboxes = true;
				SetRegOptions(m_Textboxes, 1);
			}
			else
			{
				m_chkCompareTextboxes = false;
				SetRegOptions(m_Textboxes, 0);
			}
			if (chkCompareFields.Checked)
			{
				m_chkCompareFields = true;
				SetRegOptions(m_Fields, 1);
			}
			else
			{
				m_chkCompareFields = false;
				SetRegOptions(m_Fields, 0);
			}
			if (WordLevel.Checked)
			{
				m_Level = Word.WdGranularity.wdGranularityWordLevel;
			}
			else
			{
				m_Level = Word.WdGranularity.wdGranularityCharLevel;
			}
			 // The stored granularity code is 1 for character level and 2 for word level, which is
			 // the mapping LoadOptionsFromReg reads back.
			 if (m_Level == Word.WdGranularity.wdGranularityCharLevel)
			{
				SetRegOptions(m_strWordLevel, 1);
			}
			else
			{
				SetRegOptions(m_strWordLevel, 2);
			}

			//Save Destination
			if (FormatFormOriginal.Checked)
			{
				m_destination = Word.WdCompareDestination.wdCompareDestinationOriginal;
				SetRegOptions(m_strdestination, 1);
			}
			else if (FormatFromRevised.Checked)
			{
				m_destination = Word.WdCompareDestination.wdCompareDestinationRevised;
				SetRegOptions(m_strdestination, 2);
			}
			else if (FormatFromPrompt.Checked)
			{
				m_destination = Word.WdCompareDestination.wdCompareDestinationNew;
				SetRegOptions(m_strdestination, 3);
			}
			else
			{
				m_destination = Word.WdCompareDestination.wdCompareDestinationRevised;
				SetRegOptions(m_strdestination, 2);
			}
		}

		internal void SetRegOptions(string strValueName, int options)
		{
			const string Key = m_strIntegrationKey;
			string strOptions = strValueName;
			string KeyOption;
			if (m_Compare)
			{
				KeyOption = m_strCompare;
			}
			else
			{
				KeyOption = m_strCombine;
			}

			// Opens the mode's subkey for writing and creates it if it does not exist, so the
			// first save on a machine still stores the value.
			RegistryKey regkey = Registry.CurrentUser.OpenSubKey(Key + KeyOption, true);
			if (regkey == null)
			{
				regkey = Registry.CurrentUser.CreateSubKey(Key + KeyOption, RegistryKeyPermissionCheck.ReadWriteSubTree);
			}
			if (regkey != null)
			{
				// An int argument is written as a DWORD value, which GetRegOptions later unboxes
				// with an (int) cast.
				regkey.SetValue(strOptions, options);
				regkey.Close();
			}
		}

		/// <summary>
		/// Returns the stored DWORD, or 1 when the key is missing, the value is missing (the (int)
		/// cast on null throws) or the read fails, so an option never saved shows as checked.
		/// </summary>
		private int GetRegOptions(string strValueName)
		{
			string KeyOption;
			int iOptions = 1;
			if (m_Compare)
			{
				KeyOption = m_strCompare;
			}
			else
			{
				KeyOption = m_strCombine;
			}
			try
			{
				RegistryKey regkey = Registry.CurrentUser.OpenSubKey(m_strIntegrationKey + KeyOption, true);
				if (regkey != null)
				{
					iOptions = (int)regkey.GetValue(strValueName);
					regkey.Close();
				}
			}
			catch
			{
			}
			return iOptions;
		}


		private void LoadOptionsFromReg()
		{
			// Every checkbox is checked unless its value reads as something other than 1, e.g. a
			// stored 0; missing values therefore count as enabled.
			if (GetRegOptions(m_Moves) == 1)
			{
				chkCompareMoves.Checked = true;
			}
			else
			{
				chkCompareMoves.Checked = false;
			}
			if (GetRegOptions(m_Comments) == 1)
			{
				chkCompareComments.Checked = true;
			}
			else
			{
				chkCompareComments.Checked = false;
			}
			if (GetRegOptions(m_Formatting) == 1)
			{
				chkCompareFormatting.Checked = true;
			}
			else
			{
				chkCompareFormatting.Checked = false;
			}
			if (GetRegOptions(m_CaseChanges) == 1)
			{
				chkCompareCaseChanges.Checked = true;
			}
			else
			{
				chkCompareCaseChanges.Checked = false;
			}
			if (GetRegOptions(m_WhiteSpace) == 1)
			{
				chkCompareWhiteSpace.Checked = true;
			}
			else
			{
				chkCompareWhiteSpace.Checked = false;
			}
			if (GetRegOptions(m_Tables) == 1)
			{
				chkCompareTables.Checked = true;
			}
			else
			{
				chkCompareTables.Checked = false;
			}
			if (GetRegOptions(m_Headers) == 1)
			{
				chkCompareHeaders.Checked = true;
			}
			else
			{
				chkCompareHeaders.Checked = false;
			}
			if (GetRegOptions(m_Footnotes) == 1)
			{
				chkCompareFootnotes.Checked = true;
			}
			else
			{
				chkCompareFootnotes.Checked = false;
			}
			if (GetRegOptions(m_Textboxes) == 1)
			{
				chkCompareTextboxes.Checked = true;
			}
			else
			{
				chkCompareTextboxes.Checked = false;
			}
			if (GetRegOptions(m_Fields) == 1)
			{
				chkCompareFields.Checked = true;
			}
			else
			{
				chkCompareFields.Checked = false;
			}
			if (GetRegOptions(m_ignoreAllComparisonWarnings) == 1)
			{
				chkignoreAllComparisonWarnings.Checked = true;
			}
			else
			{
				chkignoreAllComparisonWarnings.Checked = false;
			}

			// Starts at 0 so that a missing key or value, and any code other than 1, falls through
			// to word level.
			int intOptions = 0;
			string KeyOption;
			 if (m_Compare)
			{
				KeyOption = m_strCompare;
			}
			else
			{
				KeyOption = m_strCombine;
			}
			try
			{
				RegistryKey regkey1 = Registry.CurrentUser.OpenSubKey(m_strIntegrationKey + KeyOption, true);
				if (regkey1 != null)
				{
					intOptions = (int)regkey1.GetValue(m_strWordLevel);
					regkey1.Close();
				}
			}
			catch
			{
			}
			// 1 selects character level; 2 and every other value, including the 0 used when
			// nothing is stored, select word level.
			if (intOptions == 1)
			{
				CharLevel.Checked = true;
				m_Level = Word.WdGranularity.wdGranularityCharLevel;
			}
			else if (intOptions == 2)
			{
				WordLevel.Checked = true;
				m_Level = Word.WdGranularity.wdGranularityWordLevel;
			}
			else
			{
				WordLevel.Checked = true;
				m_Level = Word.WdGranularity.wdGranularityWordLevel;
			}

			// A missing or unknown destination code falls back to revised, the same default
			// SaveOptionsToReg writes when no radio button is checked.
			int iDestiation = 0;
			if (m_Compare)
			{
				KeyOption = m_strCompare;
			}
			else
			{
				KeyOption = m_strCombine;
			}
			try
			{
				RegistryKey regkey = Registry.CurrentUser.OpenSubKey(m_strIntegrationKey + KeyOption, true);
				if (regkey != null)
				{
					iDestiation = (int)regkey.GetValue(m_strdestination);
					regkey.Close();
				}
			}
			catch
			{
			}
			if (iDestiation == 1)
			{
				FormatFormOriginal.Checked = true;
				m_destination = Microsoft.Office.Interop.Word.WdCompareDestination.wdCompareDestinationOriginal;
			}
			else if (iDestiation == 2)
			{
				FormatFromRevised.Checked = true;
				m_destination = Microsoft.Office.Interop.Word.WdCompareDestination.wdCompareDestinationRevised;
			}
			else if (iDestiation == 3)
			{
				FormatFromPrompt.Checked = true;
				m_destination = Microsoft.Office.Interop.Word.WdCompareDestination.wdCompareDestinationNew;
			}
			else
			{
				FormatFromRevised.Checked = true;
				m_destination = Microsoft.Office.Interop.Word.WdCompareDestination.wdCompareDestinationRevised;
			}
		}


		private void InitFileList()
		{
			//Add the recent opened files

			Microsoft.Office.Interop.Word.Application spApp = m_applicationObject as Microsoft.Office.Interop.Word.Application;
			// Without a Word Application object nothing is listed and the combos start empty;
			// browsing still works.
			if (spApp == null) return;

			//Find the local profile use later when add the recent opened files into combool
			string LocalPro = Path.Combine(MiscUtil.GetPortableDrive() + ":" + Path.DirectorySeparatorChar + "NrPortbl");
			List<string> liLocalProfiles = null;
			if (Directory.Exists(LocalPro))
			{
				liLocalProfiles = _miscUtil.DirSearch(LocalPro, "*.prf");
			}
			//end local profile
			foreach (Microsoft.Office.Interop.Word.RecentFile recentFile in spApp.RecentFiles)
			{
				try
				{
					// Recent entries whose file no longer exists are skipped silently.
					string fullPath = Path.Combine(recentFile.Path, recentFile.Name);
					if (File.Exists(fullPath))
					{
						// A file that yields a document ID is listed by its
						// "Number_Version_Description" name with the object ID as value; any other
						// file is listed by its name with its path.
						string docID = _miscUtil.GetDocumentIDFromPRF(fullPath);
						if (!string.IsNullOrEmpty(docID))
						{
                            IManDocument oDoc = _miscUtil.GetObjectByID(docID) as IManDocument;
							if (oDoc != null)
							{
								AddToFileList(string.Format("{0}_{1}_{2}", oDoc.Number, oDoc.Version, oDoc.Description), docID, m_tokenObjectID, true);
							}
						}
						else
						{
							AddToFileList(recentFile.Name, fullPath, m_tokenFilePath, true, liLocalProfiles);
						}
					}
				}
				catch (Exception ex)
				{
                    LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                    using (new EnableThemingInScope(true))
					{
						WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_COMPARE + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message,
						ExceptionHelper.GetCompleteStackTrace(ex));
					}
				}
			}

			//Add the current opened files
			foreach (Microsoft.Office.Interop.Word.Document tempDoc in spApp.Documents)
			{
				// Only documents shown in at least one window are offered.
				if (tempDoc.Windows != null && tempDoc.Windows.Count > 0)
				{
					try
					{
						if (File.Exists(tempDoc.FullName))
						{
							string docID = _miscUtil.GetDocumentIDFromPRF(tempDoc.FullName);
							if (!string.IsNullOrEmpty(docID))
							{
                                IManDocument oDoc = _miscUtil.GetObjectByID(docID) as IManDocument;
								if (oDoc != null)
								{
									AddToFileList(string.Format("{0}_{1}_{2}", oDoc.Number, oDoc.Version, oDoc.Description), docID, m_tokenObjectID, true);
								}
							}
							else
							{
								AddToFileList(tempDoc.Name, tempDoc.FullName, m_tokenFilePath, true, liLocalProfiles);
							}
						}
						else if(!tempDoc.Saved)
						{
							AddToFileList(tempDoc.Name, tempDoc.FullName, m_tokenInMemory, true, liLocalProfiles);
						}
					}
					catch (Exception ex)
					{
                        LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                        using (new EnableThemingInScope(true))
						{
							WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_COMPARE + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message,
							ExceptionHelper.GetCompleteStackTrace(ex));
						}
					}
				}
			}
		}


		private void RefreshComboList()
		{
			comboBoxOriginal.Items.Clear();
			comboBoxRevised.Items.Clear();
			foreach (var fileItem in m_files)
			{
				comboBoxOriginal.Items.Add(fileItem.Key);
				comboBoxRevised.Items.Add(fileItem.Key);
			}
		}

		private void buttonBrowseOriginal_Click(object sender, System.EventArgs e)
		{
			try
			{
				string fileName, filePath;
				Com.Jaldenex.WorkSite.weldaVo.INRTDocument oDoc = SelectDocument(out filePath, out fileName);
				if (oDoc != null)
				{
					oDoc.Refresh();
					string dispName = string.Format("{0}_{1}_{2}", oDoc.Number, oDoc.Version, oDoc.Description);
					AddToFileList(dispName, oDoc.ID, m_tokenObjectID, true);
					comboBoxOriginal.Text = dispName;
					textBoxOriginal.Text = ((INRTUser)oDoc.LastUser).Name;
					EnableOKButton();
				}
				else if (fileName.Length > 0 && filePath.Length > 0)
				{
					AddToFileList(fileName, filePath, m_tokenFilePath, true);
					comboBoxOriginal.Text = fileName;
					textBoxOriginal.Text = "";
					EnableOKButton();
				}
			}
			catch (Exception ex)
			{
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
				using (new EnableThemingInScope(true))
				{
					WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_COMPARE + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message,
					ExceptionHelper.GetCompleteStackTrace(ex));
				}
			}

		}

		private void AddToFileList(string dispName, string tag, string token, bool addToCombo, List<string> liLocalProfiles = null)
		{
			// The display name is the key, so a second entry with the same name is ignored and the
			// first one's value stays.
			if (!m_files.ContainsKey(dispName))
			{
				// The value is the token followed by the tag, e.g. ":FilePath:" plus
				// "C:\docs\a.docx".
				string UniqueValue = string.Format("{0}{1}", token, tag);
				m_files.Add(dispName, UniqueValue);
				//check if it is in local profile
				if (UniqueValue.StartsWith(m_tokenFilePath))
				{
					string filepath = UniqueValue.Remove(0, m_tokenFilePath.Length);
					if (filepath.ToLower().Contains(m_tokenRecentFilePath))
					{
						// When the check fails the entry is removed again and never reaches the
						// combos, whatever the caller passed in addToCombo.
						addToCombo = _miscUtil.CheckLocalFileExist(filepath, liLocalProfiles);
						if (!addToCombo)
						{
							m_files.Remove(dispName);
						}
					}
				}//end local profile

				if (addToCombo)
				{
					comboBoxOriginal.Items.Add(dispName);
					comboBoxRevised.Items.Add(dispName);
				}

				//Here to solve the issue: if it is the recent file, the same doc add the duplicate work on the list one is recent
				// one is opened. Remove the recent one and add a new one with ID
				if (token == m_tokenObjectID && addToCombo)
				{
					try
					{
						foreach (var fileItem in m_files)
						{
							if (fileItem.Value.StartsWith(m_tokenFilePath))
							{
								string filepath = fileItem.Value.Remove(0, m_tokenFilePath.Length);
								if (filepath.ToLower().Contains(m_tokenRecentFilePath))
								{
                                    //compare WSLocation
                                    string strFileName = Path.GetFileNameWithoutExtension(filepath);
                                    // The file name without extension must be a case-insensitive
                                    // prefix of the display name, e.g. a path ending "12_1.x"
                                    // matches "12_1_Memo" and removes the entry keyed "12_1.x".
                                    if (dispName.StartsWith(strFileName, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        string strNRLFile = Path.GetFileName(filepath);
                                        m_files.Remove(strNRLFile);
                                        comboBoxOriginal.Items.Remove(strNRLFile);
                                        comboBoxRevised.Items.Remove(strNRLFile);
                                        // Leaving the loop right after Remove also keeps the
                                        // enumerator from being advanced over a collection that
                                        // has just changed.
                                        break; //There should be one or zero listed in the list
                                    }
								}
							}
						}
					}
					catch (Exception ex)
					{
                        LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
						using (new EnableThemingInScope(true))
						{
							WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_COMPARE + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message,
							ExceptionHelper.GetCompleteStackTrace(ex));
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the chosen repository document with empty name and path, or null with the picked
		/// file's name and path, or null with both strings empty when nothing was chosen or an
		/// error occurred, so callers can always test Length.
		/// </summary>
		private NRTDocument SelectDocument(out string strFilePath, out string strFileName)
		{
			NRTDocument workSiteDocument = null;
			try
			{

				string[] stitleArray = new string[2];
				stitleArray.Initialize();
				stitleArray[0] = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_SELECT;
				stitleArray[1] = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_OPEN_CMD6;
				string stitle = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_OPEN_CMD6;

				// Mobile modes open the online picker and Portable opens the offline picker; other
				// modes open no picker here.
				switch (_appMode)
				{
                    case EnumApplicationMode.Mobile_Browser:
                    case EnumApplicationMode.Mobile_Client:
					_miscUtil.GetOnlineFiles(m_oWSCache, m_applicationObject, m_hParentWnd, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_SELECT_FILE, stitleArray, true, true, stitle, false);
					break;
				case EnumApplicationMode.Portable:
					_miscUtil.GetOfflineFiles(m_oWSCache, m_applicationObject, m_hParentWnd, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_SELECT_FILE, stitleArray, true, true);
					break;
				}
				if (_miscUtil.SelectedCommands != null)
				{
					// The picker's command result is converted to an int and compared with the
					// known return codes.
					int returnCode = (int)Convert.ChangeType(_miscUtil.SelectedCommands, typeof(int));
					if (returnCode == (int)EnumMyOpenDocReturnCode.kDesktopANDInPlaceOpenReturnCode)
					{
						if (_miscUtil.SelDocs != null)
						{
							object[] selObjs = _miscUtil.SelDocs as object[];
							// In Portable mode the first selection is used as the document
							// directly; in other modes it is first converted through
							// GetIManDocumentFromObject.
							if (_appMode == EnumApplicationMode.Portable)
							{
								workSiteDocument = selObjs[0] as NRTDocument;
							}
							else
							{
								workSiteDocument = (object)_miscUtil.GetIManDocumentFromObject(selObjs[0]) as NRTDocument;
							}

							strFileName = "";
							strFilePath = "";
							return workSiteDocument;
						}
					}
					else if (returnCode == (int)EnumMyOpenDocReturnCode.kBrowseButtonSelectedReturnCode)
					{
						//if user has gone with the other option
						OpenFileDialog openFileDialog1 = new OpenFileDialog();
						openFileDialog1.Filter = "Word Files (*.docx)|*.docx| (*.doc)|*.doc";
						openFileDialog1.FilterIndex = 1;
						if (openFileDialog1.ShowDialog() == DialogResult.OK)
						{
							string strPath = openFileDialog1.FileName;
							if (!string.IsNullOrEmpty(strPath))
							{
								strFileName = _miscUtil.GetFileNameOnly(strPath);
								strFilePath = strPath;
								return workSiteDocument;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                using (new EnableThemingInScope(true))
				{
					WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_COMPARE + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message,
					ExceptionHelper.GetCompleteStackTrace(ex));
				}
			}
			// Reached on cancel, on unknown codes and after an exception; the out parameters must
			// be assigned before returning.
			strFileName = "";
			strFilePath = "";
			return workSiteDocument;
		}

		private void buttonBrowseRevised_Click(object sender, System.EventArgs e)
		{
			try
			{
				string fileName, filePath;
				Com.Jaldenex.WorkSite.weldaVo.INRTDocument oDoc = SelectDocument(out filePath, out fileName);
				if (oDoc != null)
				{
					// The document is refreshed first so that its number, version, description and
					// last user are current.
					oDoc.Refresh();
					string dispName = string.Format("{0}_{1}_{2}", oDoc.Number, oDoc.Version, oDoc.Description);
					AddToFileList(dispName, oDoc.ID, m_tokenObjectID, true);
					comboBoxRevised.Text = dispName;
					textBoxRevised.Text = ((INRTUser)oDoc.LastUser).Name;
					EnableOKButton();
				}
				else if (fileName.Length > 0 && filePath.Length > 0)
				{
					// A plain file has no last user, so the author box is cleared.
					AddToFileList(fileName, filePath, m_tokenFilePath, true);
					comboBoxRevised.Text = fileName;
					textBoxRevised.Text = "";
					EnableOKButton();
				}
			}
			catch (Exception ex)
			{
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
				using (new EnableThemingInScope(true))
				{
					WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_COMPARE + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message,
					ExceptionHelper.GetCompleteStackTrace(ex));
				}
			}
		}

		private void WSCompareForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// m_RevisedDocument and m_OriginalDocument are filled by buttonOK1_Click; closing with
			// OK is refused silently if either could not be resolved.
			if (DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				//Then check if they are same file
				if (m_RevisedDocument == null || m_OriginalDocument == null)
				{
					e.Cancel = true;
					return;
				}
				else if (m_RevisedDocument != null && m_OriginalDocument != null &&
					string.Compare(m_RevisedDocument.FullName, m_OriginalDocument.FullName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_DOCUMENT_SAME, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
				}

			}
			if (DialogResult == System.Windows.Forms.DialogResult.Cancel)
			{
				//If checked out but not selected, should be checked in
				//One of them(current selected import doc would not be be reversed)
				ClosePreviousCheckedOutDoc(true);
				ClosePreviousCheckedOutDoc(false);
			}
		}

		private void ClosePreviousCheckedOutDoc(bool bRevised)
		{
			// In Portable mode nothing is checked in.
			if (_appMode == EnumApplicationMode.Portable)
			{
				return;
			}
			string oldPath;
			object oMissing = null;
			WSFile oPreDoc;
			string oldType;
			if (bRevised)
			{
				oPreDoc = m_RevisedDocument;

				if (oPreDoc == null) return;
				oldPath = oPreDoc.FullName;
				oldType = oPreDoc.FileType;
			}
			else
			{
				oPreDoc = m_OriginalDocument;
				if (oPreDoc == null) return;
				oldPath = oPreDoc.FullName;
				oldType = oPreDoc.FileType;
			}
			try
			{
				if (!string.IsNullOrEmpty(oldPath))
				{
					IManDocument docAlreadyExists = MiscUtil.GetDocumentFromFilename(oldPath) as IManDocument;
					// Proceeds only when the document found for the path has an ObjectID equal,
					// ignoring case, to the stored FileType; a null result throws and is swallowed
					// by the empty catch.
					if (string.Compare(docAlreadyExists.ObjectID, oldType, StringComparison.OrdinalIgnoreCase) == 0)
					{
						// The checkout is discarded only if the document is checked out, the file
						// exists and no process holds it open; afterwards it is added to Word's
						// recent files.
						if (docAlreadyExists.CheckedOut && !_fileUtil.IsFileInUse(oldPath) && File.Exists(oldPath))
						{
							docAlreadyExists.CheckInEx(oldPath, imCheckinDisposition.imCheckinAndDiscardCheckout,
								imCheckinOptions.imDefaultCheckin,
								imHistEvent.imHistEventChectInDiscard, MiscUtil.GetStaticApplicationName(m_applicationObject),
								docAlreadyExists.CheckoutComment, _miscUtil.GetMyComputerName(), ref oMissing);
							//add to recent files
							MiscUtil.AddWorkSiteNRLtoRecentFiles(m_applicationObject, docAlreadyExists);
						}
					}
				}
			}
			catch { }
		}

		private void buttonOK1_Click(object sender, System.EventArgs e)
		{
			// The new selection is resolved before the earlier result is released and replaced; an
			// empty combo leaves the earlier value, possibly null, in place.
			if (comboBoxRevised.Text.Length > 0)
			{
				Com.weldaVo.WorkSiteAddinInterfaces.WSFile doc= GetResolvedDocument(comboBoxRevised.Text);
				ClosePreviousCheckedOutDoc(true);
				m_RevisedDocument = doc;
			}
			if (comboBoxOriginal.Text.Length > 0)
			{
				Com.weldaVo.WorkSiteAddinInterfaces.WSFile doc= GetResolvedDocument(comboBoxOriginal.Text);
				ClosePreviousCheckedOutDoc(false);
				m_OriginalDocument = doc;				
			}
			// Options are saved on every OK press, even if FormClosing then keeps the dialog open.
			SaveOptionsToReg();
			m_RevisedAuthor = textBoxRevised.Text;

		}

		private void buttonSwap_Click(object sender, System.EventArgs e)
		{
			// Swaps the combo text, Tag and author box between the two sides, using the revised
			// side's saved values as the temporary.
			string oldRevised = comboBoxRevised.Text;
			object oldtag = comboBoxRevised.Tag;
			string oldUser = textBoxRevised.Text;
			comboBoxRevised.Text = comboBoxOriginal.Text;
			comboBoxRevised.Tag = comboBoxOriginal.Tag;
			textBoxRevised.Text = textBoxOriginal.Text;
			comboBoxOriginal.Text = oldRevised;
			comboBoxOriginal.Tag = oldtag;
			textBoxOriginal.Text = oldUser;
		}

		private void comboBoxRevised_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (comboBoxRevised.Text.Length > 0)
			{
				// Entries that are not object IDs yield null, which clears the author box.
				textBoxRevised.Text = GetDocLastUser(comboBoxRevised.Text);
				EnableOKButton();
			}
		}

		private void comboBoxOriginal_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (comboBoxOriginal.Text.Length > 0)
			{
				textBoxOriginal.Text = GetDocLastUser(comboBoxOriginal.Text);
				EnableOKButton();
			}
		}

		/// <summary>
		/// Turns a display name into a WSFile according to its stored token; an unknown name, a
		/// failed object lookup or an error gives null.
		/// </summary>
		private WSFile GetResolvedDocument(string strDisplayName)
		{
			WSFile fileRes = null;
            Com.Jaldenex.WorkSite.weldaVo.IManDocument imanDoc = null;
			if (m_files.ContainsKey(strDisplayName))
			{
				string value = m_files[strDisplayName];
				if (value.StartsWith(m_tokenObjectID))
				{
					try
					{
						string docID = value.Remove(0, m_tokenObjectID.Length);
						if (_appMode == EnumApplicationMode.Portable)
						{

							// Portable mode finds the document through
							// GetPortableDocumentFromDocID; other modes look it up by ID through
							// the cache.
							INRTDocument fullDoc = _miscUtil.GetPortableDocumentFromDocID(docID);
							fileRes = _miscUtil.GetFilePathFromDocument(m_oWSCache, fullDoc);							
							return fileRes;
						}
						else
						{
							imanDoc = _miscUtil.GetObjectByID(m_oWSCache, docID) as IManDocument;
							fileRes = _miscUtil.GetFilePathFromDocument(m_oWSCache, imanDoc);
							return fileRes;
						}
					}
					catch (Exception DeleteEX)
					{
                        LogHelper.PublishException(ExceptionType.Error, DeleteEX, string.Empty);
						using (new EnableThemingInScope(true))
						{
							WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_COMPARE + Environment.NewLine, DeleteEX.GetType().ToString() + Environment.NewLine + DeleteEX.Message,
							ExceptionHelper.GetCompleteStackTrace(DeleteEX));
						}
					}

				}
				else if (value.StartsWith(m_tokenFilePath))
				{
					// A path entry is first tried as a repository document found by its display
					// name; if none is found it is treated as a plain disk file.
					imanDoc = _miscUtil.GetDocumentFromDisplayName(strDisplayName, true);
					if (imanDoc == null)
					{
						//Meaning we can not find it, need treat is as literal file
						WSFile oWSMetaTemp = null;
						string filePath = "";
						string currentFile = m_files[strDisplayName];
						if (currentFile.StartsWith(m_tokenFilePath))
						{
							filePath = currentFile.Remove(0, m_tokenFilePath.Length);
						}
						// A missing file returns null; otherwise ReadOnly is taken from the file's
						// read-only attribute.
						if (File.Exists(filePath))
						{
							oWSMetaTemp = new WSFile();
							oWSMetaTemp.FullName = filePath;
							oWSMetaTemp.ReadOnly = (File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
						}
						return oWSMetaTemp;
					}
					else if (imanDoc != null)
					{
						fileRes = _miscUtil.GetFilePathFromDocument(m_oWSCache, imanDoc);
						//Delete this old Reference from list and add new doc with ID
						string docID = _miscUtil.GetDocumentIDFromPRF(fileRes.FullName);
						if (!string.IsNullOrEmpty(docID))
						{
							if (_miscUtil.GetObjectByID(docID) is IManDocument)
							{
								m_files.Remove(strDisplayName);
								AddToFileList(strDisplayName, docID, m_tokenObjectID, false);
							}
						}
					}
				}
				else if (value.StartsWith(m_tokenInMemory))
				{
					string currentInMemory = m_files[strDisplayName];
					// FullName is set to the stored value, which begins with the in-memory token.
					return new WSFile() { FullName = currentInMemory};
				}
			}
			return fileRes;
		}



		/// <summary>
		/// Returns the last user's name only for object-ID entries; path and in-memory entries,
		/// unknown names and failed lookups give null, and errors go only to the trace output.
		/// </summary>
		private string GetDocLastUser(string dispName)
		{
			string lastUser = null;
			if (m_files.ContainsKey(dispName))
			{
				string value = m_files[dispName];
				try
				{
					if (value.StartsWith(m_tokenObjectID))
					{
						string docID = value.Remove(0, m_tokenObjectID.Length);
						if (_appMode == EnumApplicationMode.Portable)
						{

							INRTDocument fullDoc = null;
							fullDoc = _miscUtil.GetPortableDocumentFromDocID(docID);
							if (fullDoc != null)
							{
								lastUser = ((INRTUser)fullDoc.LastUser).Name;
							}
						}
						else
						{
							IManDocument iDoc = _miscUtil.GetObjectByID(m_oWSCache, docID) as IManDocument;
							if (iDoc != null)
							{
								lastUser = iDoc.LastUser.Name;
							}
						}
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
			}
			return lastUser;
		}

		private void EnableOKButton()
		{
			// Enables OK when both combos have text and disables it only when both are empty; with
			// exactly one filled, the button keeps its previous state.
			if (comboBoxOriginal.Text.Length > 0 && comboBoxRevised.Text.Length > 0)
			{
				buttonOK1.Enabled = true;
			}
			else if (comboBoxOriginal.Text.Length == 0 && comboBoxRevised.Text.Length == 0)
			{
				buttonOK1.Enabled = false;
			}
		}

		private void comboBoxOriginal_TextUpdate(object sender, EventArgs e)
		{
			EnableOKButton();
		}

		private void comboBoxRevised_TextUpdate(object sender, EventArgs e)
		{
			EnableOKButton();
		}
		private void textBoxOriginal_TextChanged(object sender, EventArgs e)
		{

		}
		#endregion

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			// Opens the help file set in the constructor at the topic ID chosen for compare or
			// combine mode.
			Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.TopicId, helpProvider1.GetHelpKeyword(this));
		}

	}
}
