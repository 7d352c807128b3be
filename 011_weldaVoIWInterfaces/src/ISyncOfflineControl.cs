/*
 * Describes a control that shows offline documents in groups by age, in use, or in conflict, and
 * raises events asking its host to sync, delete, open or unlock one document.
 */
using System;
using System.Collections.Generic;

namespace weldaVo.IWInterfaces
{
    public interface ISyncOfflineControl
    {
        string ApplicationName { get; set; }
        IWOptions WOptions { get; set; }

        Dictionary<IWDocument, IWDocument> DocsToday { get; set; }

        Dictionary<IWDocument, IWDocument> DocsThisWeek { get; set; }
        Dictionary<IWDocument, IWDocument> DocsLastWeek { get; set; }
        Dictionary<IWDocument, IWDocument> DocsOlder { get; set; }
        Dictionary<IWDocument, IWDocument> DocsInUse { get; set; }
        /// <summary>
        /// Unlike the other groups, each document here maps to a string rather than to a second
        /// document.
        /// </summary>
        Dictionary<IWDocument, string> DocsHasConflict { get; set; }

        void Reset();

        event SyncOfflineEventHandler SyncOfflineDocument;
        event SyncOfflineEventHandler DeleteOfflineDocument;
        event SyncOfflineEventHandler OpenOfflineDocument;
        event SyncOfflineEventHandler UnlockOfflineDocument;

        /// <summary>
        /// Takes plain EventArgs, unlike the four document events above, so it carries no document.
        /// </summary>
        event EventHandler RefreshView;

        /// <summary>
        /// Updates the view once the offline documents have been added.
        /// </summary>
        void UpdateView();
    }
}
