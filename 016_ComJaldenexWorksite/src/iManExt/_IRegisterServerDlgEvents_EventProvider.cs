/*
 * Bridges the nine events of a COM dialog to managed delegates through one COM connection point.
 * The container is held by a weak reference, and the connection point is looked up lazily by Init
 * when the first handler is added. Every add_ method advises a new sink helper, stores the cookie
 * on it and sets one typed delegate. Every remove_ method searches the helper list for that
 * delegate, unadvises it and, once the list is empty, releases the connection point.
 * m_ConnectionPoint and m_aEventSinkHelpers are shared by all eighteen accessors. All access runs
 * under lock(this).
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Com.Jaldenex.Worksite.iManExt
{
 [CLSCompliant(false)][ComVisible(false)]
 internal sealed partial class _IRegisterServerDlgEvents_EventProvider : _IRegisterServerDlgEvents_Event, IDisposable
 {
  /// <summary>
  /// Looks up the connection point and starts an empty helper list. It runs whenever an add_ call
  /// finds m_ConnectionPoint null, both on first use and after the last handler was removed.
  /// </summary>
  private void Init()
  {
   IConnectionPoint objtmp;
   IConnectionPoint tmp;
   // Sixteen raw bytes, as the Guid(byte[]) constructor requires, naming the event interface whose
   // connection point is wanted.
   Guid IID_Event = new Guid(new byte[] {0x0b,0xde,0x08,0x7f,0x3b,0xc5,0xd3,0x11,0xaa,0x85,0x00,0xc0,0x4f,0x68,0x03,0xd1});
   ((IConnectionPointContainer) (m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref IID_Event, out objtmp);
   tmp = ((IConnectionPoint)(objtmp));
   m_ConnectionPoint = ((IConnectionPoint)(tmp));
   m_aEventSinkHelpers = new ArrayList();
  }

  
  /// <summary>
  /// Example: two different handlers added here give two helpers with cookies from two Advise
  /// calls. Each helper is notified separately and invokes only the delegate it holds.
  /// </summary>
  public void add_OnOK(_IRegisterServerDlgEvents_OnOKEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IRegisterServerDlgEvents_SinkHelper tmp = new _IRegisterServerDlgEvents_SinkHelper();
    int cookie = 0; 
    // Advise must succeed before the helper is added to the list. If it throws, nothing is stored
    // and the list is unchanged.
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    // Combining with a null field yields handler unchanged, so Equals in remove_OnOK finds this
    // helper by the same delegate instance or an equal one.
    tmp.m_OnOKDelegate = (_IRegisterServerDlgEvents_OnOKEventHandler) System.Delegate.Combine(tmp.m_OnOKDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Walks the helpers in insertion order and removes only the first whose OnOK delegate equals
  /// handler. If m_aEventSinkHelpers is null, because no add happened or everything was removed, it
  /// returns at once.
  /// </summary>
  public void remove_OnOK(_IRegisterServerDlgEvents_OnOKEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     // The cached count stays valid because control leaves the loop immediately after the list is
     // changed.
     for (int index = 0; index < maxIndex; index ++)
     {
      _IRegisterServerDlgEvents_SinkHelper tmp = ( _IRegisterServerDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
      if (null != tmp.m_OnOKDelegate && tmp.m_OnOKDelegate.Equals(handler) )
      {
       // The helper leaves the list first, then its cookie ends the COM subscription.
       m_aEventSinkHelpers.RemoveAt(index); 
       m_ConnectionPoint.Unadvise(tmp.m_dwCookie); 
       // Releasing at zero means the next add_ for any of the nine events must look the connection
       // point up again through the weak reference.
       if (0 >= m_aEventSinkHelpers.Count)
       {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
        m_ConnectionPoint = null;
        m_aEventSinkHelpers = null;
       } // fi
       break;
      } // fi
     } // next index
    } // fi
   }
  }
  /// <summary>
  /// Same pattern as add_OnOK, storing the handler in the OnCancel delegate of a fresh helper.
  /// </summary>
  public void add_OnCancel(_IRegisterServerDlgEvents_OnCancelEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IRegisterServerDlgEvents_SinkHelper tmp = new _IRegisterServerDlgEvents_SinkHelper();
    int cookie = 0; 
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    tmp.m_OnCancelDelegate = (_IRegisterServerDlgEvents_OnCancelEventHandler) System.Delegate.Combine(tmp.m_OnCancelDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Only helpers whose OnCancel delegate is set can match. Helpers made by other add_ methods have
  /// it null and are skipped.
  /// </summary>
  public void remove_OnCancel(_IRegisterServerDlgEvents_OnCancelEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     for (int index = 0; index < maxIndex; index ++)
     {
      _IRegisterServerDlgEvents_SinkHelper tmp = ( _IRegisterServerDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
      if (null != tmp.m_OnCancelDelegate && tmp.m_OnCancelDelegate.Equals(handler) )
      {
       m_aEventSinkHelpers.RemoveAt(index); 
       m_ConnectionPoint.Unadvise(tmp.m_dwCookie); 
       if (0 >= m_aEventSinkHelpers.Count)
       {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
        m_ConnectionPoint = null;
        m_aEventSinkHelpers = null;
       } // fi
       break;
      } // fi
     } // next index
    } // fi
   }
  }
  /// <summary>
  /// Same pattern, filling the OnInitDialog delegate.
  /// </summary>
  public void add_OnInitDialog(_IRegisterServerDlgEvents_OnInitDialogEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IRegisterServerDlgEvents_SinkHelper tmp = new _IRegisterServerDlgEvents_SinkHelper();
    int cookie = 0; 
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    tmp.m_OnInitDialogDelegate = (_IRegisterServerDlgEvents_OnInitDialogEventHandler) System.Delegate.Combine(tmp.m_OnInitDialogDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Matches on the OnInitDialog delegate; otherwise it behaves like remove_OnOK, including the
  /// reset at zero helpers.
  /// </summary>
  public void remove_OnInitDialog(_IRegisterServerDlgEvents_OnInitDialogEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     for (int index = 0; index < maxIndex; index ++)
     {
      _IRegisterServerDlgEvents_SinkHelper tmp = ( _IRegisterServerDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
      if (null != tmp.m_OnInitDialogDelegate && tmp.m_OnInitDialogDelegate.Equals(handler) )
      {
       m_aEventSinkHelpers.RemoveAt(index); 
       m_ConnectionPoint.Unadvise(tmp.m_dwCookie); 
       if (0 >= m_aEventSinkHelpers.Count)
       {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
        m_ConnectionPoint = null;
        m_aEventSinkHelpers = null;
       } // fi
       break;
      } // fi
     } // next index
    } // fi
   }
  }
  /// <summary>
  /// Same pattern, filling the OnAdd delegate.
  /// </summary>
  public void add_OnAdd(_IRegisterServerDlgEvents_OnAddEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IRegisterServerDlgEvents_SinkHelper tmp = new _IRegisterServerDlgEvents_SinkHelper();
    int cookie = 0; 
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    tmp.m_OnAddDelegate = (_IRegisterServerDlgEvents_OnAddEventHandler) System.Delegate.Combine(tmp.m_OnAddDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Matches on the OnAdd delegate. Removing the last helper of any kind releases the connection
  /// point shared by all events.
  /// </summary>
  public void remove_OnAdd(_IRegisterServerDlgEvents_OnAddEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     for (int index = 0; index < maxIndex; index ++)
     {
      _IRegisterServerDlgEvents_SinkHelper tmp = ( _IRegisterServerDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
      if (null != tmp.m_OnAddDelegate && tmp.m_OnAddDelegate.Equals(handler) )
      {
       m_aEventSinkHelpers.RemoveAt(index); 
       m_ConnectionPoint.Unadvise(tmp.m_dwCookie); 
       if (0 >= m_aEventSinkHelpers.Count)
       {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
        m_ConnectionPoint = null;
        m_aEventSinkHelpers = null;
       } // fi
       break;
      } // fi
     } // next index
    } // fi
   }
  }
  /// <summary>
  /// Same pattern, filling the OnDelete delegate.
  /// </summary>
  public void add_OnDelete(_IRegisterServerDlgEvents_OnDeleteEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IRegisterServerDlgEvents_SinkHelper tmp = new _IRegisterServerDlgEvents_SinkHelper();
    int cookie = 0; 
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    tmp.m_OnDeleteDelegate = (_IRegisterServerDlgEvents_OnDeleteEventHandler) System.Delegate.Combine(tmp.m_OnDeleteDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Matches on the OnDelete delegate. If the handler was never added, the loop ends without
  /// change.
  /// </summary>
  public void remove_OnDelete(_IRegisterServerDlgEvents_OnDeleteEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     for (int index = 0; index < maxIndex; index ++)
     {
      _IRegisterServerDlgEvents_SinkHelper tmp = ( _IRegisterServerDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
      if (null != tmp.m_OnDeleteDelegate && tmp.m_OnDeleteDelegate.Equals(handler) )
      {
       m_aEventSinkHelpers.RemoveAt(index); 
       m_ConnectionPoint.Unadvise(tmp.m_dwCookie); 
       if (0 >= m_aEventSinkHelpers.Count)
       {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
        m_ConnectionPoint = null;
        m_aEventSinkHelpers = null;
       } // fi
       break;
      } // fi
     } // next index
    } // fi
   }
  }
  /// <summary>
  /// Same pattern, filling the OnLogon delegate.
  /// </summary>
  public void add_OnLogon(_IRegisterServerDlgEvents_OnLogonEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IRegisterServerDlgEvents_SinkHelper tmp = new _IRegisterServerDlgEvents_SinkHelper();
    int cookie = 0; 
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    tmp.m_OnLogonDelegate = (_IRegisterServerDlgEvents_OnLogonEventHandler) System.Delegate.Combine(tmp.m_OnLogonDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Matches on the OnLogon delegate and removes one helper per call.
  /// </summary>
  public void remove_OnLogon(_IRegisterServerDlgEvents_OnLogonEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     for (int index = 0; index < maxIndex; index ++)
     {
      _IRegisterServerDlgEvents_SinkHelper tmp = ( _IRegisterServerDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
      if (null != tmp.m_OnLogonDelegate && tmp.m_OnLogonDelegate.Equals(handler) )
      {
       m_aEventSinkHelpers.RemoveAt(index); 
       m_ConnectionPoint.Unadvise(tmp.m_dwCookie); 
       if (0 >= m_aEventSinkHelpers.Count)
       {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
        m_ConnectionPoint = null;
        m_aEventSinkHelpers = null;
       } // fi
       break;
      } // fi
     } // next index
    } // fi
   }
  }
  /// <summary>
  /// Same pattern, filling the OnLogoff delegate.
  /// </summary>
  public void add_OnLogoff(_IRegisterServerDlgEvents_OnLogoffEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IRegisterServerDlgEvents_SinkHelper tmp = new _IRegisterServerDlgEvents_SinkHelper();
    int cookie = 0; 
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    tmp.m_OnLogoffDelegate = (_IRegisterServerDlgEvents_OnLogoffEventHandler) System.Delegate.Combine(tmp.m_OnLogoffDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Matches on the OnLogoff delegate, removing the earliest equal one first.
  /// </summary>
  public void remove_OnLogoff(_IRegisterServerDlgEvents_OnLogoffEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     for (int index = 0; index < maxIndex; index ++)
     {
      _IRegisterServerDlgEvents_SinkHelper tmp = ( _IRegisterServerDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
      if (null != tmp.m_OnLogoffDelegate && tmp.m_OnLogoffDelegate.Equals(handler) )
      {
       m_aEventSinkHelpers.RemoveAt(index); 
       m_ConnectionPoint.Unadvise(tmp.m_dwCookie); 
       if (0 >= m_aEventSinkHelpers.Count)
       {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
        m_ConnectionPoint = null;
        m_aEventSinkHelpers = null;
       } // fi
       break;
      } // fi
     } // next index
    } // fi
   }
  }
  /// <summary>
  /// Same pattern, filling the OnProperties delegate.
  /// </summary>
  public void add_OnProperties(_IRegisterServerDlgEvents_OnPropertiesEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IRegisterServerDlgEvents_SinkHelper tmp = new _IRegisterServerDlgEvents_SinkHelper();
    int cookie = 0; 
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    tmp.m_OnPropertiesDelegate = (_IRegisterServerDlgEvents_OnPropertiesEventHandler) System.Delegate.Combine(tmp.m_OnPropertiesDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Matches on the OnProperties delegate. Example: three helpers for OnOK, OnAdd and OnProperties,
  /// removed here last, take the count to zero and reset the connection.
  /// </summary>
  public void remove_OnProperties(_IRegisterServerDlgEvents_OnPropertiesEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     for (int index = 0; index < maxIndex; index ++)
     {
      _IRegisterServerDlgEvents_SinkHelper tmp = ( _IRegisterServerDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
      if (null != tmp.m_OnPropertiesDelegate && tmp.m_OnPropertiesDelegate.Equals(handler) )
      {
       m_aEventSinkHelpers.RemoveAt(index); 
       m_ConnectionPoint.Unadvise(tmp.m_dwCookie); 
       if (0 >= m_aEventSinkHelpers.Count)
       {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
        m_ConnectionPoint = null;
        m_aEventSinkHelpers = null;
       } // fi
       break;
      } // fi
     } // next index
    } // fi
   }
  }
    
  /// <summary>
  /// Stores only a weak reference. The cast fails immediately for an object that is not an
  /// IConnectionPointContainer.
  /// </summary>
  public _IRegisterServerDlgEvents_EventProvider(Object objconnectpointcontainer)
  {
   m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)objconnectpointcontainer), false); 
  }

  /// <summary>
  /// Only Init reads this.
  /// </summary>
  private System.WeakReference m_wkConnectionPointContainer = null;
  /// <summary>
  /// Holds one helper per active subscription, in the order they were added.
  /// </summary>
  private ArrayList m_aEventSinkHelpers = null;
  /// <summary>
  /// Shared by every event. Null until the first add_ and after the last remove_.
  /// </summary>
  private IConnectionPoint m_ConnectionPoint = null;

  #region IDisposable Members

  /// <summary>
  /// Delegates cleanup to Finalize, then suppresses finalization so the GC does not repeat it.
  /// </summary>
  public void Dispose() 
  {
   this.Finalize(); 
   System.GC.SuppressFinalize(this);
  }

  #endregion
 }
}
