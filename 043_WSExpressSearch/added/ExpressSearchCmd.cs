// The command that opens the express search window, as its caller
// (041 WESMainForm.LaunchExpressSearch / keeper_LaunchExpressSearch) uses it: Initialize with the client's
// ContextItems (NRTDMS, SelectedNRTSessions, SelectedIManSession, IManExtSearch.SearchString, SelectedIManObject,
// NewInstance), Update (Status 0 when a session is given), Execute (opens the window through WSQuickSearchFactory
// and hands back its keeper as IManExtSearch.SearchKeeper).
using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;
using WorkSiteExpressSearch;

namespace Com.Jaldenex.Worksite.Search
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("IManExtSearch.ExpressSearchCmd")]
    public class ExpressSearchCmd : ICommand
    {
        private const string SearchKeeperItem = "IManExtSearch.SearchKeeper";
        private const string NewInstanceItem = "NewInstance";

        public string Name { get; set; } = "IManExtSearch.ExpressSearchCmd";
        public string Title { get; set; }
        public CommandType Type { get; set; } = CommandType.nrStandardCommand;
        public string MenuText { get; set; } = WorkSiteExpressSearch.Properties.LocalizableResources.IDS_WORKSITE_EXPRESS_SEARCH;
        public int Status { get; set; } = (int)CommandStatus.nrDisabledCommand;
        public string HelpText { get; set; } = WorkSiteExpressSearch.Properties.LocalizableResources.IDS_WORKSITE_EXPRESS_SEARCH;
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
            object[] sessions = Context?.Item(WSExpressSearch.ContextItemNames.SelectedNRTSessions) as object[];
            bool hasSession = (sessions != null && sessions.Length > 0)
                || Context?.Item(WSExpressSearch.ContextItemNames.SelectedIManSession) != null;
            Status = hasSession ? (int)CommandStatus.nrActiveCommand : (int)CommandStatus.nrDisabledCommand;
        }

        /// <summary>
        /// Opens a new express search window (replacing the one open before) and puts its keeper into the
        /// contexts. The window stays open after the command returns; text carried over from the other
        /// search window (NewInstance false) is searched at once.
        /// </summary>
        public void Execute()
        {
            object newInstance = Context.Item(NewInstanceItem);
            WSExpressSearch.Common._bNewInstance = !(newInstance is bool) || (bool)newInstance;
            QuickSearchMainForm form = WSQuickSearchFactory.GetQuickSearchFactory(Context).QuickSearcher;
            Context.Add(SearchKeeperItem, form.Keeper);
            form.Show();
            form.BringAppToFront();
        }
    }
}
