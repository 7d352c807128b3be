/*
 * Attaches .NET event handlers to a COM event source through the standard connection-point
 * protocol. The constructor keeps only a weak reference to the source. The first add_ call runs
 * Init, which asks the source for its connection point and creates the helper list. Every add_
 * advises one new sink helper that holds a single delegate and its cookie. Every remove_ unadvises
 * the first matching helper, and when that was the last one it releases the connection point so
 * that a later add_ connects again; all add_ and remove_ calls lock on the instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
namespace Com.Jaldenex.Worksite.iManExt3
{
	internal sealed partial class _ICommandEvents_EventProvider : _ICommandEvents_Event, IDisposable
	{
		/// <summary>
		/// Held weakly so this provider never keeps the event source alive; once the source is
		/// collected, Target is null and Init fails.
		/// </summary>
		WeakReference m_wkConnectionPointContainer;
		/// <summary>
		/// One sink helper per registered handler, in registration order; null before the first
		/// add_ and again after the last handler is removed.
		/// </summary>
		ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means not connected: each add_ checks it and calls Init first.
		/// </summary>
		IConnectionPoint m_ConnectionPoint;
		void Init()
		{
			IConnectionPoint ppCP = null;
			// These 16 bytes form the GUID of the outgoing interface whose connection point Init
			// requests.
			byte[] tempByteArray = new byte[16];
			tempByteArray[0] = (byte)0x04;
			tempByteArray[1] = (byte)0x9f;
			tempByteArray[2] = (byte)0x67;
			tempByteArray[3] = (byte)0x31;
			tempByteArray[4] = (byte)0xbd;
			tempByteArray[5] = (byte)0x3e;
			tempByteArray[6] = (byte)0xd2;
			tempByteArray[7] = (byte)0x11;
			tempByteArray[8] = (byte)0xa6;
			tempByteArray[9] = (byte)0xdd;
			tempByteArray[10] = (byte)0x00;
			tempByteArray[11] = (byte)0x60;
			tempByteArray[12] = (byte)0x08;
			tempByteArray[13] = (byte)0x3a;
			tempByteArray[14] = (byte)0x94;
			tempByteArray[15] = (byte)0x2d;
			Guid tempGuid = new Guid(tempByteArray);
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tempGuid, out ppCP);
			m_ConnectionPoint = (IConnectionPoint)ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}
		/// <summary>
		/// A new helper and cookie are made per call, so adding the same delegate twice registers
		/// two sinks and takes two removes to undo.
		/// </summary>
		public void add_PreOnOK(_ICommandEvents_PreOnOKEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_ICommandEvents_SinkHelper tempSinkHelper = new _ICommandEvents_SinkHelper();
				// Unadvise accepts only the cookie returned by Advise, so the cookie is stored on
				// the helper that owns it.
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_PreOnOKDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		/// <summary>
		/// Removes only the first helper whose PreOnOK delegate equals A_1 by Delegate.Equals and
		/// then breaks at once, so indices shifted by RemoveAt are never read; no match, or a null
		/// list, changes nothing.
		/// </summary>
		public void remove_PreOnOK(_ICommandEvents_PreOnOKEventHandler A_1)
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
							_ICommandEvents_SinkHelper tempSinkHelper = (_ICommandEvents_SinkHelper)m_aEventSinkHelpers[i];
							if ((tempSinkHelper.m_PreOnOKDelegate != null))
							{
								if (((tempSinkHelper.m_PreOnOKDelegate.Equals(A_1) == true)))
								{
									m_aEventSinkHelpers.RemoveAt(i);
									m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
									// websinkhelperCount is the count before RemoveAt. With 2
									// helpers, removing one sees 2 and keeps the connection;
									// removing the survivor later sees 1 and falls through to the
									// release.
									if ((1 < websinkhelperCount))
									{
										break;
									}
									// Releasing the COM reference and nulling both fields resets
									// the provider to its unconnected state.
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
		public void add_PostOnOK(_ICommandEvents_PostOnOKEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_ICommandEvents_SinkHelper tempSinkHelper = new _ICommandEvents_SinkHelper();
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_PostOnOKDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		public void remove_PostOnOK(_ICommandEvents_PostOnOKEventHandler A_1)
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
							_ICommandEvents_SinkHelper tempSinkHelper = (_ICommandEvents_SinkHelper)m_aEventSinkHelpers[i];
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
		public void add_OnCancel(_ICommandEvents_OnCancelEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_ICommandEvents_SinkHelper tempSinkHelper = new _ICommandEvents_SinkHelper();
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_OnCancelDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		/// <summary>
		/// Only helpers whose OnCancel slot is set are compared, so helpers made by the other add_
		/// methods are skipped.
		/// </summary>
		public void remove_OnCancel(_ICommandEvents_OnCancelEventHandler A_1)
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
							_ICommandEvents_SinkHelper tempSinkHelper = (_ICommandEvents_SinkHelper)m_aEventSinkHelpers[i];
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
		public void add_OnInitDialog(_ICommandEvents_OnInitDialogEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_ICommandEvents_SinkHelper tempSinkHelper = new _ICommandEvents_SinkHelper();
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_OnInitDialogDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		public void remove_OnInitDialog(_ICommandEvents_OnInitDialogEventHandler A_1)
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
							_ICommandEvents_SinkHelper tempSinkHelper = (_ICommandEvents_SinkHelper)m_aEventSinkHelpers[i];
							if ((tempSinkHelper.m_OnInitDialogDelegate != null))
							{
								if (((tempSinkHelper.m_OnInitDialogDelegate.Equals(A_1) == true)))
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
		/// The cast throws here if A_1 is not a connection-point container, before any handler can
		/// be added.
		/// </summary>
		public _ICommandEvents_EventProvider(object A_1)
		{
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)A_1);
		}
		/// <summary>
		/// Calls this class's Finalize method directly, then GC.SuppressFinalize so the runtime
		/// skips finalization for this object.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
