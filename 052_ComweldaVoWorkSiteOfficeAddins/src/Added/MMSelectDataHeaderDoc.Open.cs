// The two handlers MMSelectDataHeaderDoc registers and neither copy of the form holds: take the open document chosen in
// the list as the mail-merge source.
using System;
using Microsoft.Office.Interop.Word;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class MMSelectDataHeaderDoc
    {
        /// <summary>
        /// The selected window caption is looked up in the list gathered on Load; the result is its document's full
        /// name and read-only state, and the form closes. Without a selection the form stays open.
        /// </summary>
        private void cmdOpen_Click(Object sender, EventArgs e)
        {
            if (lstOpenDocs.SelectedItem == null)
                return;

            string fullName = docHash[lstOpenDocs.SelectedItem] as string;
            if (string.IsNullOrEmpty(fullName))
                return;

            strMMReturnFilename = fullName;
            m_boolMMReturnFileIsReadOnly = false;
            foreach (Document doc in m_wdApp.Documents)
            {
                if (string.Compare(doc.FullName, fullName, true) == 0)
                {
                    m_boolMMReturnFileIsReadOnly = doc.ReadOnly;
                    break;
                }
            }
            this.Close();
        }

        /// <summary>A double click on a document in the list opens it as with the Open button.</summary>
        private void lstOpenDocs_DoubleClick(Object sender, EventArgs e)
        {
            cmdOpen_Click(sender, e);
        }
    }
}
