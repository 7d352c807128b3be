/*
 * Exposes four COM events, PreOnOK, PostOnOK, OnCancel and DocumentBeforeOpen, as .NET add and
 * remove pairs. Subscribing resolves the connection point on demand through Init and advises a new
 * sink helper that holds the single delegate. The helper is stored with its cookie in a list
 * shared by all four events. Unsubscribing searches that list for the first helper whose matching
 * delegate field equals the argument, unadvises it, and tears the connection down when no helpers
 * remain. All list and connection point changes happen under a lock on the instance.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Com.Jaldenex.Worksite.iManExt{
	internal sealed partial class _IOpenCommandEvents_EventProvider : _IOpenCommandEvents_Event, System.IDisposable{
	
		
			/// <summary>
			/// The container is referenced weakly; it is cast and queried only inside Init.
			/// </summary>
			private WeakReference m_wkConnectionPointContainer;
			/// <summary>
			/// Holds helpers in subscription order, so remove_ always takes the earliest matching
			/// one.
			/// </summary>
			private ArrayList m_aEventSinkHelpers;
			private IConnectionPoint m_ConnectionPoint;

			/// <summary>
			/// Init has no lock of its own and is called only from add_ methods already inside
			/// lock(this).
			/// </summary>
			private void Init()
			{
				IConnectionPoint aConnectionPoint = null;
				
					// The GUID selects which event interface's connection point the container
					// returns.
					Guid CPGuid = new Guid(new byte[]{0x75,0x9d,0x46,0xc3,0xbd,0x5e,0xd5,0x11,0x81,0x45,0x0,0xc0,0x4f,0x61,0xe,0x2c});
					((IConnectionPointContainer) m_wkConnectionPointContainer.Target).FindConnectionPoint(ref CPGuid,out aConnectionPoint);
				
				m_ConnectionPoint = (IConnectionPoint)aConnectionPoint;
				m_aEventSinkHelpers = new ArrayList();
			}

			/// <summary>
			/// Nothing COM-related happens here apart from the cast; no connection point exists
			/// until the first add_.
			/// </summary>
			public _IOpenCommandEvents_EventProvider(object RCWConnectionPointContainer)
			{
				m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)RCWConnectionPointContainer,false);
			}



		

	
		
			// event PreOnOK: 
		

		public void add_PreOnOK(_IOpenCommandEvents_PreOnOKEventHandler value)
			{
				lock(this)
				{
					// True on the first subscription and again after all handlers were removed.
					if(m_ConnectionPoint == null)
					{
						Init();
					}
					_IOpenCommandEvents_SinkHelper aSinkHelper = new _IOpenCommandEvents_SinkHelper();
					int aCookie = 0;
					// Advise hands the helper to the COM source, which calls back into it for
					// events; the out cookie identifies this particular advise.
					m_ConnectionPoint.Advise((object)aSinkHelper,out aCookie);
					aSinkHelper.m_dwCookie = aCookie;
					aSinkHelper.m_PreOnOKDelegate = value;
					m_aEventSinkHelpers.Add((object)aSinkHelper);
				}
			}

		public void remove_PreOnOK(_IOpenCommandEvents_PreOnOKEventHandler value)
			{
				lock(this)
				{
					if(m_aEventSinkHelpers != null)
					{
						// Snapshot of the count; the loop never runs past a removal because it
						// breaks at once.
						int aCount = m_aEventSinkHelpers.Count;
						
						for(int CookieIndex = 0; (CookieIndex < aCount); CookieIndex++)
						{
							_IOpenCommandEvents_SinkHelper aSinkHelper=(_IOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[CookieIndex];
							// Equality is delegate equality, not reference identity: the same
							// method and target match.
							if(aSinkHelper.m_PreOnOKDelegate != null && aSinkHelper.m_PreOnOKDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(CookieIndex);
								m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
		
								// With helpers for PreOnOK and DocumentBeforeOpen both listed,
								// removing PreOnOK sees aCount 2 and leaves the connection point;
								// removing DocumentBeforeOpen then sees 1 and releases it.
								if(aCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									// Clearing the list makes later remove_ calls do nothing until
									// an add_ runs Init again.
									m_aEventSinkHelpers = null;
								}
								break;
							}	
						}
					}
				}
			}

		
			// event PostOnOK: 
		

		public void add_PostOnOK(_IOpenCommandEvents_PostOnOKEventHandler value)
			{
				lock(this)
				{
					if(m_ConnectionPoint == null)
					{
						Init();
					}
					_IOpenCommandEvents_SinkHelper aSinkHelper = new _IOpenCommandEvents_SinkHelper();
					int aCookie = 0;
					m_ConnectionPoint.Advise((object)aSinkHelper,out aCookie);
					aSinkHelper.m_dwCookie = aCookie;
					aSinkHelper.m_PostOnOKDelegate = value;
					m_aEventSinkHelpers.Add((object)aSinkHelper);
				}
			}

		public void remove_PostOnOK(_IOpenCommandEvents_PostOnOKEventHandler value)
			{
				lock(this)
				{
					if(m_aEventSinkHelpers != null)
					{
						int aCount = m_aEventSinkHelpers.Count;
						
						for(int CookieIndex = 0; (CookieIndex < aCount); CookieIndex++)
						{
							_IOpenCommandEvents_SinkHelper aSinkHelper=(_IOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[CookieIndex];
							if(aSinkHelper.m_PostOnOKDelegate != null && aSinkHelper.m_PostOnOKDelegate.Equals(value))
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

		
			// event OnCancel: 
		

		public void add_OnCancel(_IOpenCommandEvents_OnCancelEventHandler value)
			{
				lock(this)
				{
					if(m_ConnectionPoint == null)
					{
						Init();
					}
					_IOpenCommandEvents_SinkHelper aSinkHelper = new _IOpenCommandEvents_SinkHelper();
					int aCookie = 0;
					m_ConnectionPoint.Advise((object)aSinkHelper,out aCookie);
					aSinkHelper.m_dwCookie = aCookie;
					// Each subscription is its own Advise, so two OnCancel handlers mean two
					// cookies and two callbacks registered with the source.
					aSinkHelper.m_OnCancelDelegate = value;
					m_aEventSinkHelpers.Add((object)aSinkHelper);
				}
			}

		public void remove_OnCancel(_IOpenCommandEvents_OnCancelEventHandler value)
			{
				lock(this)
				{
					if(m_aEventSinkHelpers != null)
					{
						int aCount = m_aEventSinkHelpers.Count;
						
						for(int CookieIndex = 0; (CookieIndex < aCount); CookieIndex++)
						{
							_IOpenCommandEvents_SinkHelper aSinkHelper=(_IOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[CookieIndex];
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

		
			// event DocumentBeforeOpen: 
		

		public void add_DocumentBeforeOpen(_IOpenCommandEvents_DocumentBeforeOpenEventHandler value)
			{
				lock(this)
				{
					if(m_ConnectionPoint == null)
					{
						Init();
					}
					_IOpenCommandEvents_SinkHelper aSinkHelper = new _IOpenCommandEvents_SinkHelper();
					int aCookie = 0;
					m_ConnectionPoint.Advise((object)aSinkHelper,out aCookie);
					aSinkHelper.m_dwCookie = aCookie;
					aSinkHelper.m_DocumentBeforeOpenDelegate = value;
					m_aEventSinkHelpers.Add((object)aSinkHelper);
				}
			}

		public void remove_DocumentBeforeOpen(_IOpenCommandEvents_DocumentBeforeOpenEventHandler value)
			{
				lock(this)
				{
					if(m_aEventSinkHelpers != null)
					{
						int aCount = m_aEventSinkHelpers.Count;
						
						for(int CookieIndex = 0; (CookieIndex < aCount); CookieIndex++)
						{
							_IOpenCommandEvents_SinkHelper aSinkHelper=(_IOpenCommandEvents_SinkHelper)m_aEventSinkHelpers[CookieIndex];
							// Helpers for other events leave this field null and are skipped.
							if(aSinkHelper.m_DocumentBeforeOpenDelegate != null && aSinkHelper.m_DocumentBeforeOpenDelegate.Equals(value))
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
		/// Calls Finalize via reflection, reaching any override by virtual dispatch, then
		/// suppresses finalization so it is not run twice.
		/// </summary>
		public void Dispose()
		{
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}
}
