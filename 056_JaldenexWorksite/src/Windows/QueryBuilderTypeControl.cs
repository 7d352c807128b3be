using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Jaldenex.Worksite.Windows.Properties;
using Microsoft.Win32;

// 
// QueryBuilderTypeControl
// 
// Description: This user control allow user to use autocomplete function
//		while typing in keywords. The auto-complete database is saved in the
//		registry. Property "ValueItems" allow you read or set the database. 
namespace Jaldenex.Worksite.Windows
{
	public class QueryBuilderTypeControl : System.Windows.Forms.UserControl
	{
		#region Forms Designer Stuff
		private System.Windows.Forms.Label label1;
        private string selectedViewType = string.Empty;

        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Button buttonLookupType;
        private bool bLookupInvoked = false;

        public event System.EventHandler SearchTypeSelectionChanged;
        public event System.EventHandler TypeCtrlShortCutKeyPressed;

        public string InstallRootPath = @"SOFTWARE\Jaldenex\WorkSite\8.0\Common\InstallRoot";
        public string InstallPathKey = "path";

      
#endregion

        #region AutoCompleteFunctions

        // List control for filtered matching value items.
        private ListBox autoCompleteListBox;

        // Instance of a topmost popup.
        private Form autoCompletePopup;

        #endregion

        #region Custom Properties

        private string strStartAutoCompleteKey = @"Software\Jaldenex\WorkSite\8.0\iManExt\AutoCompleteEx\Search\"; 
        // Key to match
        private string strMatchText = string.Empty;

        // Value list database for the automatic completion.
        private AutoCompleteEntryCollection valueitems = new AutoCompleteEntryCollection();

        // Popup offset.
        private Point popOffset = new Point(12, 0);

        // Popup item Back color on selection
        private Color popSelectBackColor = SystemColors.Highlight;

        // Popup item Fore color on selection
        private Color popSelectForeColor = SystemColors.HighlightText;

        #endregion

        #region Enum

        // AutoComplete entry mode.
        public enum EntryMode
        {
            Text = 0,
            List = 1
        }

        #endregion

        #region Properties

        /// <summary>
        /// A list of values to auto-complete from.
        /// We use the type EditorAttribute of type AutoCompleteEntryCollectionEditor to provide
        /// additional GUI editor for the user.
        /// </summary>
        [Editor(typeof(AutoCompleteEntryCollection.AutoCompleteEntryCollectionEditor),
             typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable( false )]
        public AutoCompleteEntryCollection ValueItems
        {
            get
            {
                return valueitems;
            }
            set
            {
                valueitems = value;
            }
        }

        /// <summary>
        /// The popup is offset from the lower left corner of the textbox
        /// by default (12, 0).  You can change that behavior here.  A 
        /// negative value will move the popup up.
        /// </summary>
        [Description("The popup defaults to the lower left edge of the textbox.")]
        public Point PopupOffset
        {
            get
            {
                return popOffset;
            }
            set
            {
                popOffset = value;
            }
        }

        /// <summary>
        /// Popup selection Item Back color.
        /// </summary>
        public Color PopupSelectionBackColor
        {
            get
            {
                return popSelectBackColor;
            }
            set
            {
                popSelectBackColor = value;
            }
        }

        /// <summary>
        /// Popup selection Item Fore color.
        /// </summary>
        public Color PopupSelectionForeColor
        {
            get
            {
                return popSelectForeColor;
            }
            set
            {
                popSelectForeColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable( false )]
        public EntryMode Mode { get; set; }

        #endregion

        #region Event Properties

        [System.ComponentModel.Browsable( true )]
        [Description("The width of the popup (-1 will auto-size the " +
		"popup to the width of the textbox).")]
        public int PopupWidth
        {
            get
            {
                // Reads the popup form's width directly. The form is created in
                // InitializeComponent, so this must not be read before that runs.
                return autoCompletePopup.Width;
            }
            set
            {
                // -1 makes the popup as wide as this control.
                if (value == -1)
                {
                    autoCompletePopup.Width = this.Width;
                }
                else
                {
                    autoCompletePopup.Width = value;
                }
            }
        }

        #endregion

        #region Functional Procedures
        /// <summary>
        /// Show the automatic completion list.
        /// </summary>
        protected virtual void ShowList()
        {
            try
            {
                if (!(autoCompletePopup.Visible))
                {
                    autoCompleteListBox.SelectedIndex = -1;

                    UpdateList();

                    Point p = this.PointToScreen(new Point(0, 0));

                    // new place
                    p.X = p.X + (this.comboBoxType.Location.X + PopupOffset.X);
                    // The popup is placed just under the bottom edge of the control, 2 pixels
                    // lower, plus the offset. With Height 24 and offset (12, 0), it is 26 pixels
                    // below the top.
                    p.Y = p.Y + (this.Height + PopupOffset.Y + 2);

                    autoCompletePopup.Location = p;
            
                    if (autoCompleteListBox.Items.Count > 0)
                    {
                        // The parent's window handle is the owner, so the popup stays above the
                        // hosting form. This needs Parent to be set; if it is not, the catch below
                        // ignores the error.
                        autoCompletePopup.Show(new WindowWrapper(this.Parent.Handle));
                        // Focus goes back to this control so that typing keeps reaching the combo
                        // box while the popup is shown.
                        this.Focus();

                        // Make the cursor visible
                        comboBoxType.SelectionStart = comboBoxType.Text.Length;
                        comboBoxType.SelectionLength = 0;  // Optional
                    }
                }
                else
                {
                    // When the popup is already showing, only its contents are refreshed and its
                    // position is left as it was.
                    autoCompletePopup.Visible = true; 
                    UpdateList();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hide the automatic completion list
        /// </summary>
        protected virtual void HideList()
        {
            try
            {
                // Hiding always puts the mode back to Text.
                Mode = EntryMode.Text;
                autoCompletePopup.Hide();
                autoCompletePopup.Visible = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Draw the items in the list correctly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void List_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                Rectangle rect = e.Bounds;
                Color forecolor = e.ForeColor;
                Color backcolor = e.BackColor;

                // Determine if selected and flag accordingly.
                if (e.State == DrawItemState.Selected)
                {
                    // Added condition to check if option is selected when we do exact search(.ws*) 
                    if (e.Index != -1)
                    {
                        // Fill the background
                        g.FillRectangle(new SolidBrush(PopupSelectionBackColor), e.Bounds);
                        // Draw the text
                        g.DrawString(autoCompleteListBox.Items[e.Index].ToString()
                            , e.Font,
                            new SolidBrush(PopupSelectionForeColor),
                            e.Bounds, StringFormat.GenericDefault);
                    }
                
                }
                else if (e.Index != -1)
                {
                    // Added condition to check if option is selected when we do exact search(.ws*) 
                    e.DrawBackground();
                    g.DrawString(autoCompleteListBox.Items[e.Index].ToString()
                      , e.Font,
                      new SolidBrush(forecolor),
                      e.Bounds, StringFormat.GenericDefault);
                }
            }
            catch { }
        }

        /// <summary>
        /// Update the automatic completion list.
        /// </summary>
        protected virtual void UpdateList()
        {
            try
            {
                // Don't lose the current index
                object oldfinal = this.autoCompleteListBox.SelectedItem;

                this.autoCompleteListBox.Items.Clear();
                this.autoCompleteListBox.Items.AddRange(this.FilterValueList(this.ValueItems).ToObjectArray());

                float maxwidth = 0;
                for (int i = 0; i < this.autoCompleteListBox.Items.Count; i++)
                {
                    string item = this.autoCompleteListBox.Items[i].ToString();
                    // Measures each item with this control's handle so the popup width fits the
                    // widest suggestion.
                    SizeF size = Graphics.FromHwnd(this.Handle).MeasureString(item, autoCompleteListBox.Font);
                    if (size.Width > maxwidth)
                    {
                        maxwidth = size.Width;
                    }
                }

                // Reselect from "old" index
                if ((oldfinal != null) && (autoCompleteListBox.Items.Contains(oldfinal)))
                {
                    // Selection changes made by the code itself run in List mode, and the previous
                    // mode is put back afterwards.
                    EntryMode m = this.Mode;
                    this.Mode = EntryMode.List;
                    this.autoCompleteListBox.SelectedItem = oldfinal;
                    this.Mode = m;
                }

                if (autoCompleteListBox.Items.Count == 0)
                {
                    this.HideList();
                }
                else
                {
                    // Only show up to 8 items at once, otherwise show the rest
                    // guy.
                    int itemcount = this.autoCompleteListBox.Items.Count;
                    // The popup is at most 8 rows tall. More items scroll inside the list.
                    if (itemcount > 8)
                    {
                        itemcount = 8;
                    }

                    // The height also includes a 3-pixel margin. For 5 items of height 13, this
                    // gives 68 pixels, plus 2 for FixedSingle or 4 for Fixed3D.
                    autoCompletePopup.Height = itemcount * this.autoCompleteListBox.ItemHeight + 3;

                    switch (this.BorderStyle)
                    {
                        case BorderStyle.FixedSingle:
                            autoCompletePopup.Height += 2;
                            break;
                        case BorderStyle.Fixed3D:
                            autoCompletePopup.Height += 4;
                            break;
                        case BorderStyle.None:
                            break;
                        default:
                            break;
                    }

                    // Add extra width because of scroll bar!
                    PopupWidth = Convert.ToInt32(maxwidth) + 20;


                    // When nothing is selected, the first item is highlighted, so Enter or Tab
                    // always has an item to accept.
                    if ((this.autoCompleteListBox.Items.Count > 0) && (this.autoCompleteListBox.SelectedIndex == -1))
                    {
                        EntryMode m = this.Mode;
                        this.Mode = EntryMode.List;
                        this.autoCompleteListBox.SelectedIndex = 0;
                        this.Mode = m;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// We need to filter the value list so that our string is equal to the
        /// beginning of the string we try to match.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        protected virtual AutoCompleteEntryCollection FilterValueList(AutoCompleteEntryCollection list)
        {
            AutoCompleteEntryCollection ret = new AutoCompleteEntryCollection();
            
            try
            {
                foreach (IAutoCompleteEntry entry in list)
                {
                    foreach (string match in entry.MatchStrings)
                    {
                        // Entries may be stored as "Name<Value>"; the part before '<' and the part
                        // inside the brackets are both matched, so typing either one finds the
                        // entry. For "mime<ext>", the object part is "mime" and the file part is
                        // "ext".
                        string[] matchchars = match.Split('<');
                        string strObjectPart = matchchars[0];
                        string strFilePart = string.Empty;
                        if (matchchars.GetLength(0) > 1)
                        {
                            strFilePart = matchchars[1];
                            // Drops the last character, assumed to be the closing '>'. For
                            // "mime<ext>", this leaves "ext". A value whose text after '<' is
                            // empty would make Substring throw; the catch below then returns only
                            // the entries gathered so far.
                            strFilePart = strFilePart.Substring(0, strFilePart.Length - 1);
                        }
                        // Matching is a case-insensitive prefix test. An empty match text accepts
                        // every entry, so the whole registry list is shown.
                        if (strObjectPart.ToUpper().StartsWith(strMatchText.ToUpper()) || ((strFilePart.Length > 0) &&
                            strFilePart.ToUpper().StartsWith(strMatchText.ToUpper())) || strMatchText.Length == 0)
                        {
                            ret.Add(entry);
                            // Stops after the first match string that hits, so one entry is added
                            // at most once even if several of its match strings match.
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
        
            return ret;
        }

        #endregion       

        #region TextBox Functions

        public QueryBuilderTypeControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The fixed category items are added before the registry suggestions are loaded. Both
            // steps need InitializeComponent to have created the controls.
            FillComBoBox();
            this.InitializeAutoCompleteValues();

            // Suggestions are shown in alphabetical order, whatever order they have in the
            // registry.
            autoCompleteListBox.Sorted = true;
        }
        #endregion

        #region Code to enable AutoComplete

        private bool bHandled = false;

        /// <summary>
        /// Initialize the automatic completion.
        /// </summary>
        private void InitializeAutoCompleteValues()
        {
            try
            {
                valueitems.Clear();
                
                // The profile area is fixed, so suggestions are always read from the key ending in
                // "Search\5". The null check below therefore always passes.
                string strProfileArea = "5";

                if (strProfileArea != null)
                {
                    string strKey = strStartAutoCompleteKey;
                    strKey += strProfileArea;

                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key != null)
                    {
                        string[] KeyValueNameList = key.GetValueNames();
                        foreach (string KeyValueName in KeyValueNameList)
                        {
                            // Values that are not strings give a null DisplayName.
                            string strKeyValue = key.GetValue(KeyValueName) as string;
                            AutoCompleteEntry entry = new AutoCompleteEntry();
                            entry.DisplayName = strKeyValue;
                            valueitems.Add(entry);
                        }
                        key.Close();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// This method populates the combobox with filetype values..
        /// </summary>
        private void FillComBoBox()
        {
            try
            {
                comboBoxType.Items.Add(LocalizableResources.IDS_DOCUMENT);
                comboBoxType.Items.Add(LocalizableResources.IDS_EMAIL);
                comboBoxType.Items.Add(LocalizableResources.IDS_OFFICE);
                comboBoxType.Items.Add(LocalizableResources.IDS_WS);
            }
            catch { }
        }

        private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        private void radioButton2_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        private void radioButton3_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        public string SelectedViewType
        {
            get{
               return selectedViewType ;  }
            set{
               selectedViewType = value;

                // The event is raised on every set, even when the value is the same as before.
                if (SearchTypeSelectionChanged != null)
                {
                    EventArgs eInfo = new EventArgs();
                    SearchTypeSelectionChanged(this, eInfo);
                }
            }
        }
        
        private void DetailedSearchTypeControl_Load(object sender, System.EventArgs e)
        {
            try
            {
                autoCompletePopup.Hide();
                // Turns the popup from an app window into a tool window so that it shows no
                // taskbar button and does not appear in Alt+Tab.
                uint OldStyle = WIN32.GetWindowLong (autoCompletePopup.Handle, WIN32.GWL_EXSTYLE); 
                OldStyle &= ~WIN32.WS_EX_APPWINDOW ;
                OldStyle |= WIN32.WS_EX_TOOLWINDOW  ;
                WIN32.SetWindowLong(autoCompletePopup.Handle, WIN32.GWL_EXSTYLE, OldStyle) ;

                // Center the combo box
                int DeltaHeight = (buttonLookupType.Height - comboBoxType.Height) / 2;
                comboBoxType.Location = new System.Drawing.Point(comboBoxType.Location.X,
                    buttonLookupType.Location.Y + DeltaHeight);
            }
            catch 
            {
            }
        }
        

        #region Properties

        /// <summary>
        /// Set the label value
        /// </summary>
        public string labelcaption
        {
            set { this.label1.Text = value; }
            get { return this.label1.Text; }
        }

        /// <summary>
        /// Set the combo box value
        /// </summary>
        public string ComboBoxText
        {
            set { this.comboBoxType.Text = value; }
            get { return this.comboBoxType.Text; }
        }

        public void SetTextBoxFocus()
        {
            this.comboBoxType.Focus();
        }

        public string RadioCaption
        {
            get { return ""; }
        }

        #endregion
        #endregion

        private void comboBoxType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // If nothing is selected, SelectedItem is null. The exception this causes is
                // caught, so the event is not raised.
                SelectedViewType = comboBoxType.SelectedItem.ToString();
            }
            catch
            {
            }
        }
        public event System.EventHandler LookupTypeClicked;
        private void buttonLookupType_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (LookupTypeClicked != null)
                {
                    // The flag is only set when a handler exists. It is cleared by the next text
                    // change.
                    bLookupInvoked = true;
                    LookupTypeClicked(this, e);
                }
            }
            catch
            {
            }
        }

        public event System.EventHandler ExpandQueryBuilderEvent;
        public event System.EventHandler EnterKeyPressed;

        private void comboBoxType_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                Keys k = e.KeyCode;
                if (k == Keys.F2)
                {
                    if (TypeCtrlShortCutKeyPressed != null)
                    {
                        bLookupInvoked = true;
                        TypeCtrlShortCutKeyPressed(this, e);
                    }
                }
				// ALT + CTRL + W will call the ExpandQueryBuilderEvent
				if (e.KeyCode == Keys.W)
				{
					// Only Ctrl+Alt+W with no Shift raises the expand event.
					if (e.Control && (e.Shift == false) && (e.Alt))
					{
						if (ExpandQueryBuilderEvent != null)
							ExpandQueryBuilderEvent(this, e);
					}
				}
                if (e.KeyCode == Keys.Enter)
                {
                    if (EnterKeyPressed != null)
                    {
                        EnterKeyPressed(this, e);
                    }
                    // Stops the Enter key from going on to the parent, for example an accept
                    // button, after the host has been told about it.
                    e.SuppressKeyPress = true; // So that enter key will not be passed to the parent
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Updates the match text and shows or hides the auto-complete list.
        /// </summary>
        private void AutoComplete()
        {
            try
            {
                #region Steps to auto complete the text
                // If length of input text is > 0 
                if (comboBoxType.Text.Length > 0)
                {
                    // 1. get the position of pointer
                    int pos = comboBoxType.SelectionStart;
                    // 2. get the last character found
                    char temp;
                    int index = 0;

                    // get the position where the cursor has to traverse
                    index = comboBoxType.SelectionStart;
                    // 
                    if (index > 0)
                    {
                        temp = comboBoxType.Text[index - 1];

                        // 3. If the last character found is ';' then hide the list and return
                        if (GetLastFoundChar() == ';')
                        {
                            HideList();
                            return;
                        }

                        // The popup is hidden first so that ShowList takes the branch that
                        // positions it again and shows it only when there are matches.
                        autoCompletePopup.Visible = false;
                        UpdateMatchValue();
                        // 5. show aut complete list
                        ShowList();
                    }
                    else
                    {
                        // Hide the popup if length of the text in text box is 0.
                        HideList();
                    }
                }
                #endregion
            }
            catch
            {
            }
        }

        //returns the last found character in the input search text
        private char GetLastFoundChar()
        {
            // '@' is returned when there is no non-space character before the caret. Callers only
            // compare the result against ';'.
            char ret = '@';
            try
            {
                // get the position of the cursor
                int index = comboBoxType.SelectionStart - 1;

                // skip spaces, moving the cursor backwards
                for (; index >= 0 && comboBoxType.Text[index] == ' '; index--)
                    ;

                // return the last found valid character
                if (index >= 0)
                    ret = comboBoxType.Text[index];
            }
            catch { }
            return ret;
        }


        /// <summary>
        /// This method gets the matched string. 
        /// </summary>
        private void UpdateMatchValue()
        {
            try
            {
                StringBuilder MatchedString = new StringBuilder();
                int index = comboBoxType.SelectionStart - 1;

                // Walks backwards from the caret to the nearest ';', so only the last
                // ';'-separated term is matched. The characters are collected in reverse order and
                // are flipped below.
                while (index >= 0 && comboBoxType.Text.ElementAt(index) != ';' )                // until ';' is found in the input text
                {
                    // An opening parenthesis is skipped rather than collected, so "(abc" matches
                    // the same as "abc".
                    if ( comboBoxType.Text.ElementAt(index) == '(' )                          // ignore '(' and go back one character at a time
                        index--;
                    else
                    {
                        MatchedString.Append(comboBoxType.Text.ElementAt(index));             // append this character to the string
                        index--;
                    }
                }

                // If user typed input is there, then return the last literal in reverse
                if (MatchedString.ToString().Length > 0 )
                {
                    // Trim runs before the reverse, so spaces on either side of the term are
                    // removed. For "a; Doc" with the caret at the end, the collected text is "coD
                    // " and this gives "Doc".
                    char[] tmpCharArray = MatchedString.ToString().Trim().ToCharArray();
                    Array.Reverse(tmpCharArray);
                    string str = new string(tmpCharArray);
                    this.strMatchText = str;
                }
                else   // if there is no input for the query builder text then return ""
                {
                    this.strMatchText = string.Empty;
                }
            }
            catch { }
        }

        /// <summary>
        /// This method selects the current item that is highlighted on pressing enter or tab
        /// </summary>
        protected virtual void SelectCurrentItem()
        {
            try
            {
                // If nothing is selected in the list, just do nothing
                if (autoCompleteListBox.SelectedIndex == -1)
                    return;

                // replace the selected text in the text box with the text available in autocomplete list box
                if (autoCompleteListBox.SelectedItem != null)
                {
                    bool bValueToObject = false;
                    
                    // If there is an '<' character in the selected text then it is an object property
                    // Name<Value> check if the selected text is of this pattern: eg, "Name<Value>", mime<ext>
                    if (autoCompleteListBox.SelectedItem.ToString().Split('<').GetLength(0) > 1)
                    {
                        bValueToObject = true;
                    }

                    ReplaceText(autoCompleteListBox.SelectedItem.ToString(), bValueToObject);
                }
                else
                {
                    string SelectedText = autoCompleteListBox.Items[autoCompleteListBox.SelectedIndex].ToString();
                    bool bValueToObject = false;
                    if (SelectedText.Split('<').GetLength(0) > 1)
                        bValueToObject = true;

                    ReplaceText(SelectedText, bValueToObject);
                }
                this.HideList();
            }
            catch
            {
            }
        }

        /// <summary>
        /// This method will get the rest of the string that the user need to autocomplete.
        /// Eg, if the auto complete window highlights United States, and user needs to autocomplete, 
        /// this function will result in replacing "United States" with "ed States"
        /// </summary>
        /// <param name="bObject"></param>
        /// <returns></returns>
        private StringBuilder GetRestOfCharacter(bool bObject)
        {
            StringBuilder sbStr = new StringBuilder();
            try
            {
                string strValue = string.Empty;
                if (autoCompleteListBox.SelectedItem != null)
                    strValue = autoCompleteListBox.SelectedItem.ToString();
                else
                    strValue = autoCompleteListBox.Items[autoCompleteListBox.SelectedIndex].ToString();

                if (bObject)
                {
                    string[] String = strValue.Split('<');
                    string strObjectPart = string.Empty;
                    string strFilePart = string.Empty;
                    if (String.GetLength(0) > 1)
                    {
                        strValue = String[0];
                    }
                }
                for (int i = strMatchText.Length; i < strValue.Length; i++)
                {
                    sbStr.Append((strValue[i].ToString().ToLower()));
                }
            }
            catch { }

            return sbStr;
        }

        /// <summary>
        /// This method calculates the rest of the text that needs to be appended to the input text to 
        /// get the query builder text, and calls the append method.
        /// Also puts the cursor in the right position.
        /// </summary>
        /// <param name="replaceText"></param>
        /// <param name="bObject"></param>
        private void ReplaceText(string replaceText, bool bObject)
        {
            try
            {
                // Starts at the character just before the caret. If that goes back to a ';', the
                // text before it is kept and the completion is written after it.
                int index = comboBoxType.SelectionStart - 1;
                StringBuilder sbStr = new StringBuilder();

                
                // Remember if we last saw a ';' - we'll use this to add one later on when
                // building up the updated text.
                
                bool bSemiColon = false;
                
                // find the spot whether last found character is a ';'
                
                while (index > 0 && comboBoxType.Text.ElementAt(index) != ';')
                    index--;

                if (index > 0 && comboBoxType.Text.ElementAt(index) == ';')
                    bSemiColon = true;                

                for (int i = 0; i < index; i++)
                    sbStr.Append(comboBoxType.Text.ElementAt(i));

                // if user has typed in the string with ';' character in the query builder text, then add ';' back 
                // in the text to get the same result
                if (bSemiColon)
                {
                    sbStr.Append(";");
                    index++;
                }

                // This is to replace ' ' characters.
                while (comboBoxType.Text.ElementAt(index) == ' ')
                {
                    sbStr.Append(" ");
                    index++;
                }
                if (!bObject)
                {
                    replaceText = replaceText.ToLower();
                    // Moves the index past the characters already typed, so the text after the
                    // typed prefix is copied back unchanged after the inserted completion.
                    index = index + this.strMatchText.Length;
                    int index1 = index;
                    for (int i = 0; i < replaceText.Length; i++)
                    {
                        sbStr.Append(replaceText[i]);
                        index++;
                    }
                    // iret is the length of the text up to the end of the inserted completion. It
                    // is added to the current caret position when the caret is placed again.
                    int iret = sbStr.ToString().Length;
                    for (int i = index1; i < comboBoxType.Text.Length; i++)
                        sbStr.Append(comboBoxType.Text[i]);
                    // bHandled makes the TextChanged handler hide the list instead of starting a
                    // new autocomplete pass for the text being written here. It must be set before
                    // Text is assigned and cleared afterwards.
                    bHandled = true;
                    comboBoxType.Text = sbStr.ToString();
                    comboBoxType.SelectionStart = comboBoxType.SelectionStart + iret;
                    comboBoxType.SelectionLength = 0;
                }
                else
                {
                    string[] String = replaceText.Split('<');
                    string strObjectPart = string.Empty;
                    string strFilePart = string.Empty;
                    if (String.GetLength(0) > 1)
                    {
                        strObjectPart = String[0];
                    }
                    // In object mode only the name before '<' is inserted, for example "mime" from
                    // "mime<ext>", not the bracketed value.
                    strObjectPart = strObjectPart.Replace(">", "").ToLower();
                    replaceText = replaceText.ToLower();
                    index = index + this.strMatchText.Length;
                    int index1 = index;
                    for (int i = 0; i < strObjectPart.Length; i++)
                    {
                        // replaceText and strObjectPart begin with the same characters, so this
                        // check on the full text only hits at or after the '<', which is past the
                        // end of the object part.
                        if (replaceText[i] == '<')
                        {
                            break;
                        }
                        sbStr.Append((strObjectPart[i]));
                        index++;
                    }
                    int iret = sbStr.ToString().Length;
                    for (int i = index1; i < comboBoxType.Text.Length; i++)
                        sbStr.Append(comboBoxType.Text[i]);
                    bHandled = true;
                    comboBoxType.Text = sbStr.ToString();
                    comboBoxType.SelectionStart = comboBoxType.SelectionStart + iret;
                    comboBoxType.SelectionLength = 0;
                }

                // This is reached only after both branches have finished writing Text, so later
                // user edits start autocomplete again.
                bHandled = false;
            }
            catch
            {
            }
        }
        

        /// <summary>
        /// This method enables the auto-complete, when the popup/any changes are made,
        /// triggers this method.
        /// </summary>
        private void EnableAutoComplete()
        {
            try
            {
                if (comboBoxType.Text.Length > 0)
                {
                    // The list is read again from the registry on each pass, so newly saved
                    // entries show up without reopening the control.
                    this.InitializeAutoCompleteValues();
                    this.AutoComplete();
                }
                else
                {
                    this.HideList();
                }                
            }
            catch
            {
            }
        }

        #region Key Control for Tooltip list

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                // keyData includes modifier bits, so a plain Up or Down matches here but Shift+Up
                // falls through to the default case.
                switch ( keyData )
                {
                    case Keys.Up:
                        this.Mode = EntryMode.List;


                        // Arrow keys move the suggestion list while the dropdown is closed.
                        // Otherwise they step through the combo items, and they stop at the first
                        // and last item.
                        if ((autoCompleteListBox.SelectedIndex > 0) && (!comboBoxType.DroppedDown))
                        {
                            autoCompleteListBox.SelectedIndex = autoCompleteListBox.SelectedIndex - 1;
                        }
                        else if (comboBoxType.SelectedIndex > 0)
                        {
                            comboBoxType.SelectedIndex = comboBoxType.SelectedIndex - 1;
                        }

                        // Returning true swallows the arrow key, so the combo's own handling of it
                        // does not run.
                        return true;
                    case Keys.Down:
                        this.Mode = EntryMode.List;
                        if ((autoCompleteListBox.SelectedIndex < autoCompleteListBox.Items.Count - 1) && (!comboBoxType.DroppedDown))
                        {
                            this.autoCompleteListBox.SelectedIndex = this.autoCompleteListBox.SelectedIndex + 1;
                        }
                        else if (comboBoxType.SelectedIndex < comboBoxType.Items.Count - 1)
                        {
                            comboBoxType.SelectedIndex = comboBoxType.SelectedIndex + 1;
                        }

                        return true;
                    case Keys.Escape:
                        if (!comboBoxType.DroppedDown)
                        {
                            this.HideList();
                        }
                        else
                        {
                            comboBoxType.DroppedDown = false;
                        }

                        return true;
                    case Keys.Tab:
                    case Keys.Enter:
                        // Tab and Enter accept the highlighted suggestion only when the popup is
                        // showing. Otherwise Tab and Enter close the dropdown and the key goes on.
                        if (autoCompletePopup.Visible && (!comboBoxType.DroppedDown))
                        {
                            this.SelectCurrentItem();
                            return true;
                        }
                        else
                        {
                            comboBoxType.DroppedDown = false;
                        }
                        break;
                    default:
                        // The base result is ignored, and false is returned below for keys that
                        // were not handled here.
                        base.ProcessCmdKey(ref msg, keyData);
                        break;
                }

            }
            catch
            {
            }

            // A false result lets the key go on to the focused control. This is how Enter reaches
            // comboBoxType_KeyDown when no suggestion is taken.
            return false;
        }

        /// <summary>
        /// double click in list box the select it in the text box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void autoCompleteListBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // This is not limited to a double click: a single left click on any item
                    // accepts that item straight away.
                    for (int i = 0; i < autoCompleteListBox.Items.Count; i++)
                    {
                        if (autoCompleteListBox.GetItemRectangle(i).Contains(e.X, e.Y))
                        {
                            autoCompleteListBox.SelectedIndex = i;
                            this.SelectCurrentItem();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Text Changed Event Handlers

        public event System.EventHandler ComboBoxTextChanged;

        private void comboBoxType_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // While the dropdown is open, typing or moving the selection does not touch the
                // suggestion popup.
                if (!(comboBoxType.DroppedDown))
                {
                    // Text set by ReplaceText arrives here while bHandled is true and closes the
                    // list. An empty text also closes it.
                    if (!bHandled && (comboBoxType.Text.Length > 0))
                    {
                        this.InitializeAutoCompleteValues();
                        this.AutoComplete();
                    }
                    else
                    {
                        this.HideList();
                    }
                }
                // The host is notified of every text change, including changes made by the code
                // itself and changes made while the dropdown is open.
                if ( ComboBoxTextChanged != null )
                {
                    ComboBoxTextChanged(this, e);
                }
                // bLookupInvoked is cleared on the next text change after the lookup button or F2.
                // Between those two points it marks that the change came from a lookup.
                if (bLookupInvoked)
                {
                    bLookupInvoked = false;
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Windows Specific Code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Remove whatever event handlers were set
            autoCompleteListBox.DrawItem -=
                new System.Windows.Forms.DrawItemEventHandler(this.List_DrawItem);
            autoCompleteListBox.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.autoCompleteListBox_MouseDown);

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryBuilderTypeControl));
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.buttonLookupType = new System.Windows.Forms.Button();
            this.autoCompleteListBox = new System.Windows.Forms.ListBox();
            this.autoCompletePopup = new System.Windows.Forms.Form();
            this.autoCompletePopup.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.AutoEllipsis = true;
            this.label1.Name = "label1";
            // 
            // comboBoxType
            // 
            resources.ApplyResources(this.comboBoxType, "comboBoxType");
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            this.comboBoxType.TextChanged += new System.EventHandler(this.comboBoxType_TextChanged);
            this.comboBoxType.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxType_KeyDown);
            // 
            // buttonLookupType
            // 
            resources.ApplyResources(this.buttonLookupType, "buttonLookupType");
            this.buttonLookupType.Name = "buttonLookupType";
            this.buttonLookupType.TabStop = false;
            this.buttonLookupType.UseVisualStyleBackColor = true;
            this.buttonLookupType.Click += new System.EventHandler(this.buttonLookupType_Click);
            // 
            // autoCompleteListBox
            // 
            this.autoCompleteListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.autoCompleteListBox.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.autoCompleteListBox, "autoCompleteListBox");
            this.autoCompleteListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.autoCompleteListBox.Name = "autoCompleteListBox";
            this.autoCompleteListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.List_DrawItem);
            this.autoCompleteListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.autoCompleteListBox_MouseDown);
            // 
            // autoCompletePopup
            // 
            resources.ApplyResources(this.autoCompletePopup, "autoCompletePopup");
            this.autoCompletePopup.Controls.Add(this.autoCompleteListBox);
            this.autoCompletePopup.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.autoCompletePopup.Name = "autoCompletePopup";
            this.autoCompletePopup.ShowIcon = false;
            this.autoCompletePopup.ShowInTaskbar = false;
            // 
            // QueryBuilderTypeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonLookupType);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.label1);
            this.Name = "QueryBuilderTypeControl";
            this.Load += new System.EventHandler(this.DetailedSearchTypeControl_Load);
            this.autoCompletePopup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

    }
}
