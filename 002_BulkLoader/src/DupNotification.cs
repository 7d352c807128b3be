using System;
using System.Windows.Forms;

namespace BulkLoader
{
    internal class DupNotification
    {
		private Debug m_log = Debug.SingletonDebug();

		/// <summary>
		/// Shows the duplicate warning as a modal dialog and returns true only if the user pressed
		/// Cancel. Any exception is logged and reported as not cancelled, so the import carries on.
		/// </summary>
		public bool ShowDupMessage(cDupCount oDupCount, RegistryHelper oOptions, HandleHolder oParentWindow, bool bImportCompleted)
		{
			bool bCancelClicked = false;

			try
			{
				frmDupNotification frmNotify = new frmDupNotification();
				frmNotify.MessageSubject = oDupCount.Subject;
                frmNotify.MessageType = GetMsgType(oDupCount.Count, bImportCompleted);
				frmNotify.DupCount = oDupCount.Count;
				frmNotify.StartPosition = FormStartPosition.CenterParent;
				frmNotify.SetCaptions();
				frmNotify.ShowDialog(oParentWindow);
				
				// Ticking the "don't warn" box is persisted straight away, so the warning is also
				// suppressed in later sessions.
				if(frmNotify.DisableDupMessage == true)
				{
					oOptions.HideDupNotification = true;
					oOptions.SaveSettings();	// must call save - since Hide Dup is not auto-saved during a session
				}

				bCancelClicked = frmNotify.cancelClicked;
			}
			catch(Exception ex)
			{
				m_log.Add(Debug.TC_LEVEL_0, ex.Message, "cmdBulkLoader.ShowDupMessage");
			}
			return bCancelClicked;
		}

        private MsgType GetMsgType(int DupCount, bool bImportCompleted)
        {
            if (DupCount == 1)
            {
                //NOTE: Document in dup dialog box is already saved
                // Once you click okay, it always moves to next doc
                // Therefore we won't show cancel button
                return MsgType.SingleMessage;
            }

            // A count above one while the import is still running uses the "all" message. Once the
            // import has completed, the "some" message is used instead.
            if (!bImportCompleted)
            {
                return MsgType.AllMessage;
            }

            return MsgType.MultiMessage;
        }
    }
}
