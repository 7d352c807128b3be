// Task_type numbers named in the Db namespace by the task classes that queue them.
using Com.Jaldenex.MobileMode.Interfaces;

namespace Com.Jaldenex.MobileMode.Db
{
    /// <summary>
    /// CheckedOutDocumentsTask queues each chunk of checked-out documents as a header task with the
    /// documents as its subtasks: the DocumentChunk task runs it.
    /// </summary>
    internal enum eTaskType
    {
        SYNCED_CHECKED_OUT_DOCUMENTS_ADD = SyncTaskType.DocumentChunk
    }
}
