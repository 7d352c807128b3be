/*
 * Wraps a COM connection-point container so that _IADFSAuthEvents_Event can be served from it. The
 * constructor keeps only a weak reference to the container. Init later asks that container for the
 * connection point matching a fixed interface ID and starts an empty sink-helper list. Dispose
 * runs the finalizer's cleanup directly.
 */
[assembly: System.Reflection.AssemblyVersionAttribute("1.0.0.0")]
namespace Com.weldaVo.iwSingleton {
    internal sealed partial class _IADFSAuthEvents_EventProvider : _IADFSAuthEvents_Event, System.IDisposable {
        /// <summary>
        /// Weak, so this provider does not keep the COM container alive; Init casts Target
        /// directly, so the container must still be reachable when Init runs.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pRetVal = null;
            System.Guid IID__IADFSAuthEvents;
            // Interface ID built from 16 bytes; it selects which connection point
            // FindConnectionPoint returns.
            IID__IADFSAuthEvents = new System.Guid(new byte[] { 88, 238, 145, 50, 11, 251, 22, 77, 153, 181, 50, 247, 138, 71, 126, 39 });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref IID__IADFSAuthEvents, out pRetVal);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pRetVal));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public _IADFSAuthEvents_EventProvider(object connectionPointContainer) {
            this.m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(connectionPointContainer)), false);
        }
        
        public void Dispose() {
            // Runs the finalizer's cleanup now; suppressing finalization afterwards keeps the GC
            // from running it a second time.
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
