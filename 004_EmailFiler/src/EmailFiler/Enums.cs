using System;
using System.Linq;

namespace EmailFiler
{
    /// <summary>
    /// Enum used in Dedupe to tell whether the date pushed into the listbox is a process item or a skip item or a dupe item
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// The item is one to process, skip or treat as a duplicate.
        /// </summary>
        IsProcessItem,
        IsSkipItem,
        IsDupItem
    }

    /// <summary>
    /// Enum for the different types of send/receives
    /// </summary>
    public enum MsgType
    {
        /// <summary>
        /// The explicit values may be stored or passed as numbers, so they must not be renumbered.
        /// </summary>
        SingleMessage = 0,
        MultiMessage = 1,
        AllMessage = 2
    }

    /// <summary>
    /// Enum for batch states
    /// </summary>
    public enum BatchState
    {
        /// <summary>
        /// States of a batch run, including pause, cancel and the duplicate-handling steps.
        /// </summary>
        State_UnInitialized,
        State_CancelClicked,
        State_IsDone,
        State_IsErr,
        State_DeleteDupes,
        State_ShowingDupMessage,
        State_ProcessItems,
        State_Paused
    }

    //Outlook version numbers
    internal enum OutlookVersions
    {
        /// <summary>
        /// Major version numbers as Outlook reports them; the name of the last entry does not match
        /// any released version.
        /// </summary>
        Outlook2010 = 14,
        Outlook2013 = 15,
        Outlook2015 =16 
    }

    /// <summary>
    /// Enum for the results returned from File dialogs
    /// </summary>
    public enum DlgButton
    {
        /// <summary>
        /// Starts at 1, so a value of 0 is not a button.
        /// </summary>
        dbButtonRetry = 1,
        dbButtonSkip,
        dbButtonCancel
    }
}
