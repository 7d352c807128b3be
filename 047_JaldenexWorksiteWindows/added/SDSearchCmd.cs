// The command that opens the Miner search window, as its caller
// (041 WESMainForm.LaunchMiner / keeper_LaunchMinerSearch) uses it: Initialize with the client's
// ContextItems (NRTDMS, NRTSession, SelectedNRTSessions, SelectedIManSession, IManExtSearch.WESClient,
// IManExtSearch.SearchString or SDSearchCmd.ScopeObject, NewInstance), Update (Status 0 when a session is
// given), Execute (opens the window through WSMinerFactory and hands back its keeper as
// IManExtSearch.SearchKeeper). The window reads the search string or scope from the contexts when it loads.
using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;
using Jaldenex.Worksite.Windows;

namespace Com.Jaldenex.Worksite.Search
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("IManExtSearch.SDSearchCmd")]
    public class SDSearchCmd : ICommand
    {
        private const string SearchKeeperItem = "IManExtSearch.SearchKeeper";

        public string Name { get; set; } = "IManExtSearch.SDSearchCmd";
        public string Title { get; set; }
        public CommandType Type { get; set; } = CommandType.nrStandardCommand;
        public string MenuText { get; set; } = global::Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.IDS_SEARCH_DOCUMENTS;
        public int Status { get; set; } = (int)CommandStatus.nrDisabledCommand;
        public string HelpText { get; set; } = global::Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.IDS_SEARCH_DOCUMENTS;
        public string HelpFile { get; set; }
        public int HelpID { get; set; }
        public object Bitmap { get; set; }
        public int Accelerator { get; set; }
        public int Options { get; set; }
        public Commands SubCommands { get; set; }
        public ContextItems Context { get; private set; }

        public void Initialize(ContextItems Context)
        {
            this.Context = Context;
        }

        /// <summary>Enabled when the client gives a session to search in.</summary>
        public void Update()
        {
            object[] sessions = Context?.Item(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSelectedNRTSessions) as object[];
            bool hasSession = (sessions != null && sessions.Length > 0)
                || Context?.Item(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSelectedIManSession) != null;
            Status = hasSession ? (int)CommandStatus.nrActiveCommand : (int)CommandStatus.nrDisabledCommand;
        }

        /// <summary>
        /// Opens a new Miner window (replacing the one open before) and puts its keeper into the contexts.
        /// The window stays open after the command returns.
        /// </summary>
        public void Execute()
        {
            WSMinerForm form = WSMinerFactory.GetMinerFactory(Context).Miner;
            Context.Add(SearchKeeperItem, form.Keeper);
            form.Show();
        }
    }
}
