/*
 * Date-range dialog that copies the text of its from and to date controls when OK is clicked.
 * FromDate and ToDate stay empty strings if the dialog is closed without OK.
 */
using System;
using System.Windows.Forms;

namespace Jaldenex.Worksite.Windows
{
    public class DateFormBetween : LocalizableDateFormBetween
    {
        public DateFormBetween()
        {
            this.btnOK.Click += new EventHandler(btnOK_Click);
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // The values are the controls' displayed text, not parsed dates, so their format
            // follows the control settings.
            strFromDate = this.DtFrom.Text;
            strToDate = this.DtTo.Text;
        }

        private string strFromDate = string.Empty;
        public string FromDate
        {
            get
            {
                return strFromDate;
            }
        }

        private string strToDate = string.Empty;
        public string ToDate
        {
            get
            {
                return strToDate;
            }
        }
    }
}
