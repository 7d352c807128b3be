/*
 * Connects the COM connection point of an event source to .NET delegates for three events: OnOK,
 * OnCancel and OnInitDialog. The constructor only keeps a weak reference to the source, and the
 * first add looks up the connection point. Each added handler gets its own sink object, advised
 * separately, and the sink list is the shared state that every remove searches. When the last sink
 * is removed, the connection point is released and all state is reset, so a later add starts over.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Interop.quadeZo;

internal sealed partial class _ISelectFilesDlgEvents_EventProvider : _ISelectFilesDlgEvents_Event, IDisposable
{
	/// <summary>
	/// Weak so that this provider does not keep the event source alive; Init reads its Target to
	/// find the connection point.
	/// </summary>
	private WeakReference m_wkConnectionPointContainer;

	/// <summary>
	/// Holds one sink per added handler, in add order; it is null before the first add and after
	/// the last remove.
	/// </summary>
	private ArrayList m_aEventSinkHelpers;

	/// <summary>
	/// Null means not yet initialised or already torn down; each add tests it to decide whether
	/// Init must run.
	/// </summary>
	private IConnectionPoint m_ConnectionPoint;

	private void Init()
	{
		IConnectionPoint icp = null;
		// Interface ID of the event interface, passed to FindConnectionPoint to select the
		// connection point to advise.
		Guid g = new Guid(new byte[16]
		{
			209, 64, 50, 81, 36, 40, 160, 77, 167, 5,
			85, 196, 177, 171, 188, 31
		});
		((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref g, out icp);
		m_ConnectionPoint = (IConnectionPoint)icp;
		m_aEventSinkHelpers = new ArrayList();
	}

	/// <summary>
	/// Holding the lock keeps setup and the append together; adding the same handler twice creates
	/// two sinks, so the handler runs twice per event.
	/// </summary>
	public void add_OnOK(_ISelectFilesDlgEvents_OnOKEventHandler handler)
	{
		lock (this)
		{
			if (m_ConnectionPoint == null)
			{
				Init();
			}
			_ISelectFilesDlgEvents_SinkHelper esh = new _ISelectFilesDlgEvents_SinkHelper();
			m_ConnectionPoint.Advise(esh, out var cookie);
			esh.m_dwCookie = cookie;
			esh.m_OnOKDelegate = handler;
			m_aEventSinkHelpers.Add(esh);
		}
	}

	/// <summary>
	/// Removes only the first sink whose OnOK delegate equals the handler, where delegate equality
	/// compares target and method; a handler that was never added leaves everything unchanged.
	/// </summary>
	public void remove_OnOK(_ISelectFilesDlgEvents_OnOKEventHandler handler)
	{
		lock (this)
		{
			if (m_aEventSinkHelpers == null)
			{
				return;
			}
			int count = m_aEventSinkHelpers.Count;
			int i = 0;
			if (0 < count)
			{
				while (true)
				{
					_ISelectFilesDlgEvents_SinkHelper esh = (_ISelectFilesDlgEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (esh.m_OnOKDelegate != null && esh.m_OnOKDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(esh.m_dwCookie);
						// count was read before RemoveAt, so 1 here means the list is now empty.
						// Example: with sinks A and B, removing B sees count 2 and keeps the
						// connection; removing A afterwards sees count 1 and tears it down.
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					i++;
					if (i >= count)
					{
						break;
					}
				}
			}
		}
	}

	public void add_OnCancel(_ISelectFilesDlgEvents_OnCancelEventHandler handler)
	{
		lock (this)
		{
			if (m_ConnectionPoint == null)
			{
				Init();
			}
			_ISelectFilesDlgEvents_SinkHelper esh = new _ISelectFilesDlgEvents_SinkHelper();
			m_ConnectionPoint.Advise(esh, out var cookie);
			esh.m_dwCookie = cookie;
			esh.m_OnCancelDelegate = handler;
			m_aEventSinkHelpers.Add(esh);
		}
	}

	/// <summary>
	/// Same search and teardown as remove_OnOK, matched on the cancel delegate.
	/// </summary>
	public void remove_OnCancel(_ISelectFilesDlgEvents_OnCancelEventHandler handler)
	{
		lock (this)
		{
			if (m_aEventSinkHelpers == null)
			{
				return;
			}
			int count = m_aEventSinkHelpers.Count;
			int i = 0;
			if (0 < count)
			{
				while (true)
				{
					_ISelectFilesDlgEvents_SinkHelper esh = (_ISelectFilesDlgEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (esh.m_OnCancelDelegate != null && esh.m_OnCancelDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(esh.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					i++;
					if (i >= count)
					{
						break;
					}
				}
			}
		}
	}

	public void add_OnInitDialog(_ISelectFilesDlgEvents_OnInitDialogEventHandler handler)
	{
		lock (this)
		{
			if (m_ConnectionPoint == null)
			{
				Init();
			}
			_ISelectFilesDlgEvents_SinkHelper esh = new _ISelectFilesDlgEvents_SinkHelper();
			m_ConnectionPoint.Advise(esh, out var cookie);
			esh.m_dwCookie = cookie;
			esh.m_OnInitDialogDelegate = handler;
			m_aEventSinkHelpers.Add(esh);
		}
	}

	/// <summary>
	/// Same search and teardown as remove_OnOK, matched on the OnInitDialog delegate.
	/// </summary>
	public void remove_OnInitDialog(_ISelectFilesDlgEvents_OnInitDialogEventHandler handler)
	{
		lock (this)
		{
			if (m_aEventSinkHelpers == null)
			{
				return;
			}
			int count = m_aEventSinkHelpers.Count;
			int i = 0;
			if (0 < count)
			{
				while (true)
				{
					_ISelectFilesDlgEvents_SinkHelper esh = (_ISelectFilesDlgEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (esh.m_OnInitDialogDelegate != null && esh.m_OnInitDialogDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(esh.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					i++;
					if (i >= count)
					{
						break;
					}
				}
			}
		}
	}

	public _ISelectFilesDlgEvents_EventProvider(object container)
	{
		m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)container);
	}

	public void Dispose()
	{
		// Runs the instance's Finalize through reflection, which dispatches to any override, then
		// stops the garbage collector from running it again.
		typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
		GC.SuppressFinalize(this);
	}
}
