/*
 * Yes/No prompt that shows a warning text passed in by the caller, with a localized caption,
 * localized button labels and a question icon. The message constructor first runs the default one,
 * which hooks an empty Load handler, then fills the texts and makes the icon transparent.
 */
using System;
using System.Drawing;

namespace WorkSiteEmailManagement
{
    public class LinkToWorkSite : LocalizableLinkToWorkSite
    {
        public LinkToWorkSite()
        {
            this.Load += new EventHandler(LinkToWorkSite_Load);
        }

        public LinkToWorkSite(String strMessage): this()
        {
            InitializeResourceStrings(strMessage);
            // Must follow InitializeResourceStrings, which sets the icon image that
            // MakeTransparent copies.
            MakeTransparent();
        }

        void InitializeResourceStrings(String strMessage)
        {
            this.labelWarningMessage.Text = strMessage;            
            this.Text = WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption;
            pictureBoxICON.Image = WorkSiteEmailManagement.Properties.Resources.question2_32.ToBitmap();
            buttonYes.Text = WorkSiteEmailManagement.Properties.Resources.buttonYes;
            buttonNo.Text = WorkSiteEmailManagement.Properties.Resources.buttonNo;
        }
        void MakeTransparent()
        {
            Bitmap images = new Bitmap(pictureBoxICON.Image);
            if (images != null)
            {
                images.MakeTransparent();
                this.pictureBoxICON.Image = images;
                images = null;
            }
        }

        void LinkToWorkSite_Load(object sender, EventArgs e)
        {

        }
    }
}
