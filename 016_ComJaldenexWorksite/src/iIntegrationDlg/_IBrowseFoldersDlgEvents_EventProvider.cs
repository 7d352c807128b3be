/*
 * Bridges a COM connection point to .NET events: each OnOK, OnCancel or OnInitDialog subscription
 * becomes its own sink helper, advised on one shared connection point. The connection point is
 * fetched lazily from a weakly held container on the first add. Every add and remove runs under a
 * lock on this instance. Removing the last registered helper unadvises it, releases the connection
 * point and clears the list, so a later add starts over through Init.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.InteropServices.ComTypes;
  using System.Collections;
  using System.Reflection;
  using System.Threading;
  internal sealed partial class _IBrowseFoldersDlgEvents_EventProvider : _IBrowseFoldersDlgEvents_Event, IDisposable
  {
    /// <summary>
    /// Holds the container without keeping it alive (trackResurrection false); Init reads Target,
    /// so the container must still exist when the first handler is added.
    /// </summary>
    private WeakReference m_wkConnectionPointContainer;
    /// <summary>
    /// One list shared by all three events, each entry carrying a cookie and a single delegate;
    /// null before the first add and again after the last helper is removed.
    /// </summary>
    private ArrayList m_aEventSinkHelpers;
    /// <summary>
    /// Null until the first add calls Init, and again after the last remove releases it; add tests
    /// this field while remove tests the list.
    /// </summary>
    private IConnectionPoint m_ConnectionPoint;

    private void Init()
    {
      IConnectionPoint connectionPointLocal = (IConnectionPoint)null;
      byte[] bytes = new byte[16];
      bytes[0] = (byte)40;
      bytes[1] = (byte)154;
      bytes[2] = (byte)223;
      bytes[3] = (byte)247;
      bytes[4] = (byte)18;
      bytes[5] = (byte)76;
      bytes[6] = (byte)211;
      bytes[7] = (byte)17;
      bytes[8] = (byte)128;
      bytes[9] = (byte)183;
      bytes[10] = (byte)0;
      bytes[11] = (byte)192;
      bytes[12] = (byte)79;
      bytes[13] = (byte)97;
      bytes[14] = (byte)14;
      bytes[15] = (byte)53;
      // The 16 bytes form the interface ID that FindConnectionPoint looks up on the container;
      // Guid(byte[]) throws unless the array is exactly 16 long.
      Guid iid = new Guid(bytes);
      ((IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out connectionPointLocal);
      this.m_ConnectionPoint = (IConnectionPoint)connectionPointLocal;
      // The list is created together with the connection point, so the two are set and cleared as
      // a pair.
      this.m_aEventSinkHelpers = new ArrayList();
    }

    public event _IBrowseFoldersDlgEvents_OnOKEventHandler OnOK
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          _IBrowseFoldersDlgEvents_SinkHelper dlgEventsSinkHelper = new _IBrowseFoldersDlgEvents_SinkHelper();
          int pdwCookie = 0;
          // Each subscription gets its own Advise call and cookie, so subscribing the same handler
          // twice makes two helpers and two connections.
          this.m_ConnectionPoint.Advise((object)dlgEventsSinkHelper, out pdwCookie);
          // The cookie stays on the helper because Unadvise in remove needs it to end exactly this
          // connection.
          dlgEventsSinkHelper.m_dwCookie = pdwCookie;
          dlgEventsSinkHelper.m_OnOKDelegate = value;
          this.m_aEventSinkHelpers.Add((object)dlgEventsSinkHelper);
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit((object)this);
        }
      }
      remove
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_aEventSinkHelpers != null)
          {
            int count = this.m_aEventSinkHelpers.Count;
            int index = 0;
            if (0 < count)
            {
              do
              {
                _IBrowseFoldersDlgEvents_SinkHelper foldersDlgEventsSinkHelper = (_IBrowseFoldersDlgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                // Delegate Equals compares target and method, so only a handler equal to the one
                // added matches; the ?1:0 and mask only turn the bool into an int test. Only the
                // first match is removed, so after two identical adds one remove leaves one
                // helper.
                if (foldersDlgEventsSinkHelper.m_OnOKDelegate != null && ((((object)foldersDlgEventsSinkHelper.m_OnOKDelegate).Equals((object)value) ? 1 : 0) & (int)byte.MaxValue) != 0)
                {
                  this.m_aEventSinkHelpers.RemoveAt(index);
                  this.m_ConnectionPoint.Unadvise(foldersDlgEventsSinkHelper.m_dwCookie);
                  // count was read before RemoveAt, so count 1 means the list is now empty: the
                  // connection point is released and both fields nulled. With count 3 the helper
                  // is dropped and the connection point kept.
                  if (count <= 1)
                  {
                    Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                    this.m_ConnectionPoint = (IConnectionPoint)null;
                    this.m_aEventSinkHelpers = (ArrayList)null;
                    break;
                  }
                  break;
                }
                ++index;
              }
              while (index < count);
            }
          }
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit((object)this);
        }
      }
    }

    /// <summary>
    /// Same add and remove scheme as OnOK, storing the handler in the helper's cancel slot and
    /// matching only on that slot.
    /// </summary>
    public event _IBrowseFoldersDlgEvents_OnCancelEventHandler OnCancel
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          _IBrowseFoldersDlgEvents_SinkHelper dlgEventsSinkHelper = new _IBrowseFoldersDlgEvents_SinkHelper();
          int pdwCookie = 0;
          this.m_ConnectionPoint.Advise((object)dlgEventsSinkHelper, out pdwCookie);
          dlgEventsSinkHelper.m_dwCookie = pdwCookie;
          dlgEventsSinkHelper.m_OnCancelDelegate = value;
          this.m_aEventSinkHelpers.Add((object)dlgEventsSinkHelper);
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit((object)this);
        }
      }
      remove
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_aEventSinkHelpers != null)
          {
            int count = this.m_aEventSinkHelpers.Count;
            int index = 0;
            if (0 < count)
            {
              do
              {
                _IBrowseFoldersDlgEvents_SinkHelper foldersDlgEventsSinkHelper = (_IBrowseFoldersDlgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                if (foldersDlgEventsSinkHelper.m_OnCancelDelegate != null && ((((object)foldersDlgEventsSinkHelper.m_OnCancelDelegate).Equals((object)value) ? 1 : 0) & (int)byte.MaxValue) != 0)
                {
                  this.m_aEventSinkHelpers.RemoveAt(index);
                  this.m_ConnectionPoint.Unadvise(foldersDlgEventsSinkHelper.m_dwCookie);
                  if (count <= 1)
                  {
                    Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                    this.m_ConnectionPoint = (IConnectionPoint)null;
                    this.m_aEventSinkHelpers = (ArrayList)null;
                    break;
                  }
                  break;
                }
                ++index;
              }
              while (index < count);
            }
          }
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit((object)this);
        }
      }
    }

    /// <summary>
    /// Same scheme for the init-dialog slot; the count check looks at the whole shared list, so
    /// cleanup happens only once no helper for any event remains.
    /// </summary>
    public event _IBrowseFoldersDlgEvents_OnInitDialogEventHandler OnInitDialog
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          _IBrowseFoldersDlgEvents_SinkHelper dlgEventsSinkHelper = new _IBrowseFoldersDlgEvents_SinkHelper();
          int pdwCookie = 0;
          this.m_ConnectionPoint.Advise((object)dlgEventsSinkHelper, out pdwCookie);
          dlgEventsSinkHelper.m_dwCookie = pdwCookie;
          dlgEventsSinkHelper.m_OnInitDialogDelegate = value;
          this.m_aEventSinkHelpers.Add((object)dlgEventsSinkHelper);
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit((object)this);
        }
      }
      remove
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_aEventSinkHelpers != null)
          {
            int count = this.m_aEventSinkHelpers.Count;
            int index = 0;
            if (0 < count)
            {
              do
              {
                _IBrowseFoldersDlgEvents_SinkHelper foldersDlgEventsSinkHelper = (_IBrowseFoldersDlgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                if (foldersDlgEventsSinkHelper.m_OnInitDialogDelegate != null && ((((object)foldersDlgEventsSinkHelper.m_OnInitDialogDelegate).Equals((object)value) ? 1 : 0) & (int)byte.MaxValue) != 0)
                {
                  this.m_aEventSinkHelpers.RemoveAt(index);
                  this.m_ConnectionPoint.Unadvise(foldersDlgEventsSinkHelper.m_dwCookie);
                  if (count <= 1)
                  {
                    Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                    this.m_ConnectionPoint = (IConnectionPoint)null;
                    this.m_aEventSinkHelpers = (ArrayList)null;
                    break;
                  }
                  break;
                }
                ++index;
              }
              while (index < count);
            }
          }
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit((object)this);
        }
      }
    }

    /// <summary>
    /// The cast makes the constructor throw if A_1 is not a connection point container; only a weak
    /// reference to it is kept.
    /// </summary>
    public _IBrowseFoldersDlgEvents_EventProvider(object A_1)
    {
      this.m_wkConnectionPointContainer = new WeakReference((object)(IConnectionPointContainer)A_1, false);
    }

    public void Dispose()
    {
      // Invokes Finalize on this instance by reflection, then SuppressFinalize stops the collector
      // from running it again later.
      typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
      GC.SuppressFinalize((object)this);
    }
  }
}
