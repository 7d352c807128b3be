using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Search
{
    /// <summary>
    /// General
    /// </summary>
    interface ISearchPreference
    {
        /// <summary>
        ///Apply all changes
        /// </summary>
        void ApplyChanges();

        /// <summary>
        /// set the current session
        /// </summary>
        void SetCurrentSession(IManSession _session);

        /// <summary>
        /// load the controls of preference page
        /// </summary>
        void LoadControl();

    }
}
