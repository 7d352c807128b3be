/*
 * Turns .NET subscriptions to OnOK, OnCancel and OnInitDialog into COM advise connections on a
 * single connection point. The first add looks up that point on a container held only weakly. Each
 * later add registers one more sink helper that records its cookie and one delegate. Removes
 * search the shared helper list by delegate equality and unadvise the match. All changes to the
 * list and the connection point happen inside a lock on the provider itself.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.InteropServices.ComTypes;
  using System.Collections;
  using System.Reflection;
  using System.Threading;
  internal sealed partial class _IFavoritesDlgEvents_EventProvider : _IFavoritesDlgEvents_Event, IDisposable
  {
    /// <summary>
    /// Weak reference to the container passed to the constructor; it does not stop the container
    /// from being collected, and Init dereferences its Target.
    /// </summary>
    private WeakReference m_wkConnectionPointContainer;
    /// <summary>
    /// Shared by the three events; a null list makes every remove a no-op until an add runs Init
    /// again.
    /// </summary>
    private ArrayList m_aEventSinkHelpers;
    /// <summary>
    /// Set only by Init and cleared only by the last remove, which also calls ReleaseComObject on
    /// it.
    /// </summary>
    private IConnectionPoint m_ConnectionPoint;

    private void Init()
    {
      IConnectionPoint connectionPointLocal = (IConnectionPoint)null;
      byte[] bytes = new byte[16];
      bytes[0] = (byte)153;
      bytes[1] = (byte)65;
      bytes[2] = (byte)201;
      bytes[3] = (byte)179;
      bytes[4] = (byte)1;
      bytes[5] = (byte)26;
      bytes[6] = (byte)30;
      bytes[7] = (byte)74;
      bytes[8] = (byte)183;
      bytes[9] = (byte)172;
      bytes[10] = (byte)7;
      bytes[11] = (byte)193;
      bytes[12] = (byte)96;
      bytes[13] = (byte)102;
      bytes[14] = (byte)92;
      bytes[15] = (byte)225;
      // Builds the interface ID of the outgoing interface to look up; the connection point
      // returned for it receives every Advise and Unadvise below.
      Guid iid = new Guid(bytes);
      ((IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out connectionPointLocal);
      this.m_ConnectionPoint = (IConnectionPoint)connectionPointLocal;
      // A new list replaces any earlier one; Init runs only while the connection point is null,
      // which the remove path sets together with the list.
      this.m_aEventSinkHelpers = new ArrayList();
    }

    public event _IFavoritesDlgEvents_OnOKEventHandler OnOK
    {
      add
      {
        // lockTaken lets the finally exit the monitor only if Enter really acquired it, even when
        // Init or Advise throws.
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          _IFavoritesDlgEvents_SinkHelper dlgEventsSinkHelper = new _IFavoritesDlgEvents_SinkHelper();
          int pdwCookie = 0;
          // If Advise throws, the helper is never added to the list, so the lists stay in step
          // with the connections that were actually made.
          this.m_ConnectionPoint.Advise((object)dlgEventsSinkHelper, out pdwCookie);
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
                _IFavoritesDlgEvents_SinkHelper favoritesDlgEventsSinkHelper = (_IFavoritesDlgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                // A helper whose OnOK slot is null belongs to another event and is skipped, even
                // if the other slot holds the same delegate.
                if (favoritesDlgEventsSinkHelper.m_OnOKDelegate != null && ((((object)favoritesDlgEventsSinkHelper.m_OnOKDelegate).Equals((object)value) ? 1 : 0) & (int)byte.MaxValue) != 0)
                {
                  this.m_aEventSinkHelpers.RemoveAt(index);
                  this.m_ConnectionPoint.Unadvise(favoritesDlgEventsSinkHelper.m_dwCookie);
                  // Because count predates RemoveAt, a value of 1 means the removed helper was the
                  // last one of any event, which triggers release of the connection point.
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
    /// The cancel event repeats the OnOK logic with its own delegate slot; adds and removes for
    /// different events never match each other's helpers.
    /// </summary>
    public event _IFavoritesDlgEvents_OnCancelEventHandler OnCancel
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          _IFavoritesDlgEvents_SinkHelper dlgEventsSinkHelper = new _IFavoritesDlgEvents_SinkHelper();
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
                _IFavoritesDlgEvents_SinkHelper favoritesDlgEventsSinkHelper = (_IFavoritesDlgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                if (favoritesDlgEventsSinkHelper.m_OnCancelDelegate != null && ((((object)favoritesDlgEventsSinkHelper.m_OnCancelDelegate).Equals((object)value) ? 1 : 0) & (int)byte.MaxValue) != 0)
                {
                  this.m_aEventSinkHelpers.RemoveAt(index);
                  this.m_ConnectionPoint.Unadvise(favoritesDlgEventsSinkHelper.m_dwCookie);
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
    /// The init-dialog event uses the same lock, list and connection point as the other two, so it
    /// triggers Init or final cleanup just as they do.
    /// </summary>
    public event _IFavoritesDlgEvents_OnInitDialogEventHandler OnInitDialog
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          _IFavoritesDlgEvents_SinkHelper dlgEventsSinkHelper = new _IFavoritesDlgEvents_SinkHelper();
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
                _IFavoritesDlgEvents_SinkHelper favoritesDlgEventsSinkHelper = (_IFavoritesDlgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                if (favoritesDlgEventsSinkHelper.m_OnInitDialogDelegate != null && ((((object)favoritesDlgEventsSinkHelper.m_OnInitDialogDelegate).Equals((object)value) ? 1 : 0) & (int)byte.MaxValue) != 0)
                {
                  this.m_aEventSinkHelpers.RemoveAt(index);
                  this.m_ConnectionPoint.Unadvise(favoritesDlgEventsSinkHelper.m_dwCookie);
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
    /// Casting to IConnectionPointContainer throws for an object that does not implement it; no
    /// connection point is sought until the first add.
    /// </summary>
    public _IFavoritesDlgEvents_EventProvider(object A_1)
    {
      this.m_wkConnectionPointContainer = new WeakReference((object)(IConnectionPointContainer)A_1, false);
    }

    public void Dispose()
    {
      // Finalize is called through reflection on this instance, and SuppressFinalize then keeps
      // the garbage collector from finalizing it again.
      typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
      GC.SuppressFinalize((object)this);
    }
  }
}
