/*
 * Subscribes .NET delegates to a COM event source for OnOK, OnCancel and OnInitDialog by advising
 * one sink helper per handler on a connection point. Init looks up the connection point lazily
 * under the lock on the first subscription. The connection point is released again once the helper
 * list empties. Add and remove calls share that one list, so every event counts toward the
 * release.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Com.Jaldenex.Worksite.iManExt{
	internal sealed partial class _IHistoryDlgEvents_EventProvider : _IHistoryDlgEvents_Event, System.IDisposable{
	
		
			/// <summary>
			/// Only a weak reference is kept; the container must still be alive whenever Init runs.
			/// </summary>
			private WeakReference m_wkConnectionPointContainer;
			private ArrayList m_aEventSinkHelpers;
			/// <summary>
			/// Null means no live subscription; add_ treats it as the signal to call Init.
			/// </summary>
			private IConnectionPoint m_ConnectionPoint;

			/// <summary>
			/// Runs only while m_ConnectionPoint is null, so the fresh empty list never discards
			/// live helpers.
			/// </summary>
			private void Init()
			{
				IConnectionPoint aConnectionPoint = null;
				
					Guid CPGuid = new Guid(new byte[]{0xe9,0x59,0x1d,0x8b,0x14,0x4f,0xd2,0x11,0xa6,0xe1,0x0,0x60,0x8,0x3a,0x94,0x2d});
					((IConnectionPointContainer) m_wkConnectionPointContainer.Target).FindConnectionPoint(ref CPGuid,out aConnectionPoint);
				
				m_ConnectionPoint = (IConnectionPoint)aConnectionPoint;
				m_aEventSinkHelpers = new ArrayList();
			}

			/// <summary>
			/// The cast makes an object without IConnectionPointContainer fail here with
			/// InvalidCastException.
			/// </summary>
			public _IHistoryDlgEvents_EventProvider(object RCWConnectionPointContainer)
			{
				m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)RCWConnectionPointContainer,false);
			}



		

	
		
			// event OnOK: 
		

		public void add_OnOK(_IHistoryDlgEvents_OnOKEventHandler value)
			{
				lock(this)
				{
					if(m_ConnectionPoint == null)
					{
						Init();
					}
					_IHistoryDlgEvents_SinkHelper aSinkHelper = new _IHistoryDlgEvents_SinkHelper();
					int aCookie = 0;
					m_ConnectionPoint.Advise((object)aSinkHelper,out aCookie);
					// The cookie from Advise is the handle Unadvise takes, so it is stored on the
					// helper that remove_ finds later.
					aSinkHelper.m_dwCookie = aCookie;
					aSinkHelper.m_OnOKDelegate = value;
					m_aEventSinkHelpers.Add((object)aSinkHelper);
				}
			}

		public void remove_OnOK(_IHistoryDlgEvents_OnOKEventHandler value)
			{
				lock(this)
				{
					// A null list means nothing is subscribed, so removing then does nothing.
					if(m_aEventSinkHelpers != null)
					{
						int aCount = m_aEventSinkHelpers.Count;
						
						for(int CookieIndex = 0; (CookieIndex < aCount); CookieIndex++)
						{
							_IHistoryDlgEvents_SinkHelper aSinkHelper=(_IHistoryDlgEvents_SinkHelper)m_aEventSinkHelpers[CookieIndex];
							if(aSinkHelper.m_OnOKDelegate != null && aSinkHelper.m_OnOKDelegate.Equals(value))
							{
								// The helper leaves the list before Unadvise; if Unadvise throws,
								// the helper is already gone from the list.
								m_aEventSinkHelpers.RemoveAt(CookieIndex);
								m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
		
								// Removing three handlers one by one sees aCount 3, 2, then 1, and
								// only that last call releases the connection point and clears the
								// fields.
								if(aCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}	
						}
					}
				}
			}

		
			// event OnCancel: 
		

		public void add_OnCancel(_IHistoryDlgEvents_OnCancelEventHandler value)
			{
				lock(this)
				{
					if(m_ConnectionPoint == null)
					{
						Init();
					}
					_IHistoryDlgEvents_SinkHelper aSinkHelper = new _IHistoryDlgEvents_SinkHelper();
					int aCookie = 0;
					m_ConnectionPoint.Advise((object)aSinkHelper,out aCookie);
					aSinkHelper.m_dwCookie = aCookie;
					aSinkHelper.m_OnCancelDelegate = value;
					m_aEventSinkHelpers.Add((object)aSinkHelper);
				}
			}

		public void remove_OnCancel(_IHistoryDlgEvents_OnCancelEventHandler value)
			{
				lock(this)
				{
					if(m_aEventSinkHelpers != null)
					{
						int aCount = m_aEventSinkHelpers.Count;
						
						for(int CookieIndex = 0; (CookieIndex < aCount); CookieIndex++)
						{
							_IHistoryDlgEvents_SinkHelper aSinkHelper=(_IHistoryDlgEvents_SinkHelper)m_aEventSinkHelpers[CookieIndex];
							if(aSinkHelper.m_OnCancelDelegate != null && aSinkHelper.m_OnCancelDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(CookieIndex);
								m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
		
								if(aCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}	
						}
					}
				}
			}

		
			// event OnInitDialog: 
		

		public void add_OnInitDialog(_IHistoryDlgEvents_OnInitDialogEventHandler value)
			{
				lock(this)
				{
					if(m_ConnectionPoint == null)
					{
						Init();
					}
					_IHistoryDlgEvents_SinkHelper aSinkHelper = new _IHistoryDlgEvents_SinkHelper();
					int aCookie = 0;
					m_ConnectionPoint.Advise((object)aSinkHelper,out aCookie);
					aSinkHelper.m_dwCookie = aCookie;
					// Each helper sets exactly one delegate field, so this helper is matched only
					// by remove_OnInitDialog.
					aSinkHelper.m_OnInitDialogDelegate = value;
					m_aEventSinkHelpers.Add((object)aSinkHelper);
				}
			}

		public void remove_OnInitDialog(_IHistoryDlgEvents_OnInitDialogEventHandler value)
			{
				lock(this)
				{
					if(m_aEventSinkHelpers != null)
					{
						int aCount = m_aEventSinkHelpers.Count;
						
						for(int CookieIndex = 0; (CookieIndex < aCount); CookieIndex++)
						{
							_IHistoryDlgEvents_SinkHelper aSinkHelper=(_IHistoryDlgEvents_SinkHelper)m_aEventSinkHelpers[CookieIndex];
							// A helper whose OnInitDialog field is null is skipped, so helpers of
							// other events are never removed here.
							if(aSinkHelper.m_OnInitDialogDelegate != null && aSinkHelper.m_OnInitDialogDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(CookieIndex);
								m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
		
								if(aCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}	
						}
					}
				}
			}

		/// <summary>
		/// Runs Finalize through reflection, where virtual dispatch reaches any override, and then
		/// suppresses later finalization.
		/// </summary>
		public void Dispose()
		{
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}
}
