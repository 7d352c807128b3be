/*
 * Static access point to process-wide objects: the server manager and its options, the feature
 * checkpoint, and a plug-in host. The plug-in host can be assigned only while none is held. Its
 * Shutdown handler unsubscribes and clears the field, so a new host can then be assigned. The
 * private constructor prevents instances.
 */
using System;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using weldaVo.Work.Tools;

namespace weldaVo.iwObjects
{
    public sealed class WGlobals
    {
        #region Properties
        public static IWServerMgr ServerManager
        {
            get { return WServerMgr.Instance; }
        }

        public static IWOptions WOptions
        {
            get
            {
                return WServerMgr.Instance.Options;
            }
        }

        static IPlugInHost _PlugInHost = null;
        public static IPlugInHost PlugInHost
        {
            get
            {
                return _PlugInHost;
            }
            set
            {
                // Assigning while a host is held throws NotSupportedException, even when the new
                // value is the same host or null.
                if (_PlugInHost != null)
                    throw new NotSupportedException();

                // Subscribes to Shutdown only for a non-null host; assigning null leaves the field
                // null and subscribes nothing.
                if ((_PlugInHost = value) != null)
                {
                    _PlugInHost.Shutdown += _PlugInHost_Shutdown;
                }
            }
        }

        /// <summary>
        /// Detaches before clearing the field so the released host keeps no reference to this
        /// handler.
        /// </summary>
        private static void _PlugInHost_Shutdown(object sender, EventArgs e)
        {
            _PlugInHost.Shutdown -= _PlugInHost_Shutdown;
            _PlugInHost = null;
        }

        public static IWFeatureCheckpoint FeatureCheckpoint
        {
            get
            {
                return WFeatureCheckpoint.Instance;
            }
        }

        #endregion

        #region Constructos
        private WGlobals() { }
        #endregion
    }
}
