using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Search;
using RenreDex;

namespace Jaldenex.Worksite.Windows
{
	/// <summary>
	/// Lets the user choose and order the metadata columns shown for email results.
	/// </summary>
	public class ESEmailMetadataControl : LocalizableESEmailMetadataControl, ISearchPreference
	{

		IManSession imanSession;

		private string strXmlFileDefaultPath = string.Empty;
		private string strXmlConfFile = string.Empty;
		/// <summary>
		/// Ids of the columns read into Selected. Used only to keep them out of Available while
		/// loading.
		/// </summary>
		private ArrayList listSelected = new ArrayList();

		WSCaptions captions = new WSCaptions();
		/// <summary>
		/// Maps a shown caption to its imProfileAttributeID for the Selected list. It must stay in
		/// step with lsEmailSelCols.Items.
		/// </summary>
		Hashtable tableSelColumns = new Hashtable();
		/// <summary>
		/// Caption-to-id map for the Available list. It must stay in step with
		/// lstEmailAvCols.Items.
		/// </summary>
		Hashtable tableAvColumns = new Hashtable();

		/// <summary>
		/// Initializes a new instance of the ESEmailMetadataControl class.
		/// </summary>
		public ESEmailMetadataControl()
		{
			InitializeFiles();

			// Captions are looked up for the email view, so this must be set before any
			// InitializeSettings call.
			this.captions.ViewType = WSCaptions.ViewTypes.EmailView;

			this.btnEmailReset.Click += new EventHandler(btnEmailReset_Click);
			this.btnEmailMoveUp.Click += new EventHandler(btnEmailMoveUp_Click);
			this.btnEmailMoveDn.Click += new EventHandler(btnEmailMoveDn_Click);
			this.btnEmailRemove.Click += new EventHandler(btnDEmailRemove_Click);
			this.btnEmailAdd.Click += new EventHandler(btnEmailAdd_Click);

			this.lsEmailSelCols.SelectedIndexChanged += new EventHandler(lsEmailSelCols_SelectedIndexChanged);
			this.lsEmailSelCols.DoubleClick += new EventHandler(lsEmailSelCols_DoubleClick);

			this.lstEmailAvCols.SelectedIndexChanged += new EventHandler(lstEmailAvCols_SelectedIndexChanged);
			this.lstEmailAvCols.DoubleClick += new EventHandler(lstEmailAvCols_DoubleClick);
		}

		#region Files

		private const string CustomConfigFileDirectory = @"CustomConfiguration\";

		private void InitializeFiles()
		{
			try
			{
				string strSettingsLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

				// a "\" will be required before adding "Jaldenex" directory
				// Some folks are not having c:\Documents and Settings\Username\ApplicationData\
				// Instead they are having c:\Documents and Settings\Username\ApplicationData
				// So a "\" will be requried before adding "Jaldenex" directory
				if (strSettingsLocation.LastIndexOf(@"\") != strSettingsLocation.Length - 1)
				{
					strSettingsLocation += "\\Jaldenex";
				}
				else
				{
					strSettingsLocation += "Jaldenex";
				}

				// If the Jaldenex directory does not exist, create it
				if (!System.IO.Directory.Exists(strSettingsLocation))
				{
					System.IO.Directory.CreateDirectory(strSettingsLocation);
				}

				// Next we need to create a QuickSearch/Config directory...
				strSettingsLocation += @"\QuickSearch\Config\";

				// If the Config directory does not exist, create it
				if (!System.IO.Directory.Exists(strSettingsLocation))
				{
					System.IO.Directory.CreateDirectory(strSettingsLocation);
				}

				// And assign the files for later reading
				strXmlConfFile = strSettingsLocation + @"EmailMetadata.xml";

				// Let's get the search location for the default configuration files
				ReadRegCustomClass regCustomClass = new ReadRegCustomClass();
				string strSearchLocation = string.Empty;
				if (regCustomClass != null)
					strSearchLocation = regCustomClass.InstallRootPath;

				// A default file under CustomConfiguration in the install root takes precedence
				// over the one in the install root itself.
				string strCustomConfigFile = Path.Combine(strSearchLocation, CustomConfigFileDirectory, "DefaultEmailMetadata.xml");
				if (DoesCustomConfigFileExist(strCustomConfigFile) == true)
				{
					strXmlFileDefaultPath = strCustomConfigFile;
				}
				else
				{
					strXmlFileDefaultPath = Path.Combine(strSearchLocation, "DefaultEmailMetadata.xml");
				}
			}
			catch
			{
				// We do not want to crash anyplace someone might use us...
			}
		}

		/// <summary>
		/// Check whether custom email metadata config file is exists or not.
		/// </summary>
		private bool DoesCustomConfigFileExist(string strPath)
		{
			try
			{
				// A file counts as present only when it can be opened for reading, so a locked or
				// unreadable file falls back to the other default.
				FileStream fileStream = new FileStream(strPath, FileMode.Open, FileAccess.Read);
				fileStream.Close();
				return true;
			}
			catch { }
			return false;
		}

		#endregion

		#region ISearchPreference Members

		/// <summary>
		/// Attempts to apply any changes made to the search controls...
		/// </summary>
		public void ApplyChanges()
		{
			// We won't have any session information the first time we are asked, don't throw an error on the console...
			if (imanSession == null)
				return;

			ApplyAllChanges();
		}

		private void ApplyAllChanges()
		{
			try
			{
				// if xml file is empty or corrupted then create a new file
				if (!IsXmlFileExist(this.strXmlConfFile))
				{
					System.IO.File.Create(this.strXmlConfFile).Close();

					System.Xml.XmlTextWriter textWriter = new System.Xml.XmlTextWriter(this.strXmlConfFile, null);
					textWriter.WriteStartDocument();
					textWriter.WriteStartElement("Columns");
					textWriter.WriteStartElement("Selected");
					textWriter.WriteEndElement();
					textWriter.WriteStartElement("Available");
					textWriter.WriteEndElement();
					textWriter.WriteEndElement();
					textWriter.Close();
				}


				// If the file was already there, then it would be in the right format...
				// Now we need to update the EmailMetadata.xml file...
				// so let's first delete all the existing nodes...
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, loading does not fetch any external DTD or entity the file
				// refers to.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(this.strXmlConfFile);
				// Each call clears one section and saves the file at once. RemoveAll also drops
				// any attributes on the Selected and Available elements.
				DeleteAllChildren("Selected", xmlDoc, this.strXmlConfFile);
				DeleteAllChildren("Available", xmlDoc, this.strXmlConfFile);


				// Only the first Selected element under Columns is filled. Entries are appended in
				// the list box's current order, so that order is what gets saved.
				XmlNodeList listNodes = xmlDoc.SelectNodes("/Columns//Selected");
				if (listNodes.Count > 0)
				{
					XmlNode firstNode = listNodes[0];

					// Let's just add them as we walk the listbox, that way we get the proper ordering...
					for (int index = 0; index < this.lsEmailSelCols.Items.Count; index++)
					{
						string s = (string)this.lsEmailSelCols.Items[index];
						// Both tables are keyed by the caption text, not the id. Each caption must
						// be unique across the two lists, because a repeated caption makes
						// Hashtable.Add throw.
						imProfileAttributeID colId = (imProfileAttributeID) tableSelColumns[s];

						XmlNode decNode = xmlDoc.CreateNode("element", "property", string.Empty);
						XmlAttribute nameAttrib = xmlDoc.CreateAttribute("attributeid");

						// The id is stored as its decimal integer value. FillSelectedColumns and
						// FillAvailableColumns parse it back in base 10.
						int i = Convert.ToInt32(colId);
						nameAttrib.Value = i.ToString();

						XmlAttribute descAttrib = xmlDoc.CreateAttribute("Description");

						descAttrib.Value = s;

						decNode.Attributes.Append(nameAttrib);
						decNode.Attributes.Append(descAttrib);

						firstNode.AppendChild(decNode);
					}
				}

				listNodes = xmlDoc.SelectNodes("/Columns//Available");
				if (listNodes.Count > 0)
				{
					XmlNode firstNode = listNodes[0];
					for (int index = 0; index < this.lstEmailAvCols.Items.Count; index++)
					{
						string s = (string)this.lstEmailAvCols.Items[index];
						imProfileAttributeID colId = (imProfileAttributeID) tableAvColumns[s];

						XmlNode decNode = xmlDoc.CreateNode("element", "property", string.Empty);
						XmlAttribute nameAttrib = xmlDoc.CreateAttribute("attributeid");

						int i = Convert.ToInt32(colId);
						nameAttrib.Value = i.ToString();

						XmlAttribute descAttrib = xmlDoc.CreateAttribute("Description");
						descAttrib.Value = s;

						decNode.Attributes.Append(nameAttrib);
						decNode.Attributes.Append(descAttrib);

						firstNode.AppendChild(decNode);
					}
				}

				// And finally save the new file on disk...
				xmlDoc.Save(strXmlConfFile);
			}
			catch
			{
				// we dont want to crash anyplace some one might use us...
			}
		}

		/// <summary>
		/// Called to applly the current users session will all session specific data...
		/// </summary>
		public void SetCurrentSession(IManSession _session)
		{
			this.imanSession = _session;
			// A null session throws here, because PreferredDatabase is read straight from it.
			this.captions.Database = _session.PreferredDatabase;
		}

		/// <summary>
		/// Asks the control to go out and reload itself from our config files.
		/// </summary>
		public void LoadControl()
		{
			if (imanSession == null)
				return;

			string strXmlTemp = string.Empty;
			// The per-user file is used when it exists and parses. Otherwise the installed default
			// is loaded.
			if (IsXmlFileExist(strXmlConfFile))
			{
				strXmlTemp = strXmlConfFile;
			}
			else
			{
				strXmlTemp = strXmlFileDefaultPath;
			}
			InitializeSettings(strXmlTemp);
		}
		#endregion

		private void btnEmailAdd_Click(object sender, EventArgs e)
		{
			this.AddDoc();
		}

		private void AddDoc()
		{
			try
			{
				try
				{
					ListBox.SelectedIndexCollection selIndex = this.lstEmailAvCols.SelectedIndices;
					ListBox.SelectedObjectCollection selObjects = this.lstEmailAvCols.SelectedItems;
					int itemCount = selIndex.Count;
					int index = 0;
					for (int j = 0; j < itemCount; j++)
					{
						
						string s = (string) selObjects[j];
						this.lsEmailSelCols.Items.Add(selObjects[j]);

						imProfileAttributeID colId = (imProfileAttributeID) tableAvColumns[s];
						index = selIndex[j];
						tableSelColumns.Add(selObjects[j], colId);
					}

					// Every selected item is copied first and removed only afterwards. This keeps
					// SelectedItems and SelectedIndices intact while they are read. Items are
					// removed by caption text.
					for (int j=itemCount-1;j>=0;j--)
					{
						string s = (string) selObjects[j];
						this.lstEmailAvCols.Items.Remove(s);
						tableAvColumns.Remove(s);
					}

					// index holds the last selected position. When that position is now past the
					// end, selection wraps to the top. For example, with 5 items and the last (4)
					// moved, 4 remain and item 0 is selected. When the list is empty, SetSelected
					// throws and the catch absorbs it.
					if(index==this.lstEmailAvCols.Items.Count)
					{
						this.lstEmailAvCols.SetSelected(0, true);
					}
					else
					{
						this.lstEmailAvCols.SetSelected(index, true);
					}
				}
					// we dont want to crash anyplace some one might use us...
				catch{}
			}
				// we dont want to crash anyplace some one might use us...
			catch{}
		}

		private void btnDEmailRemove_Click(object sender, EventArgs e)
		{
			this.RemoveDoc();
		}

		private void RemoveDoc()
		{
			try
			{
				ListBox.SelectedIndexCollection selIndex = this.lsEmailSelCols.SelectedIndices;
				ListBox.SelectedObjectCollection selObjects = this.lsEmailSelCols.SelectedItems;

				int index = 0;
				int itemCount = selIndex.Count;
				for (int j = 0; j < itemCount; j++)
				{
					this.lstEmailAvCols.Items.Add(selObjects[j]);

					string s = (string) selObjects[j];
					imProfileAttributeID colId = (imProfileAttributeID) tableSelColumns[s];
					tableAvColumns.Add(selObjects[j], colId);
					index = selIndex[j];

				}

				for (int j=itemCount-1;j>=0;j--)
				{
					string s = (string) selObjects[j];
					this.lsEmailSelCols.Items.Remove(s);
					tableSelColumns.Remove(s);
				}

				// Same wrap rule as AddDoc. With 3 selected columns and the last one removed, the
				// count is 2 and index 2 equals it, so row 0 is selected.
				if(index==this.lsEmailSelCols.Items.Count)
				{
					this.lsEmailSelCols.SetSelected(0, true);
				}
				else
				{
					this.lsEmailSelCols.SetSelected(index, true);
				}
				// After a removal, Add stays enabled only while fewer than two columns remain
				// selected.
				if(this.lsEmailSelCols.Items.Count<2)
				{
					this.btnEmailAdd.Enabled = true;
				}
				else
				{
					this.btnEmailAdd.Enabled = false;
				}
			}
				// we dont want to crash anyplace some one might use us...
			catch{}
		}

		private void btnEmailReset_Click(object sender, EventArgs e)
		{
			try
			{
				// Reset reloads only the on-screen lists. Nothing is written to disk until
				// ApplyChanges runs.
				this.InitializeSettings(this.strXmlFileDefaultPath);
			}
				// we dont want to crash anyplace some one might use us...
			catch{}
		}

		private void InitializeSettings(string strXmlToread)
		{
			try
			{
				// Create the reader settings.
				// We are ignoring whitespace because we'll be saving the document later
				// and we don't want a bunch of empty line left over from not stripping
				// whitespace out...
				System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
				// Whitespace is dropped so the later save does not keep stray blank text nodes.
				settings.IgnoreWhitespace = true;
				System.Xml.XmlReader reader = System.Xml.XmlReader.Create(strXmlToread, settings);
				if (reader == null)
					return;

				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(reader);

				// Lists, tables and listSelected are cleared together. The lookups depend on
				// captions matching list items, so they must be reset as one.
				this.lstEmailAvCols.Items.Clear();
				this.lsEmailSelCols.Items.Clear();
				tableAvColumns.Clear();
				tableSelColumns.Clear();
				listSelected.Clear();

				// Selected must be filled first, because it builds listSelected, which
				// FillAvailableColumns uses to filter out ids already chosen.
				this.FillSelectedColumns(xmlDoc);
				this.FillAvailableColumns(xmlDoc);

				reader.Close();
				//Set the enabled status of the buttons based on the contents of the configuration
				if (this.lstEmailAvCols.Items.Count > 0)
				{
					this.lstEmailAvCols.SelectedIndex = 0;
					this.btnEmailAdd.Enabled = true;
				}
				else if (this.lsEmailSelCols.Items.Count > 0)
				{
					this.lsEmailSelCols.SelectedIndex = 0;
					this.btnEmailRemove.Enabled = true;
				}
			}
				// We do not want to crash anyplace someone might use us...
			catch
			{
			}
		}

		private void FillAvailableColumns(XmlDocument doc)
		{
			try
			{
				XmlNodeList listNodes = doc.SelectNodes("/Columns//Available/property");
				foreach (XmlNode node in listNodes)
				{
					XmlAttribute colId = node.Attributes["attributeid"];
					// The attributeid attribute must hold a decimal integer. A missing or bad
					// value throws, which ends the loop and leaves the rest unloaded.
					imProfileAttributeID attrID = (imProfileAttributeID) Convert.ToInt32(colId.Value, 10);
					string strCaption = string.Empty;

					// An id already placed in Selected is skipped here, so each id appears in only
					// one of the two lists.
					if (listSelected.Contains(attrID) == false)
					{
						WSCaptions.CaptionDataTypes captionDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
						captions.GetCaptionFromProfileAttributeID(attrID, out strCaption, out captionDataType);
						lstEmailAvCols.Items.Add(strCaption);
						tableAvColumns.Add(strCaption, attrID);
					}
				}

			}
			catch
			{
			}
		}

		private void FillSelectedColumns(XmlDocument doc)
		{
			try
			{
				XmlNodeList listNodes = doc.SelectNodes("/Columns//Selected/property");
				foreach (XmlNode node in listNodes)
				{
					XmlAttribute attrColId = node.Attributes["attributeid"];
					imProfileAttributeID colId = (imProfileAttributeID) Convert.ToInt32(attrColId.Value, 10);

					string strCaption = string.Empty;
					WSCaptions.CaptionDataTypes captionDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
					captions.GetCaptionFromProfileAttributeID(colId, out strCaption, out captionDataType);
					// The caption returned for the id is what the user sees. It is also used as
					// the key in tableSelColumns.
					lsEmailSelCols.Items.Add(strCaption);
					listSelected.Add(colId);
					tableSelColumns.Add(strCaption, colId);
				}
			}
			catch
			{
			}
		}

		bool IsXmlFileExist(string strPath)
		{
			bool bReturned = true;
			try
			{
				FileInfo objStreamReader = new FileInfo(strPath);
				if (!objStreamReader.Exists)
				{
					return !bReturned;
				}
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				try
				{
					xmlDoc.Load(strPath);
				}
				catch
				{
					bReturned = false;
				}
			}
			catch{}

			return bReturned;
		}

		private void btnEmailMoveDn_Click(object sender, EventArgs e)
		{
			try
			{
				// With nothing selected, SelectedIndex is -1, so the swap reads index 0 and the
				// catch stops any failure.
				if (this.lsEmailSelCols.SelectedIndex == this.lsEmailSelCols.Items.Count - 1)
				{
					return;
				}
				else
				{
					int nCurrentIndex = this.lsEmailSelCols.SelectedIndex;
					string strFirst   = (string) this.lsEmailSelCols.SelectedItem;
					string strSecond  = this.lsEmailSelCols.Items[nCurrentIndex + 1].ToString();
					this.lsEmailSelCols.Items[nCurrentIndex + 1] = strFirst;
					this.lsEmailSelCols.Items[nCurrentIndex]     = strSecond;

					// The list may allow several selections, so the old row is cleared and the new
					// one set explicitly after the index moves.
					this.lsEmailSelCols.SelectedIndex = this.lsEmailSelCols.SelectedIndex + 1;

					this.lsEmailSelCols.SetSelected(nCurrentIndex, false);
					this.lsEmailSelCols.SetSelected(nCurrentIndex + 1, true);
				}
			}
				// We do not want to crash anyplace someone might use us...
			catch{}
		}

		private void btnEmailMoveUp_Click(object sender, EventArgs e)
		{
			try
			{
				// The first row cannot move up. A SelectedIndex of -1 fails in the indexer and is
				// absorbed.
				if (this.lsEmailSelCols.SelectedIndex == 0)
				{
					return;
				}
				else
				{
					int nCurrentIndex = this.lsEmailSelCols.SelectedIndex;

					string strFirst   = (string)this.lsEmailSelCols.SelectedItem;
					string strSecond  = this.lsEmailSelCols.Items[nCurrentIndex - 1].ToString();

					this.lsEmailSelCols.Items[nCurrentIndex - 1] = strFirst;
					this.lsEmailSelCols.Items[nCurrentIndex]    = strSecond;
					this.lsEmailSelCols.SelectedIndex = this.lsEmailSelCols.SelectedIndex - 1;

					this.lsEmailSelCols.SetSelected(nCurrentIndex, false);
					this.lsEmailSelCols.SetSelected(nCurrentIndex - 1, true);
				}
			}
				// We do not want to crash anyplace someone might use us...
			catch{}
		}

		private void lstEmailAvCols_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.lstEmailAvCols.SelectedIndex >= 0)
				{
					this.btnEmailAdd.Enabled = true;
				}
				else
				{
					this.btnEmailAdd.Enabled = false;
				}
				if (this.lsEmailSelCols.Items.Count <= 0)
				{
					this.btnEmailRemove.Enabled = false;
				}
				else
				{
					this.btnEmailRemove.Enabled = true;
				}

				// This later assignment overrides the SelectedIndex-based setting above, so Add
				// depends on any selected index in Available.
				bool bAtLeastOneSelected = this.lstEmailAvCols.SelectedIndices.Count > 0 ? true : false;
				this.btnEmailAdd.Enabled = bAtLeastOneSelected;

				int nCount = this.lsEmailSelCols.SelectedIndices.Count;
				bAtLeastOneSelected = nCount > 0 ? true : false;
				bool bOnlyOneSelected = nCount == 1 ? true : false;

				// Moving is allowed only with exactly one selected row that is not already at that
				// edge.
				btnEmailMoveUp.Enabled = bOnlyOneSelected && !lsEmailSelCols.GetSelected(0);
				btnEmailMoveDn.Enabled = bOnlyOneSelected && !lsEmailSelCols.GetSelected(lsEmailSelCols.Items.Count-1);
				btnEmailRemove.Enabled = bAtLeastOneSelected;

			}
				// We do not want to crash anyplace someone might use us...
			catch{}
		}

		private void lsEmailSelCols_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.lstEmailAvCols.SelectedIndex >= 0)
				{
					this.btnEmailAdd.Enabled = true;
				}
				else
				{
					this.btnEmailAdd.Enabled = false;
				}
				if (this.lsEmailSelCols.Items.Count <= 0)
				{
					this.btnEmailRemove.Enabled = false;
				}
				else
				{
					this.btnEmailRemove.Enabled = true;
				}

				bool bAtLeastOneSelected = this.lstEmailAvCols.SelectedIndices.Count > 0 ? true : false;
				this.btnEmailAdd.Enabled = bAtLeastOneSelected;

				int nCount = this.lsEmailSelCols.SelectedIndices.Count;
				bAtLeastOneSelected = nCount > 0 ? true : false;
				bool bOnlyOneSelected = nCount == 1 ? true : false;

				btnEmailMoveUp.Enabled = bOnlyOneSelected && !lsEmailSelCols.GetSelected(0);
				btnEmailMoveDn.Enabled = bOnlyOneSelected && !lsEmailSelCols.GetSelected(lsEmailSelCols.Items.Count-1);
				btnEmailRemove.Enabled = bAtLeastOneSelected;

			}
				// We do not want to crash anyplace someone might use us...
			catch{}
		}

		/// <summary>
		/// Delete all children of the given node...
		/// </summary>
		private void DeleteAllChildren(string sectionName, XmlDocument doc, string fileToSave)
		{
			try
			{
				XmlNodeList nodes = doc.GetElementsByTagName(sectionName);
				if (nodes.Count == 0 )
					return;

				// Only the first element with that tag name is cleared, matching the first-match
				// use in ApplyAllChanges.
				nodes.Item(0).RemoveAll();
				doc.Save(fileToSave);
			}
			catch{}
		}

		private void lstEmailAvCols_DoubleClick(object sender, EventArgs e)
		{
			this.AddDoc();
		}

		private void lsEmailSelCols_DoubleClick(object sender, EventArgs e)
		{
			this.RemoveDoc();
		}
	}
}
