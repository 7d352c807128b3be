using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Search
{
    /// <summary>
    /// Pubic interface defined by the keyword processor.
    /// </summary>
    [ComVisible(true), Guid("C7E9250A-D451-436b-B2E8-DDE74348C948"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSKeywordParser
    {
        /// <summary>
        /// Access to profile search parameters.
        /// </summary>
        IManProfileSearchParameters ProfileSearchParameters { get; }

        /// <summary>
        /// Access to workspace search parameters.
        /// </summary>
        IManWorkspaceSearchParameters WorkspaceSearchParameters { get; }

        /// <summary>
        /// weldaVo session.
        /// </summary>
        IManSession Session { get; set; }

        /// <summary>
        /// weldaVo DMS object.
        /// </summary>
        IManDMS DMSObject { get; set; }

        /// <summary>
        /// On the return value, tells whether we are checked out files search.
        /// </summary>
        bool IsCheckedOutSearch{ get; }

        /// <summary>
        /// On the return value, tells whether we are worklist search.
        /// </summary>
        bool IsWorklistSearch { get; }

        /// <summary>
        /// On the return value, tells whether we are workspace search.
        /// </summary>
        bool IsWorkspaceSearch { get; }

        /// <summary>
        /// Scope where user wants to search.
        /// </summary>
        IManObject ScopeObject { get; set; }

        /// <summary>
        /// Database to search.
        /// </summary>
        IManStrings IManDatabases { get; }

        /// <summary>
        /// To parse the query, the main routine of this class.
        /// </summary>
        /// <param name="strSearchText">Search text to parse.</param>
        /// <param name="preferredDb">Preferred database</param>
        /// <param name="bEmailOnlySearch">True if email only search.</param>
        /// <param name="bFirstPassOnly">Tells execute the process on first pass only.</param>
        /// <param name="strTypeSearch">Type of search requested.</param>
        /// <param name="bQuickSearch">True if quick search.</param>
        void ParseQuery(string strSearchText, IManDatabase preferredDb, ref bool bEmailOnlySearch, bool bFirstPassOnly, string strTypeSearch, bool bQuickSearch);

        /// <summary>
        /// Gets or sets type of search.
        /// </summary>
        ParserSearchType SearchType { get; set; }

        /// <summary>
        /// Gets query search type.
        /// </summary>
        ParserSearchType QuerySearchType { get; }

        /// <summary>
        /// Tells whether we ignore the type search.
        /// </summary>
        bool IsTypeIgnored{ get; set;}

        /// <summary>
        /// Search parameters in profile search.
        /// </summary>
        IManProfileSearchParameters QuerySearchParameters { get; }

        /// <summary>
        /// Returns ture if the query is action command.
        /// </summary>
        bool IsActionCommand { get; }

        /// <summary>
        /// Returns true if the query is any of action commands that performs action on latest version.
        /// </summary>
        bool IsActionCommandOnLatestVersion { get;}

        /// <summary>
        /// Returns the database to fire the action command.
        /// </summary>
        string ActionDatabase { get;}

    }

    /// <summary>
    /// Type of search supported by the parser.
    /// </summary>
    [ComVisible(true), Guid("98B9DDBB-94CC-48f2-885E-81890D4310E9")]
    public enum ParserSearchType
    {
        /// <summary>
        ///  Used internally and is result of misinterpretation of token.
        /// </summary>
        imSearchTypeUnknown,

        /// <summary>
        /// Document search.
        /// </summary>
        imSearchTypeDocument,

        /// <summary>
        /// Email search.
        /// </summary>
        imSearchTypeEmail,

        /// <summary>
        /// Workspace search.
        /// </summary>
        imSearchTypeWorkspace,

        /// <summary>
        /// Any object type.
        /// </summary>
        imSearchTypeAny,
    }

    /// <summary>
    /// Parser token struct.
    /// </summary>
    public struct ParserToken
    {
        /// <summary>
        /// Token data.
        /// </summary>
        public string token;

        /// <summary>
        /// If token is an operator tells which one.
        /// </summary>
        public bool bIsOperator;

        /// <summary>
        /// TRUEY for pure full text search token.
        /// </summary>
        public bool bIsFullText;

        /// <summary>
        /// TRUEY for field text in which field value is enclosed.
        /// </summary>
        public bool bIsFieldTextValueEnclosed;

        /// <summary>
        /// Tells the index in user's query.
        /// </summary>
        public int posIndex;

        /// <summary>
        /// Parsed query.
        /// </summary>
        public string parsedQuery;
    }
}
