/*
 * Backs the Recent Documents group of the Office backstage Open view with a snapshot of the user's
 * WorkSite worklist. Update reads worklist documents into m_docs and stops at a threshold. It
 * drops items that are not documents, and, when filters are given, documents whose type name
 * matches none of them. Clear empties the snapshot, and Update only appends to it. Each document
 * gets an open button and a where-used button that share the same 1-based index suffix. The ribbon
 * callbacks turn those IDs into labels, tips, images, visibility and actions, setting handled only
 * for IDs this menu owns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    internal class BackstageViewOpenRecentDocumentsMenu
    {
        /// <summary>
        /// Exact ID of the group; its label is the worklist caption.
        /// </summary>
        private const string ID_grpBoxWorkSiteOpenRecentDocuments = "grpBoxWorkSiteOpen.RecentDocuments";
        /// <summary>
        /// Prefix of open-button IDs; the 1-based index suffix selects m_docs[index-1].
        /// </summary>
        private const string ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton = "grpBoxWorkSiteOpen.RecentDocuments.OpenButton";
        /// <summary>
        /// Prefix of where-used button IDs, indexed like the open buttons so both refer to the same
        /// document.
        /// </summary>
        private const string ID_grpBoxWorkSiteOpenRecentDocumentsWhereUsed = "grpBoxWorkSiteOpen.RecentDocuments.WhereUsed";
        /// <summary>
        /// Exact ID whose label comes from the where-used resource string.
        /// </summary>
        private const string ID_grpBoxWorkSiteOpenWhereUsed = "grpBoxWorkSiteOpen.WhereUsed"; 
        private const int MAX_DESCRIPTIONLEN = 50;  // limitation of office captions

        private const string ACTION_OPENFROM = "WorkSite.OpenFileFrom";
        private const string IMAGE_WhereUsed = "WhereUsed@small";

        /// <summary>
        /// Caption fields and m_location stay null until Clear or Update sets them.
        /// </summary>
        internal BackstageViewOpenRecentDocumentsMenu()
        {
            m_docs = new List<DocInfo>();
        }

        internal void Clear()
        {
            m_docs.Clear();

            m_captions.worklist = string.Empty;
            m_captions.description = string.Empty;
            m_captions.docNumber = string.Empty;
            m_captions.version = string.Empty;
            m_captions.author = string.Empty;
            m_captions.database = string.Empty;

            m_location = string.Empty;
        }

        /// <summary>
        /// Open buttons show number_version_description, e.g. document 1234 version 2 "Budget"
        /// gives "1234_2_Budget". The group ID shows the worklist caption and the where-used ID
        /// shows the resource label. Results longer than MAX_DESCRIPTIONLEN are cut to 50
        /// characters, so a long description loses its tail first.
        /// </summary>
        internal string GetControlLabel(string ribbonControlId, ref bool handled)
        {
            string label = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton))
            {
                int idx = 0;
                // A non-numeric suffix leaves idx at 0, outside the valid 1..Count range.
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_docs.Count)
                {
                    label = string.Format("{0}_{1}_{2}", m_docs[idx - 1].docNum, m_docs[idx - 1].version, m_docs[idx - 1].description);
                }
                handled = true;
            }
            else if (ribbonControlId == ID_grpBoxWorkSiteOpenRecentDocuments)
            {
                label = m_captions.worklist;
                handled = true;
            }
            else if (ribbonControlId == ID_grpBoxWorkSiteOpenWhereUsed)
            {
                label = LocalizableResources.IDS_LABEL_WHEREUSED;
                handled = true;
            }

            if (!string.IsNullOrEmpty(label) && label.Length > MAX_DESCRIPTIONLEN)
            {
                label = label.Substring(0, MAX_DESCRIPTIONLEN);
            }

            return label;
        }

        /// <summary>
        /// Keeps only IManDocument items. With a non-empty filter list, a document is kept only
        /// when its type name matches one filter ignoring case, e.g. filter "WORD" keeps type
        /// "word". An empty list keeps every document.
        /// </summary>
        private void Add(IManContent content, List<string> openFilters)
        {
            IManDocument doc = content as IManDocument;
            if (doc == null)
            {
                return;
            }

            bool bSkip = false;
            string strDocType = doc.Type.Name;
            if (openFilters.Count > 0)
            {
                bSkip = true;
                foreach (string filter in openFilters)
                {
                    if (string.Compare(filter, strDocType, true) == 0)
                    {
                        bSkip = false;
                        break;
                    }
                }
            }
            if (bSkip)
            {
                return;
            }

            Add(doc);
        }
        
        /// <summary>
        /// Copies the document's fields into a DocInfo and appends it. The extension gets a leading
        /// dot when it lacks one, so "docx" and ".docx" both store ".docx", which GetControlImage
        /// uses as the image ID.
        /// </summary>
        private void Add(IManDocument doc)
        {
            DocInfo info;

            info.objectID = doc.ObjectID;
            info.description = doc.Description;
            info.docNum = doc.Number;
            info.version = doc.Version;
            info.author = doc.Author.Name;
            info.database = doc.Database.Name;
            string strExt = doc.Extension;
            if (!strExt.StartsWith("."))
            {
                strExt = strExt.Insert(0, ".");
            }
            info.extension = strExt;

            m_docs.Add(info);
        }

        /// <summary>
        /// Loads captions and worklist documents when the Recent Documents preference is visible;
        /// when it is hidden, nothing is loaded. No exception is caught here, so a failure reading
        /// the session or a document propagates to the caller, and entries added so far are kept.
        /// </summary>
        internal void Update(IManSession session, List<string> openFilters, int threshold)
        {
            if (!session.WorkArea.UserPreferences.GetVisibleByID(imPreferenceType.imRecentDocuments))
            {
                return;
            }

            // Worklist object ID, sent as the Location for both open and where-used actions.
            m_location = session.WorkArea.Worklist.ObjectID;

            m_captions.worklist = session.WorkArea.UserPreferences.GetCaptionByID(imPreferenceType.imRecentDocuments);
            m_captions.database = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileDatabase).Caption;
            m_captions.description = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileDescription).Caption;
            m_captions.author = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileAuthor).Caption;
            m_captions.docNumber = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileDocNum).Caption;
            m_captions.version = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileVersion).Caption;

            foreach (IManContent content in session.WorkArea.Worklist)
            {
                Add(content, openFilters);
                // Checked after each item, so skipped non-documents and filtered types do not
                // count; with threshold 10 the loop ends once 10 documents are kept.
                if (m_docs.Count >= threshold)
                    break;
            }
        }

        /// <summary>
        /// The screentip is the untruncated description.
        /// </summary>
        internal string GetControlScreentip(string ribbonControlId, ref bool handled)
        {
            string screentip = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_docs.Count)
                {
                    screentip = m_docs[idx - 1].description;
                }
                handled = true;
            }

            return screentip;
        }

        /// <summary>
        /// Writes author, document number and version lines, then the database line without a
        /// trailing newline, each as "caption: value"; every field appears even when empty.
        /// </summary>
        internal string GetControlSupertip(string ribbonControlId, ref bool handled)
        {
            string supertip = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_docs.Count)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(string.Format("{0}: {1}", m_captions.author, m_docs[idx-1].author));
                    sb.AppendLine(string.Format("{0}: {1}", m_captions.docNumber, m_docs[idx-1].docNum));
                    sb.AppendLine(string.Format("{0}: {1}", m_captions.version, m_docs[idx-1].version));
                    sb.AppendFormat("{0}: {1}", m_captions.database, m_docs[idx - 1].database);

                    supertip = sb.ToString();
                }
                handled = true;
            }

            return supertip;
        }

        /// <summary>
        /// Open and where-used buttons are both visible only for indexes 1 through the loaded
        /// count, so a document's pair appears or disappears together.
        /// </summary>
        internal bool GetControlVisible(string ribbonControlId, ref bool handled)
        {
            bool visible = false;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_docs.Count)
                {
                    visible = true;
                }
                handled = true;
            }
            else if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentDocumentsWhereUsed))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentDocumentsWhereUsed.Length), out idx);
                if (idx >= 1 && idx <= m_docs.Count)
                {
                    visible = true;
                }
                handled = true;
            }

            return visible;
        }

        /// <summary>
        /// Open buttons request OpenDocument and where-used buttons request ManageDocument, both
        /// with the same action ID, the worklist location and the document's object ID. An
        /// out-of-range index leaves actionParams unchanged but still sets handled.
        /// </summary>
        internal void OnControlAction(string ribbonControlId, ref WSBackstageViewActionParams actionParams, ref bool handled)
        {
            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_docs.Count)
                {
                    actionParams.ActionType = WSBackstageViewActions.OpenDocument;
                    actionParams.ActionId = ACTION_OPENFROM;
                    actionParams.Location = m_location;
                    actionParams.ObjectId = m_docs[idx-1].objectID;
                }
                handled = true;
            }
            else if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentDocumentsWhereUsed))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentDocumentsWhereUsed.Length), out idx);
                if (idx >= 1 && idx <= m_docs.Count)
                {
                    actionParams.ActionType = WSBackstageViewActions.ManageDocument;
                    actionParams.ActionId = ACTION_OPENFROM;
                    actionParams.Location = m_location;
                    actionParams.ObjectId = m_docs[idx - 1].objectID;
                }
                handled = true;
            }
        }

        /// <summary>
        /// Open buttons use the stored extension, such as ".docx", as the image ID; where-used
        /// buttons share one fixed image.
        /// </summary>
        internal string GetControlImage(string ribbonControlId, ref bool handled)
        {
            string strImage = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentDocumentsOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_docs.Count)
                {
                    strImage = m_docs[idx - 1].extension;
                }
                handled = true;
            }
            else if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentDocumentsWhereUsed))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentDocumentsWhereUsed.Length), out idx);
                if (idx >= 1 && idx <= m_docs.Count)
                {
                    strImage = IMAGE_WhereUsed;
                }
                handled = true;
            }

            return strImage;
        }
        /// <summary>
        /// Localized labels for the group label and the supertip lines.
        /// </summary>
        private struct CaptionInfo
        {
            internal string worklist;
            internal string description;
            internal string docNumber;
            internal string version;
            internal string author;
            internal string database;
        }

        /// <summary>
        /// Snapshot of one worklist document; docNum and version are integers formatted into the
        /// label and the supertip.
        /// </summary>
        private struct DocInfo
        {
            internal string objectID;
            internal string description;
            internal string database;
            internal int docNum;
            internal int version;
            internal string author;
            internal string extension;
        }

        //recent documents
        private CaptionInfo m_captions;

        /// <summary>
        /// Kept in worklist order; button index n maps to element n-1.
        /// </summary>
        private List<DocInfo> m_docs;
        private string m_location;
    }
}
