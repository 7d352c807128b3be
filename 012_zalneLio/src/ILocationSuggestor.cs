using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace zalneLio
{
    /// <summary>
    /// Interface to access location suggestor (EFS) functionality
    /// </summary>
    [
    ComVisible(true),
    Guid("3C386458-60F8-4ac7-A64E-9DD5DBBE6C52")
    ]
    public interface ILocationSuggestor
    {
        /// <summary>
        /// Saves information into the EFS database.
        /// </summary>
        [ComVisible(false)] int CacheEmailMetaData(Hashtable[] htParams);

        /// <summary>
        /// Hashtable members are hidden from COM. COM clients use the underscore-prefixed forms,
        /// which exchange XML strings instead.
        /// </summary>
        [ComVisible(false)] Hashtable[] GetHistoricalSuggestions(Hashtable htEmailMetadata);

        [ComVisible(false)] Hashtable[] GetLastFrequentLocations(int iMaxRows);

        /// <summary>
        /// Deletes all the contents in the DB.
        /// Returns 0 for success and 1 for failure.
        /// </summary>
        int ResetFullHistory();

        /// <summary>
        /// Deletes all the contents in the DB before the specified Date.
        /// Returns 0 for success and 1 for failure.
        /// </summary>
        int ResetHistory(System.DateTime dtDate);

        /// <summary>
        /// Updates the number of times user has clicked a suggestion.
        /// Returns success/failure 0/1
        /// </summary>
        int UpdateUserHits(string moniker);

        /// <summary>
        /// Saves information into the EFS database.
        /// </summary>
        int _CacheEmailMetaData(string sXmlParams);

        /// <summary>
        /// Only luggagetag, convthread and actors under an emailmetadata root are used. The result
        /// is a locations XML string.
        /// </summary>
        string _GetHistoricalSuggestions(string sXmlEmailMetadata);

        /// <summary>
        /// Returns the same locations XML shape as _GetHistoricalSuggestions.
        /// </summary>
        string _GetLastFrequentLocations(int iMaxRows);

        /// <summary>
        /// Only this deletion overload is exposed. The plain DeleteLocation is not declared on any
        /// interface.
        /// </summary>
        int _DeleteLocation(string folderName, string workSpaceName, string databaseName);
    }

    /// <summary>
    /// Interface to access location suggestor (EFS) functionality.
    /// </summary>
    [
    ComVisible(true),
    Guid("10843866-A809-4f72-A314-6FE8BA79C9CE")
    ]
    public interface ILocationSuggestor2 : ILocationSuggestor
    {
        /// <summary>
        /// Each interface version extends the previous one under its own GUID. Members are added
        /// only in a new derived interface, so existing COM clients keep their layout.
        /// </summary>
        [ComVisible(false)] int RemoveSuggestion(Hashtable htParams);

        int _RemoveSuggestion(string sXmlParams);
    }

    /// <summary>
    /// Interface to access location suggestor (EFS) functionality.
    /// </summary>
    [
    ComVisible(true),
    Guid("7DE13158-8C96-4636-89E3-ADCEC792FF35")
    ]
    public interface ILocationSuggestor3 : ILocationSuggestor2
    {
        [ComVisible(false)] int UpdateLocation(Hashtable htParams);

        /// <summary>
        /// Reads capitalised element names (Moniker, WorkSpaceName, FolderName, Client, Matter)
        /// under an emailmetadata root.
        /// </summary>
        int _UpdateLocation(string sXmlParams);

        [ComVisible(false)] int SynchDatabaseWithWorkSite(Hashtable htParams);

        int _SynchDatabaseWithWorkSite(string sXmlParams);
    }

    /// <summary>
    /// Interface to access location suggestor (EFS) functionality.
    /// </summary>
    [
    ComVisible(true),
    Guid("EFB4F9EA-0F6E-47F7-B34D-8E3AC7EF1EAE")
    ]
    public interface ILocationSuggestor4 : ILocationSuggestor3
    {
        /// <summary>
        /// This is the newest interface and the one efsBusinessObject implements. New members
        /// belong in a further derived interface, not here.
        /// </summary>
        [ComVisible(false)] Hashtable[] GetLocations();

        string _GetLocations();
    }
}
