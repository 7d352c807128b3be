/*
 * Declares the history activity codes and two COM-visible history record interfaces, one with
 * activity details and one that adds only a user string.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    public enum IWDocumentHistoryType : int
    {
        /// <summary>
        /// Codes are numbered in order from this zero, so ViewThumbNail is 31; inserting a member
        /// in the middle renumbers every later code and changes what stored or COM-passed values
        /// mean.
        /// </summary>
        iwHistoryLaunch = 0,
        iwHistoryView,
        iwHistoryCheckOut,
        iwHistoryCheckin,
        iwHistoryEditProfile,
        iwHistoryCloseDoc,
        iwHistoryNewDoc,
        iwHistoryNewVersion,
        iwHistoryChangeSecurity,
        iwHistoryCopyDoc,
        iwHistoryPrint,
        iwHistoryMail,
        iwHistoryEchoSync,
        iwHistoryDeleteDoc,
        iwHistoryPurgeDoc,
        iwHistoryArchiveDoc,
        iwHistoryRestoreDoc,
        iwHistoryReleaseDoc,
        iwHistoryExport,
        iwHistoryModify,
        iwHistoryEditTime,
        iwHistoryShred,
        iwHistoryDeclare,
        iwHistoryMigrate,
        iwHistoryUndeclare,
        iwHistoryReconcile,
        iwHistoryRemoveFromFolder,
        iwHistoryDeleteFolder,
        iwHistoryWorkflowEvent,
        iwHistoryWorkfolowAttach,
        iwHistoryWorkflowDetach,
        iwHistoryViewThumbNail
    }

    [ComVisible(true)]
    [Guid("1A9EBDD4-3FF4-45F9-9756-E9986C1AAE42")]
    public interface IWDocumentHistory
    {
        /// <summary>
        /// activity_code holds an IWDocumentHistoryType, and pages_printed and duration carry the
        /// numeric details of that activity.
        /// </summary>
        IWDocumentHistoryType activity_code { get; set; }
        string application { get; set; }
        string comments { get; set; }
        string location { get; set; }
        Int32 pages_printed { get; set; }
        Int64 duration { get; set; }
    }

    /// <summary>
    /// IWDocumentHistory2 does not extend IWDocumentHistory and has its own Guid, so a caller that
    /// needs user queries for this interface separately.
    /// </summary>
    [ComVisible(true)]
    [Guid("30974513-C554-4768-B5EA-EB101878BB40")]
    public interface IWDocumentHistory2
    {
        string user { get; set; }
    }
}
