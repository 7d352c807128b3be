/*
 * Shows session details and search result counts on a caller-supplied WinForms status strip,
 * addressing three labels by fixed item names and the status message by position. Initialize fills
 * the user and server labels from a session when one is given, then resets the count to zero.
 * After that, the setters and SetResultsNumber each overwrite only their own item.
 */
using System.Windows.Forms;
using Jaldenex.Worksite.Windows.Properties;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Wrapper class
    /// </summary>
    internal class WSStatusStrip
    {
        /// <summary>
        /// The strip must already hold items named toolStripStatusLabel2, 3 and 4, or these members
        /// fail when they access the item.
        /// </summary>
        private StatusStrip _statusStrip;

        public WSStatusStrip(StatusStrip statusStrip)
        {
            _statusStrip = statusStrip;
        }

        /// <summary>
        /// Initialize the control
        /// </summary>
        /// <param name="session"></param>
        public void Initialize(IManSession session)
        {
            // With a null session the user and server labels keep their text, but the count still
            // resets.
            if (session != null)
            {
                User = session.UserID;
                Session = session.Alias;
            }

            SetResultsNumber(0, false);
        }

        /// <summary>
        /// User panel
        /// </summary>
        public string User
        {
            set
            {
                _statusStrip.Items["toolStripStatusLabel3"].Text = value;
                // The icon is loaded again on every assignment.
                System.Drawing.Bitmap bmp = Common.GetBitmapFromResource(MinerLocalizableResources.IDB_USER);
                _statusStrip.Items["toolStripStatusLabel3"].Image = bmp;
            }
        }
        
        /// <summary>
        /// Session panel
        /// </summary>
        public string Session
        {
            set
            {
                _statusStrip.Items["toolStripStatusLabel4"].Text = value;
                System.Drawing.Bitmap bmp = Common.GetBitmapFromResource(MinerLocalizableResources.IDB_SERVER_SELECTED);
                _statusStrip.Items["toolStripStatusLabel4"].Image = bmp;
            }
        }
        /// <summary>
        /// Status message
        /// </summary>
        public string Text
        {
            // Writes to whichever item is first in the strip, not to a named label.
            set { _statusStrip.Items[0].Text = value; }
        }

        /// <summary>
        /// Panel with information about number of search results
        /// </summary>
        /// <param name="number">Documents found</param>
        /// <param name="overflow">Aggregation limit exceeded</param>
        public void SetResultsNumber(int number, bool overflow)
        {
            string formatedTxt = MinerLocalizableResources.IDS_RESULTS;

            // SetResultsNumber(500, true) shows "> 500 " plus the results text; with false it
            // shows "500 " plus the results text.
            if (overflow)
                formatedTxt = string.Format("> {0} {1}", number, formatedTxt);
            else
                formatedTxt = string.Format("{0} {1}", number, formatedTxt);

            _statusStrip.Items["toolStripStatusLabel2"].Text = formatedTxt;
        }
    }
}
