// The rest of Connect: OnStartupComplete makes the tables of open mails, wires Outlook's
// explorers, inspectors and ItemSend to the add-in; OnDisconnection undoes it; HookFolderEvents hooks the folder events
// of the mailbox stores folder linking works on; HookNewFolderAction is the ribbon's New Folder command.
using System;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class Connect
    {
        public void OnStartupComplete(ref Array custom)
        {
            try
            {
                m_namespace = ((Outlook._Application)applicationObject).GetNamespace("MAPI");
                // The open mails the add-in keeps track of (by the mail's hash code): their place and their wrappers.
                openMailItemObjects = new System.Collections.Hashtable();
                if (activeInspectorItems == null)
                    activeInspectorItems = new System.Collections.Hashtable(50);
                activeExplorers = new ActiveExplorers(Log);

                explorers = ((Outlook._Application)applicationObject).Explorers;
                ((Outlook.ExplorersEvents_Event)explorers).NewExplorer += new Outlook.ExplorersEvents_NewExplorerEventHandler(Explorers_NewExplorer);
                inspectors = ((Outlook._Application)applicationObject).Inspectors;
                ((Outlook.InspectorsEvents_Event)inspectors).NewInspector += new Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
                ((Outlook.ApplicationEvents_11_Event)applicationObject).ItemSend += new Outlook.ApplicationEvents_11_ItemSendEventHandler(applicationObject_ItemSend);
                ((Outlook.NameSpaceEvents_Event)m_namespace).OptionsPagesAdd += new Outlook.NameSpaceEvents_OptionsPagesAddEventHandler(m_namespace_OptionsPagesAdd);

                // The explorers open before the add-in loaded get their wrappers now.
                foreach (Outlook.Explorer explorer in explorers)
                {
                    activeExplorers.Add(explorer, registry, this);
                }

                Log.Add(LogType.Verbose, "OnStartupComplete - done", "Connect");
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.OnStartupComplete");
            }
        }

        public void OnDisconnection(Extensibility.ext_DisconnectMode RemoveMode, ref Array custom)
        {
            try
            {
                if (explorers != null)
                    ((Outlook.ExplorersEvents_Event)explorers).NewExplorer -= new Outlook.ExplorersEvents_NewExplorerEventHandler(Explorers_NewExplorer);
                if (inspectors != null)
                    ((Outlook.InspectorsEvents_Event)inspectors).NewInspector -= new Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
                if (applicationObject != null)
                    ((Outlook.ApplicationEvents_11_Event)applicationObject).ItemSend -= new Outlook.ApplicationEvents_11_ItemSendEventHandler(applicationObject_ItemSend);
                if (m_namespace != null)
                    ((Outlook.NameSpaceEvents_Event)m_namespace).OptionsPagesAdd -= new Outlook.NameSpaceEvents_OptionsPagesAddEventHandler(m_namespace_OptionsPagesAdd);
                ClearSubscribeItemAddEvent();
                foreach (StoreWithFolderEventHooks hooks in storesWithFolderEventHooks.Values)
                {
                    if (hooks.FolderEventHooksRegistered && hooks.Store != null)
                    {
                        hooks.Store.OnFolderCreated -= new Redemption.IRDOStoreEvents_OnFolderCreatedEventHandler(exchMailStore_OnFolderCreated);
                        hooks.Store.OnFolderDeleted -= new Redemption.IRDOStoreEvents_OnFolderDeletedEventHandler(exchMailStore_OnFolderDeleted);
                        hooks.Store.OnFolderMovedEx -= new Redemption.IRDOStoreEvents_OnFolderMovedExEventHandler(exchMailStore_OnFolderMovedEx);
                    }
                }
                storesWithFolderEventHooks.Clear();
                if (Log != null)
                {
                    Log.Add(LogType.Verbose, "OnDisconnection - " + RemoveMode, "Connect");
                    Log.Close();
                }
            }
            catch (Exception)
            {
            }
            explorers = null;
            inspectors = null;
            activeExplorers = null;
            Instance = null;
        }

        /// <summary>
        /// The user's New Folder command (the ribbon repurposes it): the folder created next was made on this machine, so
        /// exchMailStore_OnFolderCreated offers to link it. Outlook still creates the folder.
        /// </summary>
        public void HookNewFolderAction(IRibbonControl control, ref bool CancelDefault)
        {
            CancelDefault = false;
            _newFolderAction = true;
        }

        /// <summary>
        /// Hooks folder created, deleted and moved on each mailbox store folder linking works on (the primary mailbox,
        /// delegate mailboxes and, when the archive check is on, archive mailboxes).
        /// </summary>
        internal void HookFolderEvents()
        {
            try
            {
                if (!GetRDOSession())
                    return;
                bool bIncludeArchive = registry != null && registry.getEnableArchiveMBCheck();
                foreach (Redemption.RDOStore rdoStore in m_rdoSession.Stores)
                {
                    Redemption.RDOStore store = rdoStore;
                    bool bHook;
                    if (!IsAllowedStore(ref store, bIncludeArchive, out bHook))
                        continue;
                    string sStoreID = store.EntryID;
                    if (storesWithFolderEventHooks.ContainsKey(sStoreID))
                        continue;
                    if (bHook)
                    {
                        store.OnFolderCreated += new Redemption.IRDOStoreEvents_OnFolderCreatedEventHandler(exchMailStore_OnFolderCreated);
                        store.OnFolderDeleted += new Redemption.IRDOStoreEvents_OnFolderDeletedEventHandler(exchMailStore_OnFolderDeleted);
                        store.OnFolderMovedEx += new Redemption.IRDOStoreEvents_OnFolderMovedExEventHandler(exchMailStore_OnFolderMovedEx);
                    }
                    storesWithFolderEventHooks.Add(sStoreID, new StoreWithFolderEventHooks(bHook, store));
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.HookFolderEvents");
            }
        }
    }
}
