/*
 * Bridges .NET event subscriptions to a COM connection point. Each add method creates a sink
 * helper, advises it on the connection point and records its cookie. Each remove method unadvises
 * the first sink that holds an equal delegate. Init looks up the connection point lazily on the
 * first add, through a weak reference to the container passed to the constructor, and it is
 * released and forgotten when the last sink is removed or when Dispose runs Cleanup. All five
 * event pairs share one sink list and one connection point, and every method that touches them
 * holds the lock on this instance.
 */
namespace Com.Jaldenex.Worksite.iManExt2 {
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	
	internal sealed partial class _INewProfileDlgEvents_EventProvider : _INewProfileDlgEvents_Event, System.IDisposable {
		
		/// <summary>
		/// Held weakly so the provider does not keep the event source alive; Init reads its Target,
		/// so the container must still be reachable whenever Init runs.
		/// </summary>
		private System.WeakReference m_wkConnectionPointContainer;
		
		/// <summary>
		/// Holds one sink per add call, in add order. A sink carries only the delegate of the event
		/// it was added for, so the list mixes all five events. It is null whenever
		/// m_ConnectionPoint is null.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		
		/// <summary>
		/// Null before the first add and again after the last sink is gone; the add methods test
		/// this field, not the list, to decide whether Init must run.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		
		private void Init() {
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp = null;
			// The interface ID of the event interface, kept as 16 raw bytes and passed to
			// FindConnectionPoint.
			byte[] tmpGuidBytes = new byte[] {67, 136, 106, 30, 200, 84, 210, 17, 166, 226, 0, 96, 8, 58, 148, 45};
			System.Guid tmpGuid = new System.Guid(tmpGuidBytes);
			
			((IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpGuid, out tmp);
			
			this.m_ConnectionPoint = ((IConnectionPoint)(tmp));

			// A fresh list each time, because removing the last sink or running Cleanup sets the
			// list to null together with the connection point.
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		
		public void add_OnOK(_INewProfileDlgEvents_OnOKEventHandler A_1) {
			bool tmpd = false;
			try {
				// Monitor.Enter with a ref flag sets tmpd only once the lock is held, so the
				// finally block exits only a lock this call owns.
				System.Threading.Monitor.Enter(this, ref tmpd);

				if ((this.m_ConnectionPoint == null)) {
					// Connects lazily; this is also how a provider that was reset by removal or
					// Cleanup starts working again.
					this.Init();
				}
				
				_INewProfileDlgEvents_SinkHelper tmpEvent;
				tmpEvent = new _INewProfileDlgEvents_SinkHelper();
				
				int tmpCookie;
				// Every call advises a new sink, so adding the same handler twice gives two sinks
				// and two callbacks per event, and each needs its own remove.
				this.m_ConnectionPoint.Advise(tmpEvent, out tmpCookie);
				
				// The stored cookie is what remove and Cleanup later pass to Unadvise.
				tmpEvent.m_dwCookie = tmpCookie;
				tmpEvent.m_OnOKDelegate = A_1;

				this.m_aEventSinkHelpers.Add(tmpEvent);
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public void remove_OnOK(_INewProfileDlgEvents_OnOKEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);
				// A null list means nothing is connected, so a remove before any add, or after a
				// reset, does nothing.
				if ((this.m_aEventSinkHelpers != null)) {
					int tmpNumEvents;
					// The count covers the sinks of all five events, not only OnOK, and it decides
					// below whether the connection point can be released.
					tmpNumEvents = this.m_aEventSinkHelpers.Count;
					int tmpCounter;
					tmpCounter = 0;
					for (
; (tmpCounter < tmpNumEvents); 
					) {
						_INewProfileDlgEvents_SinkHelper tmpEvent;
						tmpEvent = ((_INewProfileDlgEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
						
						// Delegate.Equals matches the same method on the same target. Sinks added
						// for other events have a null OnOK delegate and are skipped. Only the
						// first match is removed per call.
						if (((tmpEvent.m_OnOKDelegate != null) 
									&& tmpEvent.m_OnOKDelegate.Equals(A_1))) {
							// The loop always breaks right after RemoveAt, so the count taken
							// before the loop never goes stale.
							this.m_aEventSinkHelpers.RemoveAt(tmpCounter);
							this.m_ConnectionPoint.Unadvise(tmpEvent.m_dwCookie);
							// Example: with one OnOK sink and one OnCancel sink, removing the OnOK
							// handler sees a count of 2 and keeps the connection; removing the
							// OnCancel handler later sees 1 and releases it.
							if ((tmpNumEvents > 1)) {
								break;
							}
							Marshal.ReleaseComObject(this.m_ConnectionPoint);
							this.m_ConnectionPoint = null;
							this.m_aEventSinkHelpers = null;
							break;
						}
						// The counter moves on only past sinks that do not match.
						tmpCounter = (tmpCounter + 1);
					}
				}
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as add_OnOK, storing the handler in the sink's OnCancel slot.
		/// </summary>
		public void add_OnCancel(_INewProfileDlgEvents_OnCancelEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);

				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				
				_INewProfileDlgEvents_SinkHelper tmpEvent;
				tmpEvent = new _INewProfileDlgEvents_SinkHelper();
				
				int tmpCookie;
				this.m_ConnectionPoint.Advise(tmpEvent, out tmpCookie);
				
				tmpEvent.m_dwCookie = tmpCookie;
				tmpEvent.m_OnCancelDelegate = A_1;

				this.m_aEventSinkHelpers.Add(tmpEvent);
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public void remove_OnCancel(_INewProfileDlgEvents_OnCancelEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);
				if ((this.m_aEventSinkHelpers != null)) {
					int tmpNumEvents;
					tmpNumEvents = this.m_aEventSinkHelpers.Count;
					int tmpCounter;
					tmpCounter = 0;
					for (
; (tmpCounter < tmpNumEvents); 
					) {
						_INewProfileDlgEvents_SinkHelper tmpEvent;
						tmpEvent = ((_INewProfileDlgEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
						
						// Matches on the OnCancel slot only, but the release check below still
						// counts the sinks of every event.
						if (((tmpEvent.m_OnCancelDelegate != null) 
									&& tmpEvent.m_OnCancelDelegate.Equals(A_1))) {
							this.m_aEventSinkHelpers.RemoveAt(tmpCounter);
							this.m_ConnectionPoint.Unadvise(tmpEvent.m_dwCookie);
							if ((tmpNumEvents > 1)) {
								break;
							}
							Marshal.ReleaseComObject(this.m_ConnectionPoint);
							this.m_ConnectionPoint = null;
							this.m_aEventSinkHelpers = null;
							break;
						}
						tmpCounter = (tmpCounter + 1);
					}
				}
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as add_OnOK, storing the handler in the OnInitDialog slot.
		/// </summary>
		public void add_OnInitDialog(_INewProfileDlgEvents_OnInitDialogEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);

				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				
				_INewProfileDlgEvents_SinkHelper tmpEvent;
				tmpEvent = new _INewProfileDlgEvents_SinkHelper();
				
				int tmpCookie;
				this.m_ConnectionPoint.Advise(tmpEvent, out tmpCookie);
				
				tmpEvent.m_dwCookie = tmpCookie;
				tmpEvent.m_OnInitDialogDelegate = A_1;

				this.m_aEventSinkHelpers.Add(tmpEvent);
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public void remove_OnInitDialog(_INewProfileDlgEvents_OnInitDialogEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);
				if ((this.m_aEventSinkHelpers != null)) {
					int tmpNumEvents;
					tmpNumEvents = this.m_aEventSinkHelpers.Count;
					int tmpCounter;
					tmpCounter = 0;
					for (
; (tmpCounter < tmpNumEvents); 
					) {
						_INewProfileDlgEvents_SinkHelper tmpEvent;
						tmpEvent = ((_INewProfileDlgEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
						
						// Matches only the OnInitDialog slot; the first equal delegate is removed.
						if (((tmpEvent.m_OnInitDialogDelegate != null) 
									&& tmpEvent.m_OnInitDialogDelegate.Equals(A_1))) {
							this.m_aEventSinkHelpers.RemoveAt(tmpCounter);
							this.m_ConnectionPoint.Unadvise(tmpEvent.m_dwCookie);
							if ((tmpNumEvents > 1)) {
								break;
							}
							Marshal.ReleaseComObject(this.m_ConnectionPoint);
							this.m_ConnectionPoint = null;
							this.m_aEventSinkHelpers = null;
							break;
						}
						tmpCounter = (tmpCounter + 1);
					}
				}
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as add_OnOK, storing the handler in the OnChange slot.
		/// </summary>
		public void add_OnChange(_INewProfileDlgEvents_OnChangeEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);

				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				
				_INewProfileDlgEvents_SinkHelper tmpEvent;
				tmpEvent = new _INewProfileDlgEvents_SinkHelper();
				
				int tmpCookie;
				this.m_ConnectionPoint.Advise(tmpEvent, out tmpCookie);
				
				tmpEvent.m_dwCookie = tmpCookie;
				tmpEvent.m_OnChangeDelegate = A_1;

				this.m_aEventSinkHelpers.Add(tmpEvent);
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public void remove_OnChange(_INewProfileDlgEvents_OnChangeEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);
				if ((this.m_aEventSinkHelpers != null)) {
					int tmpNumEvents;
					tmpNumEvents = this.m_aEventSinkHelpers.Count;
					int tmpCounter;
					tmpCounter = 0;
					for (
; (tmpCounter < tmpNumEvents); 
					) {
						_INewProfileDlgEvents_SinkHelper tmpEvent;
						tmpEvent = ((_INewProfileDlgEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
						
						// Matches only the OnChange slot; the release rule is the same as in
						// remove_OnOK.
						if (((tmpEvent.m_OnChangeDelegate != null) 
									&& tmpEvent.m_OnChangeDelegate.Equals(A_1))) {
							this.m_aEventSinkHelpers.RemoveAt(tmpCounter);
							this.m_ConnectionPoint.Unadvise(tmpEvent.m_dwCookie);
							if ((tmpNumEvents > 1)) {
								break;
							}
							Marshal.ReleaseComObject(this.m_ConnectionPoint);
							this.m_ConnectionPoint = null;
							this.m_aEventSinkHelpers = null;
							break;
						}
						tmpCounter = (tmpCounter + 1);
					}
				}
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as add_OnOK, storing the handler in the PostOnInitDialog slot.
		/// </summary>
		public void add_PostOnInitDialog(_INewProfileDlgEvents_PostOnInitDialogEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);

				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				
				_INewProfileDlgEvents_SinkHelper tmpEvent;
				tmpEvent = new _INewProfileDlgEvents_SinkHelper();
				
				int tmpCookie;
				this.m_ConnectionPoint.Advise(tmpEvent, out tmpCookie);
				
				tmpEvent.m_dwCookie = tmpCookie;
				tmpEvent.m_PostOnInitDialogDelegate = A_1;

				this.m_aEventSinkHelpers.Add(tmpEvent);
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public void remove_PostOnInitDialog(_INewProfileDlgEvents_PostOnInitDialogEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);
				if ((this.m_aEventSinkHelpers != null)) {
					int tmpNumEvents;
					tmpNumEvents = this.m_aEventSinkHelpers.Count;
					int tmpCounter;
					tmpCounter = 0;
					for (
; (tmpCounter < tmpNumEvents); 
					) {
						_INewProfileDlgEvents_SinkHelper tmpEvent;
						tmpEvent = ((_INewProfileDlgEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
						
						// Matches only the PostOnInitDialog slot; the connection is released only
						// if this was the last sink of any event.
						if (((tmpEvent.m_PostOnInitDialogDelegate != null) 
									&& tmpEvent.m_PostOnInitDialogDelegate.Equals(A_1))) {
							this.m_aEventSinkHelpers.RemoveAt(tmpCounter);
							this.m_ConnectionPoint.Unadvise(tmpEvent.m_dwCookie);
							if ((tmpNumEvents > 1)) {
								break;
							}
							Marshal.ReleaseComObject(this.m_ConnectionPoint);
							this.m_ConnectionPoint = null;
							this.m_aEventSinkHelpers = null;
							break;
						}
						tmpCounter = (tmpCounter + 1);
					}
				}
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public _INewProfileDlgEvents_EventProvider(object A_1) {
			// The cast throws InvalidCastException when A_1 is not a connection point container.
			// No COM call is made until the first add.
			this.m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
		}
		
		/// <summary>
		/// Unadvises every sink and releases the connection point, under the same lock as the add
		/// and remove methods. A later add connects again through Init.
		/// </summary>
		private void Cleanup() {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);
				// The list is non-null whenever the connection point is, so reading its Count here
				// is sound.
				if ((this.m_ConnectionPoint != null)) {
					int tmpNumEvents;
					tmpNumEvents = this.m_aEventSinkHelpers.Count;
					for (int tmpCounter = 0; (tmpCounter < tmpNumEvents); tmpCounter = (tmpCounter + 1)) {
						_INewProfileDlgEvents_SinkHelper tmpEvent;
						tmpEvent = ((_INewProfileDlgEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
						// Each sink is unadvised with the cookie recorded when it was added.
						this.m_ConnectionPoint.Unadvise(tmpEvent.m_dwCookie);
					}
					Marshal.ReleaseComObject(this.m_ConnectionPoint);
					this.m_ConnectionPoint = null;
					this.m_aEventSinkHelpers = null;
				}
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public void Dispose() {
			// Cleanup takes the same lock, so an add running at the same time waits and then
			// reconnects through Init.
			this.Cleanup();
			System.GC.SuppressFinalize(this);
		}
	}
}
