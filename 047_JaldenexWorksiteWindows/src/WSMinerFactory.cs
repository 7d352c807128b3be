/*
 * Keeps one shared WSMinerFactory and the WSMinerForm it currently holds, creating the factory
 * lazily under a lock. Callers that pass non-null ContextItems get the current form shut down and
 * disposed, then replaced by a new form built from those contexts; callers that pass null get the
 * existing factory unchanged.
 */
using System;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;

namespace Jaldenex.Worksite.Windows
{
    public class WSMinerFactory
    {
        private static WSMinerFactory _factory;
        /// <summary>
        /// Both GetMinerFactory overloads lock on this object, so creating the factory and swapping
        /// the form never interleave.
        /// </summary>
        private static Object _classLock = typeof(WSMinerFactory);

        private  WSMinerForm _miner=null;

        /// <summary>
        /// With null contexts no form is built, so Miner stays null until a later call supplies
        /// contexts.
        /// </summary>
        private WSMinerFactory(ContextItems contexts)
        {
            if(contexts!=null)
            {
                // close the old Miner Form
                if (_miner != null)
                {
                    _miner.ShutDown();
                    _miner.Dispose();
                }
                _miner = new WSMinerForm(contexts);
            }

        }

        public static WSMinerFactory GetMinerFactory()
        {
            lock (_classLock)
            {
                if (_factory == null)
                {
                    _factory = new WSMinerFactory(null);
                }
                return _factory;
            }
        }

        /// <summary>
        /// Null contexts on an existing factory fall through both branches and return it unchanged.
        /// </summary>
        public static WSMinerFactory GetMinerFactory(ContextItems contexts)
        {
            lock (_classLock)
            {
                if (_factory == null)
                {
                    _factory = new WSMinerFactory(contexts);
                }
                else if (contexts != null)
                {
                    // close the old Miner Form
                    if (_factory.Miner != null)
                    {
                        // Any reference to the previous Miner held elsewhere now points at a
                        // disposed form.
                        _factory.Miner.ShutDown();
                        _factory.Miner.Dispose();
                    }
                    _factory._miner = new WSMinerForm(contexts);
                }
                return _factory;

            }
        }

        /// <summary>
        /// Returns null until a non-null ContextItems has been passed.
        /// </summary>
        public WSMinerForm Miner { get { return _miner;}}
        
    }
}
