using Com.Jaldenex.Worksite.iManExt;
namespace WorkSiteExpressSearch
{
    /// <summary>
    /// Keeps one search window for the process; a call with contexts replaces the current window
    /// with a new one.
    /// </summary>
    public class WSQuickSearchFactory
    {
        #region Instance member
        /// <summary>
        /// Locking on a Type object makes the lock reachable by any code that locks on the same
        /// Type.
        /// </summary>
        private static object _classLock = typeof(WSQuickSearchFactory);

        private static WSQuickSearchFactory _factory;

        private QuickSearchMainForm _qs;

        #endregion

        #region constructor

        /// <summary>
        /// Construct
        /// </summary>
        private WSQuickSearchFactory(ContextItems contexts)
        {
            if (null != contexts)
            {
                // try to close instance first
                if (null != _qs)
                {
                    _qs.ShutDown();
                    _qs.Dispose();
                }
                _qs = new QuickSearchMainForm(contexts);
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Get a Quick search window
        /// </summary>
        /// <returns></returns>
        public static WSQuickSearchFactory GetQuickSearchFactory()
        {
            lock (_classLock)
            {
                if (_factory == null)
                {
                    // Made without contexts, so no window is created; a later call with contexts
                    // is needed to create one.
                    _factory = new WSQuickSearchFactory(null);
                }
                return _factory;
            }            
        }
        /// <summary>
        /// Get a Quick search window
        /// </summary>
        /// <param name="contexts">context itmes</param>
        /// <returns></returns>
        public static WSQuickSearchFactory GetQuickSearchFactory(ContextItems contexts)
        {
            lock (_classLock)
            {
                // if factory is null, create new one
                if (_factory == null)
                {
                    _factory = new WSQuickSearchFactory(contexts);
                }
                else if (null != contexts)// if contexts is null , return current instance
                { // if contexts is not null, need to process parameters fisrt
                    // try to close instance if it's not null
                    if (null != _factory.QuickSearcher)
                    {
                        // The old window is shut down and disposed before the new one is made, so
                        // two windows never exist together.
                        _factory.QuickSearcher.ShutDown();
                        _factory.QuickSearcher.Dispose();
                    }
                    _factory._qs = new QuickSearchMainForm(contexts);
                }
                return _factory;
            }

        }
        /// <summary>
        /// Get quick search instance
        /// </summary>
        public QuickSearchMainForm QuickSearcher
        {
            get { return _qs; }
        }
        #endregion

    }
}
