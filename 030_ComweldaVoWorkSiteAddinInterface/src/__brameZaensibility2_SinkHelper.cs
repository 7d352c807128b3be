/*
 * Turns calls made on the __brameZaensibility2 interface into .NET delegate calls, with one public
 * delegate field for each interface method. Code in the same assembly creates the sink, since the
 * constructor is internal, and stores handlers in the public fields. Each interface method reads
 * its field when it is called and passes the arguments on unchanged. Methods with ref bool
 * parameters pass them by reference, so the caller sees whatever the handler writes. A handler
 * must be stored before the matching call arrives, because calls are not queued or replayed.
 */
namespace Com.weldaVo.WorkSiteAddinInterfacesEx {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Receives the COM event calls for __brameZaensibility2 and hands each one to the matching
    /// delegate field. Every method is a no-op while its field is null, so a sink with nothing
    /// registered swallows every event.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class __brameZaensibility2_SinkHelper : __brameZaensibility2 {
        /// <summary>
        /// Integer slot that holds 0 after construction. Nothing in this class reads or changes it,
        /// so any other value comes from outside code that uses the sink.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// The delegate fields are public and read on every call, so a handler assigned or replaced
        /// after construction takes effect from the next matching call. Setting a field back to
        /// null stops forwarding for that one method only.
        /// </summary>
        public __brameZaensibility2_OnCreateNewProfileEventHandler m_OnCreateNewProfileDelegate;
        public __brameZaensibility2_OnCreateNewVersionEventHandler m_OnCreateNewVersionDelegate;
        public __brameZaensibility2_OnEditProfileEventHandler m_OnEditProfileDelegate;
        public __brameZaensibility2_OnFileOpenEventHandler m_OnFileOpenDelegate;
        public __brameZaensibility2_BeforePrintDialogEventHandler m_BeforePrintDialogDelegate;
        public __brameZaensibility2_OnSwitchConnectModeEventHandler m_OnSwitchConnectModeDelegate;
        public __brameZaensibility2_DocumentBeforePrintEventHandler m_DocumentBeforePrintDelegate;
        public __brameZaensibility2_DocumentBeforeCloseEventHandler m_DocumentBeforeCloseDelegate;
        public __brameZaensibility2_DocumentBeforeOpenEventHandler m_DocumentBeforeOpenDelegate;
        public __brameZaensibility2_DocumentBeforeSaveAsOptionsEventHandler m_DocumentBeforeSaveAsOptionsDelegate;
        public __brameZaensibility2_DocumentBeforeClose2EventHandler m_DocumentBeforeClose2Delegate;
        public __brameZaensibility2_OnUndoCheckoutEventHandler m_OnUndoCheckoutDelegate;
        public __brameZaensibility2_OnIManFileSaveEventHandler m_OnIManFileSaveDelegate;
        public __brameZaensibility2_DocumentCloseSourcesEventHandler m_DocumentCloseSourcesDelegate;
        public __brameZaensibility2_BeforeLocalSaveAsEventHandler m_BeforeLocalSaveAsDelegate;
        public __brameZaensibility2_AfterLocalSaveAsEventHandler m_AfterLocalSaveAsDelegate;
        public __brameZaensibility2_MergeDocumentsEventHandler m_MergeDocumentsDelegate;
        public __brameZaensibility2_NewDocumentPreCommitEventHandler m_NewDocumentPreCommitDelegate;
        public __brameZaensibility2_NewDocumentPostCommitEventHandler m_NewDocumentPostCommitDelegate;
        public __brameZaensibility2_NewVersionPreCommitEventHandler m_NewVersionPreCommitDelegate;
        public __brameZaensibility2_NewVersionPostCommitEventHandler m_NewVersionPostCommitDelegate;
        /// <summary>
        /// Sets every field to its default value. These assignments match what the runtime would
        /// give anyway, so a new sink forwards nothing until handlers are stored.
        /// </summary>
        internal __brameZaensibility2_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnCreateNewProfileDelegate = null;
            this.m_OnCreateNewVersionDelegate = null;
            this.m_OnEditProfileDelegate = null;
            this.m_OnFileOpenDelegate = null;
            this.m_BeforePrintDialogDelegate = null;
            this.m_OnSwitchConnectModeDelegate = null;
            this.m_DocumentBeforePrintDelegate = null;
            this.m_DocumentBeforeCloseDelegate = null;
            this.m_DocumentBeforeOpenDelegate = null;
            this.m_DocumentBeforeSaveAsOptionsDelegate = null;
            this.m_DocumentBeforeClose2Delegate = null;
            this.m_OnUndoCheckoutDelegate = null;
            this.m_OnIManFileSaveDelegate = null;
            this.m_DocumentCloseSourcesDelegate = null;
            this.m_BeforeLocalSaveAsDelegate = null;
            this.m_AfterLocalSaveAsDelegate = null;
            this.m_MergeDocumentsDelegate = null;
            this.m_NewDocumentPreCommitDelegate = null;
            this.m_NewDocumentPostCommitDelegate = null;
            this.m_NewVersionPreCommitDelegate = null;
            this.m_NewVersionPostCommitDelegate = null;
        }

        /// <summary>
        /// Passes the single object argument straight through without checking or converting it, so
        /// a null argument reaches the handler as null.
        /// </summary>
        public void OnCreateNewProfile(object A_1) {
            if (this.m_OnCreateNewProfileDelegate != null) {
                this.m_OnCreateNewProfileDelegate.Invoke(A_1);
                return;
            }
        }

        public void OnCreateNewVersion(object A_1) {
            if (this.m_OnCreateNewVersionDelegate != null) {
                this.m_OnCreateNewVersionDelegate.Invoke(A_1);
                return;
            }
        }

        public void OnEditProfile(object A_1) {
            if (this.m_OnEditProfileDelegate != null) {
                this.m_OnEditProfileDelegate.Invoke(A_1);
                return;
            }
        }

        public void OnFileOpen(object A_1) {
            if (this.m_OnFileOpenDelegate != null) {
                this.m_OnFileOpenDelegate.Invoke(A_1);
                return;
            }
        }

        /// <summary>
        /// Parameterless events, such as this one and OnSwitchConnectMode, only signal the handler
        /// and give nothing back to the caller.
        /// </summary>
        public void BeforePrintDialog() {
            if (this.m_BeforePrintDialogDelegate != null) {
                this.m_BeforePrintDialogDelegate.Invoke();
                return;
            }
        }

        public void OnSwitchConnectMode() {
            if (this.m_OnSwitchConnectModeDelegate != null) {
                this.m_OnSwitchConnectModeDelegate.Invoke();
                return;
            }
        }

        /// <summary>
        /// Both flags are passed by reference, so the handler reads the caller's values and may
        /// overwrite them; with no handler stored, both flags come back unchanged. If the field
        /// holds a combined delegate, each handler runs in turn and sees the flags as the previous
        /// one left them.
        /// </summary>
        public void DocumentBeforePrint(object A_1, ref bool A_2, ref bool A_3) {
            if (this.m_DocumentBeforePrintDelegate != null) {
                this.m_DocumentBeforePrintDelegate.Invoke(A_1, ref A_2, ref A_3);
                return;
            }
        }

        /// <summary>
        /// Same by-reference pattern with a single flag. For example, a caller that passes false
        /// gets false back unless a handler sets it to true.
        /// </summary>
        public void DocumentBeforeClose(object A_1, ref bool A_2) {
            if (this.m_DocumentBeforeCloseDelegate != null) {
                this.m_DocumentBeforeCloseDelegate.Invoke(A_1, ref A_2);
                return;
            }
        }

        /// <summary>
        /// Unlike DocumentBeforeClose, the first argument here is typed as string rather than
        /// object, and it is passed on unchanged.
        /// </summary>
        public void DocumentBeforeOpen(string A_1, ref bool A_2) {
            if (this.m_DocumentBeforeOpenDelegate != null) {
                this.m_DocumentBeforeOpenDelegate.Invoke(A_1, ref A_2);
                return;
            }
        }

        /// <summary>
        /// Takes one object and one by-reference flag and forwards them the same way as
        /// DocumentBeforeClose.
        /// </summary>
        public void DocumentBeforeSaveAsOptions(object A_1, ref bool A_2) {
            if (this.m_DocumentBeforeSaveAsOptionsDelegate != null) {
                this.m_DocumentBeforeSaveAsOptionsDelegate.Invoke(A_1, ref A_2);
                return;
            }
        }

        /// <summary>
        /// Two-flag form like DocumentBeforePrint. The flags are separate ref slots, so a handler
        /// may change either one without touching the other.
        /// </summary>
        public void DocumentBeforeClose2(object A_1, ref bool A_2, ref bool A_3) {
            if (this.m_DocumentBeforeClose2Delegate != null) {
                this.m_DocumentBeforeClose2Delegate.Invoke(A_1, ref A_2, ref A_3);
                return;
            }
        }

        /// <summary>
        /// Single-object notification. OnIManFileSave, DocumentCloseSources, BeforeLocalSaveAs and
        /// AfterLocalSaveAs below have the same shape.
        /// </summary>
        public void OnUndoCheckout(object A_1) {
            if (this.m_OnUndoCheckoutDelegate != null) {
                this.m_OnUndoCheckoutDelegate.Invoke(A_1);
                return;
            }
        }

        public void OnIManFileSave(object A_1) {
            if (this.m_OnIManFileSaveDelegate != null) {
                this.m_OnIManFileSaveDelegate.Invoke(A_1);
                return;
            }
        }

        public void DocumentCloseSources(object A_1) {
            if (this.m_DocumentCloseSourcesDelegate != null) {
                this.m_DocumentCloseSourcesDelegate.Invoke(A_1);
                return;
            }
        }

        /// <summary>
        /// BeforeLocalSaveAs and AfterLocalSaveAs use separate fields, so a handler can be stored
        /// for one and not the other.
        /// </summary>
        public void BeforeLocalSaveAs(object A_1) {
            if (this.m_BeforeLocalSaveAsDelegate != null) {
                this.m_BeforeLocalSaveAsDelegate.Invoke(A_1);
                return;
            }
        }

        public void AfterLocalSaveAs(object A_1) {
            if (this.m_AfterLocalSaveAsDelegate != null) {
                this.m_AfterLocalSaveAsDelegate.Invoke(A_1);
                return;
            }
        }

        /// <summary>
        /// Has the most parameters: the object, string and int are passed by value, and only the
        /// last flag goes back to the caller by reference.
        /// </summary>
        public void MergeDocuments(object A_1, string A_2, int A_3, ref bool A_4) {
            if (this.m_MergeDocumentsDelegate != null) {
                this.m_MergeDocumentsDelegate.Invoke(A_1, A_2, A_3, ref A_4);
                return;
            }
        }

        /// <summary>
        /// The four commit methods each take two object arguments and no ref parameters, so their
        /// handlers cannot send a result back through the arguments.
        /// </summary>
        public void NewDocumentPreCommit(object A_1, object A_2) {
            if (this.m_NewDocumentPreCommitDelegate != null) {
                this.m_NewDocumentPreCommitDelegate.Invoke(A_1, A_2);
                return;
            }
        }

        public void NewDocumentPostCommit(object A_1, object A_2) {
            if (this.m_NewDocumentPostCommitDelegate != null) {
                this.m_NewDocumentPostCommitDelegate.Invoke(A_1, A_2);
                return;
            }
        }

        /// <summary>
        /// The version pre- and post-commit calls use separate fields from the document commit
        /// pair, so each of the four can be handled on its own.
        /// </summary>
        public void NewVersionPreCommit(object A_1, object A_2) {
            if (this.m_NewVersionPreCommitDelegate != null) {
                this.m_NewVersionPreCommitDelegate.Invoke(A_1, A_2);
                return;
            }
        }

        public void NewVersionPostCommit(object A_1, object A_2) {
            if (this.m_NewVersionPostCommitDelegate != null) {
                this.m_NewVersionPostCommitDelegate.Invoke(A_1, A_2);
                return;
            }
        }
    }
}
