using System;

namespace WorkSiteEmailManagement
{
    /// <summary>
    /// Class defining the event arguments for ApplicationMode changed
    /// </summary>
    public class ModuleStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the WorkSite application mode for mode-change events. It is set once in the
        /// constructor and read-only after that.
        /// </summary>
        private Com.Jaldenex.Worksite.iManExt.enumAppMode m_AppMode;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_appMode">application mode enum</param>
        public ModuleStateChangedEventArgs(
            Com.Jaldenex.Worksite.iManExt.enumAppMode _appMode)
        {
            m_AppMode = _appMode;
        }

        /// <summary>
        /// returns the changed applicaiton current mode
        /// </summary>
        public Com.Jaldenex.Worksite.iManExt.enumAppMode CurrentAppMode
        {
            get
            {
                return m_AppMode;
            }
        }
    }
}
