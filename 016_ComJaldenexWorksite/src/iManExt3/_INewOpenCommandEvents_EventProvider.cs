/*
 * Connects .NET delegates to a COM object's outgoing events via IConnectionPointContainer and
 * IConnectionPoint, using the same lazy scheme as the command-event provider. Construction records
 * the source weakly and does nothing else. The first handler added triggers Init, which finds the
 * connection point and starts the list of sink helpers. Each handler gets its own advised helper
 * and cookie, and removing the final handler releases the connection point and nulls the list,
 * returning to the unconnected state; the instance itself is the lock for every add and remove.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
namespace Com.Jaldenex.Worksite.iManExt3
{
	internal sealed partial class _INewOpenCommandEvents_EventProvider : _INewOpenCommandEvents_Event, IDisposable
	{
		/// <summary>
		/// A WeakReference, so subscribing handlers does not extend the source's lifetime.
		/// </summary>
		WeakReference m_wkConnectionPointContainer;
		/// <summary>
		/// Holds _INewOpenCommandEvents_SinkHelper objects only; when it is null, every remove_
		/// call returns without doing anything.
		/// </summary>
		ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Set by Init and cleared only by a remove_ that drops the last helper.
		/// </summary>
		IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Runs under the caller's lock; it looks up the connection point for the event interface
		/// and starts an empty helper list.
		/// </summary>
		void Init()
		{
			IConnectionPoint ppCP = null;
			// Byte-array form of the GUID passed to FindConnectionPoint.
			byte[] tempByteArray = new byte[16];
			tempByteArray[0] = (byte)0x54;
			tempByteArray[1] = (byte)0xc7;
			tempByteArray[2] = (byte)0x9b;
			tempByteArray[3] = (byte)0x88;
			tempByteArray[4] = (byte)0xb0;
			tempByteArray[5] = (byte)0x7e;
			tempByteArray[6] = (byte)0xd0;
			tempByteArray[7] = (byte)0x46;
			tempByteArray[8] = (byte)0xb2;
			tempByteArray[9] = (byte)0x20;
			tempByteArray[10] = (byte)0xad;
			tempByteArray[11] = (byte)0xf9;
			tempByteArray[12] = (byte)0x32;
			tempByteArray[13] = (byte)0xe2;
			tempByteArray[14] = (byte)0xf7;
			tempByteArray[15] = (byte)0x46;
			Guid tempGuid = new Guid(tempByteArray);
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tempGuid, out ppCP);
			m_ConnectionPoint = (IConnectionPoint)ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}
		/// <summary>
		/// Connects lazily on first use, then advises a fresh helper whose only filled delegate
		/// slot is PreOnOK.
		/// </summary>
		public void add_PreOnOK(_INewOpenCommandEvents_PreOnOKEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_INewOpenCommandEvents_SinkHelper tempSinkHelper = new _INewOpenCommandEvents_SinkHelper();
				// Advise is called before the helper is listed, so if it throws the list is left
				// unchanged.
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_PreOnOKDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		public void remove_PreOnOK(_INewOpenCommandEvents_PreOnOKEventHandler A_1)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					// The count is captured once; the loop never continues after a removal, so it
					// cannot step past the shortened list.
					int websinkhelperCount = m_aEventSinkHelpers.Count;
					int i = 0;
					if ((0 < websinkhelperCount))
					{
						do
						{
							_INewOpenCommandEvents_SinkHelper tempSinkHelper = (_INewOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[i];
							if ((tempSinkHelper.m_PreOnOKDelegate != null))
							{
								if (((tempSinkHelper.m_PreOnOKDelegate.Equals(A_1) == true)))
								{
									m_aEventSinkHelpers.RemoveAt(i);
									m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
									// A count above 1 means other helpers still rely on the
									// connection point, so it is kept.
									if ((1 < websinkhelperCount))
									{
										break;
									}
									// The last helper is gone: drop the COM reference and null
									// both fields so the next add_ reconnects through Init.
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
		public void add_PostOnOK(_INewOpenCommandEvents_PostOnOKEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_INewOpenCommandEvents_SinkHelper tempSinkHelper = new _INewOpenCommandEvents_SinkHelper();
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_PostOnOKDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		public void remove_PostOnOK(_INewOpenCommandEvents_PostOnOKEventHandler A_1)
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
							_INewOpenCommandEvents_SinkHelper tempSinkHelper = (_INewOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[i];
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
		/// <summary>
		/// Like the other add_ methods, this takes the lock before the null check, so two threads
		/// cannot both run Init.
		/// </summary>
		public void add_OnCancel(_INewOpenCommandEvents_OnCancelEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_INewOpenCommandEvents_SinkHelper tempSinkHelper = new _INewOpenCommandEvents_SinkHelper();
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_OnCancelDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		public void remove_OnCancel(_INewOpenCommandEvents_OnCancelEventHandler A_1)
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
							_INewOpenCommandEvents_SinkHelper tempSinkHelper = (_INewOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[i];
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
		public void add_DocumentBeforeOpen(_INewOpenCommandEvents_DocumentBeforeOpenEventHandler A_1)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				int cookie;
				_INewOpenCommandEvents_SinkHelper tempSinkHelper = new _INewOpenCommandEvents_SinkHelper();
				m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
				tempSinkHelper.m_dwCookie = cookie;
				tempSinkHelper.m_DocumentBeforeOpenDelegate = A_1;
				m_aEventSinkHelpers.Add(tempSinkHelper);
			}
		}
		/// <summary>
		/// Example: the first helper was added for PreOnOK and the second for DocumentBeforeOpen,
		/// and A_1 equals the second's delegate. Index 0 is skipped because its DocumentBeforeOpen
		/// slot is null, index 1 matches and is removed and unadvised, and since the count was 2
		/// the connection stays.
		/// </summary>
		public void remove_DocumentBeforeOpen(_INewOpenCommandEvents_DocumentBeforeOpenEventHandler A_1)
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
							_INewOpenCommandEvents_SinkHelper tempSinkHelper = (_INewOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[i];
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
		/// Keeps the container only weakly; the cast fails here for an object that is not an
		/// IConnectionPointContainer.
		/// </summary>
		public _INewOpenCommandEvents_EventProvider(object A_1)
		{
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)A_1);
		}
		/// <summary>
		/// Runs Finalize, then stops the runtime from calling the finalizer for this object.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
