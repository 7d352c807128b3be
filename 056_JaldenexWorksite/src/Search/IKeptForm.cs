using System;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Search
{
    /// <summary>
    /// After adding the Design to WSKF, Each form should have a way to instant the serach
    /// after WSKF command is issued earlier the Serach window was created and the search 
    /// always happened leagay.exe now with design the object can be created but the search 
    /// can should only happen when the user press the search logo.
    /// This interface is used to overload the property so that client form can handle it.
    /// </summary>
    public interface IKeptForm
    {
        /// <summary>
        /// WorkSite search type of this kept form.
        /// </summary>
        SearchFormKeeper.WorkSiteSearchType WorkSiteSearchType { get;}

        /// <summary>
        /// Shutdown (close) the application.
        /// </summary>
        /// <returns>winform states if the shutdown was a success or a failure.</returns>
        bool ShutDown();

        /// <summary>
        /// Check of search window can be shut down.
        /// </summary>
        bool CanShutDown();

        /// <summary>
        /// Refresh the Document list and Properties display.
        /// </summary>
        void RefreshDocuments(object objDocument);

        /// <summary>
        /// To bring the app so that,(if it has been kept from its scope) again active and to front.
        /// </summary>
        void BringAppToFront();

        /// <summary>
        /// Clear the default database list so that add-on will load it again
        /// </summary>
        void ClearDefaultDatabases();

        /// <summary>
        /// set the IManSession and Search Scope object for the search windows
        /// </summary>
        /// <param name="imanObject">IManObject pointer in a long type</param>
        /// <param name="imanSession">IManSession pointer in a long type</param>
        void SearchScope(object imanObject, object imanSession);

        /// <summary>
        /// Switch to other search window.
        /// </summary>
        event EventHandler SwitchToOtherSearch;

        /// <summary>
        /// After user changes settings from Tools>Options, we need to Reingerstate the comboboxes again, so need to know from which search app the changes were done.
        /// </summary>
        event EventHandler RefreshSettings;
    }

}
