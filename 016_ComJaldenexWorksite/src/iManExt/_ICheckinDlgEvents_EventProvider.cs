/*
 * Routes COM events from a connection point container to .NET handlers for OnOK, OnCancel and
 * OnInitDialog. The constructor only stores a weak reference, and the first add_ call runs Init to
 * find the connection point. Each add_ advises a new sink helper that holds one delegate, and each
 * remove_ unadvises the first matching helper. Removing the last helper releases the connection
 * point, so a later add_ runs Init again.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Com.Jaldenex.Worksite.iManExt{
	internal sealed partial class _ICheckinDlgEvents_EventProvider : _ICheckinDlgEvents_Event, System.IDisposable{
	
		
			/// <summary>
			/// Weak so this provider does not keep the container alive; Init reads its Target on
			/// each first subscription.
			/// </summary>
			private WeakReference m_wkConnectionPointContainer;
			/// <summary>
			/// One helper per subscribed handler, shared by all three events; null before the first
			/// add_ and after the last remove_.
			/// </summary>
			private ArrayList m_aEventSinkHelpers;
			private IConnectionPoint m_ConnectionPoint;

			/// <summary>
			/// If the container has been collected, Target is null and the lookup fails before
			/// either field is set.
			/// </summary>
			private void Init()
			{
				IConnectionPoint aConnectionPoint = null;
				
					Guid CPGuid = new Guid(new byte[]{0xbf,0x51,0xc,0x74,0x37,0x48,0xd2,0x11,0xa6,0xdd,0x0,0x60,0x8,0x3a,0x94,0x2d});
					((IConnectionPointContainer) m_wkConnectionPointContainer.Target).FindConnectionPoint(ref CPGuid,out aConnectionPoint);
				
				m_ConnectionPoint = (IConnectionPoint)aConnectionPoint;
				m_aEventSinkHelpers = new ArrayList();
			}

			public _ICheckinDlgEvents_EventProvider(object RCWConnectionPointContainer)
			{
				m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)RCWConnectionPointContainer,false);
			}



		

	
		
			// event OnOK: 
		

		public void add_OnOK(_ICheckinDlgEvents_OnOKEventHandler value)
			{
				// The lock keeps Init, Advise and the list update together, so concurrent
				// subscribers cannot both run Init.
				lock(this)
				{
					if(m_ConnectionPoint == null)
					{
						Init();
					}
					_ICheckinDlgEvents_SinkHelper aSinkHelper = new _ICheckinDlgEvents_SinkHelper();
					int aCookie = 0;
					// If Advise throws, the helper is never listed, so remove_ never unadvises a
					// cookie that was not issued.
					m_ConnectionPoint.Advise((object)aSinkHelper,out aCookie);
					aSinkHelper.m_dwCookie = aCookie;
					aSinkHelper.m_OnOKDelegate = value;
					m_aEventSinkHelpers.Add((object)aSinkHelper);
				}
			}

		public void remove_OnOK(_ICheckinDlgEvents_OnOKEventHandler value)
			{
				lock(this)
				{
					if(m_aEventSinkHelpers != null)
					{
						// Count is read before removal; breaking right after RemoveAt means
						// shifted indices are never read.
						int aCount = m_aEventSinkHelpers.Count;
						
						for(int CookieIndex = 0; (CookieIndex < aCount); CookieIndex++)
						{
							_ICheckinDlgEvents_SinkHelper aSinkHelper=(_ICheckinDlgEvents_SinkHelper)m_aEventSinkHelpers[CookieIndex];
							if(aSinkHelper.m_OnOKDelegate != null && aSinkHelper.m_OnOKDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(CookieIndex);
								m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
		
								// aCount spans every event, so one OnOK plus one OnCancel handler
								// gives 2 and keeps the connection point; only the very last
								// helper releases it.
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
		

		public void add_OnCancel(_ICheckinDlgEvents_OnCancelEventHandler value)
			{
				lock(this)
				{
					if(m_ConnectionPoint == null)
					{
						Init();
					}
					_ICheckinDlgEvents_SinkHelper aSinkHelper = new _ICheckinDlgEvents_SinkHelper();
					int aCookie = 0;
					m_ConnectionPoint.Advise((object)aSinkHelper,out aCookie);
					aSinkHelper.m_dwCookie = aCookie;
					aSinkHelper.m_OnCancelDelegate = value;
					m_aEventSinkHelpers.Add((object)aSinkHelper);
				}
			}

		public void remove_OnCancel(_ICheckinDlgEvents_OnCancelEventHandler value)
			{
				lock(this)
				{
					if(m_aEventSinkHelpers != null)
					{
						int aCount = m_aEventSinkHelpers.Count;
						
						for(int CookieIndex = 0; (CookieIndex < aCount); CookieIndex++)
						{
							_ICheckinDlgEvents_SinkHelper aSinkHelper=(_ICheckinDlgEvents_SinkHelper)m_aEventSinkHelpers[CookieIndex];
							// Delegate.Equals matches a new delegate for the same method and
							// target, and only the first match is removed, so a handler added
							// twice needs two removals.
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
		

		public void add_OnInitDialog(_ICheckinDlgEvents_OnInitDialogEventHandler value)
			{
				lock(this)
				{
					if(m_ConnectionPoint == null)
					{
						Init();
					}
					_ICheckinDlgEvents_SinkHelper aSinkHelper = new _ICheckinDlgEvents_SinkHelper();
					int aCookie = 0;
					m_ConnectionPoint.Advise((object)aSinkHelper,out aCookie);
					aSinkHelper.m_dwCookie = aCookie;
					aSinkHelper.m_OnInitDialogDelegate = value;
					m_aEventSinkHelpers.Add((object)aSinkHelper);
				}
			}

		public void remove_OnInitDialog(_ICheckinDlgEvents_OnInitDialogEventHandler value)
			{
				lock(this)
				{
					if(m_aEventSinkHelpers != null)
					{
						int aCount = m_aEventSinkHelpers.Count;
						
						for(int CookieIndex = 0; (CookieIndex < aCount); CookieIndex++)
						{
							_ICheckinDlgEvents_SinkHelper aSinkHelper=(_ICheckinDlgEvents_SinkHelper)m_aEventSinkHelpers[CookieIndex];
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
		/// Invokes Finalize by reflection, which dispatches to the most derived override, then
		/// stops the runtime from finalizing this instance again.
		/// </summary>
		public void Dispose()
		{
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}
}
