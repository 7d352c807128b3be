/*
 * Groups an entry ID, a search key and a GUID set by the constructor; only GUID can be changed
 * from outside afterwards.
 */
using System;

class EmailReqKeys
{
    public string EntryID { get; private set; } = string.Empty;
    public string SearchKey { get; private set; } = string.Empty;
    public Guid GUID { get; set; } = Guid.Empty;

    public EmailReqKeys(string entryID, string searchKey, Guid guid)
    {
        EntryID = entryID;
        SearchKey = searchKey;
        GUID = guid;
    }
}
