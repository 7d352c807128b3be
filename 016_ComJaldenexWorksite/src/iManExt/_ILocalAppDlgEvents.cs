namespace Com.Jaldenex.Worksite.iManExt
{
    
    
    /// <summary>
    /// Interface _ILocalAppDlgEvents
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible)))]
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_ILocalAppDlgEvents), typeof(_ILocalAppDlgEvents_EventProvider))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.InteropServices", "4.0.0.0")]
    internal interface _ILocalAppDlgEvents_Event
    {
        /// <summary>
        /// Method add_OnOK
        /// </summary>
        void add_OnOK(_ILocalAppDlgEvents_OnOKEventHandler A_1);
        
        /// <summary>
        /// Method remove_OnOK
        /// </summary>
        void remove_OnOK(_ILocalAppDlgEvents_OnOKEventHandler A_1);
        
        /// <summary>
        /// Method add_OnCancel
        /// </summary>
        void add_OnCancel(_ILocalAppDlgEvents_OnCancelEventHandler A_1);
        
        /// <summary>
        /// Method remove_OnCancel
        /// </summary>
        void remove_OnCancel(_ILocalAppDlgEvents_OnCancelEventHandler A_1);
        
        /// <summary>
        /// Method add_OnInitDialog
        /// </summary>
        void add_OnInitDialog(_ILocalAppDlgEvents_OnInitDialogEventHandler A_1);
        
        /// <summary>
        /// Method remove_OnInitDialog
        /// </summary>
        void remove_OnInitDialog(_ILocalAppDlgEvents_OnInitDialogEventHandler A_1);
    }
    
    /// <summary>
    /// EventProvider for Event Interface _ILocalAppDlgEvents_Event
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.InteropServices", "4.0.0.0")]
    internal sealed partial class _ILocalAppDlgEvents_EventProvider : _ILocalAppDlgEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Weak Reference for ConnectionPointContainer
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        
        /// <summary>
        /// List of EventSinkHelpers.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Connection Point
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private void  Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pIConnectionPoint = null;
            byte[] iid = new byte[] {
                    198,
                    112,
                    15,
                    188,
                    224,
                    3,
                    211,
                    17,
                    173,
                    41,
                    0,
                    192,
                    79,
                    104,
                    3,
                    208};
            System.Guid g = new System.Guid(iid);
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref g, out pIConnectionPoint);
            m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pIConnectionPoint));
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        // 
        // Event add_OnOK delegate member
        // 
        public void  add_OnOK(_ILocalAppDlgEvents_OnOKEventHandler A_1)
        {
            bool acquiredLock = false;
          
            try
            {
                System.Threading.Monitor.Enter(this, ref acquiredLock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ILocalAppDlgEvents_SinkHelper sinkHelper = new _ILocalAppDlgEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnOKDelegate = A_1;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (acquiredLock) System.Threading.Monitor.Exit(this);
            }
        }
        
        // 
        // Event remove_OnOK delegate member
        // 
        public void  remove_OnOK(_ILocalAppDlgEvents_OnOKEventHandler A_1)
        {
            bool acquiredLock = false;
          
            try
            {
                System.Threading.Monitor.Enter(this, ref acquiredLock);
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1))
                    {
                        _ILocalAppDlgEvents_SinkHelper sinkHelper = ((_ILocalAppDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if ((((sinkHelper.m_OnOKDelegate != null) 
                                    && (sinkHelper.m_OnOKDelegate.Equals(A_1) == true)) 
                                    == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (acquiredLock) System.Threading.Monitor.Exit(this);
            }
        }
        
        // 
        // Event add_OnCancel delegate member
        // 
        public void  add_OnCancel(_ILocalAppDlgEvents_OnCancelEventHandler A_1)
        {
            bool acquiredLock = false;
          
            try
            {
                System.Threading.Monitor.Enter(this, ref acquiredLock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ILocalAppDlgEvents_SinkHelper sinkHelper = new _ILocalAppDlgEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnCancelDelegate = A_1;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (acquiredLock) System.Threading.Monitor.Exit(this);
            }
        }
        
        // 
        // Event remove_OnCancel delegate member
        // 
        public void  remove_OnCancel(_ILocalAppDlgEvents_OnCancelEventHandler A_1)
        {
            bool acquiredLock = false;
          
            try
            {
                System.Threading.Monitor.Enter(this, ref acquiredLock);
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1))
                    {
                        _ILocalAppDlgEvents_SinkHelper sinkHelper = ((_ILocalAppDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if ((((sinkHelper.m_OnCancelDelegate != null) 
                                    && (sinkHelper.m_OnCancelDelegate.Equals(A_1) == true)) 
                                    == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (acquiredLock) System.Threading.Monitor.Exit(this);
            }
        }
        
        // 
        // Event add_OnInitDialog delegate member
        // 
        public void  add_OnInitDialog(_ILocalAppDlgEvents_OnInitDialogEventHandler A_1)
        {
            bool acquiredLock = false;
          
            try
            {
                System.Threading.Monitor.Enter(this, ref acquiredLock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ILocalAppDlgEvents_SinkHelper sinkHelper = new _ILocalAppDlgEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnInitDialogDelegate = A_1;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (acquiredLock) System.Threading.Monitor.Exit(this);
            }
        }
        
        // 
        // Event remove_OnInitDialog delegate member
        // 
        public void  remove_OnInitDialog(_ILocalAppDlgEvents_OnInitDialogEventHandler A_1)
        {
            bool acquiredLock = false;
          
            try
            {
                System.Threading.Monitor.Enter(this, ref acquiredLock);
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1))
                    {
                        _ILocalAppDlgEvents_SinkHelper sinkHelper = ((_ILocalAppDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if ((((sinkHelper.m_OnInitDialogDelegate != null) 
                                    && (sinkHelper.m_OnInitDialogDelegate.Equals(A_1) == true)) 
                                    == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (acquiredLock) System.Threading.Monitor.Exit(this);
            }
        }
        
        public _ILocalAppDlgEvents_EventProvider(object A_1)
        {
            this.m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(A_1)), false);
        }
        
        public void  Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
