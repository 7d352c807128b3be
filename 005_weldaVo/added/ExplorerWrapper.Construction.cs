// This part of ExplorerWrapper: its constructor (the explorer's events wired to the
// handlers the class has, the explorer counted by the background filers), the disconnection of those events, the
// Closed notification, the OIM command-bar buttons and the watch on Sent Items for mails to print once sent.
using System;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class ExplorerWrapper
    {
        /// <summary>Bits of RegistryHandler.GetCacheMode(): what is cached when the server is not reachable.</summary>
        [Flags]
        private enum CacheEMail
        {
            COPY = 1,
            MOVE = 2,
        }

        /// <summary>
        /// Wraps an Outlook explorer (null for the wrapper that serves inspectors opened without an explorer).
        /// </summary>
        public ExplorerWrapper(Outlook.Explorer explorer, RegistryHandler oRegistry, Debug log, Connect connect)
        {
            _explorer = explorer;
            registry = oRegistry;
            Log = log;
            m_oConnect = connect;
            _cnt = connect;
            applicationObject = connect != null ? connect.OutlookApplicationObject : null;
            id = explorer != null ? explorer.GetHashCode() : GetHashCode();
            m_OutlookVersion = (OutlookVersion)(connect != null ? connect.Version : 0);
            m_nInlineResponse = -1;
            s_nRefCount++;
            // The add-in's settings are read once, by the first wrapper (RetrieveSettings returns at once after that).
            registry.RetrieveSettings(log);

            if (explorer != null)
            {
                _explorerEvent = (Outlook.ExplorerEvents_10_Event)explorer;
                _explorerEvent.SelectionChange += new Outlook.ExplorerEvents_10_SelectionChangeEventHandler(explorer_SelectionChange);
                _explorerEvent.FolderSwitch += new Outlook.ExplorerEvents_10_FolderSwitchEventHandler(Explorer_FolderSwitch);
                _explorerEvent.Close += new Outlook.ExplorerEvents_10_CloseEventHandler(Explorer_ExplorerEvents_Event_Close);
                _explorerEvent.Activate += new Outlook.ExplorerEvents_10_ActivateEventHandler(ExplorerWrapper_Activate);
            }
            // The first look at the servers logs in to them (later looks wait for a refresh).
            m_bRefreshDMS = true;
            GetConnectedServers();
            // Each explorer counts for the background filers (the first starts them; the last to close stops them), for
            // those the settings do not disable (DisableInboxFiler, DisableSentFiler).
            if (explorer != null)
            {
                if (!registry.IsInboxFilerDisabled())
                    WorkSiteEmailManagement.CInboxFiler.Instance.Start(ref applicationObject, this, ref registry);
                if (!registry.IsSentFilerDisabled())
                    WorkSiteEmailManagement.CSentItemsFiler.Instance.Start(ref applicationObject, this, ref registry);
            }
        }

        private void DisconnectEvents()
        {
            try
            {
                if (_explorerEvent != null)
                {
                    _explorerEvent.SelectionChange -= new Outlook.ExplorerEvents_10_SelectionChangeEventHandler(explorer_SelectionChange);
                    _explorerEvent.FolderSwitch -= new Outlook.ExplorerEvents_10_FolderSwitchEventHandler(Explorer_FolderSwitch);
                    _explorerEvent.Close -= new Outlook.ExplorerEvents_10_CloseEventHandler(Explorer_ExplorerEvents_Event_Close);
                    _explorerEvent.Activate -= new Outlook.ExplorerEvents_10_ActivateEventHandler(ExplorerWrapper_Activate);
                    _explorerEvent = null;
                }
                if (OutboxItems != null)
                {
                    OutboxItems.ItemAdd -= new Outlook.ItemsEvents_ItemAddEventHandler(OutboxItems_AddEx);
                    OutboxItems = null;
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "Exception: " + e.Message, "ExplorerWrapper.DisconnectEvents");
            }
        }

        /// <summary>Tells the subscribers of Explorer_Closed that this explorer closed.</summary>
        private void OnClose()
        {
            if (Explorer_Closed != null)
                Explorer_Closed(this, EventArgs.Empty);
        }

        /// <summary>A mail sent with "print" is printed when it reaches Sent Items (watched once for all explorers).</summary>
        private void AdviseToSentItemToPrint()
        {
            if (s_bMonitorEMailsToPrint || applicationObject == null)
                return;
            SentItems = ((Outlook._Application)applicationObject).Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderSentMail).Items;
            SentItems.ItemAdd += new Outlook.ItemsEvents_ItemAddEventHandler(SentItems_Add);
            s_bMonitorEMailsToPrint = true;
        }

        private void AddRegisterServerButton(ref CommandBar bar)
        {
            btnRegisterServer = AddOIMButton(bar, WorkSiteEmailManagement.Properties.Resources.labelRegisterUnregisterServer);
            if (btnRegisterServer != null)
                btnRegisterServer.Click += new _CommandBarButtonEvents_ClickEventHandler(OnRegisterWorkSiteServer);
        }

        private void AddEmailProfileDefaultsButton(ref CommandBar bar)
        {
            btnEmailProfileDefaults = AddOIMButton(bar, WorkSiteEmailManagement.Properties.Resources.labelEmailProfileDefaults);
            if (btnEmailProfileDefaults != null)
                btnEmailProfileDefaults.Click += new _CommandBarButtonEvents_ClickEventHandler(OnEmailProfileDefaults);
        }

        private void AddSaveToWorkSiteButton(ref CommandBar bar)
        {
            btnSaveToWorkSite = AddOIMButton(bar, WorkSiteEmailManagement.Properties.Resources.labelSaveToWorkSite);
            if (btnSaveToWorkSite != null)
                btnSaveToWorkSite.Click += new _CommandBarButtonEvents_ClickEventHandler(OnSaveToWorkSiteClick);
        }

        private static CommandBarButton AddOIMButton(CommandBar bar, string caption)
        {
            CommandBarButton button = (CommandBarButton)bar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            button.Caption = caption;
            button.Style = MsoButtonStyle.msoButtonCaption;
            button.Visible = true;
            return button;
        }
    }
}
