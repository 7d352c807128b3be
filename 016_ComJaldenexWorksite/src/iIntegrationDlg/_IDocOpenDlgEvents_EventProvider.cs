/*
 * Lets managed code subscribe to the three events of a COM dialog through a connection point. The
 * constructor keeps only a weak reference to the connection point container. The first add_ call
 * runs Init, which looks up the connection point for one event interface. Each add_ call then
 * advises a new sink helper that carries one handler, and keeps it in m_aEventSinkHelpers. Each
 * remove_ call unadvises the first matching helper. When the last helper goes, the connection
 * point is released and the state resets, so a later add_ runs Init again. All add_ and remove_
 * calls lock on the instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
 [CLSCompliant(false)][ComVisible(false)]
 internal sealed partial class _IDocOpenDlgEvents_EventProvider : _IDocOpenDlgEvents_Event, IDisposable
 {
  /// <summary>
  /// Called lazily under the lock when m_ConnectionPoint is null. Target is null once the weakly
  /// held container has been collected, so this lookup can only work while the container is still
  /// alive.
  /// </summary>
  private void Init()
  {
   IConnectionPoint objtmp;
   IConnectionPoint tmp;
   // The Guid(byte[]) constructor takes exactly 16 bytes, giving the ID of the outgoing event
   // interface that the container is asked about.
   Guid IID_Event = new Guid(new byte[] {0xa0,0x37,0x26,0xc9,0x02,0xf8,0xd2,0x11,0x81,0x50,0x00,0xc0,0x4f,0x81,0xe1,0x13});
   ((IConnectionPointContainer) (m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref IID_Event, out objtmp);
   tmp = ((IConnectionPoint)(objtmp));
   m_ConnectionPoint = ((IConnectionPoint)(tmp));
   m_aEventSinkHelpers = new ArrayList();
  }

  
  /// <summary>
  /// Each call makes its own sink helper with its own cookie. Adding the same handler twice
  /// therefore makes two helpers and two COM subscriptions, and the handler runs twice per event.
  /// </summary>
  public void add_OnOK(_IDocOpenDlgEvents_OnOKEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IDocOpenDlgEvents_SinkHelper tmp = new _IDocOpenDlgEvents_SinkHelper();
    int cookie = 0; 
    // The cookie returned here is the only key remove_OnOK has for Unadvise, so it is stored on
    // the helper.
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    // Delegate.Combine(null, handler) returns handler itself, so the stored delegate equals
    // handler exactly. remove_OnOK relies on that equality to find the helper.
    tmp.m_OnOKDelegate = (_IDocOpenDlgEvents_OnOKEventHandler) System.Delegate.Combine(tmp.m_OnOKDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Removes only the first helper whose OnOK delegate equals handler. With two helpers for the
  /// same handler, one call leaves one subscription active. An unknown handler, or a call made
  /// before any add, does nothing.
  /// </summary>
  public void remove_OnOK(_IDocOpenDlgEvents_OnOKEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     // Caching the count is sound because the loop breaks right after RemoveAt, so no index is
     // read after the list shrinks.
     for (int index = 0; index < maxIndex; index ++)
     {
      _IDocOpenDlgEvents_SinkHelper tmp = ( _IDocOpenDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
      if (null != tmp.m_OnOKDelegate && tmp.m_OnOKDelegate.Equals(handler) )
      {
       m_aEventSinkHelpers.RemoveAt(index); 
       m_ConnectionPoint.Unadvise(tmp.m_dwCookie); 
       // Once no helpers remain, the connection point is released and both fields are nulled. The
       // next add_ call then sees null and runs Init again.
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
  /// Works like add_OnOK but fills the helper's OnCancel delegate.
  /// </summary>
  public void add_OnCancel(_IDocOpenDlgEvents_OnCancelEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IDocOpenDlgEvents_SinkHelper tmp = new _IDocOpenDlgEvents_SinkHelper();
    int cookie = 0; 
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    tmp.m_OnCancelDelegate = (_IDocOpenDlgEvents_OnCancelEventHandler) System.Delegate.Combine(tmp.m_OnCancelDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Matches on the OnCancel delegate only, so a helper added for another event is never removed
  /// here, even if it holds the same method.
  /// </summary>
  public void remove_OnCancel(_IDocOpenDlgEvents_OnCancelEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     for (int index = 0; index < maxIndex; index ++)
     {
      _IDocOpenDlgEvents_SinkHelper tmp = ( _IDocOpenDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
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
  /// Works like add_OnOK but fills the OnInitDialog delegate.
  /// </summary>
  public void add_OnInitDialog(_IDocOpenDlgEvents_OnInitDialogEventHandler handler)
  {
   lock(this)
   {
    if (null == m_ConnectionPoint)
     Init();
    _IDocOpenDlgEvents_SinkHelper tmp = new _IDocOpenDlgEvents_SinkHelper();
    int cookie = 0; 
    m_ConnectionPoint.Advise(tmp, out cookie); 
    tmp.m_dwCookie = cookie;
    tmp.m_OnInitDialogDelegate = (_IDocOpenDlgEvents_OnInitDialogEventHandler) System.Delegate.Combine(tmp.m_OnInitDialogDelegate, handler);
    m_aEventSinkHelpers.Add(tmp);   
   }
  }
  /// <summary>
  /// Works like remove_OnOK, matching on the OnInitDialog delegate.
  /// </summary>
  public void remove_OnInitDialog(_IDocOpenDlgEvents_OnInitDialogEventHandler handler)
  {
   lock(this)
   {
    if (null != m_aEventSinkHelpers)
    {
     int maxIndex = m_aEventSinkHelpers.Count;
     for (int index = 0; index < maxIndex; index ++)
     {
      _IDocOpenDlgEvents_SinkHelper tmp = ( _IDocOpenDlgEvents_SinkHelper) m_aEventSinkHelpers[index];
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
  /// The cast throws InvalidCastException right here if the object does not implement
  /// IConnectionPointContainer. The short weak reference (false) does not keep the container alive.
  /// </summary>
  public _IDocOpenDlgEvents_EventProvider(Object objconnectpointcontainer)
  {
   m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)objconnectpointcontainer), false); 
  }

  /// <summary>
  /// Read only by Init. It is not cleared when the connection point is released, so
  /// re-initialisation reuses it.
  /// </summary>
  private System.WeakReference m_wkConnectionPointContainer = null;
  /// <summary>
  /// One sink helper per successful add_ call. It is null before the first add_ and again after the
  /// last matching remove_.
  /// </summary>
  private ArrayList m_aEventSinkHelpers = null;
  /// <summary>
  /// Null means "not connected". Every add_ tests it to decide whether Init must run first.
  /// </summary>
  private IConnectionPoint m_ConnectionPoint = null;

  #region IDisposable Members

  /// <summary>
  /// Runs the class's Finalize, then suppresses GC finalization so the same cleanup is not run a
  /// second time by the finalizer thread.
  /// </summary>
  public void Dispose() 
  {
   this.Finalize(); 
   System.GC.SuppressFinalize(this);
  }

  #endregion
 }
}
