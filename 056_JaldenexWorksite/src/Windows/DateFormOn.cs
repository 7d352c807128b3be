/*
 * Single-date dialog with a caller-chosen caption that copies its date control's text on OK.
 * SelectedDate stays empty if OK is never clicked.
 */
using System;
using System.Windows.Forms;

namespace Jaldenex.Worksite.Windows
{
    public class DateFormOn : LocalizableDateFormOn
    {
        public DateFormOn(string strCaption)
        {
            this.Text = strCaption;
            this.btnOK.Click += new EventHandler(btnOK_Click);
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // A failure while reading the control is swallowed, leaving the previous value in
            // place.
            try
            {
                this.selectedDate = this.dateOn.Text;
            }
            catch { }
        }

        string selectedDate = string.Empty;
        public string SelectedDate
        {
            get
            {
                return this.selectedDate;
            }
        }
    }
}
