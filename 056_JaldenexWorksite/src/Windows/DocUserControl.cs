/*
 * Two WinForms preference tabs, one for documents and one for e-mail, let the user choose which
 * search result columns appear and in what order by moving captions between an available list and
 * a selected list. Each control works out a per-user XML file under the application data folder,
 * plus a default XML file under an install root read through a registry helper, preferring a copy
 * in a CustomConfiguration subfolder. LoadControl needs a connected session; it fetches captions
 * from the preferred database and fills both lists from the user file, or from the default file
 * when neither section is found. Add, remove, move and reset change only the list boxes and
 * in-memory caption tables, and ApplyChanges rebuilds position-keyed tables from list order and
 * writes both sections back to the user file. Most methods catch and discard exceptions, so a
 * failure leaves the lists as they are and reports nothing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Jaldenex.Worksite.Search;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Jaldenex.Worksite.Windows
{
    #region Documents Tab

    /// <summary>
    /// Documents tab: keeps two list boxes and four Hashtables in step. Every caption shown in
    /// lstDocAvCols or lstDocSelCols must have a WSColumn under the same caption in the matching
    /// caption table, because saving looks each caption up there.
    /// </summary>
    public class DocUserControl : LocalizableDocUserControl, ISearchPreference
    {
        /// <summary>
        /// XmlHelper instance used for parsing XML elements in the configuration file.
        /// </summary>
        private XmlHelper DocumentxmlParser;
        /// <summary>
        /// Parser over the default file; FillDocumentsColumns falls back to it when the user file
        /// has neither section, and Reset always reloads from it.
        /// </summary>
        private XmlHelper DefaultDocumentxmlParser;
        /// <summary>
        /// Subfolder of the install root that is checked first for a default file, ahead of the
        /// file in the install root itself.
        /// </summary>
        private const string CustomConfigFileDirectory = "CustomConfiguration\\";
        /// <summary>
        /// Filled by GetAllCaptions in LoadControl.
        /// </summary>
        private Dictionary<imProfileAttributeID, String> captionMap;
        /// <summary>
        /// Set from the session in LoadControl and passed to every caption lookup, so captions are
        /// resolved against this database.
        /// </summary>
        private IManDatabase preferredDb;
        /// <summary>
        /// Stays null until LoadControl finds a connected session; ApplyChanges treats null as
        /// nothing loaded and skips saving.
        /// </summary>
        private Jaldenex.Worksite.Common.WSCaptions captions;
        /// <summary>
        /// Receives the data type out of each caption lookup; LoadControl resets it to BSTR before
        /// the lists are filled.
        /// </summary>
        private Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes dtType;
        
        /// <summary>
        /// Maps list position (0, 1, 2 …) to WSColumn for the available list: filled from XML on
        /// load and rebuilt from list order just before saving.
        /// </summary>
        private Hashtable tableDocAvIndexToProperty = new Hashtable ();
        /// <summary>
        /// Same position-to-WSColumn mapping for the selected list; its key order becomes the
        /// column order written to the file.
        /// </summary>
        private Hashtable tableDocSelIndexToProperty = new Hashtable ();
        /// <summary>
        /// Maps each displayed available caption to its WSColumn; this is the live lookup that add,
        /// remove and save use.
        /// </summary>
        private Hashtable tableDocAvCaptionToProperty = new Hashtable ();
        /// <summary>
        /// Maps each displayed selected caption to its WSColumn; moving a caption between lists
        /// must move its entry between this table and the available one.
        /// </summary>
        private Hashtable tableDocSelCaptionToProperty = new Hashtable ();
        /// <summary>
        /// Per-user file under application data; both reads and saves go through DocumentxmlParser
        /// built on this path.
        /// </summary>
        private string DocumentXMLFilePath = string.Empty;
        /// <summary>
        /// Either the CustomConfiguration copy or the install-root copy, whichever InitializeFiles
        /// chose.
        /// </summary>
        private string DefaultDocumentXMLFilePath = string.Empty;
        /// <summary>
        /// LoadControl returns without loading anything while this is null.
        /// </summary>
        public IManSession _Session; // these are used for retreiving bdp captions    
        /// <summary>
        /// Write-only way to hand in the session; it has the same effect as SetCurrentSession.
        /// </summary>
        public IManSession SetSession
        {
            set
            {
                _Session = value;
            }
        }
        private string strProperty = string.Empty;
        // This contains the string of the control description in the XML file element . If there is no matching
        // "description" attribute to some element in the XML file, then that particular attribute will be ignored.
        private string AvXMLSection = string.Empty, SelXMLSection = string.Empty;

        /// <summary>
        /// InitializeFiles must run first because both parsers are built from the paths it sets; an
        /// exception anywhere in this block ends the constructor early, leaving every later handler
        /// unregistered.
        /// </summary>
        public DocUserControl ()
        {
			try
			{
				InitializeFiles();  //intializing file path
                DocumentxmlParser = new XmlHelper (DocumentXMLFilePath);
                DefaultDocumentxmlParser = new XmlHelper(DefaultDocumentXMLFilePath);
                // Section names come from the user-file parser and are also used to read the
                // default file, so both files are expected to use the same section names.
                AvXMLSection = DocumentxmlParser.AvString;
                SelXMLSection = DocumentxmlParser.SelString;
                strProperty = DocumentxmlParser.PropString;
                // Event registration
                this.btnDocReset.Click += new EventHandler (this.btnDocReset_Click);
                this.btnDocMoveUp.Click += new EventHandler (this.btnDocMoveUp_Click);
                this.btnDocMoveDn.Click += new EventHandler (this.btnDocMoveDn_Click);
                this.btnDocRemove.Click += new EventHandler (this.btnDocRemove_Click);
                this.btnDocAdd.Click += new EventHandler (this.btnDocAdd_Click);
                this.lstDocSelCols.SelectedIndexChanged += new EventHandler (this.lstDocSelCols_SelectedIndexChanged);
                this.lstDocSelCols.DoubleClick += new EventHandler (this.lstDocSelCols_DoubleClick);
                this.lstDocAvCols.SelectedIndexChanged += new EventHandler (this.lstDocAvCols_SelectedIndexChanged);
                this.lstDocAvCols.DoubleClick += new EventHandler (this.lstDocAvCols_DoubleClick);
                // The Load handler does nothing; the lists fill only when a parent calls
                // LoadControl.
                this.Load += new EventHandler (this.DocUserControl_Load);
            }
            catch (Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
		}

		/// Initializes xml config file paths
		private void InitializeFiles()
		{
            try
            {
                // Builds the per-user folder, for example "C:\Data" becomes "C:\Data\Jaldenex",
                // while "C:\Data\" only has the name appended, so there is never a doubled
                // separator.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                if (path.LastIndexOf("\\") != (path.Length - 1))
                    path += "\\" + "Jaldenex";
                else
                    path += "Jaldenex";
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                // Trailing separator lets the file name from XmlHelper be appended directly to
                // form DocumentXMLFilePath.
                path += "\\" + "QuickSearch" + "\\" + "Config" + "\\";
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                // Built with an empty path only to read its file-name properties.
                XmlHelper helper = new XmlHelper("");
                DocumentXMLFilePath = path + helper.DocumentXMLFile;

                #region Get Install root path from the registry 

                // Install root comes from the registry helper; strInstallRoot stays empty if
                // reading it fails before assignment.
                RenreDex.ReadRegCustomClass objIManExt = new RenreDex.ReadRegCustomClass(); ;
                string strInstallRoot = string.Empty;
                if (objIManExt != null)
                {
                    strInstallRoot = objIManExt.InstallRootPath;
                }
            
                #endregion
        
                String customDefaultDocConfigFilePath = Path.Combine(strInstallRoot, CustomConfigFileDirectory, helper.DefaultDocumentXMLFile);
                if ((DoesCustomConfigFileExist(customDefaultDocConfigFilePath)))
                {
                    DefaultDocumentXMLFilePath = customDefaultDocConfigFilePath;
                }
                else
                {
                    // Default file directly in the install root, used when the CustomConfiguration
                    // copy cannot be opened.
                    DefaultDocumentXMLFilePath = Path.Combine(strInstallRoot, helper.DefaultDocumentXMLFile);
                }
            }
            catch(Exception exp)
            {
               string err =  exp.Message.ToString();
            }
		}
        /// Checks for user-defined configuration file in the 'CustomConfiguration' folder. 
        private bool DoesCustomConfigFileExist(string strPath)
        {
                // Returns true only if the file can actually be opened for reading, so a file that
                // exists but is locked or unreadable counts as absent and the install-root default
                // is used instead.
                FileStream fs = null;
                try
                {
                    fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                    fs.Close();
                    return true;
                }
                catch
                {
                }
            return false;
        }
        /// <summary>
        /// Intentionally empty; nothing happens on the WinForms Load event.
        /// </summary>
        private void DocUserControl_Load (object sender, EventArgs e)
        {

		}

        /// <summary>
        /// Reads both sections of the user file. The default file is used only when both come back
        /// null; if just one section exists, the other list simply starts empty.
        /// </summary>
        private void FillDocumentsColumns ()
        {
            try 
            {
                XmlNodeList DocAvlist = DocumentxmlParser.ReadChildNodesFromXmlFile (AvXMLSection);
                XmlNodeList DocSellist = DocumentxmlParser.ReadChildNodesFromXmlFile (SelXMLSection);

                if (DocAvlist != null || DocSellist !=null)
                {
                    LoadDocumentSettings (DocAvlist, DocSellist);
                }
                else
                {
                    // fix for WOSRCH-1254
                    DocAvlist = DefaultDocumentxmlParser.ReadChildNodesFromXmlFile(AvXMLSection);
                    DocSellist = DefaultDocumentxmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                    LoadDocumentSettings(DocAvlist, DocSellist);
                }
            }
            catch (Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }

        /// <summary>
        /// Needs captions to be set by LoadControl, since the first line sets its view type. Each
        /// list and its tables are cleared before loading, so a reset replaces the contents instead
        /// of appending. The two halves sit in separate try blocks, so a failure while loading the
        /// selected list still lets the available list load.
        /// </summary>
        private void LoadDocumentSettings(XmlNodeList DocAvlist, XmlNodeList DocSellist)
        {
            captions.ViewType = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.DocView;
            string strCaption;
            try
            {
                this.lstDocSelCols.Items.Clear();
                tableDocSelIndexToProperty.Clear();
                tableDocSelCaptionToProperty.Clear();
                if (DocSellist != null)
                {
                    // Produces a table keyed by the integers 0 to n-1, which the loop below reads
                    // by index.
                    DocumentxmlParser.LoadTablefromNode(DocSellist, out tableDocSelIndexToProperty);

                    // BeginUpdate/EndUpdate suspend redrawing while many items are added; the
                    // finally keeps the list from staying frozen if a lookup throws.
                    this.lstDocSelCols.BeginUpdate();
                    try
                    {
                        WSColumn column;
                        for (int i = 0; i < tableDocSelIndexToProperty.Count; i++)
                        {
                            column = new WSColumn();
                            column = (WSColumn)tableDocSelIndexToProperty[i];
                            // Columns whose attribute yields an empty caption are skipped, so they
                            // appear in neither the list nor the caption table and are left out of
                            // the file on the next save.
                            captions.GetCaptionFromProfileAttributeID(preferredDb, column.AttrId, out strCaption, out dtType);
                            if (strCaption.Length > 0)
                            {
                                this.lstDocSelCols.Items.Add(strCaption);
                                // Hashtable.Add throws on a caption that is already present; that
                                // ends loading of this list at that point and the catch below
                                // swallows it.
                                tableDocSelCaptionToProperty.Add(strCaption, column);
                            }
                        }
                    }
                    finally
                    {
                        this.lstDocSelCols.EndUpdate();
                    }
                }
            }
            catch (Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
            try
            {
                this.lstDocAvCols.Items.Clear();
                tableDocAvCaptionToProperty.Clear();
                tableDocAvIndexToProperty.Clear();
                if (DocAvlist != null)
                {
                    // Available columns load the same way as selected ones; by convention a column
                    // appears in only one of the two sections.
                    DocumentxmlParser.LoadTablefromNode(DocAvlist, out tableDocAvIndexToProperty);

                    this.lstDocAvCols.BeginUpdate();
                    try
                    {
                        WSColumn column;
                        for (int i = 0; i < tableDocAvIndexToProperty.Count; i++)
                        {
                            column = new WSColumn ();
                            column = (WSColumn)tableDocAvIndexToProperty [i];
                            captions.GetCaptionFromProfileAttributeID(preferredDb, column.AttrId, out strCaption, out dtType);
                            if (strCaption.Length > 0)
                            {
                                this.lstDocAvCols.Items.Add(strCaption);
                                tableDocAvCaptionToProperty.Add(strCaption, column);
                            }
                        }
                    }
                    finally
                    {
                        this.lstDocAvCols.EndUpdate ();
                    }
                    // Preselects the first available caption so the Add button is enabled right
                    // away.
                    if (this.lstDocAvCols.Items.Count >= 0)
                        this.lstDocAvCols.SetSelected(0, true);
                }
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }
        /// <summary>
        /// Later assignments override earlier ones, so the final state is: Add on when any
        /// available item is selected, Remove on when any selected item is selected, Move Up and
        /// Move Down only for a single selection that is not already at the top or bottom.
        /// </summary>
        private void SetDocButtonStatus ()
        {
            try
            {
                if (this.lstDocAvCols.SelectedIndex >= 0)
                    this.btnDocAdd.Enabled = true;
                else
                    this.btnDocAdd.Enabled = false;

                if (this.lstDocSelCols.Items.Count <= 0)
                    this.btnDocRemove.Enabled = false;
                else
                    this.btnDocRemove.Enabled = true;
            
                bool bEnable = (this.lstDocAvCols.SelectedIndices.Count > 0);
                this.btnDocAdd.Enabled = bEnable;

                ListBox.SelectedIndexCollection  indices = this.lstDocSelCols.SelectedIndices;
                int count = indices.Count;
                bEnable = (count > 0);
                bool bSingle = (count == 1);
                // Example: with three selected captions and only index 0 highlighted, Move Up is
                // disabled and Move Down enabled; with two highlighted, both are disabled.
                this.btnDocMoveUp.Enabled = (bSingle && !this.lstDocSelCols.GetSelected(0));
                this.btnDocMoveDn.Enabled = (bSingle && !this.lstDocSelCols.GetSelected(this.lstDocSelCols.Items.Count - 1));
                this.btnDocRemove.Enabled = bEnable;
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }
        /// <summary>
        /// Appends each highlighted available caption to the end of the selected list and moves its
        /// WSColumn between the caption tables, then removes the captions from the available list.
        /// </summary>
        private void AddDoc ()
        {
            try
            {
            ListBox.SelectedIndexCollection indices = this.lstDocAvCols.SelectedIndices;
            ListBox.SelectedObjectCollection  objects  = this.lstDocAvCols.SelectedItems;
            int count = indices.Count;
            int SelIndex = 0;
            
            for (int i = 0; i < count; i++)
            {
                this.lstDocSelCols.Items.Add (objects [i]) ;
                
                // The column must be fetched here, before the second loop removes the caption from
                // the available table.
                WSColumn column = (WSColumn)tableDocAvCaptionToProperty [objects[i]];
                SelIndex = indices [i];
                tableDocSelCaptionToProperty.Add (objects [i], column);
            }
            // SelectedItems is live, so removing shrinks it from the end; walking backwards keeps
            // each objects[i] valid while earlier entries are still present.
            for (int i = count - 1; i >= 0; i--)
            {
                string caption = (string)objects [i];
                this.lstDocAvCols.Items.Remove (caption);
                tableDocAvCaptionToProperty.Remove (caption);
            }
            // SelIndex is the position of the last highlighted item. Example: available A, B, C
            // with B added leaves A, C, and index 1 now highlights C; adding C instead leaves two
            // items, so 2 equals the count and the selection wraps to 0.
            if(SelIndex == this.lstDocAvCols.Items.Count)
                this.lstDocAvCols.SetSelected(0,true);
            else
                this.lstDocAvCols.SetSelected(SelIndex,true);
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }
        private void btnDocAdd_Click (object sender, EventArgs e)
        {
            AddDoc();
        }
        /// <summary>
        /// Mirror of AddDoc: highlighted selected captions go back to the end of the available
        /// list, not to their earlier position, and their WSColumns return to the available caption
        /// table.
        /// </summary>
        private void RemoveDoc ()
        {
            try
            {
                ListBox.SelectedIndexCollection indices  = this.lstDocSelCols.SelectedIndices;
                ListBox.SelectedObjectCollection objects = this.lstDocSelCols.SelectedItems;
                int SelIndex = 0;
            
                int count = indices.Count;
                for (int i = 0; i < count; i++)
                {
                    this.lstDocAvCols.Items.Add (objects [i]);
                    WSColumn column = (WSColumn)tableDocSelCaptionToProperty [objects[i]];
                    tableDocAvCaptionToProperty.Add (objects [i],column);
                    SelIndex = indices [i];
                }
            
                // Reverse order for the same reason as in AddDoc: the live selected-item
                // collection shrinks as captions are removed.
                for (int i = count - 1; i >= 0; i--)
                {
                    string caption = (string)objects [i];
                    this.lstDocSelCols.Items.Remove (caption);
                    tableDocSelCaptionToProperty.Remove (caption);
                }
                // Keeps a highlight in the selected list after removal, wrapping to the first item
                // when the removed one was last.
                if (SelIndex == this.lstDocSelCols.Items.Count)
                    this.lstDocSelCols.SetSelected (0, true);
                else
                    this.lstDocSelCols.SetSelected (SelIndex, true);
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }
        private void btnDocRemove_Click (object sender, EventArgs e)
        {
            RemoveDoc();
        }

		// fixed WOSRCH-365 (Merge feature - case #15)
        private void btnDocMoveDn_Click (object sender, EventArgs e)
        {
            try
            {
                // Nothing to do when the last caption is highlighted.
                if (this.lstDocSelCols.SelectedIndex == this.lstDocSelCols.Items.Count - 1)
                    return;

                // Swaps only the two caption strings. The caption table is keyed by caption, so it
                // needs no change, and the new order reaches the file only when HandleDocumentTab
                // reads the list. Example: highlighted index 2 of 5 swaps items 2 and 3 and moves
                // the highlight to 3.
                int index = this.lstDocSelCols.SelectedIndex;
                string name1 = (string)this.lstDocSelCols.SelectedItem ;
                string name2 = this.lstDocSelCols.Items[index + 1].ToString();
                this.lstDocSelCols.Items[index + 1] = name1;
                this.lstDocSelCols.Items[index] = name2;
                this.lstDocSelCols.SelectedIndex = this.lstDocSelCols.SelectedIndex + 1;
				//the following was added to fix a grey highlight issue in which the header names wouldn't highlight when selected.
				this.lstDocSelCols.SetSelected(index, false);
				this.lstDocSelCols.SetSelected(index + 1, true);
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }
		// end fix WOSRCH-365 (Merge feature - case #15)    
    private void btnDocMoveUp_Click (object sender, EventArgs e)
        {
            try{                
                // Nothing to do when the first caption is highlighted.
                if (this.lstDocSelCols.SelectedIndex == 0)
                    return;
                // Swaps the highlighted caption with the one above it, e.g. index 3 trades places
                // with index 2 and the highlight follows to 2.
                int index = this.lstDocSelCols.SelectedIndex;
                string name1 = (string)this.lstDocSelCols.SelectedItem ;
                string name2 = this.lstDocSelCols.Items[index - 1].ToString();
                this.lstDocSelCols.Items[index - 1] = name1;
                this.lstDocSelCols.Items[index] = name2;
                this.lstDocSelCols.SelectedIndex = this.lstDocSelCols.SelectedIndex - 1;
				//the following was added to fix a grey highlight issue in which the header names wouldn't highlight when selected.
				this.lstDocSelCols.SetSelected(index, false); 
				this.lstDocSelCols.SetSelected(index - 1, true); 
			} catch(Exception exp){
			string err = exp.Message.ToString ();}
        }

		// doc tab reset
        private void btnDocReset_Click (object sender, EventArgs e)
        {
            try{        

                // Reset reads only the default file and writes nothing; the user file changes only
                // if ApplyChanges runs afterwards. Unlike FillDocumentsColumns there is no
                // fallback, so a missing section yields an empty list.
                XmlNodeList Doclst = DefaultDocumentxmlParser.ReadChildNodesFromXmlFile(this.AvXMLSection);
                XmlNodeList DocSelList = DefaultDocumentxmlParser.ReadChildNodesFromXmlFile(this.SelXMLSection);
                LoadDocumentSettings(Doclst, DocSelList);
			} catch(Exception exp){
			string err = exp.Message.ToString ();}
        }

        private void lstDocSelCols_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs on every selection change, including those made by add, remove, move and load,
            // so the buttons track the lists.
            SetDocButtonStatus ();
        }

        private void lstDocAvCols_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same refresh when the available list's selection changes.
            SetDocButtonStatus ();
        }
		// func fix for WOSRCH-1729
        private void lstDocAvCols_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking an available caption adds the highlighted captions, as the Add
            // button does.
            AddDoc ();
        }

        private void lstDocSelCols_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a selected caption removes the highlighted captions, as the Remove
            // button does.
            RemoveDoc ();
        }
		// end func fix for WOSRCH-1729

        private void HandleDocumentTab()
        {
            try
            {
                // One AttrId-to-caption table covering both lists, handed to the parser before
                // writing. Hashtable.Add throws if the same AttrId appears twice, and since
                // writing happens only after both loops, such a failure leaves the file untouched.
                Hashtable tableDocCaptionToProperty = new Hashtable();

                // Rebuilt from the current list order, so list position i becomes key i; this is
                // the only place where add, remove and move reach the saved data.
                this.tableDocSelIndexToProperty.Clear();
                for (int i = 0; i < this.lstDocSelCols.Items.Count; i++)
                {
                    String strCaption;
                    strCaption = (string)this.lstDocSelCols.Items[i];
                    WSColumn column = new WSColumn ();
                    column = (WSColumn)this.tableDocSelCaptionToProperty[strCaption];

                    this.tableDocSelIndexToProperty.Add (i, column);
                    tableDocCaptionToProperty.Add(column.AttrId, strCaption);
                }

                this.tableDocAvIndexToProperty.Clear();
                for (int i = 0; i < this.lstDocAvCols.Items.Count; i++)
                {
                    String strCaption;
                    strCaption = (string)this.lstDocAvCols.Items[i];
                    WSColumn column = new WSColumn ();
                    column = (WSColumn)this.tableDocAvCaptionToProperty[strCaption];

                    this.tableDocAvIndexToProperty.Add (i, column);
                    tableDocCaptionToProperty.Add(column.AttrId, strCaption);
                }
                DocumentxmlParser.CaptionToPropertyTable = tableDocCaptionToProperty;
                // Each section is emptied before it is written, so the file ends up holding only
                // what the lists show now.
                DocumentxmlParser.DeleteAllChildren(this.SelXMLSection);
                DocumentxmlParser.WriteTableToSectionXmlFile(this.SelXMLSection, this.tableDocSelIndexToProperty);
                DocumentxmlParser.DeleteAllChildren(AvXMLSection);
                DocumentxmlParser.WriteTableToSectionXmlFile(this.AvXMLSection, this.tableDocAvIndexToProperty);
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }


        #region ISearchPreference Members

        // Called by any parent window to apply changes before the window closes
        public void ApplyChanges()
        {
            // Saving happens only here. Add, remove, move and reset change only the list boxes and
            // the in-memory tables.
            // Without a connected session nothing was loaded, so the saved file is left as it is.
            if (this.captions == null)
                return;
            // Any failure during saving is swallowed inside, so the caller gets no signal.
            HandleDocumentTab();
        }

        // Called from the Add-In when both application and session objects are available
        public void SetCurrentSession(IManSession _session)
        {
            // Only stores the session; LoadControl must be called afterwards for the lists to
            // fill.
            _Session = _session;
        }

        // Called by any Parent Window used to populate UI and other controls
        public void LoadControl()
        {
            try
            {
                // With no session nothing is loaded and captions stays null, which also makes
                // ApplyChanges skip saving.
                if (_Session == null)
                    return;

                if (!_Session.Connected)
                {
                    // Shows an error and loads nothing; captions stays null.
                    ErrorHandling.DisplayError(this.Handle, Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_ERR_SESSIONNOTSET);
                }
                else
                {
                    this.preferredDb = _Session.PreferredDatabase;
                    // The captions object is created before filling because LoadDocumentSettings
                    // sets its view type and uses it for every lookup.
                    this.captions = new Jaldenex.Worksite.Common.WSCaptions();
                    captions.GetAllCaptions(this.preferredDb, out captionMap);
                    this.dtType = Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes.DataType_BSTR;
                    FillDocumentsColumns();
                }
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }

        #endregion
    }


    #endregion
    #region Email Tab
    /// <summary>
    /// E-mail tab: the same available/selected design as the documents tab, but it reads and writes
    /// the e-mail XML files and asks for captions in the e-mail view.
    /// </summary>
    public class EmailUserControl : LocalizableEmailUserControl, ISearchPreference
    {
        private XmlHelper EmailxmlParser;
        private XmlHelper DefaultEmailxmlParser;
        private const string CustomConfigFileDirectory = "CustomConfiguration\\";
        private Dictionary<imProfileAttributeID, String> captionMap;
        private IManDatabase preferredDb;
        private Jaldenex.Worksite.Common.WSCaptions captions;
        private Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes dtType;
        /// <summary>
        /// List position to WSColumn for the available e-mail list, filled on load and rebuilt
        /// before saving.
        /// </summary>
        private Hashtable tableEmailAvIndexToProperty = new Hashtable ();
        private Hashtable tableEmailSelIndexToProperty = new Hashtable ();
        /// <summary>
        /// Live caption-to-WSColumn lookup for the available list; each caption shown there must
        /// have an entry.
        /// </summary>
        private Hashtable tableEmailAvCaptionToProperty = new Hashtable ();
        /// <summary>
        /// Live caption-to-WSColumn lookup for the selected list, moved in step with the list box.
        /// </summary>
        private Hashtable tableEmailSelCaptionToProperty = new Hashtable ();
        private string EmailXMLFilePath = string.Empty;
        private string DefaultEmailXMLFilePath = string.Empty;
        public IManSession _Session; // these are used for retreiving bdp captions    
        public IManSession SetSession
        {
            set
            {
                _Session = value;
            }
        }
        private string strProperty = string.Empty; /* This contains the string of the control description in the XML file element . If there is no matching*/
        // "description" attribute to some element in the XML file, then that particular attribute will be ignored.
        private string AvXMLSection = string.Empty,
            SelXMLSection = string.Empty;

        public EmailUserControl ()
        {
            try
            {
                // Paths must exist before the parsers are built; an exception here stops the rest
                // of the handlers from being registered.
                InitializeFiles();
                EmailxmlParser = new XmlHelper (EmailXMLFilePath);
                DefaultEmailxmlParser = new XmlHelper(DefaultEmailXMLFilePath);
                // Both the user and default e-mail files are read with these section names.
                AvXMLSection = EmailxmlParser.AvString;
                SelXMLSection = EmailxmlParser.SelString;
                strProperty = EmailxmlParser.PropString;
                // Event registration

                this.btnEmailReset.Click += new EventHandler (this.btnEmailReset_Click);
                this.btnEmailMoveUp.Click += new EventHandler (this.btnEmailMoveUp_Click);
                this.btnEmailMoveDn.Click += new EventHandler (this.btnEmailMoveDn_Click);
                this.lstEmailSelCols.SelectedIndexChanged += new EventHandler (this.lstEmailSelCols_SelectedIndexChanged);
                this.lstEmailSelCols.DoubleClick += new EventHandler (this.lstEmailSelCols_DoubleClick);
                this.btnEmailRemove.Click += new EventHandler (this.btnEmailRemove_Click);
                this.btnEmailAdd.Click += new EventHandler (this.btnEmailAdd_Click);
                this.lstEmailAvCols.SelectedIndexChanged += new EventHandler (this.lstEmailAvCols_SelectedIndexChanged);
                this.lstEmailAvCols.DoubleClick += new EventHandler (this.lstEmailAvCols_DoubleClick);
                this.Load += new EventHandler (this.EmailUserControl_Load);
            }
            catch (Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }
        /// Initializes xml config file paths
        private void InitializeFiles()
        {
            try
            {
                // Same per-user folder as the documents tab; only the file name taken from
                // XmlHelper differs.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                if (path.LastIndexOf("\\") != (path.Length - 1))
                    path += "\\" + "Jaldenex";
                else
                    path += "Jaldenex";
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                path += "\\" + "QuickSearch" + "\\" + "Config" + "\\";
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                // Empty path; used only to read the e-mail file-name properties.
                XmlHelper helper = new XmlHelper("");
                EmailXMLFilePath = path + helper.EmailXMLFile;
                #region Get Install root path from the registry 

                RenreDex.ReadRegCustomClass objIManExt = new RenreDex.ReadRegCustomClass(); ;
                string strInstallRoot = string.Empty;
                if (objIManExt != null)
                {
                    strInstallRoot = objIManExt.InstallRootPath;
                }    
                #endregion

                // A readable copy under CustomConfiguration wins over the default in the install
                // root.
                String customDefaultDocConfigFilePath = Path.Combine(strInstallRoot, CustomConfigFileDirectory, helper.DefaultEmailXMLFile);
                if ((DoesCustomConfigFileExist(customDefaultDocConfigFilePath)))
                {
                    DefaultEmailXMLFilePath = customDefaultDocConfigFilePath;
                }
                else
                {
                    DefaultEmailXMLFilePath = Path.Combine(strInstallRoot, helper.DefaultEmailXMLFile);
                }
            }
            catch(Exception exp)
            {
               string err =  exp.Message.ToString();
            }
        }
        /// Checks for user-defined configuration file in the 'CustomConfiguration' folder. 
        private bool DoesCustomConfigFileExist(string strPath)
        {
                // A file that cannot be opened for reading is treated as missing.
                FileStream fs = null;
                try
                {
                    fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                    fs.Close();
                    return true;
                }
                catch
                {
                }
            return false;
        }
        private void EmailUserControl_Load (object sender, EventArgs e)
        {
        }

        private void FillEmailColumns ()
        {
            try 
            {
                // Falls back to the default file only when both sections are missing from the user
                // file.
                XmlNodeList Emaillst = EmailxmlParser.ReadChildNodesFromXmlFile(this.AvXMLSection);
                XmlNodeList Emailsellst = EmailxmlParser.ReadChildNodesFromXmlFile(this.SelXMLSection);

                if (Emaillst != null || Emailsellst != null)
                {
                    LoadEmailSettings (Emaillst, Emailsellst);
                }
                else
                {
                    // fix for WOSRCH-1254
                    Emaillst = DefaultEmailxmlParser.ReadChildNodesFromXmlFile(this.AvXMLSection);
                    Emailsellst = DefaultEmailxmlParser.ReadChildNodesFromXmlFile(this.SelXMLSection);
                    LoadEmailSettings(Emaillst, Emailsellst);
                }
            }
            catch (Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }

        // Loads the e-mail tab with the configuration element set in the config file.
        private void LoadEmailSettings(XmlNodeList EmailAvlist,XmlNodeList EmailSellist)
        {
            
            // captions must already exist from LoadControl; the e-mail view type decides which
            // captions the lookups return.
            captions.ViewType = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.EmailView;
            string strCaption;
            try
            {
                this.lstEmailSelCols.Items.Clear();
                tableEmailSelIndexToProperty.Clear();
                tableEmailSelCaptionToProperty.Clear();
                if (EmailSellist != null)
                {
                    // Position-keyed table 0..n-1, read back by index in the loop.
                    EmailxmlParser.LoadTablefromNode(EmailSellist, out tableEmailSelIndexToProperty);
                    this.lstEmailSelCols.BeginUpdate();
                    try
                    {
                        WSColumn column;
                        for (int i = 0; i < tableEmailSelIndexToProperty.Count; i++)
                        {
                            column = new WSColumn ();
                            column = (WSColumn)tableEmailSelIndexToProperty [i];
                            
                            // Attributes with an empty caption are dropped from the list and so
                            // from the next save.
                            captions.GetCaptionFromProfileAttributeID(preferredDb, column.AttrId, out strCaption, out dtType);
                            if (strCaption.Length > 0)
                            {
                                this.lstEmailSelCols.Items.Add(strCaption);
                                // A duplicate caption makes Add throw, ending this list's loading
                                // at that point.
                                tableEmailSelCaptionToProperty.Add (strCaption, column);
                            }
                        }
                    }
                    finally
                    {
                        this.lstEmailSelCols.EndUpdate();
                    }
                }
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }

            try
            {
                // Clears the available list and its tables before reloading, so Reset replaces the
                // contents.
                tableEmailAvIndexToProperty.Clear();
                this.lstEmailAvCols.Items.Clear();
                tableEmailAvCaptionToProperty.Clear();
                if (EmailAvlist != null)
                {
                    EmailxmlParser.LoadTablefromNode(EmailAvlist, out tableEmailAvIndexToProperty);
                    this.lstEmailAvCols.BeginUpdate();
                    try
                    {
                        WSColumn column;
                        for (int i = 0 ; i < tableEmailAvIndexToProperty.Count ; i++)
                        {
                            column = new WSColumn ();
                            column = (WSColumn)tableEmailAvIndexToProperty [i];
                            captions.GetCaptionFromProfileAttributeID(preferredDb, column.AttrId, out strCaption, out dtType);
                            if (strCaption.Length > 0)
                            {
                                this.lstEmailAvCols.Items.Add(strCaption);
                                tableEmailAvCaptionToProperty.Add(strCaption,column);
                            }
                        }
                    }
                    finally
                    {
                        this.lstEmailAvCols.EndUpdate();
                    }
                    // Preselects the first available caption so Add is enabled.
                    if(this.lstEmailAvCols.Items.Count >= 0)
                        this.lstEmailAvCols.SetSelected(0,true);
                }
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }
        /// <summary>
        /// Final state comes from the later assignments: Add follows any available selection,
        /// Remove follows any selected-list selection, Move Up and Move Down need exactly one
        /// highlighted caption away from the matching end.
        /// </summary>
        private void SetEmailButtonStatus ()
        {
            try
            {
                if (this.lstEmailAvCols.SelectedIndex >= 0)
                    this.btnEmailAdd.Enabled = true;
                else
                    this.btnEmailAdd.Enabled = false;

                if (this.lstEmailAvCols.Items.Count <= 0)
                    this.btnEmailRemove.Enabled = false;
                else
                    this.btnEmailRemove.Enabled = true;
            
                bool bEnable = (this.lstEmailAvCols.SelectedIndices.Count > 0);
                this.btnEmailAdd.Enabled = bEnable;

                ListBox.SelectedIndexCollection  indices = this.lstEmailSelCols.SelectedIndices;
                int count = indices.Count;
                bool bSingle = (count == 1);
                bEnable = (count > 0);
                // Example: with four selected captions and only the last highlighted, Move Up is
                // enabled and Move Down disabled.
                this.btnEmailMoveUp.Enabled = (bSingle && !this.lstEmailSelCols.GetSelected(0));
                this.btnEmailMoveDn.Enabled = (bSingle && !this.lstEmailSelCols.GetSelected(this.lstEmailSelCols.Items.Count - 1)) ;
                this.btnEmailRemove.Enabled = bEnable;
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }
        /// <summary>
        /// Appends highlighted available captions to the selected list and moves their WSColumns
        /// across, then removes them from the available side.
        /// </summary>
        private void AddEmail ()
        {
            try
            {
                ListBox.SelectedIndexCollection indices = this.lstEmailAvCols.SelectedIndices;
                ListBox.SelectedObjectCollection  objects  = this.lstEmailAvCols.SelectedItems;
                int SelIndex = 0;
                int count = indices.Count;
            
                for(int i = 0 ; i < count ; i++)
                {
                    this.lstEmailSelCols.Items.Add (objects [i]);
                    WSColumn column = (WSColumn)tableEmailAvCaptionToProperty [objects[i]];
                    SelIndex = indices [i];
                    tableEmailSelCaptionToProperty.Add (objects [i], column);
                }

                // Backwards walk because the live SelectedItems shrinks as captions are removed.
                for(int i = count - 1 ; i >= 0 ; i--)
                {
                    string caption = (string)objects [i];
                    this.lstEmailAvCols.Items.Remove (caption);
                    // fix for WOSRCH-1254
                    tableEmailAvCaptionToProperty.Remove(caption);
                }
                // Highlights the item that followed the last one moved, or wraps to index 0 when
                // that was the end of the list.
                if(SelIndex == this.lstEmailAvCols.Items.Count)
                    this.lstEmailAvCols.SetSelected(0,true);
                else
                    this.lstEmailAvCols.SetSelected(SelIndex,true);
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }
        private void btnEmailAdd_Click (object sender, EventArgs e)
        {
            AddEmail();
        }

        /// <summary>
        /// Returns highlighted selected captions to the end of the available list together with
        /// their WSColumns.
        /// </summary>
        private void RemoveEmail ()
        {
            try
            {
                ListBox.SelectedIndexCollection indices  = this.lstEmailSelCols.SelectedIndices;
                ListBox.SelectedObjectCollection  objects  = this.lstEmailSelCols.SelectedItems;
                int SelIndex = 0;
                int count = indices.Count;
            
                for(int i = 0 ; i < count ; i++)
                {
                    this.lstEmailAvCols.Items.Add (objects [i]);
                    // fix for WOSRCH-1254
                    WSColumn column = (WSColumn)tableEmailSelCaptionToProperty[ objects [i] ];
                    tableEmailAvCaptionToProperty.Add (objects [i], column);
                    SelIndex = indices [i];
                }
            
                // Reverse walk over the shrinking live selection.
                for(int i = count - 1 ; i >= 0 ; i--)
                {
                    string caption = (string)objects [i];
                    this.lstEmailSelCols.Items.Remove (caption);
                    // fix for WOSRCH-1254
                    tableEmailSelCaptionToProperty.Remove (caption);
                }
                // Keeps a highlight in the selected list, wrapping to 0 when the removed caption
                // was last.
                if (SelIndex == this.lstEmailSelCols.Items.Count)
                    this.lstEmailSelCols.SetSelected (0, true);
                else
                    this.lstEmailSelCols.SetSelected (SelIndex, true);
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }
        private void btnEmailRemove_Click (object sender, EventArgs e)
        {
            RemoveEmail();
        }
        private void btnEmailReset_Click (object sender, EventArgs e)
        {
            try
            {
                // Reloads from the default file only; nothing is saved until ApplyChanges, and a
                // missing section leaves that list empty.
                XmlNodeList Emaillst = DefaultEmailxmlParser.ReadChildNodesFromXmlFile(this.AvXMLSection);
                XmlNodeList Emailsellst = DefaultEmailxmlParser.ReadChildNodesFromXmlFile(this.SelXMLSection);

                LoadEmailSettings (Emaillst,Emailsellst);
			} catch(Exception exp){
			string err = exp.Message.ToString ();}
        }

        // fixed WOSRCH-365 (Merge feature - case #15)
        private void btnEmailMoveDn_Click (object sender, EventArgs e)
        {
            try
            {
                // Already at the bottom; nothing to move.
                if (this.lstEmailSelCols.SelectedIndex == this.lstEmailSelCols.Items.Count - 1)
                    return;

                // Swaps two caption strings; the caption table needs no change, and the order is
                // saved by HandleEmailTab from list positions.
                int index = this.lstEmailSelCols.SelectedIndex;
                string name1 = (string)this.lstEmailSelCols.SelectedItem;
                string name2 = this.lstEmailSelCols.Items[index + 1].ToString();
                this.lstEmailSelCols.Items[index + 1] = name1;
                this.lstEmailSelCols.Items[index] = name2;
                this.lstEmailSelCols.SelectedIndex = this.lstEmailSelCols.SelectedIndex + 1;
                //the following was added to fix a grey highlight issue in which the header names wouldn't highlight when selected.
                this.lstEmailSelCols.SetSelected(index, false);
                this.lstEmailSelCols.SetSelected(index + 1, true);
            }
            catch (Exception exp)
            {
                string err = exp.Message.ToString();
            }
        }
        // end fix WOSRCH-365 (Merge feature - case #15)    

        private void btnEmailMoveUp_Click (object sender, EventArgs e)
        {
            try
            {
                // Already at the top; nothing to move.
                if (this.lstEmailSelCols.SelectedIndex == 0)
                    return;

                // Swaps with the caption above and moves the highlight up by one.
                int index = this.lstEmailSelCols.SelectedIndex;
                string name1 = (string)this.lstEmailSelCols.SelectedItem;
                string name2 = this.lstEmailSelCols.Items[index - 1].ToString();
                this.lstEmailSelCols.Items[index - 1] = name1;
                this.lstEmailSelCols.Items[index] = name2;
                this.lstEmailSelCols.SelectedIndex = this.lstEmailSelCols.SelectedIndex - 1;
                //the following was added to fix a grey highlight issue in which the header names wouldn't highlight when selected.
                this.lstEmailSelCols.SetSelected(index, false);
                this.lstEmailSelCols.SetSelected(index - 1, true);
            } catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }

        private void lstEmailAvCols_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refreshes button states whenever either list's selection changes.
            SetEmailButtonStatus ();
        }

        private void lstEmailSelCols_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetEmailButtonStatus ();
        }
		// func fix for WOSRCH-1729
        private void lstEmailAvCols_DoubleClick (object sender, EventArgs e)
        {
            // Double-click adds, like the Add button.
            AddEmail ();
        }

        private void lstEmailSelCols_DoubleClick (object sender, EventArgs e)
        {
            // Double-click removes, like the Remove button.
            RemoveEmail ();
        }
		// end func fix for WOSRCH-1729

        // Called by some parent window to handle changes to the Email Tab before the window
        // is closed
        private void HandleEmailTab()
        {
            try
            {
                // AttrId-to-caption table over both lists for the parser; a repeated AttrId makes
                // Add throw before anything is written.
                Hashtable tableCaptionToProperty = new Hashtable();

                // Position keys follow the current list order, so moves made in the list are saved
                // here.
                this.tableEmailSelIndexToProperty.Clear();
                for (int i = 0; i < this.lstEmailSelCols.Items.Count; i++)
                {
                    String strCaption;
                    strCaption = (string)this.lstEmailSelCols.Items[i];
                    WSColumn column = new WSColumn ();
                    column = (WSColumn)this.tableEmailSelCaptionToProperty[strCaption];

                    this.tableEmailSelIndexToProperty.Add(i,column);
                    tableCaptionToProperty.Add(column.AttrId, strCaption);
                }

                this.tableEmailAvIndexToProperty.Clear();
                for (int i = 0; i < this.lstEmailAvCols.Items.Count; i++)
                {
                    String strCaption;
                    strCaption = (string)this.lstEmailAvCols.Items[i];
                    WSColumn column = new WSColumn ();
                    column = (WSColumn)this.tableEmailAvCaptionToProperty[strCaption];

                    this.tableEmailAvIndexToProperty.Add(i,column);
                    tableCaptionToProperty.Add(column.AttrId, strCaption);
                }
                EmailxmlParser.CaptionToPropertyTable = tableCaptionToProperty;
                // Each section is cleared and rewritten so the file matches the lists exactly.
                EmailxmlParser.DeleteAllChildren(this.SelXMLSection);
                EmailxmlParser.WriteTableToSectionXmlFile(this.SelXMLSection, this.tableEmailSelIndexToProperty);
                EmailxmlParser.DeleteAllChildren(this.AvXMLSection);
                EmailxmlParser.WriteTableToSectionXmlFile(this.AvXMLSection, this.tableEmailAvIndexToProperty);
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }


        #region ISearchPreference Members

        /// <summary>
        /// Saving happens only here; the other actions change only the lists and in-memory tables.
        /// </summary>
        public void ApplyChanges()
        {
            // Without a connected session nothing was loaded, so the saved file is left as it is.
            if (this.captions == null)
                return;
            HandleEmailTab();
        }

        /// <summary>
        /// Stores the session for a later LoadControl call.
        /// </summary>
        public void SetCurrentSession(IManSession _session)
        {
            _Session = _session;
        }

        public void LoadControl()
        {
            try
            {
                // Without a session nothing loads and ApplyChanges will not save.
                if (_Session == null)
                    return;

                if (!_Session.Connected)
                {
                    ErrorHandling.DisplayError(this.Handle, Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_ERR_SESSIONNOTSET);
                    return;
                }

                // Database and captions are set before FillEmailColumns because every caption
                // lookup uses both.
                this.preferredDb = _Session.PreferredDatabase;
                this.captions = new Jaldenex.Worksite.Common.WSCaptions();
                captions.GetAllCaptions(this.preferredDb, out captionMap);
                this.dtType = Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes.DataType_BSTR;

                FillEmailColumns();
            }
            catch(Exception exp)
            {
                string err = exp.Message.ToString () ;
            }
        }

        #endregion
    }
    #endregion
}
