/*
 * Runs one backstage open or edit action, using the ActionParams the host sets before it calls
 * Execute. Execute first empties the inherited m_aFiles list and resets m_bStatusChanged. It then
 * sends the request down one of four paths. Opening a document checks it out and queues its file
 * in m_aFiles. Each of the other paths only sets the inherited m_defaultLocation and then calls
 * the base Execute. Any exception, or a pair of action and object that no path handles, ends with
 * Cancel set to true and a false result.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.Runtime.InteropServices.ComTypes;

using Com.weldaVo.WorkSiteAddinInterfaces;

using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.WorkSite.weldaVo;

using compFile = System.Runtime.InteropServices.ComTypes.FILETIME;
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    [ComVisible(true)]
    [Guid("D10AFC21-9273-4F6B-9C90-10007C738AFA")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSOpenFileFrom")]
    [DefaultMember("Name")]
    public class WSOpenFileFrom : WSOpenFiles, IWSBackstageViewAction
    {
        #region Member Variables
        /// <summary>
        /// Host-supplied request: ActionType picks open or edit, ObjectId picks the target (empty
        /// means a bare location), and Location prefixes every path built below.
        /// </summary>
        private WSBackstageViewActionParams m_params;
        #endregion

        #region Constructors
        /// <summary>
        /// Empty strings rather than nulls, so that if ActionParams is never assigned, the
        /// IsNullOrEmpty check in Execute routes to OpenToLocation when the action is Open.
        /// </summary>
        public WSOpenFileFrom()
        {
            m_params.ActionType = default(WSBackstageViewActions);
            m_params.ActionId   = String.Empty;
            m_params.Location   = String.Empty;
            m_params.ObjectId   = String.Empty;
        }
        #endregion

        #region IWSBackstageViewAction
        public override bool Execute(ref bool Cancel)
        {
            try
            {
                // Clear buffer iwsfiles since it is only used by WorkSite Applications/Plugins
                if (m_aFiles != null)
                {
                    // m_aFiles is filled only by OpenDocument, so clearing it keeps files from an
                    // earlier run from being reported again.
                    m_aFiles.Clear();
                }
                else
                {
                    m_aFiles = new WSFiles();
                }

                m_bStatusChanged = false;

                //
                // Make sure user clicked open or edit on WSBackstageViewAction "DMSBrowse" or "DMSBrowseCheckout"
                //
                if (m_params.ActionType != WSBackstageViewActions.Open && m_params.ActionType != WSBackstageViewActions.Edit)
                {
                    // This exception and the others thrown here are caught at the bottom of
                    // Execute, logged, and turned into Cancel = true with a false result; they
                    // never reach the host.
                    throw new ArgumentOutOfRangeException(String.Format("action {0} not supported", m_params.ActionType));
                }

                //
                // if ObjectID is empty the user opened a location directly from the backstage view
                //
                if (String.IsNullOrEmpty(m_params.ObjectId))
                {
                    // With no object to resolve, only Open is accepted; Edit on a bare location is
                    // refused.
                    if (m_params.ActionType != WSBackstageViewActions.Open)
                    {
                        throw new ArgumentOutOfRangeException(String.Format("action {0} not supported", m_params.ActionType));
                    }
                    return OpenToLocation(ref Cancel);
                }

                //
                // resolve the ObjectID to an IManObject to handle different open for document and folder
                //
                IManObject thisObj = _miscUtil.GetObjectByID(m_params.ObjectId) as IManObject;
                if (thisObj == null)
                {
                    throw new ArgumentNullException(String.Format("cannot resolve object {0}", m_params.ObjectId));
                }

                // On a document, Open checks it out directly, while Edit browses to where the
                // document is filed.
                if (thisObj is IManDocument)
                {
                    if (m_params.ActionType == WSBackstageViewActions.Open)
                    {
                        return OpenDocument(thisObj as IManDocument, ref Cancel);
                    }
                    else if (m_params.ActionType == WSBackstageViewActions.Edit)
                    {
                        return OpenToDocumentWhereUsed(thisObj as IManDocument, ref Cancel);
                    }
                }
                else if (thisObj is IManFolder && m_params.ActionType == WSBackstageViewActions.Open)
                {
                    // A folder with Edit matches no branch and drops through to the cancel path
                    // below.
                    return OpenToFolder(thisObj as IManFolder, ref Cancel);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.SEH, ex);
            }

            // Reached after any caught exception, and for resolved objects that are neither
            // documents nor folders.
            Cancel = true;
            return false;
        }

        /// <summary>
        /// Must be assigned before Execute, because Execute reads only the values stored here.
        /// </summary>
        public virtual WSBackstageViewActionParams ActionParams
        {
            get 
            {
                return m_params;
            }
            set 
            {
                m_params = value;
            }
        }
        #endregion

        #region Private Methods
        //
        // user click on direct dir button, SetUpWorkContext will handle this for us
        //
        private bool OpenToFolder(IManFolder imanFolder, ref bool Cancel)
        {
            // Example: Location "W1" and folder ID "F9" give "\W1\F9".
            m_defaultLocation = String.Format(@"\{0}\{1}", m_params.Location, imanFolder.ObjectID);
            return base.Execute(ref Cancel);
        }

        private bool OpenToLocation(ref bool Cancel)
        {
            // Example: Location "W1" gives "\W1".
            m_defaultLocation = String.Format(@"\{0}", m_params.Location);
            return base.Execute(ref Cancel);
        }

        //
        // use the document's first folder to construct the full path if that folder's workspace is among the recent workspaces
        // otherwise, use the given location instead
        //
        private bool OpenToDocumentWhereUsed(IManDocument imanDoc, ref bool Cancel)
        {
            // This fallback is the raw Location with no leading backslash, unlike the strings
            // built in the two helpers above.
            string tmpLocation = m_params.Location;

            if (imanDoc.Folders != null && imanDoc.Folders.Count > 0)
            {
                // ItemByIndex is called with 1 for the first folder, so the collection is
                // one-based.
                IManFolder imanDocFolder = imanDoc.Folders.ItemByIndex(1);

                IManWorkspace imanTopWorkspace = imanDocFolder.Workspace;
                // A path is built only when the folder's top workspace is one of the session's
                // recent workspaces; otherwise the raw location is kept.
                if (imanTopWorkspace != null && imanTopWorkspace.Database.Session.WorkArea.RecentWorkspaces.Contains((IManFolder)imanTopWorkspace))
                {
                    StringBuilder tmpBuilder = new StringBuilder();
                    // Walks up the parents and prepends "\ID" at each step. Example: a document in
                    // F3, whose parent is F2, whose parent is workspace WS, with recent-workspaces
                    // ID R: the builder goes "\F3", then "\F2\F3"; the loop stops at WS; the
                    // inserts below then give "\R\WS\F2\F3".
                    while (imanDocFolder != null && imanDocFolder.ObjectID != imanTopWorkspace.ObjectID)
                    {
                        tmpBuilder.Insert(0, imanDocFolder.ObjectID);
                        tmpBuilder.Insert(0, @"\");
                        imanDocFolder = imanDocFolder.Parent;
                    }

                    // If the walk ran out of parents without reaching the workspace, the partial
                    // path is dropped and tmpLocation stays as Location.
                    if (imanDocFolder != null && imanDocFolder.ObjectID == imanTopWorkspace.ObjectID)
                    {
                        tmpBuilder.Insert(0, imanTopWorkspace.ObjectID);
                        tmpBuilder.Insert(0, @"\");
                        tmpBuilder.Insert(0, imanTopWorkspace.Database.Session.WorkArea.RecentWorkspaces.ObjectID);
                        tmpBuilder.Insert(0, @"\");
                        tmpLocation = tmpBuilder.ToString();
                    }
                }
            }

            m_defaultLocation = tmpLocation;
            return base.Execute(ref Cancel);
        }

        private bool OpenDocument(IManDocument imanDoc, ref bool Cancel)
        {
            bool noNRT = false;
            IManDocument pastPublishedDoc = null;

            // An empty or null result adds nothing to m_aFiles, and the method still returns true.
            string fileName = _miscUtil.CheckoutToPortableDirectory(imanDoc, ref noNRT, out pastPublishedDoc, m_params.Location, false, false, false, false, m_hParentWnd, false);
            if (!String.IsNullOrEmpty(fileName))
            {
                WSFile aFile = new WSFile();
                aFile.FullName = fileName;
                m_aFiles.Add(aFile);

                string filenameNoPath = fileName;
                // Keeps only the text after the last backslash, for example "C:\dir\a.docx"
                // becomes "a.docx", which is the name passed to CloseFileInBackground.
                int k = filenameNoPath.LastIndexOf("\\");
                if (k >= 0)
                {
                    filenameNoPath = filenameNoPath.Substring(k + 1);
                }
                _miscUtil.CloseFileInBackground(m_applicationObject, filenameNoPath);
            }

            // Cancel is left untouched here, so a checkout that yields no file still counts as
            // success.
            return true;
        }
        #endregion
    }
}
