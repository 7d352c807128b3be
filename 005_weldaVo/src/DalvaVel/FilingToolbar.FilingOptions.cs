/*
 * Builds and drives the filing toolbar's action buttons and its save-attachments menu for an
 * Outlook mail, appointment or meeting item. LoadFilingOptions walks the subcommands of a command
 * menu chosen by window type and hands each one to AddFilingOptions, which creates a tagged
 * button, stores the special ones in fields and places the shown ones in itemPanel1. item1_Click
 * and FilingOptions_CheckedChanged read those same fields and button tags, so both depend on
 * AddFilingOptions having run first. GetAttachmentList, HasAttach and the two
 * IsAttachmentEmbeededImage overloads read MAPI attachment properties through Outlook's
 * PropertyAccessor or Redemption safe items. The remaining helpers handle focus loss, popup
 * collapse, command images and tooltips, and recent searches stored in the registry.
 */
namespace DalvaVel
{
	using System;
	using System.Resources;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Windows.Forms;

	using Com.Jaldenex.WorkSite.weldaVo;
    using Com.Jaldenex.Worksite.iManExt;

	using DevComponents.DotNetBar;
    using System.Reflection;
	using Microsoft.Office.Interop.Outlook;

    using Application = Microsoft.Office.Interop.Outlook.Application;
	using System.Drawing;
    using Microsoft.CSharp.RuntimeBinder;
    using weldaVo.Worksite.Common.EmailAssist;
    using EMM;

    using stdole;

    using System.Collections.Generic;
    using System.Drawing.Imaging;

	public partial class FilingToolbar : UserControl
	{
        /// <summary>
        /// Fills the save-attachments menu for one item. listFiles and nAttachmentsCount are passed
        /// by ref and are read before being added to, so a caller can pass the same list and
        /// counter for several items and get one shared cap and one shared duplicate check. bAdded
        /// is only ever set to true here, never reset. Any exception falls through to the catch,
        /// which counts attachments from a saved copy of the item instead.
        /// </summary>
        private void GetAttachmentList(ref object oMailItem, ref System.Collections.Generic.List<string> listFiles, ref bool bAdded, ref int nAttachmentsCount)
        {
            try
            {
                if (oMailItem == null)
                    return;

                Microsoft.Office.Interop.Outlook.MailItem oMailObj = null;
                Microsoft.Office.Interop.Outlook.AppointmentItem oAppointObj = null;
                Microsoft.Office.Interop.Outlook.MeetingItem oMeetingObj = null;

                // At most one of these casts yields a non-null value; the if chain below takes the
                // first match, and any other item type leaves attachments null, so nothing is
                // added.
                oMailObj = oMailItem as Microsoft.Office.Interop.Outlook.MailItem;
                oAppointObj = oMailItem as Microsoft.Office.Interop.Outlook.AppointmentItem;
                oMeetingObj = oMailItem as Microsoft.Office.Interop.Outlook.MeetingItem;

                Microsoft.Office.Interop.Outlook.Attachments attachments = null;

                if (oMailObj != null)
                    attachments = oMailObj.Attachments;
                else if (oAppointObj != null)
                    attachments = oAppointObj.Attachments;
                else if (oMeetingObj != null)
                    attachments = oMeetingObj.Attachments;


                if (attachments != null)
                {
                    // The count is read once and reused by both loops below, so both passes walk
                    // the same index range.
                    int attachmentCount = attachments.Count;

                    m_Log.Add(4, "Attachments Count - " + attachmentCount.ToString(), "SaveAttachments_PopupOpen");

                    // Collection for attachments to sort
                    for (int p = 1; p <= attachmentCount; p++)
                    {
                        // Outlook collections are 1-based, which is why both loops run from 1 to
                        // Count inclusive.
                        Attachment oAtt = attachments[p];

                        if (oAtt != null)
                        {
                            string ContentId = null;
                            try
                            {
                                // Reading a property the attachment lacks throws; the empty catch
                                // leaves ContentId null, so that attachment is not filtered on its
                                // content ID.
                                ContentId = (string)(oAtt.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E"));
                            }
                            catch { }

                            if (ContentId != null && string.Empty != ContentId)
                            {
                                // Any content ID that contains "###_" keeps the attachment out of
                                // the sort list; the menu pass applies the same test through
                                // IsAttachmentEmbeededImage.
                                if (ContentId.IndexOf("###_") >= 0)
                                    continue;
                            }

                            // Skip hidden attachments
                            try
                            {
                                // A failed read or a value Convert.ToBoolean rejects lands in the
                                // empty catch, and the attachment is then kept.
                                object HiddenState = oAtt.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x7FFE000B");
                                if (HiddenState != null && System.Convert.ToBoolean(HiddenState))
                                    continue;
                            }
                            catch { }

                            // Sort attachments
                            m_oAttachments.Add(oAtt);
                        }
                    }

                    // Sort the collection
                    comparerClass c = new comparerClass();
                    // The sort runs over m_oAttachments with comparerClass; the menu loop below
                    // fetches attachments by index from the Outlook collection, not from this
                    // sorted list.
                    m_oAttachments.Sort(c);

                    // Add the attachments to SaveAttachments menu
                    for (int m = 1; m <= attachmentCount; m++)
                    {
                        // The second pass fetches each attachment again and filters it through the
                        // PropertyAccessor overload of IsAttachmentEmbeededImage, which covers the
                        // hidden flag, an inline content location and the "###_" content ID.
                        Attachment oAtt = attachments[m];

                        if (oAtt != null)
                        {
                            // Skip embeded images for now
                            if (IsAttachmentEmbeededImage(ref oAtt))
                            {
                                m_Log.Add(4, "Attachments skipped - " + oAtt.DisplayName, "SaveAttachments_PopupOpen");
                                // A skipped attachment never reaches AddButtonItem, so it is
                                // released here.
                                Marshal.ReleaseComObject(oAtt);
                                continue;
                            }

                            string strFilename = oAtt.DisplayName;
                            // The test against ".nrl" is an exact string match on whatever
                            // GetExtension returns, and a skipped .nrl file is neither counted nor
                            // marks bAdded.
                            string strExtension = GetExtension(strFilename);

                            // Skip .NRL attachments from save option list
                            if (strExtension == ".nrl")
                                continue;

                            // Once maxAttachmentsCount entries exist, later attachments get no
                            // menu entry but still set bAdded and raise the count.
                            if (nAttachmentsCount < maxAttachmentsCount)
                            {
                                // Check for Dups
                                if (listFiles.Contains(strFilename))
                                {
                                    string strFileWithoutExt = strFilename;

                                    // Example: a second "report.pdf" at index 3, with extension
                                    // ".pdf", is found at position 6, cut to "report" and renamed
                                    // "report_3.pdf".
                                    if (strExtension.Length > 0)
                                    {
                                        int nExtPos = strFilename.LastIndexOf(strExtension);
                                        // A position of 0 would leave an empty base name, so the
                                        // whole name is kept and the suffix is appended after it.
                                        if (nExtPos >= 1)
                                        {
                                            // Filename Without Extension
                                            strFileWithoutExt = strFilename.Substring(0, nExtPos);
                                        }
                                    }

                                    strFilename = strFileWithoutExt + "_" + m.ToString() + strExtension;
                                }


                                m_Log.Add(4, "Add Attachments - " + strFilename, "SaveAttachments_PopupOpen");

                                // Doubling "&" makes the menu show a literal ampersand rather than
                                // read it as a mnemonic marker.
                                AddButtonItem(strFilename.Replace("&", "&&"), ref oAtt, ref m_oSaveAttachments);
                                // Do not use the attachment object beyond this point. Releasing the com object, will cause exception

                                listFiles.Add(strFilename);
                            }

                            bAdded = true;
                            nAttachmentsCount += 1;
                        }
                    }

                    // The collection is released only after both passes have finished indexing
                    // into it.
                    Marshal.ReleaseComObject(attachments);
                }
            }
            catch (System.Exception)
            {
                // Fallback path: GetSavedLocation saves the item to msgPath if needed, and
                // GetAttachmentName then decides bAdded and updates the count from that file.
                bAdded = GetAttachmentName(GetSavedLocation(), ref nAttachmentsCount);
            }
        }

        /// <summary>
        /// Returns msgPath, first writing m_oMailItem there as a Unicode MSG file when the path is
        /// set and no file exists yet. An existing file is reused without being rewritten.
        /// </summary>
        private string GetSavedLocation()
        {
            try
            {
                if (string.Empty != msgPath && !System.IO.File.Exists(msgPath)) 
                {
                    m_oMailItem.SaveAs(msgPath, OlSaveAsType.olMSGUnicode);
                }
            }
            catch (System.Exception oEx)
            {
                // A failed save is only logged; msgPath is still returned, so the caller may
                // receive a path with no file behind it.
                m_oLog.Add(0, "Exception: " + oEx.Message + oEx.StackTrace, "FilingToolbar.GetSavedLocation");
            }
            return msgPath;
        }

        /// <summary>
        /// Reports whether an item has attachments. The method is chosen by the registry mode, and
        /// attachmentsCount is written only in the Redemption path.
        /// </summary>
        private bool HasAttach(ref object obj, ref int attachmentsCount)
        {
            bool bAttachment = false;

            try
            {
                Microsoft.Office.Interop.Outlook.MailItem oMailItem = obj as Microsoft.Office.Interop.Outlook.MailItem;
                Microsoft.Office.Interop.Outlook.AppointmentItem oAppointItem = obj as Microsoft.Office.Interop.Outlook.AppointmentItem;
                Microsoft.Office.Interop.Outlook.MeetingItem oMeetingItem = obj as Microsoft.Office.Interop.Outlook.MeetingItem;

                // A positive mode uses Outlook's own Attachments.Count and returns at once without
                // touching attachmentsCount.
                if (m_oRegistry.GetHasAttachMode() > 0)
                {
                    // Outlook default implementation - for large number of attachments can throw perf impact
                    if (oMailItem != null)
                    {
                        bAttachment = (oMailItem.Attachments.Count > 0) ? true : false;
                    }
                    else if (oAppointItem != null)
                    {
                        bAttachment = (oAppointItem.Attachments.Count > 0) ? true : false;
                    }
                    else if (oMeetingItem != null)
                    {
                        bAttachment = (oMeetingItem.Attachments.Count > 0) ? true : false;
                    }
                    return bAttachment;
                }

                if (oMailItem != null)
                {
                    Redemption.SafeMailItem rdo = EMM.RedemptionLoader.new_SafeMailItem();
                    rdo.Item = oMailItem;

                    // The property named mapi_att_all is read from the Redemption safe item; when
                    // it is true, the count is set to 1 as a marker rather than the real number of
                    // attachments.
                    int mapi_att_all = Convert.ToInt32(0x0E1B000B);
                    object obj_HasAttachRow = rdo[mapi_att_all];
                    if (obj_HasAttachRow != null && Convert.ToBoolean(obj_HasAttachRow))
                    {
                        bAttachment = true;
                        attachmentsCount = 1;
                    }

                    // When the flag is missing or false, the count comes from the Redemption
                    // collection, but the return value stays false even when that count is above
                    // zero.
                    if (!bAttachment)
                    {
                        Redemption.Attachments atts = rdo.Attachments;
                        if (atts != null)
                        {
                            attachmentsCount = atts.Count;
                            Marshal.ReleaseComObject(atts);
                            atts = null;
                        }
                    }
                    // The Outlook item is detached from the wrapper before the wrapper is
                    // released.
                    rdo.Item = null;
                    Marshal.ReleaseComObject(rdo);
                    rdo = null;
                }
                else if (oAppointItem != null)
                {
                    // Same sequence as the mail branch, using a safe appointment wrapper.
                    Redemption.SafeAppointmentItem rdo = EMM.RedemptionLoader.new_SafeAppointmentItem();
                    rdo.Item = oAppointItem;

                    int mapi_att_all = Convert.ToInt32(0x0E1B000B);
                    object obj_HasAttachRow = rdo[mapi_att_all];
                    if (obj_HasAttachRow != null && Convert.ToBoolean(obj_HasAttachRow))
                    {
                        bAttachment = true;
                        attachmentsCount = 1;
                    }
                    if (!bAttachment)
                    {
                        Redemption.Attachments atts = rdo.Attachments;
                        if (atts != null)
                        {
                            attachmentsCount = atts.Count;
                            Marshal.ReleaseComObject(atts);
                            atts = null;
                        }
                    }
                    rdo.Item = null;
                    Marshal.ReleaseComObject(rdo);
                    rdo = null;
                }
                else if (oMeetingItem != null)
                {
                    // Same sequence as the mail branch, using a safe meeting wrapper.
                    Redemption.SafeMeetingItem rdo = EMM.RedemptionLoader.new_SafeMeetingItem();
                    rdo.Item = oMeetingItem;

                    int mapi_att_all = Convert.ToInt32(0x0E1B000B);
                    object obj_HasAttachRow = rdo[mapi_att_all];
                    if (obj_HasAttachRow != null && Convert.ToBoolean(obj_HasAttachRow))
                    {
                        bAttachment = true;
                        attachmentsCount = 1;
                    }
                    if (!bAttachment)
                    {
                        Redemption.Attachments atts = rdo.Attachments;
                        if (atts != null)
                        {
                            attachmentsCount = atts.Count;
                            Marshal.ReleaseComObject(atts);
                            atts = null;
                        }
                    }
                    rdo.Item = null;
                    Marshal.ReleaseComObject(rdo);
                    rdo = null;
                }
            }
            catch (System.Exception ex)
            {
                m_Log.Add(1, "exception - " + ex.Message + ex.StackTrace, "HasAttach");
            }
            // After an exception it returns whatever was set before the failure, which is false
            // unless the flag had already been read as true.
            return bAttachment;
        }

        /// <summary>
        /// Redemption variant of the embedded-image test, reading properties by integer tag through
        /// the attachment indexer.
        /// </summary>
        private bool IsAttachmentEmbeededImage(ref Redemption.Attachment oAtt)
        {
            bool bEmbededImage = false;
            try
            {
                int mapi_att_hidden = Convert.ToInt32(0x7FFE000B);
                int mapi_method = Convert.ToInt32(0x370B0003);
                int rendering_position = Convert.ToInt32(0x37090102);
                int content_location = Convert.ToInt32(0x3716001F);

                object objInline = oAtt[mapi_att_hidden];
                // A true hidden flag marks the attachment as embedded; the checks below can only
                // add to that result, never clear it.
                if (objInline != null && Convert.ToBoolean(objInline))
                    bEmbededImage = true;

                // The direct cast throws when the method value is null or not an int; the catch
                // logs the error and returns the hidden-flag result already set.
                if ((int)oAtt[mapi_method] != -1)
                {
                    object objPosition = oAtt[rendering_position];
                    // The content location is consulted only when the method is not -1 and no
                    // rendering position is present.
                    if (objPosition == null)
                    {
                        object objLocation = oAtt[content_location];
                        if (objLocation != null)
                        {
                            string strContentLoc = objLocation as string;
                            // The case-insensitive match means "Inline" or "INLINE" also marks the
                            // attachment as embedded; a null or non-string location never matches.
                            if (string.Compare(strContentLoc, "inline", StringComparison.OrdinalIgnoreCase) == 0)
                                bEmbededImage = true;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_Log.Add(1, "exception - " + ex.Message, "IsAttachmentEmbeededImage");
            }
            return bEmbededImage;
        }


        /// <summary>
        /// Returns the horizontal DPI truncated to an int, for example 96 or 144, not a ratio; it
        /// returns 0 when CreateGraphics yields null. DpiY is read but not used.
        /// </summary>
        public int getScaleFactor()
        {
            double dpiX = 0.0;
            Graphics g = CreateGraphics();
            if (g != null)
            {
                double DpiX = g.DpiX;
                double DpiY = g.DpiY;

                g.Dispose();
                dpiX = DpiX;
            }
            return (int)dpiX;
        }

        /// <summary>
        /// Outlook PropertyAccessor variant used by GetAttachmentList. Each property is read in its
        /// own try, so one missing property only logs and the remaining checks still run.
        /// </summary>
        private bool IsAttachmentEmbeededImage(ref Attachment oAtt)
        {
            bool bEmbededImage = false;
            try
            {
                // Attachment Properties
                string HiddenState = "http://schemas.microsoft.com/mapi/proptag/0x7FFE000B";
                string AttachMethod = "http://schemas.microsoft.com/mapi/proptag/0x370B0003";
                string PrAttachContentId = "http://schemas.microsoft.com/mapi/proptag/0x3712001E";

                // Alternate approach for Method and Position
                string RenderingPosition = "http://schemas.microsoft.com/mapi/proptag/0x37090102";
                string ContentLocation = "http://schemas.microsoft.com/mapi/proptag/0x3716001F";

                PropertyAccessor Props = oAtt.PropertyAccessor;

                object vValue = null;

                try
                {
                    vValue = Props.GetProperty(HiddenState);
                    if (vValue != null && System.Convert.ToBoolean(vValue))
                        bEmbededImage = true;
                }
                catch (System.Exception ex)
                {
                    m_Log.Add(1, "Failed - " + ex.Message, "IsAttachmentEmbeededImage");
                }

                try
                {
                    // If this read fails, vValue still holds the hidden-state value read above;
                    // Convert.ToInt32 turns null into 0 and true into 1, so the position check
                    // below still runs.
                    vValue = Props.GetProperty(AttachMethod);                   
                }
                catch (System.Exception ex)
                {
                    m_Log.Add(1, "Failed - " + ex.Message, "IsAttachmentEmbeededImage");
                }

                int nMethod = Convert.ToInt32(vValue);
                if (nMethod != -1)
                {
                    object vPosition = null;

                    try
                    {
                        vPosition = Props.GetProperty(RenderingPosition);
                    }
                    catch (System.Exception ex)
                    {
                        m_Log.Add(1, "Failed - " + ex.Message, "IsAttachmentEmbeededImage");
                    }

                    // As in the Redemption overload, the content location matters only when the
                    // rendering position is absent.
                    if (vPosition == null)
                    {
                        object vLocation = null;

                        try
                        {
                            vLocation = Props.GetProperty(ContentLocation);
                        }
                        catch (System.Exception ex)
                        {
                            m_Log.Add(1, "Failed - " + ex.Message, "IsAttachmentEmbeededImage");
                        }

                        if (vLocation != null)
                        {
                            string strLocation = vLocation as string;
                            if (string.Compare(strLocation, "inline", StringComparison.OrdinalIgnoreCase) == 0)
                                bEmbededImage = true;
                        }
                    }
                }

                // Skip attachments with ContentID with special pattern
                string strContentId = (string)Props.GetProperty(PrAttachContentId);
                // This read has no inner try, so a missing content ID throws to the outer catch,
                // which logs it and returns the result built so far.
                if (strContentId != null && string.Empty != strContentId)
                {
                    if (strContentId.IndexOf("###_") >= 0)
                        bEmbededImage = true;
                }

            }
            catch (System.Exception ex)
            {
                m_Log.Add(1, "Failed - " + ex.Message, "IsAttachmentEmbeededImage");
            }
            return bEmbededImage;
        }

        /// <summary>
        /// Collapses every submenu of the given button and then the button itself.
        /// </summary>
        private void ClosePopupMenus(ButtonX oActiveButtonX)
        {
            try
            {
                if (oActiveButtonX != null)
                {
                    int nCount  = oActiveButtonX.SubItems.Count;
                    for (int i = 0; i < nCount; i++)
                    {
                        // Each sub-item is cast to PopupItem; a sub-item of another type throws,
                        // and the catch leaves the remaining submenus and the button expanded.
                        PopupItem item = (PopupItem)oActiveButtonX.SubItems[i];
                        item.Expanded = false;
                    }
                    oActiveButtonX.Expanded = false;
                }
            }
            catch (System.Exception)
            {
                m_Log.Add(4, "ButtonX_LostFocus - enter ", "FilingToolbar");
            }
        
        }

        /// <summary>
        /// Focus-loss handler for the save-attachments button; it records the button and sets the
        /// flag so the next popup open can rebuild the menu.
        /// </summary>
        private void SaveAttachments_LostFocus(object sender, EventArgs e)
        {
            m_Log.Add(4, "ButtonX_LostFocus - enter ", "FilingToolbar");

            try
            {
                // A sender that is not a ButtonX throws here; the catch logs it and skips the
                // handler re-registration and the flag.
                m_oActiveButtonX = (ButtonX)sender;

                // The handler is removed before it is added, so after several focus losses
                // PopupOpen still fires SaveAttachments_PopupOpen once.
                m_oSaveAttachments.PopupOpen -= new System.EventHandler(this.SaveAttachments_PopupOpen);
                m_oSaveAttachments.PopupOpen += new System.EventHandler(this.SaveAttachments_PopupOpen);

                // ToolbarOptionsClicked is also set on every other path of ButtonX_LostFocus, so
                // both focus handlers leave it true.
                ToolbarOptionsClicked = true;
                

            }
            catch (System.Exception ex)
            {
                m_Log.Add(4, "ButtonX_LostFocus - exception " + ex.Message, "FilingToolbar");
            }
        }

        /// <summary>
        /// Shared focus-loss handler that records the active control and collapses the ButtonX
        /// popup when the cursor sits over a window outside this Windows Forms UI.
        /// </summary>
        private void ButtonX_LostFocus(object sender, EventArgs e)
        {
            try
            {
                // If the cast throws, the field keeps whatever it held before, so the ButtonItem
                // fallback below runs only when that earlier value was null.
                m_oActiveButtonX = (ButtonX)sender;
            }
            catch (System.Exception ex)
            {
                m_Log.Add(4, "ButtonX_LostFocus - exception " + ex.Message, "FilingToolbar");
            }

            if (m_oActiveButtonX == null)
            {
                try
                {
                    m_oActiveButton = (ButtonItem)sender;
                    m_Log.Add(4, "ButtonX_LostFocus - ActiveButton is valid ", "FilingToolbar");
                }
                catch (System.Exception)
                {
                }
            }

            EMMPanel.NativeMethods.POINT point;

            point.X = point.Y = 0;
            // The cursor position is read directly, so the test depends on where the pointer is
            // when focus is lost, not on which control takes focus.
            EMMPanel.NativeMethods.GetCursorPos(out point);

            IntPtr handle = EMMPanel.NativeMethods.WindowFromPoint(point);
            // The buffer's capacity is passed as the maximum length GetClassName may write.
            StringBuilder className = new StringBuilder(5 * 1024);

            string className1 = "";
            string parentWindowText = "";
            if (handle != IntPtr.Zero)
            {
                className1 = EMMPanel.NativeMethods.EnumDesktopWindows.GetWindowText(handle);
                EMMPanel.NativeMethods.GetClassName(handle, className, className.Capacity);

                IntPtr parent = EMMPanel.NativeMethods.GetParent(handle);
                if (parent != IntPtr.Zero)
                {
                    parentWindowText = EMMPanel.NativeMethods.EnumDesktopWindows.GetWindowText(parent);
                }
            }

                
            // Windows Forms class names contain "WindowsForms", so focus moving within this kind
            // of UI leaves the popup open.
            if (m_oActiveButtonX != null && className.ToString().Contains("WindowsForms") == false)
            {
                // Collapse the popup menu of ButtonX
                if ((string.Empty != parentWindowText) || (string.Empty != className1))
                {           
                    m_oActiveButtonX.Expanded = false;
                }
            }

            // Set on every path, including the ones that collapse nothing.
            ToolbarOptionsClicked = true;
        }

        // Load the Filing Action options below Category
		public int LoadFilingOptions(ToolbarContainer windowType)
		{
			// Builds the filing buttons from the subcommands of one command menu and returns the
			// left edge reached, or the value so far if an exception stops the loop.
			ICommands oCmds = m_oCmdMgr.Commands;
			Com.Jaldenex.Worksite.iManExt.ICommand oCmd = null;
			int nLeft = 0;
			
			try
			{
                // The menu name comes from the m_windowType field, and any window type not listed
                // keeps "ExplorerActions".
                string strMenuName = "ExplorerActions";
                if (m_windowType == ToolbarContainer.ExplorerWindow)
                    strMenuName = "ExplorerActions";
                else if (m_windowType == ToolbarContainer.NewEmailWindow)
                    strMenuName = "NewEmailActions";
                else if (m_windowType == ToolbarContainer.ReadEmailWindow)
                    strMenuName = "ReadEmailActions";

				oCmd = oCmds.Item(strMenuName);
				var oEnum = oCmd.SubCommands.GetEnumerator();
				m_strDefaultFilingAction = RegistryHandler.FilingAction();

				// The resize label sits 6 pixels right of the languages button and the File button
				// right of that label; later positions build on these two.
				m_lblResize.Left = buttonXLanguages.Right + 6;
				idFile.Top = m_oTextBoxX1.Top;
				idFile.Left = m_lblResize.Right;

				// New-email windows start after the languages button because the File button is
				// hidden there.
				if (m_bNewEmail)
					nLeft = buttonXLanguages.Right + 6;
				else
					nLeft = idFile.Right + 6;
				idFile.Visible = false;

				// n counts placed entries; separators and skipped commands do not raise it, so
				// 5001 is treated as the File button only when no other command has been placed
				// before it.
				int n = 1;
				bool bSeparator = false;
                string strMenuText = "";

				while (oEnum.MoveNext())
				{
					oCmd = (Com.Jaldenex.Worksite.iManExt.ICommand)(oEnum.Current);
                    strMenuText = oCmd.MenuText;

                    if (strMenuText != null || oCmd.Name != "-")
                    {
                        strMenuText = GetMenuText(strMenuText, oCmd.Name);
                    }

                    // A null or "-" text from GetMenuText marks a separator, which only sets a
                    // flag for the next button.
                    if (strMenuText == null || strMenuText == "-")
					{
						bSeparator = true;
					}
					else if ((n == 1) && (oCmd != null) && (oCmd.Name == "5001"))
					{
						// The File command goes to the dedicated idFile button rather than into
						// the panel, with its own image and tooltip.
						m_strFile = strMenuText;
						idFile.Visible = true;
						idFile.Text = m_strFile;
						idFile.Tag = oCmd;
						idFile.Image = GetFileActionImage(oCmd);
						idFile.Tooltip = GetFileToolTip(oCmd);
						n = n + 1;  

						if (!m_bNewEmail) 
							m_oButtons.Add(idFile);
						else 
						{
							// Hide the File button in new email form
							idFile.Visible = false;
							// With m_nFileToLocation 0 the new-email form shows no File button, so
							// layout continues from the resize label; otherwise m_bFileNewEMail
							// takes its place.
							if (m_nFileToLocation == 0)
							{
								nLeft = m_lblResize.Right + 6;
							}
							else
							{
								nLeft = m_bFileNewEMail.Right + 6;
								m_oButtons.Add(m_bFileNewEMail);
							}
						}

					}
                    else if (((oCmd.Name == "5011") || (oCmd.Name == "5012")) && m_oMailItemWrapper == null)
                    {
                        // For new form, skip the Docket and Apply Comments menus
                    }
                    else
					{
						// Every other command, including 5011 and 5012 when a mail wrapper exists,
						// goes through AddFilingOptions, which returns the advanced left edge.
						nLeft = AddFilingOptions(nLeft, strMenuText, bSeparator, ref oCmd);
						n = n + 1;
					}
				}

				// Apply the style
				idFile.Style = eDotNetBarStyle.StyleManagerControlled;
				// The width is captured after the style is applied, so it reflects the styled
				// button.
				m_nFileWidth = idFile.Width;
				
				// The panel sits after whichever file button is in use; in the new-email case with
				// location 0 it still follows the hidden idFile.
				if (m_bNewEmail)
				{
					if (m_nFileToLocation == 1)
						itemPanel1.Left = m_bFileNewEMail.Right + 6;
					else 
						itemPanel1.Left = idFile.Right + 6;
				}
				else
				{
					itemPanel1.Left = idFile.Right + 6;
				}
				itemPanel1.Top = idFile.Top;
                // The panel joins m_oButtons after any file button, keeping the list in
                // left-to-right order.
                m_oButtons.Add(itemPanel1);


			}
			catch (System.Exception ex)
			{
				m_Log.Add(1, "Exception - " + ex.Message, "LoadFilingOptions");
			}
			return nLeft;
		}

		/// <summary>
		/// Creates one button for a command, stores references to the special ones and adds the
		/// listed ones to itemPanel1. It always returns nLeft plus the button width, whether or not
		/// the button is shown; if an exception occurs earlier, nLeft comes back unchanged.
		/// </summary>
		private int AddFilingOptions(int nLeft, string strAction, bool bSeparator, ref Com.Jaldenex.Worksite.iManExt.ICommand oCmd)
		{
			ButtonItem oButton;

			bool bChangeAction = false;

			try
			{
				oButton = new ButtonItem();
				// The command is kept in Tag so both handlers below can recover it from the sender
				// alone.
				oButton.Tag = oCmd;
				oButton.Name = strAction;
				oButton.Text = strAction;
                // Fix for Bitmap issues with Translucid Mode
			    oButton.Style = eDotNetBarStyle.StyleManagerControlled;
				oButton.ButtonStyle = eButtonStyle.ImageAndText;
				oButton.AutoCheckOnClick = true;
				oButton.ColorTable = eButtonColor.BlueWithBackground;
				// Fix for GDI Issue - Crash on Terminal Server
				if (m_bGDIIssue)
					oButton.HotTrackingStyle = eHotTrackingStyle.Color;
				oButton.CheckedChanged += new EventHandler(this.FilingOptions_CheckedChanged);
				oButton.Click += new EventHandler(this.item1_Click);
				// New-email buttons start disabled, and item1_Click reads the Checked state only
				// of enabled option buttons.
				if (m_bNewEmail)
					oButton.Enabled = false;

				if (oCmd.Name == "5002")
				{
					Bitmap oBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.print2, SystemInformation.SmallIconSize).ToBitmap();
					// Only the print bitmap is made transparent; the others are used as converted
					// from the icon.
					oBitmap.MakeTransparent();
					oButton.Image = oBitmap;
					oButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.titlePrint;
					m_oFilePrint = oButton;
				}
				else if (oCmd.Name == "5003")
				{
					Bitmap oBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.Delete, SystemInformation.SmallIconSize).ToBitmap();
					oButton.Image = oBitmap;
					oButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.FilingToolbarDeleteTooltip;
					m_oFileDelete = oButton;
				}
				else if (oCmd.Name == "5005")
				{
					oButton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.key, SystemInformation.SmallIconSize).ToBitmap();
					oButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.titleFileAsPrivate;
                    m_oFileAsPrivate = oButton;

                    // File As Private also joins m_AppModeEnabledCtrls, and its initial check
                    // state comes from the EMailPrivate registry value.
                    m_AppModeEnabledCtrls.Add(m_oFileAsPrivate);

                    // Set the default value to File As Private
                    if (RegistryHandler.EMailPrivate > 0)
                    {
                        m_oFileAsPrivate.Checked = true;
                    }
				}
				else if (oCmd.Name == "5009")
				{
					Bitmap oBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.Worksite, SystemInformation.SmallIconSize).ToBitmap();
					oButton.Image = oBitmap;
					oButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.titleCustom;
                    m_oApprove = oButton;
				}
                else if (oCmd.Name == "5011")
                {
                    Bitmap oBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.Worksite, SystemInformation.SmallIconSize).ToBitmap();
                    oButton.Image = oBitmap;
                    // The references stored in m_oFilePrint, m_oFileDelete, m_oFileAsPrivate,
                    // m_oApprove and m_oDocket are what item1_Click reads its option states from.
                    oButton.Tooltip = "Docket";

                    m_oDocket = oButton;
                }
                else if (oCmd.Name == "5012")
                {
                    Bitmap oBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.Worksite, SystemInformation.SmallIconSize).ToBitmap();
                    oButton.Image = oBitmap;
                    oButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.ApplyComments;
                }
				else
				{
					// Any other command, including 5004, gets the generic icon and the literal
					// "Approve" tooltip.
					oButton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.Worksite, SystemInformation.SmallIconSize).ToBitmap();
					oButton.Tooltip = "Approve";
				}

				if (bSeparator)
				{
					bSeparator = false;
					oButton.BeginGroup = true;
				}

				oButton.Visible = true;
				// bChangeAction is always false, so this branch always runs. Only commands 5002 to
				// 5005, 5009, 5011 and 5012 reach the panel; the others get a button that is never shown.
				if (bChangeAction == false)
				{
					// The 5009 button is hidden only when the enable and hide registry options are
					// both on and the window is not a new email; every other case shows it.
					if (oCmd.Name == "5009")
					{
                        // Registry value to hide the Custom option on Filing Toolbar
                        if (m_oRegistry != null && m_oRegistry.getEnableFilingOption())
                        {
                            bool bCustomHidden = true;
                            if (!m_bNewEmail && m_oRegistry != null && m_oRegistry.getHideFilingOption())
                            {
                                bCustomHidden = false;
                            }
                            if (bCustomHidden)
                            {
                                this.itemPanel1.Items.Add(oButton);
                                m_oFilingOptions.Add(oButton);
                            }
                                
                        }
                        else
                        {
                            this.itemPanel1.Items.Add(oButton);
                            m_oFilingOptions.Add(oButton);
                        }


                    }
                    else if (oCmd.Name == "5002" || oCmd.Name == "5003" ||
						oCmd.Name == "5004" || oCmd.Name == "5005"
                        || oCmd.Name == "5009" || oCmd.Name == "5011" || oCmd.Name == "5012")
                    {

						this.itemPanel1.Items.Add(oButton);
						m_oFilingOptions.Add(oButton);
					}
				}
				nLeft += oButton.Size.Width;
			}
            catch (System.Exception)
            {
            }

			return nLeft;
		}

		private void item1_Click(object sender, EventArgs e)
		{
            // The handler acts only for new emails, inline responses, or when the registry enables
            // filing options; otherwise a click does nothing here.
            if(m_bNewEmail || IsInlineResponse || (m_oRegistry != null && m_oRegistry.getEnableFilingOption()))
            {
			    string strMessage = string.Empty;
			    // strMessage carries the clicked command's Name, or stays empty when the button
			    // has no command tag.
			    ButtonItem oButton = (ButtonItem)sender;
			    if (oButton != null)
			    {
				    Com.Jaldenex.Worksite.iManExt.ICommand oCmd = (Com.Jaldenex.Worksite.iManExt.ICommand)oButton.Tag;
				    if (oCmd != null)
				    {
					    strMessage = oCmd.Name;
				    }
			    }

			    bool bApprove = false;
			    // Each option is read only when its button exists and is enabled; a missing or
			    // disabled button reports false.
			    if (m_oApprove != null && m_oApprove.Enabled)
			    {
				    bApprove = m_oApprove.Checked;
			    }

			    bool bDelete = false;
			    if (m_oFileDelete != null && m_oFileDelete.Enabled)
			    {
				    bDelete = m_oFileDelete.Checked;
			    }

			    bool bPrint = false;
			    if (m_oFilePrint != null && m_oFilePrint.Enabled)
			    {
				    bPrint = m_oFilePrint.Checked;
			    }

                bool bFileAsPrivate = false;
                if (m_oFileAsPrivate != null && m_oFileAsPrivate.Enabled)
                {
                    bFileAsPrivate = m_oFileAsPrivate.Checked;
                }

                bool bDocket = false;
                if (m_oDocket != null && m_oDocket.Enabled)
                {
                    bDocket = m_oDocket.Checked;
                }

			    // Listeners receive these two flags by ref and may change them to control the
			    // button's final check state below.
			    bool bAllowConfigChange = true;
			    bool bStateUpdated = false;

			    // The state this click gave the button, for this button alone.
			    previousState = oButton.Checked;

			    // Firing events to Existing ProgIds
                Fire_OnFilingOptionsProgId(ref bDelete, ref bPrint, ref bFileAsPrivate, ref bApprove, ref strMessage, ref bStateUpdated, ref bAllowConfigChange);
			
			    // A listener that updated the state itself forces the button unchecked. Otherwise
			    // the button is re-checked if this click checked it and config changes are allowed.
			    if (bStateUpdated)
			    {
				    // Changes to the UI are not allowed
				    if (oButton != null)
					    oButton.Checked = false;
			    }
			    else if (oButton != null)
			    {
				    if (bAllowConfigChange && (previousState == true))
				    {
					    oButton.Checked = true;
				    }
			    }
            }
		}
		// Filing Actions
		
		// Store the states of Approve, Print and Delete Options
		private void FilingOptions_CheckedChanged(object sender, EventArgs e)
		{
			// Copies each option button's check state into the matching property of the current
			// mail wrapper; commands 5004, 5011 and 5012 change nothing.
			try
			{
				// Without a wrapper there is nothing to update, so a check change made during
				// setup is ignored.
				if (m_oMailItemWrapper == null)
					return;

				ButtonItem oButton = (ButtonItem)sender;
				Com.Jaldenex.Worksite.iManExt.ICommand oCmd = (Com.Jaldenex.Worksite.iManExt.ICommand)(oButton.Tag);
				if (oCmd.Name == "5002")
				{
					m_oMailItemWrapper.PRINT = oButton.Checked;
				}
				else if (oCmd.Name == "5003")
				{
					m_oMailItemWrapper.Move = oButton.Checked;
				}
				else if (oCmd.Name == "5005")
				{
					m_oMailItemWrapper.FileAsPrivate = oButton.Checked;
				}
				else if (oCmd.Name == "5009")
				{
					m_oMailItemWrapper.ApproveEMail = oButton.Checked;
				}
			}
			catch (System.Exception)
			{
			}
		}

		// 5001 - File, 5002 - Print, 5003 - Delete, 5004 - Print & Delete
		private string GetFileToolTip(Com.Jaldenex.Worksite.iManExt.ICommand oCmd)
		{
			// Tooltips exist only for commands 5001 to 5004; any other numeric name returns an
			// empty string, and a non-numeric name returns the command's HelpText.
			string strTooltip = string.Empty;
			int nId = 0;
			try
			{
				try
				{
					nId = System.Convert.ToInt32(oCmd.Name);
				}
				catch (System.Exception)
				{
					// If reading HelpText also throws, the outer catch returns the empty string
					// instead.
					strTooltip = oCmd.HelpText;
					return strTooltip;
				}
			
				switch(nId)
				{
					case 5001: // File
						strTooltip = WorkSiteEmailManagement.Properties.Resources.tooltipFile;
					break;
					case 5002: // Print
						strTooltip = WorkSiteEmailManagement.Properties.Resources.tooltipFilePrint;
					break;
					case 5003: // Delete
						strTooltip = WorkSiteEmailManagement.Properties.Resources.tooltipFileDelete;
					break;
					case 5004: //Print & Delete
						strTooltip = WorkSiteEmailManagement.Properties.Resources.tooltipFilePrintDelete;
					break;
				}
			}
			catch
			{
			}
			return strTooltip;
		}

		// Show a different image
		// 5001 - File, 5002 - Print
		// 5006 - Goto View, 5007 - Resend, 5008 - Goto Edit
		public Bitmap GetFileActionImage(Com.Jaldenex.Worksite.iManExt.ICommand oCmd)
		{
			// A non-numeric name takes the command's own Bitmap; numbers 5001, 5002 and 5006 to
			// 5008 map to resource icons, and any other number returns null.
			Bitmap oBitmap = null;
			int nId = 0;
			try
			{
				try
				{
					nId = System.Convert.ToInt32(oCmd.Name);
				}
				catch (System.Exception)
				{
					// If this cast throws, the outer catch logs it and null is returned.
					oBitmap = (Bitmap)(object)oCmd.Bitmap;
					return oBitmap;
				}
			
				switch(nId)
				{
					case 5001: // File
						oBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.File, SystemInformation.SmallIconSize).ToBitmap();
					break;
					case 5002: // Print
						oBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.FilePrint, SystemInformation.SmallIconSize).ToBitmap();
					break;
					case 5006: // GoTo
						oBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.FileGoTo, SystemInformation.SmallIconSize).ToBitmap();
					break;
					case 5007: // Resend 
						oBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.File, SystemInformation.SmallIconSize).ToBitmap();
					break; 
					case 5008: // GotoEdit
						oBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.FileGoTo, SystemInformation.SmallIconSize).ToBitmap();
					break; 
				}
			}
			catch
			{
                m_Log.Add(4, "Exception " , "GetFileActionImage");
			}
			return oBitmap;
		}

        /// <summary>
        /// Saves the search box text to the recent-search list, using the workspace or folder key
        /// according to m_bSearchWorkspace.
        /// </summary>
        private void WriteRecentSearches()
        {
            string strText = m_oTextBoxX1.Text;
            // Nothing is saved after a user selection, for empty text, or when the text contains a
            // "\...\" segment.
            if (!m_bUserSelected && strText != "" && !strText.Contains("\\...\\"))
            {
                // Strip "\" from the search folder path
                strText = strText.TrimEnd('\\');

                // Write for recent workspace and folder list
                string strKeyName = "RecentWorkspaceSearches";
                // TrimEnd strips every trailing backslash, so "Work\Client\\" is stored as
                // "Work\Client".
                if(!m_bSearchWorkspace)
                    strKeyName = "RecentFolderSearches";

                RegistryHandler.WriteToMultiString(strKeyName, strText);
            }
        }

        /// <summary>
        /// Reads the recent-search list under the same key choice that WriteRecentSearches writes,
        /// so both follow the current m_bSearchWorkspace.
        /// </summary>
        private string[] GetRecentSearches()
        {
            string strKeyName = "RecentWorkspaceSearches";
            if (!m_bSearchWorkspace)
                strKeyName = "RecentFolderSearches";

            String[] arrStrings = RegistryHandler.ReadRecentSearches(strKeyName);
            
            return arrStrings;

        }

    }
}
