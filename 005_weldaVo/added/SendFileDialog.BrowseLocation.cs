// A member of SendFileDialog that its files call: the browse for a filing
// location (the dialog's browse handlers in
// SendFileDialog.SendAndLocations.cs check the pick and keep the workspace's default e-mail folder; a folder picked is taken as it
// is), which is then listed.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using iManExt = Com.Jaldenex.Worksite.iManExt;
using iManExt2 = Com.Jaldenex.Worksite.iManExt2;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class SendFileDialog
    {
        /// <summary>
        /// Shows the browse dialog; a pick is listed (and selected) in the locations tree. False when the user cancelled or
        /// picked nothing usable. nAutoBrowse is the AutoBrowse setting the caller read (0 from the Browse button).
        /// </summary>
        private bool BrowseWorkSiteLocation(int nAutoBrowse = 0)
        {
            bBrowseCmdCancelled = false;
            objDefaultEmailFolder = null;
            iManExt.ContextItems context = null;
            try
            {
                iManExt.ICommand browseCmd = (iManExt.ICommand)new iManExt2.IManBrowseCmdClass();
                iManExt2.ICommandEventSource events = browseCmd as iManExt2.ICommandEventSource;
                if (events != null)
                {
                    events.OnCancel += new iManExt._ICommandEvents_OnCancelEventHandler(obrowseCmd_OnCancel);
                    events.PostOnOK += new iManExt._ICommandEvents_PostOnOKEventHandler(obrowseCmd_PostOnOK);
                }

                List<DispatchWrapper> sessions = new List<DispatchWrapper>();
                if (dms != null && dms.Sessions != null)
                {
                    foreach (IManSession session in dms.Sessions)
                        sessions.Add(new DispatchWrapper(session));
                }

                context = new iManExt.ContextItemsClass();
                context.Add(DalvaVel.Constants.SelectedNRTSessions, sessions.ToArray());
                context.Add(DalvaVel.Constants.ParentWindow, this.Handle);
                context.Add(DalvaVel.Constants.IManExt2_BrowseCmd_SelectableObjectTypes, new int[] { 32, 24, 55, 141 });
                context.Add(DalvaVel.Constants.IManExt2_BrowseCmd_WindowTitle, WorkSiteEmailManagement.Properties.Resources.titleSelectDestination);
                context.Add(DalvaVel.Constants.IManExt2_MultiFileSelection, false);
                browseCmd.Initialize(context);
                browseCmd.Execute();
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, ex.Message + ex.StackTrace, "SendFileDialog.BrowseWorkSiteLocation");
                return false;
            }

            // A workspace's pick is its default e-mail folder (PostOnOK finds it); a folder picked is the folder itself.
            object[] picked = bBrowseCmdCancelled ? null : context.Item(DalvaVel.Constants.IManExt2_BrowseCmd_SelectedObjects) as object[];
            IManFolder folder = objDefaultEmailFolder ?? (picked != null && picked.Length > 0 ? picked[picked.Length - 1] as IManDocumentFolder : null);
            if (bBrowseCmdCancelled || folder == null)
                return false;

            IManWorkspace workspace = folder.Workspace;
            string strClient = workspace != null ? Convert.ToString(workspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom1)) : string.Empty;
            string strMatter = workspace != null ? Convert.ToString(workspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom2)) : string.Empty;
            string strDisplayPath = GetDisplayPath(folder, folder.Database);
            // The pick replaces the listed locations: it becomes the first (selected) one.
            ClearAdvTreeWorkSpaceLocations();
            FillBrowseLocationsTreeView(strDisplayPath, strClient, strMatter, folder.FolderID.ToString(), folder, workspace != null ? (IManObject)workspace : folder);
            return true;
        }
    }
}
