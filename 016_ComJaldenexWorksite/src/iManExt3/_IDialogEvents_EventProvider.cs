/*
 * Turns .NET subscriptions to four dialog events into sinks advised on a COM connection point,
 * which Init finds lazily from a weakly held container. Each add method advises one new sink and
 * records its cookie. Each remove method unadvises the first sink whose delegate for that event is
 * equal, and releases the connection point when that sink was the only one left. Cleanup, reached
 * from Dispose or the finalizer, unadvises every remaining sink and swallows any exception; all
 * state changes happen under the lock on this instance.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	
	internal sealed partial class _IDialogEvents_EventProvider : _IDialogEvents_Event, System.IDisposable {
		
		/// <summary>
		/// Held weakly so the provider does not keep the dialog source alive; Init casts its Target
		/// each time it runs.
		/// </summary>
		private System.WeakReference m_wkConnectionPointContainer;
		
		/// <summary>
		/// Holds the sinks for all four events, one per add call; it is set to null together with
		/// m_ConnectionPoint.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		
		private void Init() {
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp = null;
			// A fixed 16-byte interface ID, handed to FindConnectionPoint.
			byte[] tmpGuidBytes = new byte[] {116, 82, 176, 250, 81, 236, 210, 17, 173, 32, 0, 192, 79, 104, 3, 208};
			System.Guid tmpGuid = new System.Guid(tmpGuidBytes);
			
			((IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpGuid, out tmp);
			
			this.m_ConnectionPoint = ((IConnectionPoint)(tmp));

			// Recreated on every Init, because a reset leaves the list null.
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		
		public void add_OnOK(_IDialogEvents_OnOKEventHandler A_1) {
			bool tmpd = false;
			try {
				// The ref flag is set only once the lock is held, so finally releases only a lock
				// this call owns.
				System.Threading.Monitor.Enter(this, ref tmpd);

				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				
				_IDialogEvents_SinkHelper tmpEvent;
				tmpEvent = new _IDialogEvents_SinkHelper();
				
				int tmpCookie;
				// A new sink on every call: the same handler added twice is advised twice and must
				// be removed twice.
				this.m_ConnectionPoint.Advise(tmpEvent, out tmpCookie);
				
				// This cookie is what remove and Cleanup pass to Unadvise.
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
		
		public void remove_OnOK(_IDialogEvents_OnOKEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);
				// Does nothing when no sink is connected, before the first add or after a reset.
				if ((this.m_aEventSinkHelpers != null)) {
					int tmpNumEvents;
					tmpNumEvents = this.m_aEventSinkHelpers.Count;
					int tmpCounter;
					tmpCounter = 0;
					for (
; (tmpCounter < tmpNumEvents); 
					) {
						_IDialogEvents_SinkHelper tmpEvent;
						tmpEvent = ((_IDialogEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
						
						// Only the first sink whose OnOK delegate equals A_1 is removed; sinks
						// added for other events hold null here and are skipped.
						if (((tmpEvent.m_OnOKDelegate != null) 
									&& tmpEvent.m_OnOKDelegate.Equals(A_1))) {
							this.m_aEventSinkHelpers.RemoveAt(tmpCounter);
							this.m_ConnectionPoint.Unadvise(tmpEvent.m_dwCookie);
							// tmpNumEvents counts the sinks of every event, so the connection
							// survives while any other sink remains. With one sink left it is
							// released, and the next add calls Init again.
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
		
		public void add_OnCancel(_IDialogEvents_OnCancelEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);

				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				
				_IDialogEvents_SinkHelper tmpEvent;
				tmpEvent = new _IDialogEvents_SinkHelper();
				
				int tmpCookie;
				this.m_ConnectionPoint.Advise(tmpEvent, out tmpCookie);
				
				tmpEvent.m_dwCookie = tmpCookie;
				// Same steps as add_OnOK, using the OnCancel slot.
				tmpEvent.m_OnCancelDelegate = A_1;

				this.m_aEventSinkHelpers.Add(tmpEvent);
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public void remove_OnCancel(_IDialogEvents_OnCancelEventHandler A_1) {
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
						_IDialogEvents_SinkHelper tmpEvent;
						tmpEvent = ((_IDialogEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
						
						// Matches only the OnCancel slot, under the same release rule as
						// remove_OnOK.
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
		
		public void add_OnInitDialog(_IDialogEvents_OnInitDialogEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);

				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				
				_IDialogEvents_SinkHelper tmpEvent;
				tmpEvent = new _IDialogEvents_SinkHelper();
				
				int tmpCookie;
				this.m_ConnectionPoint.Advise(tmpEvent, out tmpCookie);
				
				tmpEvent.m_dwCookie = tmpCookie;
				// Same steps as add_OnOK, using the OnInitDialog slot.
				tmpEvent.m_OnInitDialogDelegate = A_1;

				this.m_aEventSinkHelpers.Add(tmpEvent);
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public void remove_OnInitDialog(_IDialogEvents_OnInitDialogEventHandler A_1) {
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
						_IDialogEvents_SinkHelper tmpEvent;
						tmpEvent = ((_IDialogEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
						
						// Matches only the OnInitDialog slot, under the same release rule as
						// remove_OnOK.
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
		
		public void add_OnChange(_IDialogEvents_OnChangeEventHandler A_1) {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);

				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				
				_IDialogEvents_SinkHelper tmpEvent;
				tmpEvent = new _IDialogEvents_SinkHelper();
				
				int tmpCookie;
				this.m_ConnectionPoint.Advise(tmpEvent, out tmpCookie);
				
				tmpEvent.m_dwCookie = tmpCookie;
				// Same steps as add_OnOK, using the OnChange slot.
				tmpEvent.m_OnChangeDelegate = A_1;

				this.m_aEventSinkHelpers.Add(tmpEvent);
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public void remove_OnChange(_IDialogEvents_OnChangeEventHandler A_1) {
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
						_IDialogEvents_SinkHelper tmpEvent;
						tmpEvent = ((_IDialogEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
						
						// Matches only the OnChange slot, under the same release rule as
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
		
		public _IDialogEvents_EventProvider(object A_1) {
			// Throws InvalidCastException if A_1 is not a connection point container; connecting
			// waits for the first add.
			this.m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
		}
		
		~_IDialogEvents_EventProvider() {
			// Runs Cleanup when the provider is collected without Dispose. The catch in Cleanup
			// keeps exceptions from those COM calls from leaving the finalizer.
			this.Cleanup();
		}
		
		public void Dispose() {
			this.Cleanup();
			// Dispose has already done the work, so the finalizer is no longer needed.
			System.GC.SuppressFinalize(this);
		}
		
		private void Cleanup() {
			bool tmpd = false;
			try {
				System.Threading.Monitor.Enter(this, ref tmpd);
				if ((this.m_ConnectionPoint == null)) {
					// Returning inside try still runs finally, so the lock is released.
					return;
				}
				int tmpNumEvents = this.m_aEventSinkHelpers.Count;
				for (int tmpCounter = 0; (tmpCounter < tmpNumEvents); tmpCounter = (tmpCounter + 1)) {
					_IDialogEvents_SinkHelper tmpEvent = ((_IDialogEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpCounter]));
					// If an Unadvise throws, the catch below swallows the exception, the loop
					// stops there, and both fields keep their values.
					this.m_ConnectionPoint.Unadvise(tmpEvent.m_dwCookie);
				}
				Marshal.ReleaseComObject(this.m_ConnectionPoint);
				this.m_ConnectionPoint = null;
				// Nulling both fields lets a later add reconnect through Init.
				this.m_aEventSinkHelpers = null;
			}
			catch (System.Exception) {
			}
			finally {
				if (tmpd) {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
	}
}
