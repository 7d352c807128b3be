/*
 * A WinForms user control that pairs a caption label with a combo box working in one of three
 * modes, fixed by the constructor flags: a list of show options, a blank/true/false list, or a
 * date list. In date mode the "on", "on or before", "on or after" and "between" entries open a
 * date dialog and append the chosen date as a new item. That item is remembered in selectedDate
 * and removed the next time the list drops down. The Load handler fills the items, so the list is
 * empty until the control loads. Text changes, Enter and Ctrl+Alt+W are forwarded to the owner
 * through public events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using System.Resources;

namespace Jaldenex.Worksite.Windows
{
    public class QueryBuilderComboBox : UserControl
    {
        imProfileAttributeID profileId;
        /// <summary>
        /// Mode flags. When both are true, the constructor makes the list read-only and Load fills
        /// the show list, because Load tests bShowComboBox first.
        /// </summary>
        bool bShowComboBox = false;
        bool bBooleanComboBox = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox comboBoxDate;
        private System.Windows.Forms.Label lblField;

        public string InstallRootPath = "SOFTWARE\\Jaldenex\\WorkSite\\8.0\\Common\\InstallRoot";
        public string InstallPathKey = "path";

        public QueryBuilderComboBox(bool bShowComboBox, bool bBooleanCombo)
        {
            this.bShowComboBox = bShowComboBox;
            this.bBooleanComboBox = bBooleanCombo;
            InitializeComponent();
            // Both list modes use DropDownList so the user can only pick an entry. Date mode uses
            // DropDown so free text can be typed. This is set after InitializeComponent, so it
            // overrides whatever the resources applied.
            if (bBooleanComboBox)
            {
                this.comboBoxDate.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            else if (bShowComboBox)
            {
                this.comboBoxDate.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            else
            {
                this.comboBoxDate.DropDownStyle = ComboBoxStyle.DropDown;
            }
        }

        private void QueryBuilderComboBox_Load(object sender, EventArgs e)
        {
            if (bShowComboBox)
            {
                FillShowComboBox();
            }
            else if (bBooleanComboBox)
            {
                FillBooleanCombo();
            }
            else
            {
                FillComboBox();
            }
        }

        /// <summary>
        /// The leading empty item lets a caller clear the choice, since Value can select it through
        /// IndexOf("").
        /// </summary>
        private void FillBooleanCombo()
        {
            try
            {
                this.comboBoxDate.Items.Add("");
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_TRUE_VALUE);
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_FALSE_VALUE);
            }
            catch
            {
            }

        }

        private void FillShowComboBox()
        {
            try
            {
                this.comboBoxDate.Items.Add("");
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_CHECKEDOUT);
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_WORKLIST);
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_MYSTUFF);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The value is only stored and returned; nothing else in this control reads it.
        /// </summary>
        public imProfileAttributeID AttributeId
        {
            set
            {
                this.profileId = value;
            }
            get
            {
                return profileId;
            }
        }

        /// <summary>
        /// Adds twelve date entries, but only the last four are given numbers in hashDateValues,
        /// and only those open a dialog when selected. Hashtable.Add throws on a duplicate key; the
        /// empty catch would then leave the remaining entries unmapped.
        /// </summary>
        private void FillComboBox()
        {
            try
            {
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_TODAY);
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_YESTERDAY);

                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_THIS_WEEK);
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_LAST_WEEK);

                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_THIS_MONTH);
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_LAST_MONTH);

                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_THIS_YEAR);
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_LAST_YEAR);

                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_STRING_ON);
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_STRING_ON_BEFORE);
                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_STRING_ON_AFTER);

                this.comboBoxDate.Items.Add(Properties.LocalizableResources.IDS_STRING_BETWEEN);

                // 1 to 3 open the single-date dialog with the picked label; 4 opens the from/to
                // dialog.
                hashDateValues.Add(Properties.LocalizableResources.IDS_STRING_ON, 1);
                hashDateValues.Add(Properties.LocalizableResources.IDS_STRING_ON_BEFORE, 2);
                hashDateValues.Add(Properties.LocalizableResources.IDS_STRING_ON_AFTER, 3);
                hashDateValues.Add(Properties.LocalizableResources.IDS_STRING_BETWEEN, 4);
            }
            catch
            {
            }
        }

        public event EventHandler ComboBoxTextChanged;

        /// <summary>
        /// The label has AutoEllipsis, so a long caption is cut off with an ellipsis rather than
        /// wrapped.
        /// </summary>
        public string LabelCaption
        {
            get
            {
                return this.lblField.Text;
            }
            set
            {
                this.lblField.Text = value;
            }
        }

        /// <summary>
        /// The getter returns the raw text, which may be an appended date string such as "&lt;="
        /// plus a date. In the list modes the setter also selects the matching item. IndexOf gives
        /// -1 for text not in the list, which clears the selection.
        /// </summary>
        public string Value
        {
            get
            {
                return this.comboBoxDate.Text;
            }
            set
            {
                this.comboBoxDate.Text = value;
                if (bShowComboBox || bBooleanComboBox)
                {
                    this.comboBoxDate.SelectedIndex = this.comboBoxDate.Items.IndexOf(value);
                }
            }
        }

        /// <summary>
        /// Removes the date string appended by the last dialog choice, so reopening the list shows
        /// the fixed entries again instead of letting dates pile up.
        /// </summary>
        private void comboBoxDate_DropDown(object sender, EventArgs e)
        {
            try
            {
                if (selectedDate.Length > 0)
                {
                    if (this.comboBoxDate.SelectedText == selectedDate)
                    {
                        this.comboBoxDate.SelectedText = selectedDate;
                    }

                    this.comboBoxDate.Items.Remove(selectedDate);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Forwards every text change, including typing in date mode. A selection in a list mode
        /// may therefore also reach subscribers through the SelectedIndexChanged path.
        /// </summary>
        private void comboBoxDate_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.ComboBoxTextChanged != null)
                {
                    this.ComboBoxTextChanged(this, e);
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Handles Up and Down itself, moving the selection by one within 0 to Count-1 and
        /// returning true so the combo does not also act on the key. With index -1, Up does nothing
        /// and Down selects 0. With 12 items at index 11, Down does nothing. Each move fires
        /// SelectedIndexChanged, so arrowing onto "On" opens its dialog. Other keys go to the base,
        /// and the method returns false.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                switch (keyData)
                {
                    case Keys.Up:
                        {
                            if (this.comboBoxDate.SelectedIndex > 0)
                            {
                                this.comboBoxDate.SelectedIndex = this.comboBoxDate.SelectedIndex - 1;
                            }
                        }
                        return true;
                    case Keys.Down:
                        {
                            if (this.comboBoxDate.SelectedIndex < this.comboBoxDate.Items.Count - 1)
                            {
                                this.comboBoxDate.SelectedIndex = this.comboBoxDate.SelectedIndex + 1;
                            }
                        }
                        return true;
                }
                base.ProcessCmdKey(ref msg, keyData);
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Maps the localized entry text to a dialog kind from 1 to 4.
        /// </summary>
        Hashtable hashDateValues = new Hashtable();

        /// <summary>
        /// The last string appended from a dialog, or empty when none is pending.
        /// </summary>
        string selectedDate = string.Empty;

        private void comboBoxDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // When nothing is selected, SelectedItem is null, and the ToString call throws
                // into the empty catch, so no event is raised.
                if (!bShowComboBox && !bBooleanComboBox && this.hashDateValues.ContainsKey(this.comboBoxDate.SelectedItem.ToString()))
                {
                    int i = (int)this.hashDateValues[this.comboBoxDate.SelectedItem.ToString()];
                    if (i <= 3)
                    {
                        // A cancelled dialog, or one that returns an empty date, appends nothing
                        // and leaves the label entry selected.
                        DateFormOn dlgOnForm = new DateFormOn(this.comboBoxDate.SelectedItem.ToString());

                        if (dlgOnForm.ShowDialog() == DialogResult.OK)
                        {
                            if (dlgOnForm.SelectedDate != null && dlgOnForm.SelectedDate.Length > 0)
                            {
                                string strDate = string.Empty;
                                // Example: kind 2 with the dialog date D yields "<=D", kind 3
                                // yields ">=D", and kind 1 yields just D.
                                if (i == 2)
                                {
                                    strDate = strDate + "<=";
                                }
                                else if (i == 3)
                                {
                                    strDate = strDate + ">=";
                                }
                                strDate = strDate + dlgOnForm.SelectedDate;

                                int iIndex = this.comboBoxDate.Items.Add(strDate);
                                // Setting the index re-enters this handler. The new string is not
                                // in hashDateValues, so that nested call clears selectedDate and
                                // raises ComboBoxTextChanged. selectedDate must therefore be
                                // assigned after this line, or it would be wiped.
                                this.comboBoxDate.SelectedIndex = iIndex;
                                selectedDate = strDate;
                            }
                        }
                    }
                    else
                    {
                        DateFormBetween dlgOnForm = new DateFormBetween();
                        if (dlgOnForm.ShowDialog() == DialogResult.OK)
                        {
                            if (dlgOnForm.FromDate != null && dlgOnForm.FromDate.Length > 0 &&
                                dlgOnForm.ToDate != null && dlgOnForm.ToDate.Length > 0)
                            {
                                string strDate = string.Empty;
                                // Example: from F to T yields "F _ T".
                                strDate = dlgOnForm.FromDate;
                                strDate = strDate + " _ ";
                                strDate = strDate + dlgOnForm.ToDate;

                                int iIndex = this.comboBoxDate.Items.Add(strDate);
                                this.comboBoxDate.SelectedIndex = iIndex;
                                selectedDate = strDate;
                            }
                        }
                    }
                }
                else
                {
                    // Plain entries, the list modes and appended dates land here and simply notify
                    // the owner.
                    selectedDate = string.Empty;
                    if (this.ComboBoxTextChanged != null)
                    {
                        this.ComboBoxTextChanged(this, e);
                    }
                }
            }
            catch
            {
            }
        }

        public event EventHandler ExpandQueryBuilderEvent;
        public event EventHandler EnterKeyPressed;

        /// <summary>
        /// Ctrl+Alt+W without Shift raises ExpandQueryBuilderEvent. Enter raises EnterKeyPressed
        /// and is suppressed.
        /// </summary>
        private void comboBoxDate_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Ctrl+Alt+W key combination 
                if (e.KeyCode == Keys.W && e.Control && !e.Shift && e.Alt)
                {
                    if (this.ExpandQueryBuilderEvent != null)
                    {
                        this.ExpandQueryBuilderEvent(this, e);
                    }
                }
                if (e.KeyCode == Keys.Enter)
                {
                    if (this.EnterKeyPressed != null)
                    {
                        this.EnterKeyPressed(this, e);
                    }
                    e.SuppressKeyPress = true; //To eliminate Beep sound when 'Enter' key is pressed.
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Frees the designer component container when disposing, then lets the base class release
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Size, position and text come from the control's resource file through ApplyResources.
        /// The event wiring here is what connects the handlers above to the combo box and the Load
        /// event.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryBuilderComboBox));
            this.comboBoxDate = new System.Windows.Forms.ComboBox();
            this.lblField = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxDate
            // 
            resources.ApplyResources(this.comboBoxDate, "comboBoxDate");
            this.comboBoxDate.FormattingEnabled = true;
            this.comboBoxDate.Name = "comboBoxDate";
            this.comboBoxDate.DropDown += new System.EventHandler(this.comboBoxDate_DropDown);
            this.comboBoxDate.SelectedIndexChanged += new System.EventHandler(this.comboBoxDate_SelectedIndexChanged);
            this.comboBoxDate.TextChanged += new System.EventHandler(this.comboBoxDate_TextChanged);
            this.comboBoxDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxDate_KeyDown);
            // 
            // lblField
            // 
            resources.ApplyResources(this.lblField, "lblField");
            this.lblField.AutoEllipsis = true;
            this.lblField.Name = "lblField";
            // 
            // QueryBuilderComboBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxDate);
            this.Controls.Add(this.lblField);
            this.Name = "QueryBuilderComboBox";
            this.Load += new System.EventHandler(this.QueryBuilderComboBox_Load);
            this.ResumeLayout(false);
        }
    }
}
