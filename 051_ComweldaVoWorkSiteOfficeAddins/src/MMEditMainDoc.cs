/*
 * Sets the main-document edit dialog's prompt label and OK button caption from localized resources
 * when the form loads, replacing whatever text the base form's designer gave them.
 */
using System;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteAddinInterfaces;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class MMEditMainDoc : LocalizableMMEditMainDoc
    {
        public MMEditMainDoc()
        {
            // The texts are set in the Load handler, so they are in place before the form is first
            // displayed.
            this.Load += new System.EventHandler(MMEditMainDoc_Load);
        }

        private void MMEditMainDoc_Load(System.Object sender, System.EventArgs e)
        {
            this.lblPromptMsg.Text = Properties.LocalizableResources.IDS_MM_EDITMAINDOC_CAPTION;
            this.IDOK.Text = Properties.LocalizableResources.IDS_BTN_EDITMAINDOC;
        }
    }
}
