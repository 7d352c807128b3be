/*
 * Dialog that collects find options (text, match case, direction, search origin) and keeps them
 * between uses in a per-user registry key. On load it reads the saved flags and the list of
 * earlier search strings from that key, or falls back to defaults when the key is absent. On OK it
 * writes the flags back, adds the current text as a new numbered history entry and closes with
 * DialogResult.OK. The caller then reads the choices through the read-only properties.
 */
using System;
using System.Windows.Forms;
using Jaldenex.Worksite.Windows.Properties;
using Microsoft.Win32;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Summary description for QuickViewFindForm.
    /// </summary>
    public class QuickViewFindForm : LocalizableQuickViewFindForm
    {        
        /// <summary>
        /// Both the load and OK handlers use this path under HKEY_CURRENT_USER, so the flag names
        /// and SearchStringN entries written on OK are the ones read on the next load.
        /// </summary>
        private string strStartRegKey = "Software\\Jaldenex\\WorkSite\\8.0\\ExpressSearch\\QuickView";

        public QuickViewFindForm()
        {            
            groupBox2.Enter += new EventHandler(groupBox2_Enter);
            btnOK.Click += new EventHandler(btnOK_Click);
            Load += new EventHandler(QuickViewFindForm_Load);
        }     

        /// <summary>
        /// Empty search text shows a message and returns without closing the dialog. Any exception
        /// while saving is swallowed, and the dialog still closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {            
            try
            {
                if (cmbSearchText.Text.Length == 0)
                {
                    MessageBox.Show(LocalizableResources.IDS_FIND_NO_TEXT, LocalizableResources.IDS_MSGBOX_CAPTION);
                    return;
                }

                RegistryKey optionKey = Registry.CurrentUser.OpenSubKey(strStartRegKey, true);

                // If the key does not exist it is created first, then opened again with write
                // access before any values are set.
                if (null == optionKey)
                {
                    optionKey = Registry.CurrentUser.CreateSubKey(strStartRegKey);
                    optionKey.Close();
                    optionKey =  Registry.CurrentUser.OpenSubKey(strStartRegKey, true);
                }

                if (null != optionKey)
                {
                    // search backward or forward
                    if (chFindBackward.Checked == false)
                    {
                        optionKey.SetValue("FindBackWard", 0);
                    }
                    else
                    {
                        optionKey.SetValue("FindBackWard", 1);
                    }

                    // match case or not
                    if (chMatchCase.Checked == true)
                    {
                        optionKey.SetValue("MatchCase", 1);
                    }
                    else
                    {
                        optionKey.SetValue("MatchCase", 0);
                    }

                    // search origin
                    if (rdEntireScope.Checked == true)
                    {
                        optionKey.SetValue("SearchOrigin", 1);
                    }
                    else if (rdFromCursor.Checked == true)
                    {
                        optionKey.SetValue("SearchOrigin", 0);
                    }

                    // save the search word to the registry key
                    int count = 0;
                    // Drops an exact match of the current text from the drop-down items. Registry
                    // entries are left as they are.
                    int foundIndex = cmbSearchText.FindStringExact(cmbSearchText.Text);
                    if (foundIndex != -1)
                        cmbSearchText.Items.RemoveAt(foundIndex);
                    if (cmbSearchText.Text.Length > 0)
                    {
                        string keyName = string.Empty;
                        bool bFound = false;
                        // Probes SearchString0, SearchString1, and so on, and stops at the first
                        // name whose value is missing or empty. For example, with SearchString0
                        // and SearchString1 stored, the text is written to SearchString2, so
                        // repeated finds append new slots.
                        do
                        {
                            string text = "SearchString";
                            text += count.ToString();
                            if ((string)optionKey.GetValue(text, string.Empty) == string.Empty)
                            {
                                keyName = text;
                                bFound = true;
                                break;
                            }
                            ++count;
                        } while (!bFound);
                        if (bFound)
                            optionKey.SetValue(keyName, cmbSearchText.Text);
                    }
                }
            }
            catch
            {
            }

            // Reached both after a successful save and after a swallowed exception.
            base.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// A missing key loads defaults. A missing flag value makes the int cast throw, and the
        /// empty catch then ends loading, so later settings and the history list are not read.
        /// </summary>
        private void QuickViewFindForm_Load(object sender, EventArgs e)
        {
            try
            {
                RegistryKey optionKey = Registry.CurrentUser.OpenSubKey(strStartRegKey);

                if (null == optionKey)
                {
                    LoadDefaultValues();
                    return;
                }

                // search backward or forward
                int nFindBackwardValue = -1;
                // 0 and -1 both leave the box unchecked, and any other stored number checks it.
                // The same mapping applies to MatchCase below. For SearchOrigin, 0 or -1 selects
                // From Cursor and anything else selects Entire Scope.
                nFindBackwardValue = (int)optionKey.GetValue("FindBackWard");
                if (nFindBackwardValue == -1)
                {
                    chFindBackward.Checked = false;
                }
                else if (nFindBackwardValue == 0)
                {
                    chFindBackward.Checked = false;
                }
                else
                {
                    chFindBackward.Checked = true;
                }

                // match case or not
                int nMatchCaseValue = -1;
                nMatchCaseValue = (int)optionKey.GetValue("MatchCase");
                if (nMatchCaseValue == -1)
                {
                    chMatchCase.Checked = false;
                }
                else if (nMatchCaseValue == 0)
                {
                    chMatchCase.Checked = false;
                }
                else
                {
                    chMatchCase.Checked = true;
                }

                // search origin
                int nSearchOriginValue = -1;
                nSearchOriginValue = (int)optionKey.GetValue("SearchOrigin");
                if (nSearchOriginValue == -1)
                {
                    rdFromCursor.Checked = true;
                }
                else if (nSearchOriginValue == 0)
                {
                    rdFromCursor.Checked = true;
                }
                else
                {
                    rdEntireScope.Checked = true;
                }

                // search words
                cmbSearchText.Items.Clear();
                int count = 0;
                // Reads consecutive SearchStringN values into the drop-down and stops at the first
                // missing or empty one, so a gap hides any later entries.
                while (true)
                {
                    string text = "SearchString";
                    text += count.ToString();
                    string strSearchText = optionKey.GetValue(text, string.Empty) as string;
                    if (strSearchText == string.Empty)
                        break;

                    cmbSearchText.Items.Add(strSearchText);
                    ++count;
                }
                // count now indexes the last entry read. For example, three stored strings give
                // count 3 and then 2, so SearchString2, the most recently appended one, is put
                // into the edit box. With no entries count becomes -1 and nothing is shown.
                --count;
                if (count >= 0)
                {
                    string text = "SearchString";
                    text += count.ToString();
                    string strSearchText = optionKey.GetValue(text, string.Empty) as string;
                    cmbSearchText.SelectedText = strSearchText;
                }
            }

            catch
            {
            }
        }


        /// <summary>
        /// Same state that stored zeros would produce: forward search, case-insensitive, starting
        /// from the cursor.
        /// </summary>
        private void LoadDefaultValues()
        {
            chFindBackward.Checked = false;
            chMatchCase.Checked = false;
            rdFromCursor.Checked = true;
        }

        public string SearchString
        {
            get { return cmbSearchText.Text; }
        }

        public bool MatchCase
        {
            get { return chMatchCase.Checked; }
        }

        /// <summary>
        /// Any state other than Entire Scope being checked maps to FROMCURSOR.
        /// </summary>
        public ORIGIN Origin
        {
            get 
            { 
                if (rdEntireScope.Checked)
                    return ORIGIN.ENTIRESCOPE;
                else
                    return ORIGIN.FROMCURSOR;
            }
        }

        public bool FindBackward
        {
            get { return chFindBackward.Checked; }
        }     

        private void groupBox2_Enter(object sender, EventArgs e)
        {
        }
    }
}
