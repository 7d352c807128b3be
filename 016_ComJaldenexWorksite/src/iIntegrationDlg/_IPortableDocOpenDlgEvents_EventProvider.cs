/*
 * Exposes the COM events of a connection point container as .NET events OnOK, OnCancel and
 * OnInitDialog. Adding a handler lazily resolves the connection point via Init, advises a fresh
 * sink helper on it and stores the helper with its cookie in a list shared by all three events.
 * Removing a handler unadvises the first helper whose matching slot equals it; when that was the
 * only helper, the connection point is released and the state reset. A lock on the provider
 * serializes these steps.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.InteropServices.ComTypes;
  using System.Collections;
  using System.Reflection;
  using System.Threading;
  internal sealed partial class _IPortableDocOpenDlgEvents_EventProvider : _IPortableDocOpenDlgEvents_Event, IDisposable
  {
    /// <summary>
    /// Only a weak link to the container is stored; the container must still be alive at the first
    /// add, since Init casts Target and calls into it.
    /// </summary>
    private WeakReference m_wkConnectionPointContainer;
    /// <summary>
    /// Each entry is one sink helper with a cookie and one delegate; the list is null whenever the
    /// connection point is null.
    /// </summary>
    private ArrayList m_aEventSinkHelpers;
    /// <summary>
    /// Lazily obtained; a null value here tells add to call Init before advising.
    /// </summary>
    private IConnectionPoint m_ConnectionPoint;

    private void Init()
    {
      IConnectionPoint connectionPointLocal = (IConnectionPoint)null;
      byte[] bytes = new byte[16];
      bytes[0] = (byte)131;
      bytes[1] = (byte)227;
      bytes[2] = (byte)220;
      bytes[3] = (byte)89;
      bytes[4] = (byte)230;
      bytes[5] = (byte)1;
      bytes[6] = (byte)212;
      bytes[7] = (byte)17;
      bytes[8] = (byte)129;
      bytes[9] = (byte)82;
      bytes[10] = (byte)0;
      bytes[11] = (byte)192;
      bytes[12] = (byte)79;
      bytes[13] = (byte)97;
      bytes[14] = (byte)13;
      bytes[15] = (byte)122;
      // The byte array gives the interface ID requested from the container; the Guid constructor
      // requires exactly 16 bytes.
      Guid iid = new Guid(bytes);
      ((IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out connectionPointLocal);
      this.m_ConnectionPoint = (IConnectionPoint)connectionPointLocal;
      // The helper list is created in the same step as the connection point, so the two are null
      // or non-null together.
      this.m_aEventSinkHelpers = new ArrayList();
    }

    public event _IPortableDocOpenDlgEvents_OnOKEventHandler OnOK
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          // Checking under the lock means two threads adding at once call Init only once.
          if (this.m_ConnectionPoint == null)
            this.Init();
          _IPortableDocOpenDlgEvents_SinkHelper dlgEventsSinkHelper = new _IPortableDocOpenDlgEvents_SinkHelper();
          int pdwCookie = 0;
          // The helper is advised before it is stored, so the cookie returned by Advise is always
          // available to the remove path for Unadvise.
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
                _IPortableDocOpenDlgEvents_SinkHelper docOpenDlgEventsSinkHelper = (_IPortableDocOpenDlgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                // A match needs a non-null OnOK slot equal to value by delegate equality; helpers
                // for the other events have this slot null and are passed over.
                if (docOpenDlgEventsSinkHelper.m_OnOKDelegate != null && ((((object)docOpenDlgEventsSinkHelper.m_OnOKDelegate).Equals((object)value) ? 1 : 0) & (int)byte.MaxValue) != 0)
                {
                  this.m_aEventSinkHelpers.RemoveAt(index);
                  this.m_ConnectionPoint.Unadvise(docOpenDlgEventsSinkHelper.m_dwCookie);
                  // Example: with helpers A and B, removing A leaves B and keeps the connection
                  // point; removing B then sees count 1, releases the point and nulls both fields.
                  if (count <= 1)
                  {
                    Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                    this.m_ConnectionPoint = (IConnectionPoint)null;
                    this.m_aEventSinkHelpers = (ArrayList)null;
                    break;
                  }
                  break;
                }
                // Only non-matching helpers advance the index; a match always breaks out, so at
                // most one helper goes per remove.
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
    /// OnCancel mirrors OnOK, keeping its handler in the cancel slot; each subscription still opens
    /// its own connection.
    /// </summary>
    public event _IPortableDocOpenDlgEvents_OnCancelEventHandler OnCancel
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          _IPortableDocOpenDlgEvents_SinkHelper dlgEventsSinkHelper = new _IPortableDocOpenDlgEvents_SinkHelper();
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
                _IPortableDocOpenDlgEvents_SinkHelper docOpenDlgEventsSinkHelper = (_IPortableDocOpenDlgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                if (docOpenDlgEventsSinkHelper.m_OnCancelDelegate != null && ((((object)docOpenDlgEventsSinkHelper.m_OnCancelDelegate).Equals((object)value) ? 1 : 0) & (int)byte.MaxValue) != 0)
                {
                  this.m_aEventSinkHelpers.RemoveAt(index);
                  this.m_ConnectionPoint.Unadvise(docOpenDlgEventsSinkHelper.m_dwCookie);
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
    /// OnInitDialog mirrors the other events; since all share one list, the first add of any of
    /// them runs Init, and the last remove of any of them releases the connection point.
    /// </summary>
    public event _IPortableDocOpenDlgEvents_OnInitDialogEventHandler OnInitDialog
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          _IPortableDocOpenDlgEvents_SinkHelper dlgEventsSinkHelper = new _IPortableDocOpenDlgEvents_SinkHelper();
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
                _IPortableDocOpenDlgEvents_SinkHelper docOpenDlgEventsSinkHelper = (_IPortableDocOpenDlgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                if (docOpenDlgEventsSinkHelper.m_OnInitDialogDelegate != null && ((((object)docOpenDlgEventsSinkHelper.m_OnInitDialogDelegate).Equals((object)value) ? 1 : 0) & (int)byte.MaxValue) != 0)
                {
                  this.m_aEventSinkHelpers.RemoveAt(index);
                  this.m_ConnectionPoint.Unadvise(docOpenDlgEventsSinkHelper.m_dwCookie);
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
    /// The argument is cast to IConnectionPointContainer at construction, so an object lacking that
    /// interface fails here rather than at the first add.
    /// </summary>
    public _IPortableDocOpenDlgEvents_EventProvider(object A_1)
    {
      this.m_wkConnectionPointContainer = new WeakReference((object)(IConnectionPointContainer)A_1, false);
    }

    public void Dispose()
    {
      // Runs Finalize on this instance via reflection, then GC.SuppressFinalize prevents a second
      // finalization by the collector.
      typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
      GC.SuppressFinalize((object)this);
    }
  }
}
