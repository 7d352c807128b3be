/*
 * Disposable workspace search presenter that adds recent and suggested filing locations, each held
 * as an array of Hashtables.
 */
namespace weldaVo.IWInterfaces
{
    using System;
    using System.Collections;

    public interface IWFilingSuggestionPresenter : IWWorkspaceSearchPresenter, IDisposable
    {
        #region C++ Interfaces
        /* Interface required by C++ client FILING_SUGGESTION_PRESENTER */
        Hashtable[] RecentLocations { get; set; }

        Hashtable[] SuggestedLocations { get; set; }
        #endregion
    }
}
