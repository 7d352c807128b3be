/*
 * Modal dialog that steps through a list of documents and shows six profile text fields
 * reinterpreted from one culture's ANSI code page to another's, then writes the edited results
 * back. The caller sets From, To, Documents and the label captions before ShowDialog. Load then
 * applies the labels, moves to the first document and fills the text boxes. Each navigation step
 * or combo box commit reruns the conversion from the stored raw field values, so conversions never
 * stack. Save writes the text box contents to the current document, adds a history entry on
 * success and sets IsDirty, which the caller reads after the dialog closes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Text;
using System.Globalization;
using System.Diagnostics;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class Form1 : LocalizableForm1
    {
        public Form1()
        {
            // The static lists are filled on the first construction only and shared by every later
            // instance. Two separate lists back the two combo boxes so they do not share one
            // binding position; with a single list, choosing in one box would move the other.
            if (_cultureList == null)
            {
                _cultureList = new List<CultureInfo>();
                _cultureList2 = new List<CultureInfo>();
                foreach (CultureInfo info in CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures))
                {
                    _cultureList.Add(info);
                    _cultureList2.Add(info);
                }
                _cultureList.Sort(CompareCultureInfo);
                _cultureList2.Sort(CompareCultureInfo);
            }

            comboBox1.SelectionChangeCommitted += new EventHandler(comboBox1_SelectionChangeCommitted);
            comboBox2.SelectionChangeCommitted += new EventHandler(comboBox2_SelectionChangeCommitted);
            buttonSave.Click += new EventHandler(buttonSave_Click);
            buttonPrev.Click += new EventHandler(buttonPrev_Click);
            buttonNext.Click += new EventHandler(buttonNext_Click);

            // Load runs only when the form is shown, which is after the caller has set From, To,
            // Documents and the labels.
            Load += new EventHandler(Form1_Load);
        }
        /// <summary>
        /// Sets the original culture info.
        /// </summary>
        /// <value>
        /// The original culture info.
        /// </value>
        public CultureInfo From
        {
            set
            {
                _fromCulture = value;
            }
        }

        /// <summary>
        /// Written by From and again by each commit in the first combo box.
        /// </summary>
        CultureInfo _fromCulture;

        /// <summary>
        /// Gets or sets the target culture info.
        /// </summary>
        /// <value>
        /// The target culture info.
        /// </value>
        public CultureInfo To
        {
            get
            {
                return _toCulture;
            }
            set
            {
                _toCulture = value;
            }
        }

        CultureInfo _toCulture;

        /// <summary>
        /// Sets the documents.
        /// </summary>
        /// <value>
        /// The documents.
        /// </value>
        public List<IManDocument> Documents
        {
            // Copies the items into the form's own list, so later changes to the caller's list do
            // not affect navigation. A second assignment replaces the earlier contents.
            set
            {
                if (_docs == null)
                {
                    _docs = new List<IManDocument>();
                }
                else
                {
                    _docs.Clear();
                }
                _docs.AddRange(value);
            }
        }

        static List<CultureInfo> _cultureList;
        static List<CultureInfo> _cultureList2;
        List<IManDocument> _docs;
        /// <summary>
        /// Index into _docs of the document on screen, or -1 before the first move.
        /// </summary>
        int _curDocIndex;
        bool _isDirty;
        string _caption;

        /// <summary>
        /// Raw field values as read from the current document, kept so each conversion starts from
        /// the stored text and not from the text box.
        /// </summary>
        string _description;
        string _comments;
        string _c13;
        string _c14;
        string _c15;
        string _c16;

        /// <summary>
        /// Captions from the caller. A null or empty one leaves the form's own label text.
        /// </summary>
        string _labelDescription;
        string _labelComments;
        string _labelC13;
        string _labelC14;
        string _labelC15;
        string _labelC16;

        public string DescrpitonLabel
        {
            set
            {
                _labelDescription = value;
            }
        }
        public string CommentsLabel
        {
            set
            {
                _labelComments = value;
            }
        }
        public string C13Label
        {
            set
            {
                _labelC13 = value ;
            }
        }
        public string C14Label
        {
            set 
            { 
                _labelC14 = value;
            }
        }
        public string C15Label
        {
            set 
            { 
                _labelC15 = value;
            }
        }
        public string C16Label
        {
            set 
            { 
                _labelC16 = value;
            }
        }
        /// <summary>
        /// Gets a value indicating whether any documents has been modified.
        /// </summary>
        public bool IsDirty { get { return _isDirty; } }

        private void Form1_Load(object sender, EventArgs e)
        {
            UpdateLabels();

            // The caption keeps everything from " - " onward. For example, a form text of "X - Y"
            // gives " - Y", which UpdateDocument appends after the document number.
            int index = this.Text.IndexOf(" - ");
            Trace.Assert(index >= 0);
            _caption = this.Text.Substring(index);
            _isDirty = false;
            // Starting at -1 makes the pre-increment in OnNextDocument land on index 0.
            _curDocIndex = -1;
            buttonPrev.Enabled = false;
            buttonNext.Enabled = false;
            OnNextDocument();
            // Fills the text boxes from _fromCulture and _toCulture directly, before the combo
            // boxes are bound.
            RecoverFields();

            comboBox1.BeginUpdate();
            comboBox1.DataSource = _cultureList;
            comboBox1.DisplayMember = "DisplayName";
            // The culture passed in is matched against the list by CultureInfo equality, which
            // compares name and comparison rules, so an equal culture object from elsewhere is
            // found.
            comboBox1.SelectedItem = _fromCulture;
            comboBox1.EndUpdate();
            comboBox2.BeginUpdate();
            comboBox2.DataSource = _cultureList2;
            comboBox2.DisplayMember = "DisplayName";
            comboBox2.SelectedItem = _toCulture;
            comboBox2.EndUpdate();
        }

        private void UpdateLabels()
        {
            // A colon is appended to each caption that is supplied.
            if (!String.IsNullOrEmpty(_labelDescription))
            {
                this.labelDescription.Text = _labelDescription + ":";
            }
            if (!String.IsNullOrEmpty(_labelComments))
            {
                this.labelComments.Text = _labelComments + ":";
            }
            if (!String.IsNullOrEmpty(_labelC13))
            {
                this.label13.Text = _labelC13 + ":";
            }
            if (!String.IsNullOrEmpty(_labelC14))
            {
                this.label14.Text = _labelC14 + ":";
            }
            if (!String.IsNullOrEmpty(_labelC15))
            {
                this.label15.Text = _labelC15 + ":";
            }
            if (!String.IsNullOrEmpty(_labelC16))
            {
                this.label16.Text = _labelC16 + ":";
            }
        }

        /// <summary>
        /// The index is incremented before the read with no upper bound check; the Next button is
        /// disabled on the last document, which keeps the index in range. With an empty list the
        /// index stays -1.
        /// </summary>
        private void OnNextDocument()
        {
            if (_docs.Count == 0)
            {
                return;
            }
            UpdateDocument(_docs[++_curDocIndex]);
            EnableDocNavButtons();
        }

        /// <summary>
        /// For example, with three documents, index 1 enables both buttons and index 2 disables
        /// Next. With one document, both stay disabled.
        /// </summary>
        private void EnableDocNavButtons()
        {
            this.buttonPrev.Enabled = (_curDocIndex == 0) ? false : true;
            this.buttonNext.Enabled = (_curDocIndex == (_docs.Count-1)) ? false : true;
        }

        private void UpdateDocument(IManDocument doc)
        {
            // Saving is re-enabled only after every field and the title have been read.
            buttonSave.Enabled = false;
            _description = _comments = _c13 = _c14 = _c15 = _c16 = string.Empty;
            try
            {
                // A failure partway through leaves the fields not yet read empty, keeps the old
                // title, and keeps saving disabled for this document.
                _description = doc.Description;
                _comments = doc.Comment;
                _c13 = Convert.ToString(doc.GetAttributeValueByID(imProfileAttributeID.imProfileCustom13));
                _c14 = Convert.ToString(doc.GetAttributeValueByID(imProfileAttributeID.imProfileCustom14));
                _c15 = Convert.ToString(doc.GetAttributeValueByID(imProfileAttributeID.imProfileCustom15));
                _c16 = Convert.ToString(doc.GetAttributeValueByID(imProfileAttributeID.imProfileCustom16));
                // For example, document 123 version 2 with caption " - Y" gives "#123v2 - Y".
                this.Text = string.Format("#{0}v{1}{2}", doc.Number, doc.Version, _caption);
                buttonSave.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to read the document profile: " + ex.Message, "weldaVo Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The index is decremented before the read; the Prev button is disabled at index 0, which
        /// keeps the index from going below zero.
        /// </summary>
        private void OnPrevDocument()
        {
            if (_docs.Count == 0)
            {
                return;
            }
            UpdateDocument(_docs[--_curDocIndex]);
            EnableDocNavButtons();
        }

        /// <summary>
        /// Sorts by display name using a culture-sensitive string comparison.
        /// </summary>
        private static int CompareCultureInfo(CultureInfo x, CultureInfo y)
        {
            return x.DisplayName.CompareTo(y.DisplayName);
        }

        /// <summary>
        /// Encodes the text with the source code page, then decodes those bytes as the target code
        /// page. For example, "é" under code page 1252 becomes byte 0xE9, and reading 0xE9 under
        /// code page 1251 gives "й". Characters the source code page cannot hold are replaced by
        /// that encoding's fallback. Null input yields an empty string.
        /// </summary>
        private string Recover(Encoding from, Encoding to, string source)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(source ?? string.Empty);
            byte[] fromBytes = Encoding.Convert(Encoding.Unicode, from, bytes);
            byte[] toBytes = Encoding.Convert(to, Encoding.Unicode, fromBytes);

            return Encoding.Unicode.GetString(toBytes);
        }

        void comboBox1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            _fromCulture = comboBox1.SelectedItem as CultureInfo;
            RecoverFields();
        }

        /// <summary>
        /// Overwrites all six text boxes, so any manual edits are lost when the culture changes or
        /// the user navigates. Each box is rebuilt from the stored raw value using the current
        /// culture pair.
        /// </summary>
        private void RecoverFields()
        {
            textBox1.Text = Recover(
                        Encoding.GetEncoding(_fromCulture.TextInfo.ANSICodePage),
                        Encoding.GetEncoding(_toCulture.TextInfo.ANSICodePage),
                        _description
                        );
            textBox2.Text = Recover(
                        Encoding.GetEncoding(_fromCulture.TextInfo.ANSICodePage),
                        Encoding.GetEncoding(_toCulture.TextInfo.ANSICodePage),
                        _comments
                        );
            textBox13.Text = Recover(
                        Encoding.GetEncoding(_fromCulture.TextInfo.ANSICodePage),
                        Encoding.GetEncoding(_toCulture.TextInfo.ANSICodePage),
                        _c13
                        );
            textBox14.Text = Recover(
                        Encoding.GetEncoding(_fromCulture.TextInfo.ANSICodePage),
                        Encoding.GetEncoding(_toCulture.TextInfo.ANSICodePage),
                        _c14
                        );
            textBox15.Text = Recover(
                        Encoding.GetEncoding(_fromCulture.TextInfo.ANSICodePage),
                        Encoding.GetEncoding(_toCulture.TextInfo.ANSICodePage),
                        _c15
                        );
            textBox16.Text = Recover(
                        Encoding.GetEncoding(_fromCulture.TextInfo.ANSICodePage),
                        Encoding.GetEncoding(_toCulture.TextInfo.ANSICodePage),
                        _c16
                        );
        }

        void comboBox2_SelectionChangeCommitted(object sender, EventArgs e)
        {
            _toCulture = comboBox2.SelectedItem as CultureInfo;
            RecoverFields();
        }

        void buttonSave_Click(object sender, EventArgs e)
        {
            OnSaveDocument();
        }

        // Apply the converted string to the currently visible document in the list.
        private void OnSaveDocument()
        {
            try
            {
                // Saves whatever the text boxes hold, including manual edits made after
                // conversion.
                IManDocument doc = _docs[_curDocIndex];
                doc.Description = textBox1.Text;
                doc.Comment = textBox2.Text;
                doc.SetAttributeByID(imProfileAttributeID.imProfileCustom13, textBox13.Text);
                doc.SetAttributeByID(imProfileAttributeID.imProfileCustom14, textBox14.Text);
                doc.SetAttributeByID(imProfileAttributeID.imProfileCustom15, textBox15.Text);
                doc.SetAttributeByID(imProfileAttributeID.imProfileCustom16, textBox16.Text);

                // The history entry is written only after the profile update succeeds.
                if (doc.UpdateWithResults().Succeeded)
                {
                    // Display names are compared to decide whether the two cultures are the same.
                    string str = (_fromCulture.DisplayName == _toCulture.DisplayName) ?
                        "no encoding change" :
                        string.Format("changed encoding from \"{0}\" to \"{1}\"", _fromCulture.DisplayName, _toCulture.DisplayName);

                    // Records a profile update entry with the process name as the application and
                    // the encoding summary as the comment. Type.Missing fills the trailing
                    // optional COM parameters.
                    doc.HistoryList.Add(
                        imHistEvent.imHistPROFILEUPDATED,
                        0,
                        0,
                        GetAppName(),
                        str,
                        "",
                        "",
                        "",
                        Type.Missing,
                        Type.Missing,
                        Type.Missing
                        );
                }
                else
                {
                    MessageBox.Show("Failed to apply the changes to the document. Please check your access right to the document.", "weldaVo Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Reached on both branches, so a failed update still marks the form dirty and
                // makes the command request a refresh. Only an exception skips it.
                _isDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to apply the changes to the document: " + ex.Message, "weldaVo Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Return the current process name in upper case.
        private string GetAppName()
        {
            return Process.GetCurrentProcess().ProcessName.ToUpper();
        }

        void buttonNext_Click(object sender, EventArgs e)
        {
            // Moves first and then converts, so the text boxes show the new document's fields
            // under the current culture pair.
            OnNextDocument();
            RecoverFields();
        }

        void buttonPrev_Click(object sender, EventArgs e)
        {
            OnPrevDocument();
            RecoverFields();
        }
    }
}
