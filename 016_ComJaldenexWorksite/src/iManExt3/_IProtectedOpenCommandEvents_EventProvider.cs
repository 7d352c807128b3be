/*
 * Routes COM events from a source object to .NET handlers by registering sink helpers on its
 * connection point. Nothing touches the source until the first add_ call, which runs Init to fetch
 * the connection point for the event interface and create the helper list. Each add_ advises one
 * helper carrying one delegate and keeps its cookie. Each remove_ unadvises the first helper whose
 * matching delegate slot equals the argument, and removing the last helper releases the connection
 * point and resets the provider so that a later add_ reconnects; every add_ and remove_ runs under
 * lock(this).
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
namespace Com.Jaldenex.Worksite.iManExt3
{
	internal sealed partial class _IProtectedOpenCommandEvents_EventProvider : _IProtectedOpenCommandEvents_Event, IDisposable
	{
		/// <summary>
		/// Weak handle on the source; Init dereferences it, and a collected source leaves Target
		/// null.
		/// </summary>
		WeakReference m_wkConnectionPointContainer;
		/// <summary>
		/// Record of advised helpers, each paired with the cookie that detaches it.
		/// </summary>
		ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Non-null only between a successful Init and the removal of the last helper.
		/// </summary>
		IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Reached only from add_ methods, already inside lock(this), when no connection point is
		/// held.
		/// </summary>
		void Init()
		{
			IConnectionPoint ppCP = null;
			// The array becomes the GUID of the outgoing interface requested below.
			byte[] tempByteArray = new byte[16];
			tempByteArray[0] = (byte)0x8f;
			tempByteArray[1] = (byte)0xb8;
			tempByteArray[2] = (byte)0x1d;
			tempByteArray[3] = (byte)0x16;
			tempByteArray[4] = (byte)0xa0;
			tempByteArray[5] = (byte)0x4a;
			tempByteArray[6] = (byte)0x7b;
			tempByteArray[7] = (byte)0x48;
			tempByteArray[8] = (byte)0xb6;
			tempByteArray[9] = (byte)0xc5;
			tempByteArray[10] = (byte)0x0a;
			tempByteArray[11] = (byte)0x6c;
			tempByteArray[12] = (byte)0xa1;
			tempByteArray[13] = (byte)0xde;
			tempByteArray[14] = (byte)0x85;
			tempByteArray[15] = (byte)0xc4;
			Guid tempGuid = new Guid(tempByteArray);
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tempGuid, out ppCP);
			m_ConnectionPoint = (IConnectionPoint)ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}
		/// <summary>
		/// Each call connects if needed and advises one helper whose PreOnOK slot holds A_1.
		/// </summary>
		public void add_PreOnOK(_IProtectedOpenCommandEvents_PreOnOKEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_IProtectedOpenCommandEvents_SinkHelper tempSinkHelper = new _IProtectedOpenCommandEvents_SinkHelper();
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				// The cookie is stored so remove_PreOnOK can pass it to Unadvise for this helper
				// alone.
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_PreOnOKDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		/// <summary>
		/// A_1 is compared with Delegate.Equals, so a different delegate instance wrapping the same
		/// method and target still matches.
		/// </summary>
		public void remove_PreOnOK(_IProtectedOpenCommandEvents_PreOnOKEventHandler A_1)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int websinkhelperCount = m_aEventSinkHelpers.Count;
					int i = 0;
					if ((0 < websinkhelperCount))
					{
						do
						{
							_IProtectedOpenCommandEvents_SinkHelper tempSinkHelper = (_IProtectedOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[i];
							if ((tempSinkHelper.m_PreOnOKDelegate != null))
							{
								if (((tempSinkHelper.m_PreOnOKDelegate.Equals(A_1) == true)))
								{
									// Removal from the list comes before Unadvise; breaking
									// straight after means the shifted indices are never read.
									m_aEventSinkHelpers.RemoveAt(i);
									m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
									// Other helpers remain, so the shared connection point must
									// stay connected.
									if ((1 < websinkhelperCount))
									{
										break;
									}
									// With the last helper gone, the COM reference is released and
									// both fields are cleared.
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
									break;
								}
							}
							i = (i + 1);
						}
						while (i < websinkhelperCount);
					}
				}
			}
		}
		public void add_PostOnOK(_IProtectedOpenCommandEvents_PostOnOKEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_IProtectedOpenCommandEvents_SinkHelper tempSinkHelper = new _IProtectedOpenCommandEvents_SinkHelper();
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_PostOnOKDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		public void remove_PostOnOK(_IProtectedOpenCommandEvents_PostOnOKEventHandler A_1)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int websinkhelperCount = m_aEventSinkHelpers.Count;
					int i = 0;
					if ((0 < websinkhelperCount))
					{
						do
						{
							_IProtectedOpenCommandEvents_SinkHelper tempSinkHelper = (_IProtectedOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[i];
							if ((tempSinkHelper.m_PostOnOKDelegate != null))
							{
								if (((tempSinkHelper.m_PostOnOKDelegate.Equals(A_1) == true)))
								{
									m_aEventSinkHelpers.RemoveAt(i);
									m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
									if ((1 < websinkhelperCount))
									{
										break;
									}
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
									break;
								}
							}
							i = (i + 1);
						}
						while (i < websinkhelperCount);
					}
				}
			}
		}
		public void add_OnCancel(_IProtectedOpenCommandEvents_OnCancelEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_IProtectedOpenCommandEvents_SinkHelper tempSinkHelper = new _IProtectedOpenCommandEvents_SinkHelper();
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_OnCancelDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		public void remove_OnCancel(_IProtectedOpenCommandEvents_OnCancelEventHandler A_1)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int websinkhelperCount = m_aEventSinkHelpers.Count;
					int i = 0;
					if ((0 < websinkhelperCount))
					{
						do
						{
							_IProtectedOpenCommandEvents_SinkHelper tempSinkHelper = (_IProtectedOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[i];
							if ((tempSinkHelper.m_OnCancelDelegate != null))
							{
								if (((tempSinkHelper.m_OnCancelDelegate.Equals(A_1) == true)))
								{
									m_aEventSinkHelpers.RemoveAt(i);
									m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
									if ((1 < websinkhelperCount))
									{
										break;
									}
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
									break;
								}
							}
							i = (i + 1);
						}
						while (i < websinkhelperCount);
					}
				}
			}
		}
		/// <summary>
		/// Adding this handler twice creates two helpers; each remove_DocumentBeforeOpen call then
		/// detaches one of them.
		/// </summary>
		public void add_DocumentBeforeOpen(_IProtectedOpenCommandEvents_DocumentBeforeOpenEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_IProtectedOpenCommandEvents_SinkHelper tempSinkHelper = new _IProtectedOpenCommandEvents_SinkHelper();
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_DocumentBeforeOpenDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		/// <summary>
		/// Does nothing when no helpers exist, including after the last one was removed and the
		/// list set to null.
		/// </summary>
		public void remove_DocumentBeforeOpen(_IProtectedOpenCommandEvents_DocumentBeforeOpenEventHandler A_1)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int websinkhelperCount = m_aEventSinkHelpers.Count;
					int i = 0;
					if ((0 < websinkhelperCount))
					{
						do
						{
							_IProtectedOpenCommandEvents_SinkHelper tempSinkHelper = (_IProtectedOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[i];
							if ((tempSinkHelper.m_DocumentBeforeOpenDelegate != null))
							{
								if (((tempSinkHelper.m_DocumentBeforeOpenDelegate.Equals(A_1) == true)))
								{
									m_aEventSinkHelpers.RemoveAt(i);
									m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
									if ((1 < websinkhelperCount))
									{
										break;
									}
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
									break;
								}
							}
							i = (i + 1);
						}
						while (i < websinkhelperCount);
					}
				}
			}
		}
		/// <summary>
		/// Casting to IConnectionPointContainer up front rejects unsuitable sources at
		/// construction.
		/// </summary>
		public _IProtectedOpenCommandEvents_EventProvider(object A_1)
		{
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)A_1);
		}
		/// <summary>
		/// Invokes Finalize, then GC.SuppressFinalize so the runtime does not call the finalizer
		/// for this object.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
