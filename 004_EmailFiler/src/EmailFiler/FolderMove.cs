/*
 * Walks an Outlook folder tree depth first and hands out its items one at a time, while mirroring
 * each source subfolder as a new document folder under a destination root. Initialize sets the
 * root pair and loads the first item. Each later NextMessage call steps to the next item; when a
 * folder runs out it calls ChangeContext. ChangeContext enters the next subfolder not yet in the
 * folder map, or climbs back to the parent, and sets IsDone once the root has nothing left.
 * Working source folder, working destination folder, item collection, index and current item are
 * shared fields these methods move together; entering a folder rebuilds DestinationInstance and
 * raises ChangeDestination.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Com.Jaldenex.WorkSite.weldaVo;
using Folder = Microsoft.Office.Interop.Outlook.Folder;
using Application = System.Windows.Forms.Application;
using Exception = System.Exception;
using System.Runtime.InteropServices;

namespace EmailFiler
{
    public class FolderMove
    {
        /// <summary>
        /// 1-based position of the current item in m_outlookItems; it counts down from the folder's
        /// Count toward 0.
        /// </summary>
        private int m_nIndex;
        /// <summary>
        /// Item count of the folder being walked, reset whenever the walk enters a new source
        /// folder.
        /// </summary>
        private int m_nIemCount;
        private bool m_bDone;
        private bool m_bError;
        /// <summary>
        /// Maps a source folder EntryID to the destination folder made for it. A key present here
        /// marks that folder as visited, which is how FindNewFolderToProcess picks the next
        /// unvisited child.
        /// </summary>
        private Hashtable m_htFolderMap;
        private Destination m_objDestination;
        private OutlookHelper m_OutLookHelper;
        private LogManager m_LogManager;

        // Required to consider Inheritance Scenario
        private object m_outlookitem;
        /// <summary>
        /// The working destination folder always corresponds to m_mapiWorkingSourceFolder, and the
        /// two climb to their parents together in ChangeContext.
        /// </summary>
        private IManDocumentFolder m_iManDestRootFolder;
        private IManDocumentFolder m_iManWorkingDestFolder;
        /// <summary>
        /// Items of the working source folder, indexed from 1.
        /// </summary>
        private Items m_outlookItems;
        private MAPIFolder m_mapiWorkingSourceFolder;
        private MAPIFolder m_mapiSourceRootFolder;

        // Specific Items
        private MailItem m_MailItem;
        /// <summary>
        /// Typed views that the MessageID getter assigns while testing which Outlook item interface
        /// m_outlookitem implements.
        /// </summary>
        private AppointmentItem m_AppointmentItem;
        private ContactItem m_ContactItem;
        private DistListItem m_DistListItem;
        private DocumentItem m_DocumentItem;
        private JournalItem m_JournalItem;
        private MeetingItem m_MeetingItem;
        private NoteItem m_NoteItem;
        private PostItem m_PostItem;
        private RemoteItem m_RemoteItem;
        private ReportItem m_ReportItem;
        private TaskItem m_TaskItem;
        private TaskRequestAcceptItem m_TaskRequestAcceptItem;
        private TaskRequestDeclineItem m_TaskRequestDeclineItem;
        private TaskRequestItem m_TaskRequestItem;
        private TaskRequestUpdateItem m_TaskRequestUpdateItem;

        /// <summary>
        /// Raised with no arguments after the walk enters a new source folder, once
        /// DestinationInstance already points at its new destination folder.
        /// </summary>
        public delegate void ChangeDestinationEventHandler();
        public event ChangeDestinationEventHandler ChangeDestination;

        /// <summary>
        /// Only prepares empty state and shared helpers; nothing is walked until Initialize is
        /// called.
        /// </summary>
        public FolderMove()
        {
            try
            {
                IsError = false;
                IsDone = false;
                m_htFolderMap = new Hashtable();
                m_OutLookHelper = new OutlookHelper();
                m_LogManager = LogManager.GetInstance();
            }
            catch (Exception e)
            {
                m_LogManager.Add(0, "Constructor Err : " + e.Message, "FolderMove");
            }
        }
        /// <summary>
        /// Each Outlook item interface carries its own EntryID, so the getter tries the casts in
        /// turn and returns the first match's EntryID. A null current item, or one matching none of
        /// them, gives an empty string; each attempted cast also overwrites its typed field.
        /// </summary>
        public string MessageID
        {
            get
            {
                m_MailItem = m_outlookitem as MailItem;
                if (m_MailItem != null)
                    return m_MailItem.EntryID;

                m_AppointmentItem = m_outlookitem as AppointmentItem;
                if (m_AppointmentItem != null)
                    return m_AppointmentItem.EntryID;

                m_ContactItem = m_outlookitem as ContactItem;
                if (m_ContactItem != null)
                    return m_ContactItem.EntryID;

                m_DistListItem = m_outlookitem as DistListItem;
                if (m_DistListItem != null)
                    return m_DistListItem.EntryID;

                m_DocumentItem = m_outlookitem as DocumentItem;
                if (m_DocumentItem != null)
                    return m_DocumentItem.EntryID;

                m_JournalItem = m_outlookitem as JournalItem;
                if (m_JournalItem != null)
                    return m_JournalItem.EntryID;

                m_MeetingItem = m_outlookitem as MeetingItem;
                if (m_MeetingItem != null)
                    return m_MeetingItem.EntryID;

                m_NoteItem = m_outlookitem as NoteItem;
                if (m_NoteItem != null)
                    return m_NoteItem.EntryID;

                m_PostItem = m_outlookitem as PostItem;
                if (m_PostItem != null)
                    return m_PostItem.EntryID;

                m_RemoteItem = m_outlookitem as RemoteItem;
                if (m_RemoteItem != null)
                    return m_RemoteItem.EntryID;

                m_ReportItem = m_outlookitem as ReportItem;
                if (m_ReportItem != null)
                    return m_ReportItem.EntryID;

                m_TaskItem = m_outlookitem as TaskItem;
                if (m_TaskItem != null)
                    return m_TaskItem.EntryID;

                m_TaskRequestAcceptItem = m_outlookitem as TaskRequestAcceptItem;
                if (m_TaskRequestAcceptItem != null)
                    return m_TaskRequestAcceptItem.EntryID;

                m_TaskRequestDeclineItem = m_outlookitem as TaskRequestDeclineItem;
                if (m_TaskRequestDeclineItem != null)
                    return m_TaskRequestDeclineItem.EntryID;

                m_TaskRequestItem = m_outlookitem as TaskRequestItem;
                if (m_TaskRequestItem != null)
                    return m_TaskRequestItem.EntryID;

                m_TaskRequestUpdateItem = m_outlookitem as TaskRequestUpdateItem;
                if (m_TaskRequestUpdateItem != null)
                    return m_TaskRequestUpdateItem.EntryID;
                return string.Empty;
            }
        }
        /// <summary>
        /// Advances to the next item in the tree and leaves it in m_outlookitem. On the normal path
        /// it returns true unless IsError was set while an item is current, and it clears IsError
        /// before returning; an exception returns false.
        /// </summary>
        public bool NextMessage()
        {
            object oItem = null;
            try
            {
                // Loops because a folder with no items yields nothing, so control may pass through
                // ChangeContext several times until an item turns up, IsDone is set or an error is
                // flagged.
                while ((!IsDone && oItem == null) && !IsError)
                {
                    // Pumps pending Windows messages so the UI keeps responding during a long
                    // walk.
                    Application.DoEvents();
                    // A null current item means the folder was just entered, so the walk starts at
                    // its last item; otherwise it steps one lower. Example: a folder of 3 items
                    // yields indices 3, 2, 1, then 0 moves on. Walking downward means removing a
                    // visited item only shifts indices already passed.
                    if (m_outlookitem == null)
                    {
                        m_nIndex = m_outlookItems.Count;

                    }
                    else
                    {
                        m_nIndex--;
                    }
                    // In Outlook item Index is Base One
                    if (m_nIndex > 0)
                    {
                        oItem = (object)m_outlookItems[m_nIndex];
                    }
                    else
                    {
                        oItem = null;
                    }

                    if (oItem != null)
                    {
                        m_outlookitem = oItem;
                    }
                    else
                    {
                        // Index reached 0, so this folder is used up. ChangeContext either enters
                        // a new folder and nulls m_outlookitem (the next pass restarts at that
                        // folder's Count), or climbs, or sets IsDone.
                        ChangeContext();
                    }
                }

                // True unless an error was flagged while an item is current.
                bool boolResult = !IsError || m_outlookitem == null;
                IsError = false;
                oItem = null;
                return boolResult;
            }
            catch (Exception e)
            {
                m_LogManager.Add(0, "NextMessage Err : " + e.Message, "FolderMove");
                return false;
            }
        }
        /// <summary>
        /// Stops NextMessage's loop when true; NextMessage clears it on its normal return path.
        /// </summary>
        public bool IsError
        {
            get
            {
                return m_bError;
            }
            set
            {
                m_bError = value;
            }
        }
        /// <summary>
        /// Must run before NextMessage. It sets the root and working pairs, builds the first
        /// Destination and loads the first item, and sets IsDone if the whole tree is empty.
        /// ItemCount is read after that first step, so if the root has no items it is the count of
        /// the folder the walk moved into. Hashtable.Add throws on an existing key, so a second
        /// Initialize on one instance ends in the catch and returns false.
        /// </summary>
        public bool Initialize(MAPIFolder outlookSourceRtFolder, Destination objDestination)
        {
            try
            {
                m_mapiSourceRootFolder = outlookSourceRtFolder;
                m_outlookItems = (Items)m_mapiSourceRootFolder.Items;
                m_iManDestRootFolder = (IManDocumentFolder)objDestination.DestinationObject;
                m_iManWorkingDestFolder = m_iManDestRootFolder;
                m_mapiWorkingSourceFolder = m_mapiSourceRootFolder;

                m_objDestination = CreateDestinationObject(m_iManWorkingDestFolder);
                NextMessage();
                if (m_outlookitem == null)
                {
                    IsDone = true;
                }
                m_nIemCount = m_outlookItems.Count;
                m_htFolderMap.Add(m_mapiSourceRootFolder.EntryID, m_iManDestRootFolder);
                return true;
            }
            catch (Exception e)
            {
                m_LogManager.Add(0, "Initialize Err : " + e.Message, "FolderMove");
                return false;
            }
        }
        /// <summary>
        /// Count of the working folder as of Initialize or the last folder entered.
        /// </summary>
        public int ItemCount
        {
            get
            {
                return m_nIemCount;
            }
        }
        /// <summary>
        /// Moves the walk depth first: into the first child not yet in the folder map, otherwise up
        /// one level on both the source and destination side and retry from there. Children are
        /// taken in the order the Folders collection lists them. Recursion depth is bounded by how
        /// far the working folder sits below the root; at the root with no unvisited child, the
        /// walk is finished.
        /// </summary>
        private void ChangeContext()
        {
            try
            {
                Application.DoEvents();
                if (!FindNewFolderToProcess())
                {
                    if (m_mapiWorkingSourceFolder.EntryID != m_mapiSourceRootFolder.EntryID)
                    {
                        m_mapiWorkingSourceFolder = (MAPIFolder)m_mapiWorkingSourceFolder.Parent;
                        m_iManWorkingDestFolder = (IManDocumentFolder)m_iManWorkingDestFolder.Parent;
                        ChangeContext();
                    }
                    else
                    {
                        IsDone = true;

                    }
                }

            }
            catch (Exception e)
            {
                m_LogManager.Add(0, "ChangeContext Err : " + e.Message, "FolderMove");
            }
        }
        /// <summary>
        /// Switches the whole working state into the first child whose EntryID is not yet mapped.
        /// Its destination folder is created on entry, named from the source folder name plus
        /// OutlookHelper's type extension, so each entered folder gets one even when it holds no
        /// items. The break enters only one child per call. Returns false when all children are
        /// mapped or on error.
        /// </summary>
        private bool FindNewFolderToProcess()
        {
            bool blnFound = false;
            IManDocumentFolders iManNewFolders = null;
            try
            {
                foreach (MAPIFolder mapiOutlookFolder in m_mapiWorkingSourceFolder.Folders)
                {
                    if (!IsFolderPresent(mapiOutlookFolder.EntryID))
                    {
                        iManNewFolders = (IManDocumentFolders)m_iManWorkingDestFolder.SubFolders;
                        // Reassigned before CopyProfileFromParent, so that method's Parent lookup
                        // reaches the folder that was working before this step.
                        m_iManWorkingDestFolder = iManNewFolders.AddNewDocumentFolderInheriting(mapiOutlookFolder.Name + m_OutLookHelper.GetFolderTypeExtension(mapiOutlookFolder), "");

                        // This is necessary onlyy if the folder is to be created using EFS Add. Can say this becasue the default is being done when doing EFSClient.
                        CopyProfileFromParent(m_iManWorkingDestFolder);
                        m_iManWorkingDestFolder.Update();
                        // Recording the EntryID stops this child from being entered again when the
                        // walk climbs back to its parent.
                        m_htFolderMap.Add(mapiOutlookFolder.EntryID, m_iManWorkingDestFolder);

                        m_mapiWorkingSourceFolder = mapiOutlookFolder;
                        m_outlookItems = (Items)m_mapiWorkingSourceFolder.Items;
                        m_nIemCount = m_outlookItems.Count;
                        // Nulling the current item makes the next NextMessage pass start at the
                        // new folder's last index.
                        m_outlookitem = null;
                        blnFound = true;

                        // Rebuilt before the event so handlers reading DestinationInstance see the
                        // new folder; it is null if SetDestination rejected the folder.
                        m_objDestination = CreateDestinationObject(m_iManWorkingDestFolder);
                        if (ChangeDestination != null)
                            ChangeDestination();

                        break;
                    }
                }
                iManNewFolders = null;
                return blnFound;
            }
            catch (Exception e)
            {
                m_LogManager.Add(0, "FindNewFolderToProcess Err : " + e.Message, "FolderMove");
                return false;
            }
        }
        /// <summary>
        /// Copies each parent property whose first seven characters, trimmed and upper-cased, equal
        /// IMAN___. For example "iman___Client" is copied but "Client" is not; names shorter than
        /// seven characters are compared whole and never match. An error stops the copy part way
        /// and is only logged.
        /// </summary>
        private void CopyProfileFromParent(IManFolder iManNewFolder)
        {
            IManAdditionalProperties iManBaseAddProps = null;
            IManAdditionalProperties iManTargetAddProps = null;
            try
            {
                iManBaseAddProps = iManNewFolder.Parent.AdditionalProperties;
                iManTargetAddProps = iManNewFolder.AdditionalProperties;
                foreach (IManAdditionalProperty iManAdd in iManBaseAddProps)
                {
                    if (StringHelper.Left(iManAdd.Name, 7).Trim().ToUpper() == "iMan___".ToUpper())
                    {
                        iManTargetAddProps.Add(iManAdd.Name, iManAdd.Value);
                    }
                }
                iManTargetAddProps = null;
            }
            catch (Exception e)
            {
                m_LogManager.Add(0, "CopyProfileFromParent Err : " + e.Message, "FolderMove");
            }

        }
        /// <summary>
        /// Returns null when SetDestination reports false or throws, so callers and
        /// DestinationInstance may hold null.
        /// </summary>
        private Destination CreateDestinationObject(IManFolder iManFldrDestination)
        {
            Destination objReturn = null;
            Destination objDestination = null;
            try
            {
                objDestination = new Destination();
                if (objDestination.SetDestination(iManFldrDestination))
                {
                    objReturn = objDestination;
                }
                objDestination = null;
                return objReturn;
            }
            catch (Exception e)
            {
                m_LogManager.Add(0, "CreateDestinationObject Err : " + e.Message, "FolderMove");
                return null;
            }
        }
        /// <summary>
        /// The Hashtable indexer gives null for an absent key, so an unmapped EntryID returns
        /// false.
        /// </summary>
        private bool IsFolderPresent(string strKey)
        {
            bool blnReturn = false;
            try
            {
                if ((IManDocumentFolder)m_htFolderMap[strKey] != null)
                {
                    blnReturn = true;
                }

                return blnReturn;
            }
            catch (Exception e)
            {
                m_LogManager.Add(0, "IsFolderPresent Err : " + e.Message, "FolderMove");
                return false;
            }
        }
        /// <summary>
        /// Parses with the given NumberStyles under the current thread culture, which Main sets, so
        /// separators follow that culture.
        /// </summary>
        private bool IsNumeric(string strValue, System.Globalization.NumberStyles NumberStyle)
        {
            try
            {
                double result;
                if (double.TryParse(strValue, NumberStyle,
                    System.Globalization.CultureInfo.CurrentCulture, out result))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                m_LogManager.Add(0, "IsNumeric Err : " + e.Message, "FolderMove");
                return false;
            }
        }
        /// <summary>
        /// Parses under the current culture; any failure, including null input, returns false.
        /// </summary>
        private bool IsDate(string strValue)
        {
            try
            {
                System.DateTime.Parse(strValue);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Set once the walk has nothing left; NextMessage stops looping when it is true.
        /// </summary>
        public bool IsDone
        {
            get
            {
                return m_bDone;
            }
            set
            {
                m_bDone = value;
            }
        }
        /// <summary>
        /// Destination for the working destination folder, replaced each time the walk enters a new
        /// folder.
        /// </summary>
        public Destination DestinationInstance
        {
            get
            {
                return m_objDestination;
            }
            set
            {
                m_objDestination = value;
            }
        }
    }
}
