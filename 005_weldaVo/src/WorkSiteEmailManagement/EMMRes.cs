/*
 * Declares the enums and COM-visible interfaces through which the email management module is
 * driven and through which it raises dialog events. IEMMAutomation, IEMMAutomationEvents and
 * ISelectFilingLocation are IDispatch-only. External callers therefore reach their members by
 * DispId rather than by vtable slot, so those ids are a contract that must stay fixed. The
 * internal enums index email profile fields and encode filing status. The public enums select the
 * search, insert and link-folder modes passed through the automation methods.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace WorkSiteEmailManagement
{
    public enum ModuleStateContext
    {
        /// <summary>
        /// Unknown is -1, so default(ModuleStateContext) is EMOutlook, not Unknown. An unknown
        /// context must be assigned explicitly.
        /// </summary>
        Unknown = -1,
        EMOutlook = 0,
        EMDeskSite = 1,
    }

    internal enum DefaultEmailProfileFields
    {
        /// <summary>
        /// Members run from 0 to 9, and DefaultEmailProfileFieldsCount = 10 equals the number of
        /// fields before it, so it can size an array indexed by these values. A new field goes
        /// before the count, which then rises by one.
        /// </summary>
        Author = 0,
        Class = 1,
        Custom1 = 2,
        Custom2 = 3,
        Custom3 = 4, 
        Custom4 = 5,
        Description = 6,
        SubClass = 7,
        Custom29 = 8, 
        Custom30 = 9, 
        DefaultEmailProfileFieldsCount = 10,
    }

    internal enum FilingStatusCodes
    {
        /// <summary>
        /// StatusError is -1, which leaves StatusNone as the value of an unset FilingStatusCodes.
        /// </summary>
        StatusError = -1,
        StatusNone = 0,
        StatusQueued = 1,
        StatusFiled = 2,
        StatusSent = 3,
    }

      /// <summary>
      /// Late-bound callers bind to the DispId on each member, so changing or reusing an id changes
      /// which method they invoke.
      /// </summary>
      [Guid("529601C4-CE0C-4848-958C-2E2581985FB1")]
      [ComVisible(true)]
      [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]

      public interface IEMMAutomation
      {
          [DispId(1)]
          String GetRecentLocations();

          [DispId(2)]
          String GetSuggestedLocations();

          [DispId(3)]
          bool Private
          {
              [DispId(3)]
              get;

              [DispId(3)]
              set;
          }

          [DispId(4)]
          bool Delete
          {
              [DispId(4)]
              get;

              [DispId(4)]
              set;
          }

          [DispId(5)]
          bool Print
          {
              [DispId(5)]
              get;

              [DispId(5)]
              set;
          }

          [DispId(6)]

          void File();

          [DispId(7)]

          void CopyEmail();

          [DispId(8)]

          void MoveEmail();

          [DispId(9)]

          void CopyFolder();

          [DispId(10)]

          void MoveFolder();

          [DispId(11)]

          void AddDocument();

          [DispId(12)]

          void Properties();

          [DispId(13)]

          string[] WhereFiled();

          /// <summary>
          /// Overloads such as File() and File(object) carry separate DispIds (6 and 14) because
          /// dispatch lookup goes by id, not by argument list.
          /// </summary>
          [DispId(14)]

          void File(object destination);

          [DispId(15)]

          void Refresh();

          [DispId(16)]

          void CopyEmail(
              object destination);

          [DispId(17)]

          void MoveEmail(object destination);

          [DispId(18)]

          void CopyFolder(object destination);

          [DispId(19)]

          void MoveFolder(object destination);

          [DispId(20)]

          void ClearSuggestions();

          [DispId(21)]

          void ignore_user_email_for_suggestions(
              String emailAddress);

          [DispId(22)]

          String GetHighlightedSuggestion();

          /// <summary>
          /// The arrays cross as SAFEARRAYs of VARIANTs, and searchType crosses as its integer
          /// value.
          /// </summary>
          [DispId(23)]

          object[] Search(object[] databaseNames, String searchText, SearchType searchType);

          [DispId(24)]

          void SetDatabases(object[] databaseNames);

          [DispId(25)]

          void RemoveSuggestion(object selectedFolder);

          /// <summary>
          /// destinationFolder is passed by reference, so the method can write a folder back to the
          /// caller alongside the bool result.
          /// </summary>
          [DispId(26)]

          bool GetFileTo(ref object destinationFolder);

          [DispId(27)]

          void SetFileTo(object destinationFolder);

          [DispId(28)]

          void InsertWorkSiteAttachment(InsertType insertType, object documentObject);

          [DispId(29)]

          bool CreateLinkFolder(object outlookFolder, object destinationFolder, bool leaveMessagesInOutlookAfterFiling, bool fileAsPrivate, bool mapAllSubFolders);

          [DispId(30)]

          bool RemoveLinkFolder(object outlookFolder);

          [DispId(31)]

          bool ViewLinkFolder(object outlookFolder);      

          [DispId(32)]

          bool CreateNewLinkFolder(String newOutlookFolderName, object destinationFolder, bool leaveMessagesInOutlookAfterFiling, bool fileAsPrivate);
    
  }
      [Guid("7E7C97A7-702A-4798-83F5-1DB84526494D")]
      [ComVisible(true)]
      [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    

      public interface IEMMAutomationEvents
      {
          /// <summary>
          /// The event source's sink must implement both ids, and sender arrives as a plain object.
          /// </summary>
          [DispId(1)]
       
          void OnOpenSelectFilingLocationDialog(object sender);


          [DispId(2)]
       
          void OnCloseSelectFilingLocationDialog(object sender);



      }

      [Guid("C6006349-E31C-40A5-9377-56C9BED03E43")]
      [ComVisible(true)]
      [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
      public partial interface ISelectFilingLocation
      {
          /// <summary>
          /// SetFilingOptions and GetFilingOptions take the same four flags in the same order, and
          /// the getter writes them back through ref parameters.
          /// </summary>
          [DispId(1)]
          void SetFilingOptions(bool print, bool delete, bool fileAsPrivate, bool customOption);

          [DispId(2)]
          void SendFile();

          [DispId(3)]
          void SendOnly();

          [DispId(4)]
          void Cancel();

          [DispId(5)]
          void Browse();

          [DispId(6)]
          String GetRecentLocationsEx();

          [DispId(7)]
          String GetSuggestedLocationsEx();

          [DispId(8)]
          void RunWorkspaceSearch(String workspaceName);

          [DispId(9)]
          void RunFolderSearch(String folderName);

          /// <summary>
          /// This second SendFile overload has its own DispId, since dispatch cannot choose between
          /// overloads.
          /// </summary>
          [DispId(10)]
          void SendFile(object destination);

          [DispId(11)]
          void GetFilingOptions(ref bool print, ref bool delete, ref bool fileAsPrivate, ref bool customOption);

          [DispId(12)]
          void SetDatabasesEx(object[] databaseNames);
     


  
      
      }

    public enum SearchType
    {
        /// <summary>
        /// Workspace and Folder are single bits, though the enum has no Flags attribute.
        /// </summary>
        Workspace = 0x1,
        Folder = 0x2,
    }

    public enum InsertType
    {
        /// <summary>
        /// None is 0 and is the default. Url is 0x3, which equals Copy | Link numerically, so these
        /// values are distinct codes rather than bits to combine.
        /// </summary>
        None = 0,
        Copy = 0x1,
        Link = 0x2,
        Url = 0x3,
    }

    public enum LinkFolderType
    { //the types of Outlook Folder Link (often shortened to "link folder") operations
        /// <summary>
        /// Members have no explicit values, so they take 0 to 3 in declaration order. Reordering or
        /// inserting a member changes numbers that callers already hold.
        /// </summary>
        None,
        Create, //used to create an "Outlook Folder Link" ("link folder")
        Remove,  //used to remove an "Outlook Folder Link" ("link folder")
        View,  //used to view an "Outlook Folder Link" ("link folder")
    }
}
