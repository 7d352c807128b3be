/*
 * Tracks documents opened by integrated applications and, once each is closed, checks it back in
 * or removes its portable copy, polling every 3 seconds with five Windows Forms timers. Initialize
 * wires the timers; MonitorProcess and MonitorReadOnlyProcesses queue process entries in
 * Common.CommonData.listOpenDocs, and each tick stops its timer, runs one pass over its list and
 * restarts the timer only while entries remain. A check-in can hand back more documents, which
 * MonitorOpenDocuments and MonitorKeepCheckedoutOpenDocs queue under their own timers, and
 * portable files still in use are queued for CleanupPortableFiles. The static DMS object, session
 * and form must be set through the setters before a pass needs them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;

namespace Jaldenex.Worksite.Search
{
    public class CheckinDocument
    {
        /// <summary>
        /// Windows Forms timers raise Tick on the thread that runs the message loop, so passes and
        /// the list changes they make do not run at the same time as each other. Each timer works
        /// one-shot: its handler stops it and the pass restarts it, so a pass never overlaps
        /// itself.
        /// </summary>
        static System.Windows.Forms.Timer MonitorProcesstimer = new System.Windows.Forms.Timer();
        static System.Windows.Forms.Timer MonitorClosedtimer = new System.Windows.Forms.Timer();
        static System.Windows.Forms.Timer MonitorOpenDocumentstimer = new System.Windows.Forms.Timer();
        static System.Windows.Forms.Timer MonitorKeepCheckedOutDocumentstimer = new System.Windows.Forms.Timer();
        static System.Windows.Forms.Timer MonitorReadOnlyDocumentstimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Used by GetDocumentFromFilename to resolve a document from the DOCID found in its
        /// profile file.
        /// </summary>
        static Com.Jaldenex.WorkSite.weldaVo.NRTDMS nrtDmsObject = null;
        /// <summary>
        /// The one session FindDatabaseInSessions searches when a document is resolved from its
        /// folder and file name.
        /// </summary>
        static Com.Jaldenex.WorkSite.weldaVo.NRTSession nrtSession = null;
        /// <summary>
        /// Optional; when set, every pass asks it to refresh each document it resolves, whether or
        /// not that document was checked in on that pass.
        /// </summary>
        static IKeptForm m_keptForm = null;

        public static void SetDMSObject(Com.Jaldenex.WorkSite.weldaVo.NRTDMS _dmsObject)
        {
            nrtDmsObject = _dmsObject;
        }
        public static void SetKeeperForm(IKeptForm _form)
        {
            m_keptForm = _form;
        }
        public static void SetNRTSession(Com.Jaldenex.WorkSite.weldaVo.NRTSession _sessionObject)
        {
            nrtSession = _sessionObject;
        }
        public static void MonitorProcess(object[] objDocuments)
        {
            try
            {
                for (int ii = 0; ii < objDocuments.GetLength(0); ii++)
                {
                    INTEGRATED_APP_HANDLE_STRUCT stAppHandle = new INTEGRATED_APP_HANDLE_STRUCT();

                    string strExtPtrKeyItem = (string)objDocuments[ii];

                    // Example: "#1234|APP|C:\NRPortbl\DB1\USER\123_2.doc" gives handle 1234, app
                    // name "APP" and destination file "C:\NRPortbl\DB1\USER\123_2.doc".
                    int startingIndex = strExtPtrKeyItem.IndexOf('|');
                    if (startingIndex != -1)
                    {
                        // Substring starts at index 1, so the first character before the handle
                        // digits is skipped.
                        stAppHandle.handle = Convert.ToInt32(strExtPtrKeyItem.Substring(1, startingIndex - 1));
                        int startval = ++startingIndex;

                        startingIndex = strExtPtrKeyItem.IndexOf('|', startval);
                        stAppHandle.strDDEAppName = strExtPtrKeyItem.Substring(startval, startingIndex - startval);

                        startval = ++startingIndex;

                        startingIndex = strExtPtrKeyItem.IndexOf('|', startval);
                        // The destination file runs from just after the second '|' to the end of
                        // the string, so a path that itself contains '|' is kept whole.
                        stAppHandle.strDestFile = strExtPtrKeyItem.Substring(startval, strExtPtrKeyItem.Length - startval);
                    }
                    // A string without any '|' still adds an entry: a new struct with handle 0 and
                    // no file name.
                    Common.CommonData.listOpenDocs.Add(stAppHandle);
                }
                if (Common.CommonData.listOpenDocs.Count > 0)
                {
                    MonitorProcesstimer.Start();
                }
            }
            catch
            {
            }


        }
        /// <summary>
        /// Stops the timer before the pass so it cannot fire again during it; the pass restarts it
        /// if anything is left to watch.
        /// </summary>
        private static void MonitorProcesstimer_Tick(object sender, EventArgs e)
        {
            try
            {
                MonitorProcesstimer.Stop();
                CloseUnintegratedFiles();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Walks listOpenDocs and acts on each entry whose process is no longer running: it closes
        /// the process handle, resolves the document from the file path, and then either moves a
        /// read-only or not-checked-out file to echo and cleans the portable copy, or checks in a
        /// checked-out file. Entries stay in the list until one of those succeeds, so a missing
        /// file or an unresolved document is retried every tick. An exception ends the pass and the
        /// timer is not restarted.
        /// </summary>
        private static void CloseUnintegratedFiles()
        {
            try
            {
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument = null;
                string app_name = string.Empty;
                INTEGRATED_APP_HANDLE_STRUCT stAppHandle;
                int iCount = Common.CommonData.listOpenDocs.Count;
                // Walking backwards lets RemoveAt drop the current entry without shifting the ones
                // not yet visited.
                for (int ik = iCount - 1; ik >= 0; ik--)
                {
                    stAppHandle = (INTEGRATED_APP_HANDLE_STRUCT)Common.CommonData.listOpenDocs[ik];
                    // Only entries whose process has exited, or whose handle gives no running
                    // status, go further.
                    if (CanCloseIntegratedApp(stAppHandle) == true)
                    {

                        if (stAppHandle.handle != 0)
                        {
                            try
                            {

                                Jaldenex.Worksite.Windows.WIN32.CloseHandle(stAppHandle.handle);
                            }
                            catch (Exception)
                            { } // if were unable to close it anyway
                            // The zeroed handle is stored back into the list entry, so later ticks
                            // over the same entry skip CloseHandle.
                            stAppHandle.handle = 0;
                            Common.CommonData.listOpenDocs[ik] = stAppHandle;
                        }

                        if (GetDocumentFromFilename(stAppHandle.strDestFile, ref nrtDocument))
                        {
                            System.IO.FileInfo fil = new System.IO.FileInfo(stAppHandle.strDestFile);
                            if (fil.Exists)
                            {
                                // A read-only file or a document that is not checked out is
                                // treated as a view copy; a checked-out, writable file is checked
                                // in instead.
                                if (fil.IsReadOnly || nrtDocument.CheckedOut == false)
                                {
                                    // The file must open for reading right now, and documents
                                    // whose type is MIME or E-MAIL (compared in upper case) are
                                    // left in the list untouched; a null Type counts as neither.
                                    if (FileIsClosed(stAppHandle.strDestFile)
                                        && (nrtDocument.Type == null || (nrtDocument.Type.Name.ToUpper() != "MIME" && nrtDocument.Type.Name.ToUpper() != "E-MAIL"))
                                        )//be sure it's closed
                                    {
                                        Com.Jaldenex.Worksite.iManExt.PortableUpdateClass portUpdate = new Com.Jaldenex.Worksite.iManExt.PortableUpdateClass();
                                        // Moves the document to echo before DoPortableCleanUp
                                        // deletes the portable file and its .PRF and .MHC
                                        // companions.
                                        portUpdate.MoveToEcho(nrtDocument);
                                        DoPortableCleanUp(nrtDocument);

                                        Common.CommonData.listOpenDocs.RemoveAt(ik);

                                    }
                                }
                                else if (nrtDocument.CheckedOut)
                                {
                                    string checkedOutBy_UserName = nrtDocument.InUseBy.Name;
                                    string currentSessionUserID = nrtDocument.Database.Session.UserID;
                                    string dbObjName_LogOnName = string.Empty;
                                    string checkoutBy_LogOnName = string.Empty;
                                    int nCheckOutBy_UserNameLength = checkedOutBy_UserName.Length;
                                    if (currentSessionUserID.Length > 0)
                                    {
                                        checkoutBy_LogOnName = currentSessionUserID;
                                    }
                                    // checkoutBy_LogOnName is copied from the session's UserID
                                    // just above, so the comparison holds and every checked-out
                                    // document reaching this point is checked in; the entry is
                                    // removed only when the check-in reports success.
                                    if (checkoutBy_LogOnName.ToLower().CompareTo(currentSessionUserID.ToLower()) == 0)
                                    {
                                        if (DoCheckinAsReplaceOriginal(nrtDocument) == true)
                                        {
                                            Common.CommonData.listOpenDocs.RemoveAt(ik);
                                        }

                                    }
                                }
                            }
                            // Refresh runs for every document resolved on this pass, including
                            // ones kept in the list for another try.
                            if (m_keptForm != null)
                            {
                                string docId = nrtDocument.Number.ToString() + "_" + nrtDocument.Version.ToString();
                                m_keptForm.RefreshDocuments(nrtDocument);
                            }
                        }
                    }
                }
                // Restarting only while entries remain is what ends the polling once every watched
                // process has been handled.
                if (Common.CommonData.listOpenDocs.Count > 0)
                {
                    MonitorProcesstimer.Start();
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Passes -1, which is not greater than 0, so no CheckInOption is added and the check-in
        /// command uses its default behavior.
        /// </summary>
        private static bool DoCheckinAsReplaceOriginal(Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument)
        {
            return DoCheckinAsReplaceOriginal(nrtDocument, -1);
        }
        /// <summary>
        /// Runs the check-in command without UI on one checked-out document, then picks up any
        /// documents the command asks to keep watching and queues them. Returns false for a null or
        /// not-checked-out document or if setting up or running the command throws; otherwise true,
        /// whatever the command did with the file.
        /// </summary>
        private static bool DoCheckinAsReplaceOriginal(Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument, long nrCheckinOpt)
        {
            Boolean bRetValue = false;


            try
            {
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDoc = nrtDocument;
                if (nrtDoc == null)
                    return bRetValue;

                if (!nrtDoc.CheckedOut)
                    return bRetValue;

                String checkedLocalPath = nrtDoc.CheckoutPath;

                Com.Jaldenex.Worksite.iManExt.ICommand checkinIE = new Com.Jaldenex.Worksite.iManExt.CheckinCmdClass();
                Com.Jaldenex.Worksite.iManExt.IContextItems itemsIE = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                // Document and session are wrapped in DispatchWrapper arrays so they reach the COM
                // command as IDispatch values rather than as plain objects.
                List<System.Runtime.InteropServices.DispatchWrapper> arrayList = new List<DispatchWrapper>();

                System.Runtime.InteropServices.DispatchWrapper[] nrtDocs = null;
                Object oWrap = nrtDoc;
                arrayList.Add(new System.Runtime.InteropServices.DispatchWrapper(oWrap));

                if (arrayList.Count > 0)
                {
                    nrtDocs = new DispatchWrapper[arrayList.Count];
                    arrayList.CopyTo(nrtDocs);
                }
                else
                {
                    return bRetValue;
                }

                System.Runtime.InteropServices.DispatchWrapper[] nrtSessions = null;
                // The session is taken from the document's own database, not from the static
                // nrtSession.
                oWrap = nrtDoc.Database.Session as Com.Jaldenex.WorkSite.weldaVo.NRTSession;
                arrayList.Clear();
                arrayList.Add(new System.Runtime.InteropServices.DispatchWrapper(oWrap));

                if (arrayList.Count > 0)
                {
                    nrtSessions = new DispatchWrapper[arrayList.Count];
                    arrayList.CopyTo(nrtSessions);
                }
                else
                {
                    return bRetValue;
                }

                itemsIE.Add("SelectedNRTSessions", nrtSessions);
                itemsIE.Add("RequestNewDestinationObject", true);
                itemsIE.Add("IManExt.CheckinCmd.NoCmdUI", true);
                // Only positive values are passed on; DoCheckInKeepCheckedOut uses 1, the
                // one-argument overload uses -1 to omit it.
                if (nrCheckinOpt > 0) {
                    itemsIE.Add("IManExt.CheckinCmd.CheckInOption", nrCheckinOpt);
                }
                itemsIE.Add("SelectedNRTDocuments", nrtDocs);
                itemsIE.Add("IManExt.CalledFromIntegration", true);
                checkinIE.Initialize(itemsIE as Com.Jaldenex.Worksite.iManExt.ContextItems);
                // Execute reads the context built above; "RequestNewDestinationObject" is removed
                // afterwards while the rest of the context is read back for the monitor lists.
                checkinIE.Execute();
                itemsIE.Remove("RequestNewDestinationObject");

                try
                {
                    object[] objOpenDocs;
                    // The command may leave arrays of documents under these keys; each read is in
                    // its own try so a missing or differently typed value does not stop the other
                    // one or change the result.
                    objOpenDocs = (object[])itemsIE.Item("iManExt.MonitorOpenDocs");
                    if (objOpenDocs != null)
                    {
                        MonitorOpenDocuments(objOpenDocs);
                    }
                }
                catch
                {
                }
                try
                {
                    object[] objkeepCheckedOut;
                    objkeepCheckedOut = (object[])itemsIE.Item("iManExt.MonitorKeepCheckedoutDocs");
                    if (objkeepCheckedOut != null)
                    {
                        MonitorKeepCheckedoutOpenDocs(objkeepCheckedOut);
                    }
                }
                catch
                {
                }

                // Reached whenever Execute returned without throwing.
                bRetValue = true;

            }
            catch
            {
                bRetValue = false;
            }
            return bRetValue;
        }
        /// <summary>
        /// Adds every element that casts to a document to listKeepCheckedOutDocumentList and starts
        /// its timer if the list is non-empty. There is no duplicate check, so a document queued
        /// twice is tracked twice.
        /// </summary>
        private static void MonitorKeepCheckedoutOpenDocs(object[] objkeepCheckedOut)
        {
            try
            {
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument = null;
                for (int ii = 0; ii < objkeepCheckedOut.GetLength(0); ii++)
                {
                    nrtDocument = objkeepCheckedOut[ii] as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;
                    if (nrtDocument != null)
                    {
                        Common.CommonData.listKeepCheckedOutDocumentList.Add(nrtDocument);
                    }
                }
                if (Common.CommonData.listKeepCheckedOutDocumentList.Count > 0)
                {
                    MonitorKeepCheckedOutDocumentstimer.Start();
                }

            }
            catch { }
        }

        /// <summary>
        /// Stops the keep-checked-out timer before the pass; the pass restarts it while documents
        /// remain.
        /// </summary>
        private static void MonitorKeepCheckedOutDocumentstimer_Tick(object sender, EventArgs e)
        {
            try
            {
                MonitorKeepCheckedOutDocumentstimer.Stop();
                CheckInandKeepCheckedoutAllOpenIntegratedFiles();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// For each queued document, drops it once it is no longer checked out, and checks it in
        /// with option 1 once its checkout file opens for reading. Documents still held open stay
        /// queued and the timer is restarted; an exception ends the pass without a restart.
        /// </summary>
        private static void CheckInandKeepCheckedoutAllOpenIntegratedFiles()
        {
            try
            {
                int iCount = Common.CommonData.listKeepCheckedOutDocumentList.Count;

                int countChkInDocs = 0;

                if (iCount == 0)
                {
                    return;
                }

                Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument = null;
                string checkedOutBy_Name = string.Empty;
                string checkoutBy_LogOnName = string.Empty;


                for (int ik = iCount - 1; ik >= 0; ik--)
                {
                    nrtDocument = Common.CommonData.listKeepCheckedOutDocumentList[ik] as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;
                    // A document checked in or released elsewhere needs no further watching.
                    if (!nrtDocument.CheckedOut)
                        Common.CommonData.listKeepCheckedOutDocumentList.RemoveAt(ik);
                    else
                    {
                        if (FileIsClosed(nrtDocument.CheckoutPath))
                        {
                            // The entry is removed before the check-in, so a failed check-in is
                            // not retried on later ticks.
                            Common.CommonData.listKeepCheckedOutDocumentList.RemoveAt(ik);
                            try
                            {
                                DoCheckInKeepCheckedOut(nrtDocument);
                            }
                            catch { }
                            countChkInDocs++;
                        }

                        // Refresh runs for every document still checked out at the start of this
                        // iteration, whether or not it was checked in just now.
                        if (m_keptForm != null)
                        {
                            string docId = nrtDocument.Number.ToString() + "_" + nrtDocument.Version.ToString();
                            m_keptForm.RefreshDocuments(nrtDocument);
                        }

                    }
                }
                // The count is read again because entries may have been removed in the loop.
                iCount = Common.CommonData.listKeepCheckedOutDocumentList.Count;
                if (iCount > 0)
                {
                    MonitorKeepCheckedOutDocumentstimer.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Option 1 is what separates this check-in from the one in CloseAllOpenIntegratedFiles;
        /// any failure is swallowed.
        /// </summary>
        private static void DoCheckInKeepCheckedOut(Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDoc)
        {
            try
            {
                DoCheckinAsReplaceOriginal(nrtDoc, 1);
            }
            catch { }
        }
        /// <summary>
        /// Queues every element that casts to a document in listOpenDocumentList and restarts the
        /// timer if the list is non-empty. Unlike the other Monitor methods it has no try block, so
        /// a null array throws to the caller.
        /// </summary>
        public static void MonitorOpenDocuments(object[] objOpenDocs)
        {
            // Stopping before the later Start makes the next check come a full interval after this
            // call, even if the timer was already running.
            MonitorOpenDocumentstimer.Stop();
            Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument = null;
            for (int ii = 0; ii < objOpenDocs.GetLength(0); ii++)
            {
                nrtDocument = objOpenDocs[ii] as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;

                if (nrtDocument != null)
                {
                    Common.CommonData.listOpenDocumentList.Add(nrtDocument);
                }
            }
            if (Common.CommonData.listOpenDocumentList.Count > 0)
            {
                MonitorOpenDocumentstimer.Start();
            }
        }

        /// <summary>
        /// Stops the open-documents timer before the pass; the pass restarts it while documents
        /// remain.
        /// </summary>
        private static void MonitorOpenDocumentstimer_Tick(object sender, EventArgs e)
        {
            try
            {
                MonitorOpenDocumentstimer.Stop();
                CloseAllOpenIntegratedFiles();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same pass as CheckInandKeepCheckedoutAllOpenIntegratedFiles but checks in with the
        /// default option: documents no longer checked out are dropped, those whose checkout file
        /// opens for reading are removed and checked in, the rest wait for the next tick.
        /// </summary>
        private static void CloseAllOpenIntegratedFiles()
        {
            try
            {
                int iCount = Common.CommonData.listOpenDocumentList.Count;
                int countChkInDocs = 0;
                if (iCount == 0)
                {
                    return;
                }

                Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument = null;
                string checkedOutBy_Name = string.Empty;
                string checkoutBy_LogOnName = string.Empty;

                for (int ik = iCount - 1; ik >= 0; ik--)
                {
                    nrtDocument = Common.CommonData.listOpenDocumentList[ik] as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;
                    if (!nrtDocument.CheckedOut)
                        Common.CommonData.listOpenDocumentList.RemoveAt(ik);
                    else
                    {
                        if (FileIsClosed(nrtDocument.CheckoutPath))
                        {
                            Common.CommonData.listOpenDocumentList.RemoveAt(ik);
                            try
                            {
                                DoCheckinAsReplaceOriginal(nrtDocument);
                            }
                            catch { }
                            countChkInDocs++;
                        }

                        if (m_keptForm != null)
                        {
                            string docId = nrtDocument.Number.ToString() + "_" + nrtDocument.Version.ToString();
                            m_keptForm.RefreshDocuments(nrtDocument);
                        }
                    }
                }
                iCount = Common.CommonData.listOpenDocumentList.Count;
                if (iCount > 0)
                {
                    MonitorOpenDocumentstimer.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the portable copy of a document and its .PRF and .MHC companions once the copy
        /// is not in use; if the copy will not open for reading it is queued in the
        /// closed-documents monitor instead. Errors in each stage are swallowed.
        /// </summary>
        private static void DoPortableCleanUp(Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument)
        {
            // If the document, database or session is missing, this stays empty and the paths
            // below start with a bare backslash.
            StringBuilder strPortableBuild = new StringBuilder(260);

            try
            {
                if (nrtDocument == null)
                    return;
                Com.Jaldenex.WorkSite.weldaVo.NRTDatabase nrtDatabase = nrtDocument.Database as Com.Jaldenex.WorkSite.weldaVo.NRTDatabase;
                if (nrtDatabase == null)
                    return;
                string strName = nrtDatabase.Name;
                Com.Jaldenex.WorkSite.weldaVo.NRTSession nrtSession = nrtDatabase.Session as Com.Jaldenex.WorkSite.weldaVo.NRTSession;
                if (nrtSession != null)
                {
                    buildPortablePath(strPortableBuild, strName, nrtSession);
                }
            }
            catch
            {
            }

            try
            {
                StringBuilder strTmpFile = new StringBuilder();

                // Example: portable folder "C:\NRPortbl\DB1\USER", Number 123, Version 2 and
                // Extension "doc" give "C:\NRPortbl\DB1\USER\123_2.doc".
                strTmpFile.Append(strPortableBuild.ToString());
                strTmpFile.Append("\\");
                strTmpFile.Append(nrtDocument.Number.ToString());
                strTmpFile.Append("_");
                strTmpFile.Append(System.Convert.ToString(nrtDocument.Version, 10));
                strTmpFile.Append(".");
                strTmpFile.Append(nrtDocument.Extension);

                // FileIsClosed is false both for a file in use and for one that cannot be found,
                // and either way the document is queued and nothing is deleted.
                if (FileIsClosed(strTmpFile.ToString()) == false)
                {
                    MonitorClosedDocument(nrtDocument);
                    return;
                }
                // The .PRF and .MHC files share the copy's base name, e.g. "123_2.PRF" and
                // "123_2.MHC"; each delete is attempted only if the file exists and its failure is
                // ignored.
                StringBuilder strMHCTmpFile = new StringBuilder();
                strMHCTmpFile.Append(strPortableBuild.ToString());
                strMHCTmpFile.Append("\\");
                strMHCTmpFile.Append(nrtDocument.Number.ToString());
                strMHCTmpFile.Append("_");
                strMHCTmpFile.Append(System.Convert.ToString(nrtDocument.Version, 10));
                strMHCTmpFile.Append(".");
                strMHCTmpFile.Append("PRF");
                FileInfo fil = new FileInfo(strMHCTmpFile.ToString());
                if (fil.Exists)
                {
                    try
                    {
                        System.IO.File.Delete(strMHCTmpFile.ToString());
                    }
                    catch
                    {
                    }
                }
                StringBuilder strMHC2TmpFile = new StringBuilder();
                strMHC2TmpFile.Append(strPortableBuild.ToString());
                strMHC2TmpFile.Append("\\");
                strMHC2TmpFile.Append(nrtDocument.Number.ToString());
                strMHC2TmpFile.Append("_");
                strMHC2TmpFile.Append(System.Convert.ToString(nrtDocument.Version, 10));
                strMHC2TmpFile.Append(".");
                strMHC2TmpFile.Append("MHC");
                fil = new FileInfo(strMHC2TmpFile.ToString());
                if (fil.Exists)
                {
                    try
                    {
                        System.IO.File.Delete(strMHC2TmpFile.ToString());
                    }
                    catch
                    {
                    }
                }
                // Clears attributes such as read-only so the delete below can succeed; if the file
                // is gone this throws and the outer catch ends the cleanup.
                System.IO.File.SetAttributes(strTmpFile.ToString(),System.IO.FileAttributes.Normal);


                fil = new FileInfo(strTmpFile.ToString());
                if (fil.Exists)
                {
                    lock (fil)
                    {
                        try
                        {
                            fil.Delete();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch { }

        }
        /// <summary>
        /// Adds the document to listClosedDocs and starts the closed-documents timer; nothing
        /// prevents the same document being added twice.
        /// </summary>
        private static void MonitorClosedDocument(Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument)
        {
            Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtClosedDocument = nrtDocument;
            if (nrtClosedDocument != null)
            {
                Common.CommonData.listClosedDocs.Add(nrtClosedDocument);
            }
            if (Common.CommonData.listClosedDocs.Count > 0)
            {
                MonitorClosedtimer.Start();
            }
        }
        /// <summary>
        /// Stops the closed-documents timer before the pass; the pass restarts it while documents
        /// remain.
        /// </summary>
        private static void MonitorClosedtimer_Tick(object sender, EventArgs e)
        {
            try
            {
                MonitorClosedtimer.Stop();
                CleanupPortableFiles();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// For each queued document, rebuilds the portable copy's path and, once that file opens
        /// for reading, runs DoPortableCleanUp and drops the entry. Entries whose copy is still
        /// held stay for the next tick.
        /// </summary>
        private static void CleanupPortableFiles()
        {
            try
            {
                int iCount = Common.CommonData.listClosedDocs.Count;
                if (iCount == 0)
                {
                    return;
                }
                StringBuilder strTmpFile = new StringBuilder(260);
                StringBuilder strPortableBuild = new StringBuilder(260);
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument = null;
                Com.Jaldenex.WorkSite.weldaVo.NRTDatabase nrtDatabase = null;
                for (int ik = iCount - 1; ik >= 0; ik--)
                {
                    // Both builders are reused across iterations; buildPortablePath appends, so
                    // they must be emptied first.
                    strTmpFile.Clear();
                    strPortableBuild.Clear();
                    nrtDocument = Common.CommonData.listClosedDocs[ik] as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;
                    nrtDatabase = nrtDocument.Database as Com.Jaldenex.WorkSite.weldaVo.NRTDatabase;
                    // A document with no database ends the whole pass through the outer catch, and
                    // the timer is not restarted.
                    if (nrtDatabase == null)
                    {
                        throw new Exception();
                    }
                    string strName = nrtDatabase.Name;
                    Com.Jaldenex.WorkSite.weldaVo.NRTSession nrtSession = nrtDatabase.Session as Com.Jaldenex.WorkSite.weldaVo.NRTSession;
                    if (nrtSession != null)
                    {
                        buildPortablePath(strPortableBuild, strName, nrtSession);
                    }
                    // Builds the same "<portable>\<Number>_<Version>.<Extension>" path that
                    // DoPortableCleanUp checks.
                    strTmpFile.Append(strPortableBuild);
                    strTmpFile.Append("\\");
                    strTmpFile.Append(nrtDocument.Number);
                    strTmpFile.Append("_");
                    strTmpFile.Append(nrtDocument.Version);
                    strTmpFile.Append(".");
                    strTmpFile.Append(nrtDocument.Extension);
                    if (FileIsClosed(strTmpFile.ToString()))
                    {
                        DoPortableCleanUp(nrtDocument);
                        Common.CommonData.listClosedDocs.RemoveAt(ik);
                    }
                }
                iCount = Common.CommonData.listClosedDocs.Count;
                if (iCount > 0)
                {
                    MonitorClosedtimer.Start();
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Appends "&lt;drive&gt;:\NRPortbl\&lt;database name&gt;\&lt;session user ID&gt;" to the
        /// builder, which must be empty on entry. It then tries the directory and always puts the
        /// process working directory back to where it was.
        /// </summary>
        private static void buildPortablePath(StringBuilder strPortableBuild, String strName, Com.Jaldenex.WorkSite.weldaVo.NRTSession session)
        {
            try
            {
                string m_strUserID = string.Empty;
                m_strUserID = session.UserID;
                // Example: drive 'C', database "DB1" and user ID "USER" give
                // "C:\NRPortbl\DB1\USER".
                strPortableBuild.Append(ReadPortableDrive());
                strPortableBuild.Append(":\\");
                strPortableBuild.Append("NRPortbl");
                strPortableBuild.Append("\\");
                strPortableBuild.Append(strName);
                strPortableBuild.Append("\\");
                strPortableBuild.Append(m_strUserID); 


                // Changing into the path alters the process-wide working directory, so it is saved
                // first and restored on every path out.
                string strCurrentDirectory = System.IO.Directory.GetCurrentDirectory();
                if (SetCurrentDirectory(strPortableBuild.ToString()))
                {
                    if (!FullMakeDir(strPortableBuild.ToString()))
                    {
                        restoreOldDir(strCurrentDirectory);
                    }
                }
                restoreOldDir(strCurrentDirectory);
            }
            catch { }
        }
        /// <summary>
        /// Picks the drive letter for the portable folder: first a letter-led PORTABLE_DIRECTORY
        /// value under HKEY_CURRENT_USER, then the value from ReadRegCustomClass, then the first
        /// drive that is not A: or B:. A letter found through the last two sources is written back
        /// to the HKEY_CURRENT_USER value so later calls stop at the first step. Any exception
        /// returns 'A'.
        /// </summary>
        private static char ReadPortableDrive()
        {
            char cRetValue = 'A';
            try
            {
                string[] drivesListed = System.Environment.GetLogicalDrives();
                string tmpDrive = string.Empty;

                // Leaves tmpDrive at the first listed drive that is not A:\ or B:\, e.g. "C:\"
                // from "A:\", "C:\", "D:\"; if only A:\ and B:\ exist, the last one listed is
                // kept.
                for (int ik = 0; ik < drivesListed.GetLength(0); ik++)
                {
                    tmpDrive = drivesListed[ik];
                    if (tmpDrive == @"A:\" || tmpDrive == @"B:\")
                    {
                        continue;
                    }
                    else
                        break;
                }

                const string szRegistryPath = @"Software\Jaldenex\WorkSite\8.0\Common\General\Portable\";
                const string szPathValueKey = "PORTABLE_DIRECTORY";
                Microsoft.Win32.RegistryKey RootKey;
                String strPath;
                RootKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(szRegistryPath);
                if (RootKey != null)
                {
                    String tempVal = RootKey.GetValue(szPathValueKey) as String;
                    // An empty string value makes IsLetter throw, which goes to the catch and
                    // returns 'A' without trying the other sources.
                    if (tempVal != null && System.Char.IsLetter(tempVal, 0))
                    {
                        cRetValue = tempVal[0];
                        RootKey.Close();
                        return cRetValue;
                    }
                    RootKey.Close();
                }

                strPath = string.Empty;
                // Reached when the key is missing or its value is null or does not start with a
                // letter.
                RenreDex.ReadRegCustomClass readRegCustom = new RenreDex.ReadRegCustomClass();
                if (readRegCustom != null)
                {
                    String retVal = readRegCustom.QueryStringValue("Common\\General\\Portable\\PORTABLE_DIRECTORY", "");
                    if (retVal != null)
                    {
                        strPath = retVal;
                    }
                    else
                        strPath = tmpDrive;
                }
                else
                {
                    strPath = tmpDrive;
                }
                // Only the first character is used as the drive; the full string, e.g. "C:\", is
                // what gets stored in the registry.
                if (System.Char.IsLetter(strPath, 0))
                {
                    cRetValue = strPath[0];
                    RootKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(szRegistryPath);
                    if (RootKey != null)
                    {
                        RootKey.SetValue(szPathValueKey, strPath);
                        RootKey.Close();
                    }
                }
                return cRetValue;
            }
            catch { }
            return cRetValue;
        }
        /// <summary>
        /// Expects a full path of at least two characters, as returned by
        /// Directory.GetCurrentDirectory; for "X:..." it selects the drive first, then the
        /// directory.
        /// </summary>
        private static void restoreOldDir(String strCurrentDirectory)
        {
            if (strCurrentDirectory[1] == ':')
            {
                doSetDrive(strCurrentDirectory[0]);
            }
            SetCurrentDirectory(strCurrentDirectory);
        }
        /// <summary>
        /// Returns true for an empty path and false unless the path starts "X:\". The working
        /// directory is saved and restored around makeAllDirs. Because the result starts as true,
        /// an exception, such as a path shorter than three characters, also returns true.
        /// </summary>
        private static Boolean FullMakeDir(String p)
        {
            Boolean bRetValue = true;
            try
            {
                if (p.Length == 0)
                {
                    return true;
                }
                if (p[1] != ':') { return false; }
                if (p[2] != '\\') { return false; }
                String oldDir = System.IO.Directory.GetCurrentDirectory();
                bRetValue = makeAllDirs(p);
                restoreOldDir(oldDir);
            }
            catch { }
            return bRetValue;
        }
        /// <summary>
        /// Selects the drive of a "X:" path and strips those two characters, then calls
        /// extractSubPath repeatedly; when extractSubPath returns false the loop ends and true is
        /// returned.
        /// </summary>
        private static Boolean makeAllDirs(String p)
        {
            Boolean bRetValue = false;
            String pathName = string.Empty;
            try
            {
                if (p[1] == ':')
                {
                    if (!doSetDrive(p[0]))
                        return false;
                    pathName = p.Substring(2);
                }
                else
                    pathName = p;
                int pathIndex = 0;
                int subPathIndex = 0;
                bool atEnd = false;
                StringBuilder subPath = new StringBuilder(260);
                // A segment returns false from this method only when both changing into it and
                // creating it succeed.
                while (!atEnd)
                {
                    if (!extractSubPath(pathName, pathIndex, subPath, subPathIndex))
                        atEnd = true;
                    else if (SetCurrentDirectory(subPath.ToString()) && CreateDirectory(subPath.ToString()))
                        return false;
                }
                return true;
            }
            catch { }
            return bRetValue;
        }
        /// <summary>
        /// Both branches return true, so makeAllDirs always proceeds past its drive check.
        /// </summary>
        private static Boolean doSetDrive(char p)
        {
            SetCurrentDirectory(p.ToString());
            if (System.IO.Directory.GetCurrentDirectory() == p.ToString())
            {
                return true;
            }
            return true;
        }
        /// <summary>
        /// Copies characters from pathName into subPath, taking one leading backslash and then
        /// characters up to the next backslash or a '\0' character. Any exception while indexing
        /// either pathName or subPath is caught and returned as false, which the caller treats as
        /// the end of the path.
        /// </summary>
        private static Boolean extractSubPath(String pathName, int pathIndex, StringBuilder subPath, int subPathIndex)
        {
            Boolean bReturn = false;
            try
            {
                if (pathName[pathIndex] == 0)
                    return false;
                if (pathName[pathIndex] == '\\')
                    subPath[subPathIndex++] = pathName[pathIndex++];
                while (pathName[pathIndex] != 0 && pathName[pathIndex] != '\\')
                {
                    subPath[subPathIndex++] = pathName[pathIndex++];
                }
                return true;
            }
            catch { }
            return bReturn;
        }
        /// <summary>
        /// Directory.CreateDirectory also succeeds when the directory already exists, so true does
        /// not mean it was newly made; any exception gives false.
        /// </summary>
        private static Boolean CreateDirectory(String subPath)
        {
            Boolean bRetValue = false;
            try
            {
                if (System.IO.Directory.CreateDirectory(subPath) != null)
                {
                    return true;
                }
            }
            catch { }
            return bRetValue;
        }
        /// <summary>
        /// Wraps Directory.SetCurrentDirectory so a missing or inaccessible directory gives false
        /// instead of throwing.
        /// </summary>
        private static Boolean SetCurrentDirectory(String strDirectory)
        {
            Boolean bRetValue = false;
            try
            {
                System.IO.Directory.SetCurrentDirectory(strDirectory);
                bRetValue = true;
            }
            catch
            {
                bRetValue = false;
            }
            return bRetValue;
        }

        /// <summary>
        /// Treats a file as closed when it can be opened for reading at this moment. A missing
        /// file, a path error or another process holding it with a sharing mode that refuses
        /// readers all give false.
        /// </summary>
        private static Boolean FileIsClosed(String p)
        {
            Boolean bRetValue = false;
            try
            {
                FileInfo strFullPath = new FileInfo(p);

                System.IO.FileStream openForFile = strFullPath.OpenRead();
                if (openForFile != null)
                {
                    bRetValue = true;
                    openForFile.Close();
                }
            }
            catch { }
            return bRetValue;
        }

        /// <summary>
        /// Resolves a document from a local file path in two ways: first from the DOCID in a .prf
        /// profile file next to the file, then, if none is found, from the folder layout
        /// "&lt;root&gt;\&lt;NRPortbl or
        /// NRTEcho&gt;\&lt;database&gt;\&lt;user&gt;\&lt;number&gt;_&lt;version&gt;.&lt;ext&gt;".
        /// Returns false if neither yields a document or anything throws.
        /// </summary>
        private static Boolean GetDocumentFromFilename(String strFileName, ref Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDocument)
        {
            Boolean bRetValue = false;
            try
            {
                string szDriver = System.IO.Path.GetExtension(strFileName);
                string szDrive = System.IO.Path.GetPathRoot(strFileName);
                string szDir = System.IO.Path.GetDirectoryName(strFileName);
                string szFname = System.IO.Path.GetFileNameWithoutExtension(strFileName);
                string szFile = System.IO.Path.GetFileNameWithoutExtension(strFileName);
                // The underscore is searched for in the whole path, not just the file name, so an
                // underscore in any folder name also selects the simple branch below.
                int _UnderScirpt = strFileName.LastIndexOf('_');
                int _Ext = strFileName.IndexOf(szDriver);

                string strNRServerToken = string.Empty;
                if (_UnderScirpt == -1)
                {
                    if (strFileName.LastIndexOf('.') != -1)
                    {
                        strNRServerToken = strFileName;

                        strNRServerToken = strFileName.Substring(0, _Ext);
                        strNRServerToken += "_";
                        strNRServerToken += strFileName.Substring(strFileName.Length - _Ext - 1);//1 is length of '\\'
                    }
                }
                else
                {
                    // Example: "C:\NRPortbl\DB1\USER\123_2.doc" has extension ".doc", so the token
                    // is "C:\NRPortbl\DB1\USER\123_2" and the profile read is
                    // "C:\NRPortbl\DB1\USER\123_2.prf".
                    strNRServerToken = strFileName.Substring(0, _Ext);
                }

                strNRServerToken += ".prf";

                StringBuilder strReturnDocSID = new StringBuilder(260);

                // Reads DOCID from the [DOCPROF] section with an empty default, so a missing file,
                // section or key leaves strDocSID empty and falls through to the folder-based
                // lookup.
                Jaldenex.Worksite.Windows.WIN32.GetPrivateProfileString("DOCPROF", "DOCID", // section name
                                           "", // default value
                                           strReturnDocSID, // destination buffer
                                           260, // size of destination buffer
                                           strNRServerToken); // initialization file name

                string strDocSID = strReturnDocSID.ToString();
                if (strDocSID.Length > 0)
                {
                    // Needs nrtDmsObject to have been set through SetDMSObject; a null object
                    // throws here and the method returns false.
                    object nrtReturnedObject = ((Com.Jaldenex.WorkSite.weldaVo.INRTDMS3)(nrtDmsObject)).GetObjectBySID(strDocSID);
                    if (nrtReturnedObject != null)
                    {
                        nrtDocument = nrtReturnedObject as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;
                        bRetValue = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (szDir.Length > 0)
                {
                    // Only reached when no DOCID was found; the first folder below the root must
                    // be "nrportbl" or "nrtecho", compared without regard to case.
                    string ext = string.Empty;
                    ext = szDir;
                    // Example: for "C:\NRPortbl\DB1\USER" the text after the first backslash is
                    // "NRPortbl\DB1\USER", cut at the next backslash to "NRPortbl". A directory
                    // with no backslash skips this check.
                    int findIndex = ext.IndexOf(@"\");
                    if (findIndex > -1)
                    {
                        ext = ext.Substring(findIndex + 1, ext.Length - findIndex - 1);
                        findIndex = ext.IndexOf(@"\");
                        if (findIndex > -1) { ext = ext.Substring(0, findIndex); }
                        if (ext.ToLower().CompareTo("nrportbl") != 0 && ext.ToLower().CompareTo("nrtecho") != 0)
                        { return false; }
                    }
                    if (szDir[szDir.Length - 1] == '\\')
                        szDir = szDir.Substring(0, szDir.Length - 1);
                    string szTmpDriver = string.Empty;
                    string szTmpDrive = string.Empty;
                    string szTmpDir = string.Empty;
                    string szTmpFname = string.Empty;
                    string szTmpFile = string.Empty;
                    szTmpDriver = System.IO.Path.GetExtension(szDir);
                    szTmpDrive = System.IO.Path.GetPathRoot(szDir);
                    // The parent of the file's folder, e.g. "C:\NRPortbl\DB1" for
                    // "C:\NRPortbl\DB1\USER"; an empty parent returns false.
                    szTmpDir = System.IO.Path.GetDirectoryName(szDir);
                    if (szTmpDir.Length == 0)
                        return false;
                    if (szTmpDir[szTmpDir.Length - 1] == '\\')
                    {
                        szTmpDir = szTmpDir.Substring(0, szTmpDir.Length - 1);
                    }
                    // The last folder name of the parent, here "DB1", is the database name looked
                    // up in the session.
                    szTmpFname = System.IO.Path.GetFileNameWithoutExtension(szTmpDir);
                    szTmpFile = string.Empty;
                    if (szTmpFname.Length > 0)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.NRTDatabase nrtDatabase = null;
                        if (FindDatabaseInSessions(szTmpFname, ref nrtDatabase))
                        {
                            int nrDocNum = 0;
                            int nrVers = 0;
                            char sep = '_';
                            // This always returns true, so the file name is split on '_' with the
                            // first part as the document number and the last part as the version:
                            // "123_2" gives number 123 and version 2. A non-numeric part throws
                            // and the method returns false.
                            if (RegReadUseLongFileNamesForcheckout())
                            {
                                string[] tmpDigits = szFname.Split(sep);
                                for (int jk = 0; jk < tmpDigits.GetLength(0); jk++)
                                {
                                    string temp = tmpDigits[jk];
                                    if (jk == 0)
                                        nrDocNum = System.Convert.ToInt32(temp, 10);
                                    else
                                        nrVers = System.Convert.ToInt32(temp, 10);
                                }
                            }
                            else
                            {
                                string[] tmpDigits = szFname.Split(sep);
                                for (int jk = 0; jk < tmpDigits.GetLength(0); jk++)
                                {
                                    string temp = tmpDigits[jk];
                                    if (jk == 0)
                                        nrDocNum = System.Convert.ToInt32(temp, 10);
                                    else
                                        nrVers = System.Convert.ToInt32(temp, 10);
                                }
                                if (nrVers != 0)
                                {
                                    int dot = strFileName.IndexOf('.');
                                    nrVers = System.Convert.ToInt32(strFileName.Substring(strFileName.Length - (dot + 1)), 10);
                                }
                            }
                            // A number or version of 0, including a name with no underscore,
                            // leaves the result false.
                            if (nrDocNum != 0 && nrVers != 0)
                            {
                                nrtDocument = ((Com.Jaldenex.WorkSite.weldaVo.INRTDatabase2)(nrtDatabase)).GetDocument(nrDocNum, nrVers);

                                if (nrtDocument != null) return true;
                                else return false;
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return bRetValue;
        }
        /// <summary>
        /// Constant true, so GetDocumentFromFilename always takes its first parsing branch.
        /// </summary>
        private static Boolean RegReadUseLongFileNamesForcheckout()
        {
            return true;
        }

        /// <summary>
        /// Looks the database up by name in the Databases of the static nrtSession only, which must
        /// be set through SetNRTSession. True means the lookup did not throw; the as-cast can still
        /// leave nrtDatabase null, and GetDocument on it then throws inside the caller's try.
        /// </summary>
        private static Boolean FindDatabaseInSessions(string strDatabaseName, ref Com.Jaldenex.WorkSite.weldaVo.NRTDatabase nrtDatabase)
        {
            Boolean bRetValue = false;
            try
            {
                //This will searches through logged on sessions
                nrtDatabase = ((Com.Jaldenex.WorkSite.weldaVo.INRTDatabases)(((Com.Jaldenex.WorkSite.weldaVo.INRTSession2)(nrtSession)).Databases)).Item(strDatabaseName) as Com.Jaldenex.WorkSite.weldaVo.NRTDatabase;
                bRetValue = true;
            }
            catch { }
            return bRetValue;
        }



        /// <summary>
        /// Decides whether a watched process has finished, from its exit code. Returns false only
        /// when the code is 259 or the call throws; any other value counts as finished.
        /// </summary>
        private static Boolean CanCloseIntegratedApp(INTEGRATED_APP_HANDLE_STRUCT stAppHandle)
        {
            Boolean bRetValue = false;

            try
            {
                int procStop = 0;
                // When the call fails or the handle is 0, procStop keeps its initial 0 and the
                // entry counts as finished.
                Jaldenex.Worksite.Windows.WIN32.GetExitCodeProcess(stAppHandle.handle, ref procStop);
                string strError = string.Empty;
                if (procStop == 0)
                {
                    strError = new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()).Message;
                }

                // 259 is the Windows STILL_ACTIVE exit code, returned while the process is still
                // running.
                if (procStop == 259)
                {
                    bRetValue = false;
                }
                else
                {
                    bRetValue = true;
                }
            }
            catch (Exception)
            {
            }

            return bRetValue;
        }

        /// <summary>
        /// Sets every timer to 3000 ms and attaches its tick handler; call it once before any
        /// Monitor method. Handlers are added with +=, so a second call attaches them again and
        /// each tick would run its pass twice.
        /// </summary>
        public static void Initialize()
        {
            MonitorProcesstimer.Stop();
            MonitorProcesstimer.Interval = 3000;
            MonitorProcesstimer.Tick += new EventHandler(MonitorProcesstimer_Tick);

            MonitorReadOnlyDocumentstimer.Stop();
            MonitorReadOnlyDocumentstimer.Interval = 3000;
            // The read-only timer shares the process timer's handler, so its ticks run the same
            // CloseUnintegratedFiles pass over listOpenDocs.
            MonitorReadOnlyDocumentstimer.Tick += new EventHandler(MonitorProcesstimer_Tick);

            MonitorClosedtimer.Stop();
            MonitorClosedtimer.Interval = 3000;
            MonitorClosedtimer.Tick += new EventHandler(MonitorClosedtimer_Tick);

            MonitorKeepCheckedOutDocumentstimer.Stop();
            MonitorKeepCheckedOutDocumentstimer.Interval = 3000;
            MonitorKeepCheckedOutDocumentstimer.Tick += new EventHandler(MonitorKeepCheckedOutDocumentstimer_Tick);

            MonitorOpenDocumentstimer.Stop();
            MonitorOpenDocumentstimer.Interval = 3000;
            MonitorOpenDocumentstimer.Tick += new EventHandler(MonitorOpenDocumentstimer_Tick);
        }

        public static void MonitorReadOnlyProcesses(object[] objOpenReadDocs)
        {
            try
            {
                for (int ii = 0; ii < objOpenReadDocs.GetLength(0); ii++)
                {
                    INTEGRATED_APP_HANDLE_STRUCT stAppHandle = new INTEGRATED_APP_HANDLE_STRUCT();

                    string strExtPtrKeyItem = (string)objOpenReadDocs[ii];

                    int startingIndex = strExtPtrKeyItem.IndexOf('|');
                    if (startingIndex != -1)
                    {
                        stAppHandle.handle = Convert.ToInt32(strExtPtrKeyItem.Substring(1, startingIndex - 1));
                        int startval = ++startingIndex;

                        startingIndex = strExtPtrKeyItem.IndexOf('|', startval);
                        stAppHandle.strDDEAppName = strExtPtrKeyItem.Substring(startval, startingIndex - startval);

                        startval = ++startingIndex;

                        startingIndex = strExtPtrKeyItem.IndexOf('|', startval);
                        stAppHandle.strDestFile = strExtPtrKeyItem.Substring(startval, strExtPtrKeyItem.Length - startval);
                    }
                    Common.CommonData.listOpenDocs.Add(stAppHandle);
                }
                if (Common.CommonData.listOpenDocs.Count > 0)
                {
                    MonitorReadOnlyDocumentstimer.Start();
                }
            }
            catch
            {
            }
        }
    }

}
