/*
 * Wraps an ActiveX document preview control in a Windows Forms AxHost so .NET code can call it and
 * receive its event. After AxHost creates the control, AttachInterfaces casts GetOcx() into the
 * ocx field. Each wrapper method checks that field and then passes its arguments unchanged to the
 * COM object. CreateSink hooks an AxAutoDocPreviewEventMulticaster to the control's event
 * connection point, and DetachSink disconnects it. When the control fires QuickViewDocument, the
 * multicaster calls RaiseOnQuickViewDocument, which invokes the handlers added through the
 * QuickViewDocument event.
 */
namespace AxCom.Jaldenex.Worksite.Controls {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    
    /// <summary>
    /// AxHost reads this CLSID to know which COM class to instantiate; it must match the string
    /// passed to the base constructor below.
    /// </summary>
    [System.Windows.Forms.AxHost.ClsidAttribute("{45ee8354-947b-452c-8647-155fb5bbb0fe}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxAutoDocPreview : System.Windows.Forms.AxHost {
        
        /// <summary>
        /// Null until AttachInterfaces succeeds, and it stays null if the cast fails; every
        /// forwarding method throws while it is null.
        /// </summary>
        private Com.Jaldenex.Worksite.Controls._DAutoDocPreview ocx;
        
        /// <summary>
        /// Held in a field so the sink object lives as long as the connection point that calls back
        /// into it.
        /// </summary>
        private AxAutoDocPreviewEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Set only by CreateSink; if that failed it stays null, and Disconnect in DetachSink then
        /// throws into the empty catch.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        // Events
        private System.EventHandler onQuickViewDocument;
        
        /// <summary>
        /// The base constructor receives the same CLSID as the attribute and creates the ActiveX
        /// control lazily, when the handle is needed.
        /// </summary>
        public AxAutoDocPreview() : 
                base("45ee8354-947b-452c-8647-155fb5bbb0fe") {
        }
        
        /// <summary>
        /// Custom accessors update the delegate field without a lock, so handlers can be added or
        /// removed from any thread.
        /// </summary>
        public event System.EventHandler QuickViewDocument {
            add {
                System.EventHandler handler;
                // Snapshot of the current list; the loop below retries until no other thread has
                // replaced the field in between.
                System.EventHandler However_handler = this.onQuickViewDocument;
                do {
                    handler = However_handler;
                    System.EventHandler combined = ((System.EventHandler)(System.Delegate.Combine(handler, value)));
                    // CompareExchange writes combined only if the field still equals handler, and
                    // it returns what the field held. For example, if another thread added B after
                    // the snapshot, the returned value differs from handler, so the loop combines
                    // again on top of the list that now contains B.
                    However_handler = System.Threading.Interlocked.CompareExchange(ref this.onQuickViewDocument, combined, handler);
                }
                while ((However_handler != handler));
            }
            remove {
                System.EventHandler handler;
                System.EventHandler However_handler = this.onQuickViewDocument;
                do {
                    handler = However_handler;
                    // Delegate.Remove drops the last matching entry, returns the list unchanged if
                    // value is absent, and returns null when the list becomes empty.
                    System.EventHandler removed = ((System.EventHandler)(System.Delegate.Remove(handler, value)));
                    However_handler = System.Threading.Interlocked.CompareExchange(ref this.onQuickViewDocument, removed, handler);
                }
                while ((However_handler != handler));
            }
        }
        
        public virtual void ViewDocument(string filePath, string xmlWordsOrPhrases, bool bDeleteFileOnClose) {
            // The guard gives a clear AxHost exception instead of a null reference when the
            // control is not yet created or its interface cast failed; each method below repeats
            // it.
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewDocument", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ViewDocument(filePath, xmlWordsOrPhrases, bDeleteFileOnClose);
        }
        
        public virtual void FindHiliteNext() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FindHiliteNext", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FindHiliteNext();
        }
        
        public virtual void ClearView() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearView", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearView();
        }
        
        public virtual void ShowEmailSubject(bool bShow) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowEmailSubject", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowEmailSubject(bShow);
        }
        
        public virtual void SetViewerMode(int iViewerMode) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetViewerMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetViewerMode(iViewerMode);
        }
        
        /// <summary>
        /// The handle is returned through the ref parameter, so the caller's variable is
        /// overwritten by the COM call.
        /// </summary>
        public virtual void GetViewerInstanceHandle(ref int plWndHandle) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetViewerInstanceHandle", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GetViewerInstanceHandle(ref plWndHandle);
        }
        
        /// <summary>
        /// As with the handle getter, the result comes back through the ref argument rather than a
        /// return value.
        /// </summary>
        public virtual void IsPrintEnabled(ref bool pbPrintEnabled) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsPrintEnabled", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.IsPrintEnabled(ref pbPrintEnabled);
        }
        
        public virtual void IsPrintSetupEnabled(ref bool pbPrintSetupEnabled) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsPrintSetupEnabled", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.IsPrintSetupEnabled(ref pbPrintSetupEnabled);
        }
        
        public virtual void PrintSetup() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintSetup", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintSetup();
        }
        
        public virtual void PrintDocument() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintDocument", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintDocument();
        }
        
        public virtual void SearchText(string bstrSearchString, bool vbEntireScope, bool vbMatchCase, bool vbFindBackward) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SearchText", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SearchText(bstrSearchString, vbEntireScope, vbMatchCase, vbFindBackward);
        }
        
        public virtual void QuickViewWarning(string filePath, bool bShowLink, string linkText) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("QuickViewWarning", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.QuickViewWarning(filePath, bShowLink, linkText);
        }
        
        public virtual void ClearWarning() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearWarning", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearWarning();
        }
        
        /// <summary>
        /// The flag read here is the one SetLinkWasClicked below writes, passed straight through to
        /// the control.
        /// </summary>
        public virtual void GetLinkWasClicked(ref bool pbLinkWasEnabled) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetLinkWasClicked", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GetLinkWasClicked(ref pbLinkWasEnabled);
        }
        
        public virtual void SetLinkWasClicked(bool bLinkWasEnabled) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetLinkWasClicked", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetLinkWasClicked(bLinkWasEnabled);
        }
        
        /// <summary>
        /// AxHost calls this after the control exists, to subscribe to its outgoing events.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxAutoDocPreviewEventMulticaster(this);
                // The cookie connects the multicaster to the connection point for the
                // _DAutoDocPreviewEvents interface, using ocx as the source; any exception is
                // caught, so the control still works without events.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(Com.Jaldenex.Worksite.Controls._DAutoDocPreviewEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// AxHost calls this when the control is torn down, to undo CreateSink.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Runs when AxHost has the underlying object; a failed cast leaves ocx null, and the
        /// guards then report an invalid state.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((Com.Jaldenex.Worksite.Controls._DAutoDocPreview)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// When no handler is registered, the event is dropped and nothing is thrown.
        /// </summary>
        internal void RaiseOnQuickViewDocument(object sender, EventArgs e) {
            if ((this.onQuickViewDocument != null)) {
                this.onQuickViewDocument(sender, e);
            }
        }
    }
    
    /// <summary>
    /// With no class interface, COM sees this object only through the events interface it
    /// implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxAutoDocPreviewEventMulticaster : Com.Jaldenex.Worksite.Controls._DAutoDocPreviewEvents {
        
        private AxAutoDocPreview parent;
        
        public AxAutoDocPreviewEventMulticaster(AxAutoDocPreview parent) {
            this.parent = parent;
        }
        
        /// <summary>
        /// The COM event carries no arguments, so a blank EventArgs is made and the wrapper control
        /// is passed as sender.
        /// </summary>
        public virtual void QuickViewDocument() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnQuickViewDocument(this.parent, e);
        }
    }
}
