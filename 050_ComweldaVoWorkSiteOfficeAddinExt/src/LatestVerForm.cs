/*
 * Asks whether a pasted link should follow the source document's latest version or stay on its
 * current one. On load, a description label is filled from a localized template using the
 * container and source documents, so AlwaysLatest, ContainerDocument and SourceDocument must be
 * set before the form is shown. Each choice button stores the answer in AlwaysLatest and clears
 * both document references, so afterwards only AlwaysLatest carries a value.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    

    /// <summary>
    /// This is the form in which user can select Source Document Version.
    /// </summary>
    public partial class LatestVerForm
    {
      
        private void btnLatestVersion_Click(object sender, System.EventArgs e)		//handler for "latest" button click
        {
            m_boolAlwaysLatest = true;
            m_objNRTContainerDocument = null;
            m_objNRTSourceDocument = null;
        }

        private void btnThisVersion_Click(object sender, System.EventArgs e)		//handler for "this" button click
        {
            m_boolAlwaysLatest = false;
            m_objNRTContainerDocument = null;
            m_objNRTSourceDocument = null;
        }

        private void btnHelp_Click(object sender, System.EventArgs e)		//handler for help button click
        {
            // Opens the topic whose ID is the keyword registered for this form in the constructor,
            // from the help file held in HelpNamespace.
            System.Windows.Forms.Help.ShowHelp(this, helpProvider1.HelpNamespace, System.Windows.Forms.HelpNavigator.TopicId, helpProvider1.GetHelpKeyword(this));
        }

       
        private void LatestVerForm_Load(object sender, System.EventArgs e)		//form initializations
        {
            string pstrTemp="";
            // Both documents must be non-null here, since each branch reads their properties.
            if (m_boolAlwaysLatest) 
            {
                pstrTemp = Properties.LocalizableResources.IDS_LINKSTOLATESTVERSIONLATEST;
                // Placeholders are replaced in sequence; for example, container 12 version 3 and
                // source 45 turn %1, %2, %3 into 12, 3, 45.
                pstrTemp = pstrTemp.Replace("%1", m_objNRTContainerDocument.Number.ToString());
                pstrTemp = pstrTemp.Replace("%2", m_objNRTContainerDocument.Version.ToString());
                pstrTemp = pstrTemp.Replace("%3", m_objNRTSourceDocument.Number.ToString());
                this.lblDocumentDescription.Text = pstrTemp;
            }
            else
            {
                pstrTemp = Properties.LocalizableResources.IDS_LINKSTOLATESTVERSION;
                pstrTemp = pstrTemp.Replace("%1", m_objNRTContainerDocument.Number.ToString());
                pstrTemp = pstrTemp.Replace("%2", m_objNRTContainerDocument.Version.ToString());
                pstrTemp = pstrTemp.Replace("%3", m_objNRTSourceDocument.Number.ToString());
                // Only this branch fills %4 with the source version; the latest-version text gives
                // the source number alone.
                pstrTemp = pstrTemp.Replace("%4", m_objNRTSourceDocument.Version.ToString());
                this.lblDocumentDescription.Text = pstrTemp;
            }

            this.lblPrompt.Text = Properties.LocalizableResources.IDS_LBLPROMPTCAPTION;
            this.lblPrompt1.Text = Properties.LocalizableResources.IDS_LBLPROMPTCAPTION1;
        }
    }
  
}
