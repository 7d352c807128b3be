/*
 * A modal duplicate-document warning whose caller sets MessageSubject and MessageType and then
 * calls SetCaptions before showing it, so the text matches the type. Clicking OK or Cancel raises
 * dlgevent with the clicked button as sender. Cancel also sets cancelClicked, and the don't-warn
 * checkbox is read through DisableDupMessage after the dialog closes.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using BulkLoader.Properties;

namespace BulkLoader
{
    public class frmDupNotification : LocalizablefrmDupNotification
	{
		public delegate void infoevent(object sender, System.EventArgs e);
		public event infoevent dlgevent;

		public int DupCount;
		public bool bUnloadExpected;
		public string MessageSubject;
		public bool cancelClicked = false;
        public MsgType MessageType;

		public frmDupNotification()
		{
			this.cmdOK.Click += new EventHandler(cmdOK_Click);
			
			this.cmdCancel.Click += new EventHandler(cmdCancel_Click);

			this.Load += new EventHandler(frmDupNotification_Load);

			// Assigning a DialogResult to each button makes a click close the modal dialog and
			// return that result, with no close code in the handlers.
			this.cmdOK.DialogResult = DialogResult.OK;
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			
			// Pressing Escape clicks cmdCancel, so it also sets cancelClicked.
			this.CancelButton = this.cmdCancel;
		}

		public bool DisableDupMessage
		{
			get{return chkDontWarn.Checked;}
		}

		public void SetCaptions()
		{
			txtMessage.Text = GetMessageCaption();
		}

        private string GetMessageCaption()
        {
            try
            {
                switch(MessageType)
                {
                    case MsgType.SingleMessage:
                        // Only the single-document message takes the subject, replacing the "%1"
                        // placeholder; the other messages are used as stored.
                        return Helper.GetResource(BulkLoaderLocalizableResources.DUP_WARNING_SINGLE).Replace("%1" ,MessageSubject);
                    case MsgType.MultiMessage:
                        return Helper.GetResource(BulkLoaderLocalizableResources.DUP_WARNING_SOME);
                    case MsgType.AllMessage:
                        return Helper.GetResource(BulkLoaderLocalizableResources.DUP_WARNING_ALL);
                }
            }
            catch { } // null catch, we'll use the default, whatever it is
            return string.Empty; // no default in this case, don't choke if we don't have this
        }

		private void frmDupNotification_Load(object sender, System.EventArgs e)
		{
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// With no handler subscribed, the click just closes the dialog.
			if(dlgevent != null)
			{
				dlgevent(this.cmdOK, e);
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			cancelClicked = true;
			if(dlgevent != null)
			{
				dlgevent(this.cmdCancel, e);
			}
		}
	}
}
