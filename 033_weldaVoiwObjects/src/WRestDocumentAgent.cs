using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using weldaVo.IWInterfaces;
using weldaVo.Utilities;

using weldaVo.Work.RestServices;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Agent for document profile, checkout, version, history, security and download calls; every
    /// request is passed to PostRequest, and Succeeded is read afterwards to judge the last call.
    /// </summary>
    public class WRestDocumentAgent : WRestAgentBase, IWRestDocumentAgent, IDisposable
    {
        private bool disposedValue;

        /// <summary>
        /// Replaceable factory, so callers can substitute a different agent for a given connector.
        /// </summary>
        public static Func<IWRestConnector, IWRestDocumentAgent> CreateInstance = (c) => { return new WRestDocumentAgent(c); };

        public WRestDocumentAgent(IWRestConnector c) : base(c)
        {}

        #region IWRestDocumentAgent interface

        #region document

        /// <summary>
        /// Get a document particular with specific database and document id from weldaVo.
        /// </summary>
        /// <param name="wObj">document to fetch profile information</param>
        /// <returns>WRestObjectAgent information successfully got, null if operation fail</returns>
        public IWDocument GetDocument(IWObject wObj)
        {
            Log.TraceEnter(0);

            var request = new WRestDocument(wObj.Database, wObj.ObjectID) { Connector = RestConnector };
            // Asks the server to include profile checks with the document profile.
            request.Query.Add("profile_check", true);
            var rsp = request.Get();
            PostRequest(request);

            // A missing response or profile yields null instead of an exception.
            var wDoc = (rsp?.Profile).ToWDocument();

            // use checkout api to get checkout information
            if (wDoc != null && wDoc.IsCheckedOut)
            {
                // The profile alone does not carry full checkout details, so a second request
                // fetches them; if it returns null the profile values are kept as they are.
                var lockInfo = GetDocumentCheckoutInfo(wDoc);
                if (lockInfo != null)
                {
                    wDoc.checkout_path = lockInfo.checkout_path;
                    wDoc.checkout_location = lockInfo.checkout_location;
                    wDoc.checkout_due_date = lockInfo.checkout_due_date;
                    wDoc.checkout_date = lockInfo.checkout_date;
                    wDoc.checkout_comments = lockInfo.checkout_comment;
                    wDoc.in_use_by = lockInfo.in_use_by;
                    // The lock description is stored under the lock_comments attribute, separate
                    // from checkout_comments.
                    wDoc.SetAttributeByID(WSProfileAttributeID.lock_comments, lockInfo.in_use_by_description);
                }
            }


            Log.TraceExit(wDoc?.ObjectID ?? "");
            return wDoc;
        }

        /// <summary>
        /// Get documents from weldaVo.
        /// </summary>
        /// <param name="database">database name</param>
        /// <param name="query">query param of url</param>
        /// <returns>collection of documents, null if operation fail</returns>
        public IWDocument[] GetDocuments(string database, IWRestQuery query)
        {
            Log.TraceEnter(0);

            var request = new WRestDocuments(database) { Connector = RestConnector };
            request.Query.Add(query);
            var rsp = request.Get();
            PostRequest(request);

            // Stays null when the response has no items, so callers get null rather than an empty
            // array.
            List<IWDocument> wDocuments = null;

            if (rsp?.Data?.Items != null && rsp.Data.Items.Any())
            {
                wDocuments = new List<IWDocument>();
                foreach (var item in rsp.Data.Items)
                {
                    wDocuments.Add(item.ToWDocument());
                }
            }

            Log.TraceExit($"{wDocuments?.Count}");
            return wDocuments?.ToArray();
        }

        /// <summary>
        /// Creates a new version of the specified document.
        /// </summary>
        /// <param name="wDoc">document (checked out) to create new version</param>
        /// <param name="uploadFilePath">path of file to upload</param>
        /// <returns>new version has been created, null if operation fail</returns>
        public IWDocument CreateNewVersion(IWDocument wDoc, string uploadFilePath, string comments, bool keepLocked)
        {
            Log.TraceEnter(0);

            if (wDoc == null)
            {
                throw new ArgumentNullException("wDoc");
            }

            var request = new WRestDocumentVersions(wDoc.Database, wDoc.ID) 
            { 
                Connector = RestConnector
            };
            // Sends the document's current checkout_path with the upload, so it should be set from
            // a prior checkout or GetDocument call.
            var rsp = request.Post(uploadFilePath, comments, keepLocked, wDoc.checkout_path);                
            PostRequest(request);

            var newVersion = (rsp?.Profile).ToWDocument();
            Log.TraceExit(newVersion?.ID ?? "");
            return newVersion;
        }

        /// <summary>
        /// Get document check information.
        /// </summary>
        /// <param name="wObj">document to fetch check information</param>
        /// <returns>document check information</returns>
        public IWCheckoutInfo GetDocumentCheckoutInfo(IWObject wObj)
        {
            Log.TraceEnter(0);

            var request = new WRestDocumentCheckout(wObj.Database, wObj.ObjectID)
            { Connector = RestConnector };
            var rsp = request.Get();
            PostRequest(request);

            var lockInfo = (rsp?.Item).ToWCheckoutInfo();
            if (lockInfo != null)
            {
                // The checkout response is stamped with the requested object id so it can be
                // matched to its document.
                lockInfo.id = wObj.ObjectID;
            }

            Log.TraceExit(0);
            return lockInfo;
        }

        /// <summary>
        /// Checkin current version of the specified document.
        /// </summary>
        /// <param name="wDoc">document (checked out) to be checked in</param>
        /// <param name="uploadFilePath">path of file to upload</param>
        /// <returns>document checkin successfully, null if operation fail</returns>
        public IWDocument CheckinDocument(IWDocument wDoc, string uploadFilePath, string comments, bool keepLocked)
        {
            Log.TraceEnter(0);

            if (wDoc == null)
            {
                throw new ArgumentNullException("wDoc");
            }

            var request = new WRestDocumentFile(wDoc.Database, wDoc.ID) 
            { 
                Connector = RestConnector
            };
            // Checkin uses PUT on the document file, while CreateNewVersion uses POST on versions;
            // both pass the same arguments.
            var rsp = request.Put(uploadFilePath, comments, keepLocked, wDoc.checkout_path);
            PostRequest(request);

            var updatedWDoc = (rsp?.Profile).ToWDocument();
            Log.TraceExit(updatedWDoc?.ID ?? "");
            return updatedWDoc;
        }

        /// <summary>
        /// Get security acls of the specified document.
        /// </summary>
        /// <param name="wObj">document to fetch security acls</param>
        /// <returns>security acls, null if operation fail</returns>
        public IWDocumentSecurity GetDocumentSecurity(IWObject wObj)
        {
            Log.TraceEnter(0);

            IWDocumentSecurity security = null;

            var request = new WRestDocumentSecurity(wObj.Database, wObj.ObjectID) { Connector = RestConnector };
            var rsp = request.Get();
            PostRequest(request);

            // An empty ACL list is treated as a failure and returns null, even if a default
            // security value is present.
            if (rsp?.Items == null || !rsp.Items.Any())
            {
                Log.Error($"failed to get document security, id: {wObj.ObjectID}");
                Log.TraceExit(0);
                return null;
            }

            security = new WDocumentSecurity();
            security.DefaultSecurity = rsp.DefaultSecurity.ToWSecurityType();

            var acls = new List<IWACL>();
            foreach (var item in rsp.Items)
            {
                acls.Add(item.ToWAcl());
            }
            security.ACLs = acls.ToArray();

            Log.TraceExit(0);
            return security;
        }

        /// <summary>
        /// Update the checkout path for the checked out document.
        /// </summary>
        /// <param name="wDoc">document to update checkout path</param>
        /// <param name="newCheckoutPath">new checkout path of the document</param>
        /// <returns>document checkout path has been updated successfully, otherwise return false</returns>
        public bool UpdateDocumentCheckoutPath(IWDocument wDoc, string newCheckoutPath)
        {
            Log.TraceEnter(0);

            if (wDoc == null)
            {
                throw new ArgumentNullException("wDoc");
            }

            bool result = false;

            var rsp = new WRestDocumentCheckout(wDoc.Database, wDoc.ID) { Connector = RestConnector };
            // The request object is named rsp, but the outcome comes only from Succeeded after
            // PostRequest.
            rsp.Patch(newCheckoutPath);
            PostRequest(rsp);

            // Assignment inside the condition; the local checkout_path changes only when the
            // server call succeeded.
            if (result = Succeeded)
            {
                Log.Debug($"updated document {wDoc.ID} checkout path to {newCheckoutPath}");
                wDoc.checkout_path = newCheckoutPath;
            }

            Log.TraceExit($"{result}");
            return result;
        }

        /// <summary>
        /// Update history for the specified document.
        /// </summary>
        /// <param name="wDoc">document to update document history</param>
        /// <param name="histories">DocumentHistory</param>
        /// <returns>document history has been updated successfully, otherwise return false</returns>
        public bool UpdateDocumentHistory(IWDocument wDoc, IWDocumentHistory[] histories)
        {
            Log.TraceEnter(0);

            if (wDoc == null)
            {
                throw new ArgumentNullException("wDoc");
            }

            // An empty array is rejected with the same exception as null.
            if (histories == null || !histories.Any())
            {
                throw new ArgumentNullException("histories");
            }

            bool result = false;

            var rsp = new WRestDocumentHistory2(wDoc.Database, wDoc.ID) { Connector = RestConnector };
            foreach (var hist in histories)
            {
                // Entries are queued one at a time and then sent together as a single post. The
                // user field is set only for IWDocument2History instances, otherwise null.
                // Duration is cast to int, which drops any fraction.
                rsp.Load(hist.activity_code, 
                    hist.comments, hist.application, hist.location, (hist as IWDocumentHistory2)?.user, hist.pages_printed, (int)hist.duration);
            }
            rsp.PostLoaded();
            PostRequest(rsp);

            result = Succeeded;

            Log.TraceExit($"{result}");
            return result;
        }

        /// <summary>
        /// Unlock the specified document that is checked out by current user.
        /// </summary>
        /// <param name="wDoc">document to unlock</param>
        /// <returns>document unlocked successfully, null if operation fail</returns>
        public bool UnlockDocument(IWDocument wDoc)
        {
            Log.TraceEnter(0);

            if (wDoc == null)
            {
                throw new ArgumentNullException("wDoc");
            }

            bool result = false;

            var rsp = new WRestDocumentLock(wDoc.Database, wDoc.ID) { Connector = RestConnector };
            rsp.Delete();
            PostRequest(rsp);

            if (result = Succeeded)
            {
                // update the document properties
                wDoc.SetAttributeByID(WSProfileAttributeID.Lock, false);
                wDoc.SetAttributeByID(WSProfileAttributeID.in_use_by, string.Empty);
                wDoc.checkout_location = string.Empty;
                wDoc.SetAttributeByID(WSProfileAttributeID.checkout_path, string.Empty);
                wDoc.SetAttributeByID(WSProfileAttributeID.checkout_date, DateTime.MinValue);
                wDoc.Operations = null;

                //Send notification for the document
                var message = $"!nrtdms:0:!session:{RestConnector.Domain}:!database:{wDoc.Database}:!document:{wDoc.DocNum},{wDoc.VersionNumber}:";

                this.NotifyClient(message);
            }

            Log.TraceExit($"{result}");
            return result;
        }

        /// <summary>
        /// Lock the specified document to current user.
        /// </summary>
        /// <param name="wDoc">document to lock</param>
        /// <param name="wDocCheckoutInfo">document <see cref="IWCheckoutInfo"/></param>
        /// <returns>document locked successfully, null if operation fail</returns>
        public bool CheckoutDocument(IWDocument wDoc, ref IWCheckoutInfo wDocCheckoutInfo)
        {
            Log.TraceEnter(0);

            if (wDoc == null)
            {
                throw new ArgumentNullException("wDoc");
            }

            if (wDocCheckoutInfo == null)
            {
                // The text passed here becomes the exception's parameter name, not its message.
                throw new ArgumentNullException("missing Checkout information.");
            }

            bool result = false;
            
            var rsp = new WRestDocumentLock(wDoc.Database, wDoc.ID) { Connector = RestConnector };
            if (string.IsNullOrEmpty(wDocCheckoutInfo.checkout_location))
            {
                // With no location given, the local machine name is used, and the caller's info
                // object is updated with it.
                wDocCheckoutInfo.checkout_location = Environment.MachineName;
            }
            rsp.Post(
                wDocCheckoutInfo.checkout_path,
                wDocCheckoutInfo.checkout_comment,
                wDocCheckoutInfo.checkout_location,
                wDocCheckoutInfo.checkout_due_date);
            PostRequest(rsp);

            if (result = Succeeded)
            {
                //Send notification for the document
                var message = $"!nrtdms:0:!session:{RestConnector.Domain}:!database:{wDoc.Database}:!document:{wDoc.DocNum},{wDoc.VersionNumber}:";

                this.NotifyClient(message);

                // The checkout date is set on the client in UTC after success, not read back from
                // the server.
                wDocCheckoutInfo.checkout_date = DateTime.UtcNow;
                Log.Debug($"<checkpoint: patch checkout_date> {wDocCheckoutInfo.checkout_date}");
            }
            else
            {
                // On failure the caller's ref argument is set to null, so the caller must check
                // for null before using it.
                wDocCheckoutInfo = null;
            }

            Log.TraceExit($"{result}");
            return result;
        }
        #endregion document

        #region file
        /// <summary>
        /// Download current version of the specified document.
        /// </summary>
        /// <param name="wDoc">document to download</param>
        /// <param name="downloadFilePath">path of file to save</param>
        /// <param name="updateDocFilePath">flag to tell if update wDoc FilePath</param>
        /// <returns>success(HTTP status code is 200) or failure</returns>
        public bool DownloadDocument(IWDocument wDoc, string downloadFilePath = null, bool updateDocFilePath = false)
        {
            Log.TraceEnter(0);

            if (wDoc == null)
            {
                throw new ArgumentNullException("wDoc");
            }

            if (updateDocFilePath && string.IsNullOrEmpty(downloadFilePath))
            {
                throw new ArgumentNullException("downloadFilePath");
            }

            var result = false;

            // For mail documents, the mail file path replaces any given downloadFilePath, and the
            // updateDocFilePath check above is made before that replacement.
            if (wDoc is WMailDocument mailDoc)
            {
                downloadFilePath = mailDoc.MailFilePath;
            }

            (WGlobals.PlugInHost as IWPlugInHostCallback)?.OnBeforeDocumentDownload(wDoc, wDoc.Server?.Display_name, downloadFilePath);

            // Only a warning; the download still goes ahead.
            if (Path.GetDirectoryName(downloadFilePath)?.EndsWith(@"work\recent", StringComparison.OrdinalIgnoreCase) == true)
            {
                Log.Warn($"!!! download document to the root of work recent, doc id: {wDoc.ID}, workspace id: {wDoc.workspace_id}, workspace name: {wDoc.workspace_name}");
            }

            // The file is downloaded to a temp file first, so a failed download does not overwrite
            // the target. The temp file is deleted in every case at the end.
            var file = Path.GetTempFileName();
            GetDocumentFile(wDoc, file);
            if ((result = Succeeded) && FileUtil.FileExists(file) == 1)
            {
                long documentActualSize = FileUtil.FileSize(file);
                // A size mismatch is logged and recorded in AdditionalProperties but does not fail
                // the download. A size of zero on either side skips the check.
                if (documentActualSize != wDoc.Size && documentActualSize > 0 && wDoc.Size > 0)
                {
                    Log.Error($"{wDoc.ID}'s actual size at {downloadFilePath} is {documentActualSize} byte, it does not match the size ({wDoc.Size}) in its profile!");
                    wDoc.AdditionalProperties.AddItem("ActualSize", documentActualSize.ToString());
                }

                FileUtil.FileCopy(file, downloadFilePath, true);
                if (updateDocFilePath)
                {
                    wDoc.FilePath = downloadFilePath;
                }

                (WGlobals.PlugInHost as IWPlugInHostCallback)?.OnAfterDocumentDownload(
                    wDoc, wDoc.Server?.Display_name, wDoc.FilePath);
            }

            FileUtil.DeleteFile(file);

            Log.TraceExit($"{result}");
            return result;
        }

        /// <summary>
        /// Get current version of the specified document.
        /// </summary>
        /// <param name="wDoc">document to get</param>
        /// <param name="path">path to save the file</param>
        private void GetDocumentFile(IWDocument wDoc, string path)
        {
            Log.TraceEnter(0);

            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException($"path for {wDoc.ObjectID} is either null or empty.");
            }

            var dirPath = Path.GetDirectoryName(path);
            // Creates the missing folder. For an existing file, Normal attributes clear read-only
            // so it can be overwritten.
            if (!IWorkDirectory.Exists(dirPath))
            {
                IWorkDirectory.CreateDirectory(dirPath);
            }
            else if (IWorkFile.Exists(path))
            {
                IWorkFile.SetAttributes(path, FileAttributes.Normal);
            }

            var rsp = new WRestDocumentDownload(wDoc.Database, wDoc.ObjectID) { Connector = RestConnector };
            // The download is recorded as an export activity.
            rsp.Query.Add("activity", "export");
            rsp.Get(path);
            PostRequest(rsp);
            Log.TraceExit(0);
        }
        #endregion file

        #region IDisposable Support
        /// <summary>
        /// Holds no resources; this only sets the disposed flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion IDisposable Support
        #endregion
    }
}
