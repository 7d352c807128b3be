/*
 * A form whose Load handler fills its prompt label and OK button with localized text for editing
 * the mail-merge main document. Its layout and controls come from the LocalizableMMEditMainDoc
 * base class.
 */
using System;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    #region Turn off Globalization/Localization

    // Localization Comment: MMEditMainDoc
    public class MMEditMainDoc : LocalizableMMEditMainDoc
    {
        #region MMEditMainDoc Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        ///
        public MMEditMainDoc()
        {
            // Register the callback functions for this form

            this.Load += MMEditMainDoc_Load;
        }
        #endregion

        #region Callback functions

        /// <summary>
        /// The text is set on Load, so it is in place before the form is first drawn.
        /// </summary>
        private void MMEditMainDoc_Load(Object sender, EventArgs e)
        {
                  lblPromptMsg.Text = LocalizableResources.IDS_MM_EDITMAINDOC_CAPTION;
            IDOK.Text = LocalizableResources.IDS_BTN_EDITMAINDOC;
        }

        #endregion
    }
    #endregion
}
