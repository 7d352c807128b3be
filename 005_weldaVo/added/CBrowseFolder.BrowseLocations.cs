// CBrowseFolder.BrowseLocations: shows the command host's browse dialog over the
// connected sessions; the dialog's PostOnOK/OnCancel handlers in CBrowseFolder.cs check the pick and keep it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using iManExt = Com.Jaldenex.Worksite.iManExt;
using iManExt2 = Com.Jaldenex.Worksite.iManExt2;

namespace DalvaVel
{
    partial class CBrowseFolder
    {
        /// <summary>The folder the user picked (a workspace resolves to its e-mail folder), or null when cancelled.</summary>
        public IManObject BrowseLocations(string title, bool bOffSite)
        {
            m_bOffSite = bOffSite;
            m_bBrowseCancelled = false;
            m_oFilingFolder = null;
            try
            {
                iManExt.ICommand browseCmd = (iManExt.ICommand)new iManExt2.IManBrowseCmdClass();
                iManExt2.ICommandEventSource events = browseCmd as iManExt2.ICommandEventSource;
                if (events != null)
                {
                    events.OnCancel += new iManExt._ICommandEvents_OnCancelEventHandler(browseCmd_OnCancel);
                    events.PostOnOK += new iManExt._ICommandEvents_PostOnOKEventHandler(browseCmd_PostOnOK);
                }

                List<DispatchWrapper> sessions = new List<DispatchWrapper>();
                if (m_oDms != null && m_oDms.Sessions != null)
                {
                    foreach (IManSession session in m_oDms.Sessions)
                        sessions.Add(new DispatchWrapper(session));
                }

                iManExt.ContextItems context = new iManExt.ContextItemsClass();
                context.Add(Constants.SelectedNRTSessions, sessions.ToArray());
                context.Add(Constants.ParentWindow, m_oWnd.Handle);
                context.Add(Constants.IManExt2_BrowseCmd_SelectableObjectTypes, new int[] { 32, 24, 55, 141 });
                context.Add(Constants.IManExt2_BrowseCmd_WindowTitle, title);
                context.Add(Constants.IManExt2_MultiFileSelection, false);
                context.Add(Constants.OFFSITE, bOffSite);
                browseCmd.Initialize(context);
                browseCmd.Execute();
            }
            catch (Exception ex)
            {
                m_Log.Add(0, ex.Message + ex.StackTrace, "CBrowseFolder.BrowseLocations");
            }
            return m_bBrowseCancelled ? null : m_oFilingFolder;
        }
    }
}
