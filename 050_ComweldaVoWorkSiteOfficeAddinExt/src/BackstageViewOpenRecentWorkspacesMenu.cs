/*
 * Backs the Recent Workspaces group of the Office backstage Open view with a snapshot of the
 * user's recent WorkSite workspaces. Update reads the recent-workspaces list into m_workspaces up
 * to a threshold. It also stores localized captions, including those of the imProfileCustom1 and
 * imProfileCustom2 attributes. Clear empties the snapshot, and Update only appends to it. Open
 * buttons carry a 1-based index after a fixed prefix, and the callbacks map that index to label,
 * tips, image, visibility and open action; an out-of-range index gives an empty or hidden control.
 * handled is set only for IDs this menu owns.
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
    internal class BackstageViewOpenRecentWorkspacesMenu
    {
        /// <summary>
        /// Exact ID of the group; its label is the recent-workspaces caption.
        /// </summary>
        private const string ID_grpBoxWorkSiteOpenRecentWorkspaces = "grpBoxWorkSiteOpen.RecentWorkspaces";
        /// <summary>
        /// Prefix of open-button IDs; the 1-based suffix selects m_workspaces[index-1].
        /// </summary>
        private const string ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton = "grpBoxWorkSiteOpen.RecentWorkspaces.OpenButton";
        /// <summary>
        /// Separator that is visible only when at least one workspace is loaded.
        /// </summary>
        private const string ID_grpBoxWorkSiteOpenRecentWorkspacesSeparator = "grpBoxWorkSiteOpen.RecentWorkspaces.Separator";
        private const int MAX_DESCRIPTIONLEN = 50;  // limitation of office captions

        private const string ACTION_OPENFROM = "WorkSite.OpenFileFrom";

        /// <summary>
        /// Every in-range workspace button uses this one image.
        /// </summary>
        private const string IMAGE_grpBoxWorkSiteOpenRecentWorkspacesOpenButton = "Workspace@small";
        /// <summary>
        /// Prefix for the separator image ID; GetControlImage appends the workspace count to it.
        /// </summary>
        private const string IMAGE_separator = "separator@";

        /// <summary>
        /// Caption fields and m_location stay null until Clear or Update sets them.
        /// </summary>
        internal BackstageViewOpenRecentWorkspacesMenu()
        {
            m_workspaces = new List<WorkspaceInfo>();
        }

        internal void Clear()
        {
            m_workspaces.Clear();

            m_captions.recentWorkspaces = string.Empty;
            m_captions.name = string.Empty;
            m_captions.description = string.Empty;
            m_captions.c1 = string.Empty;
            m_captions.c2 = string.Empty;
            m_captions.owner = string.Empty;
            m_captions.database = string.Empty;

            m_location = string.Empty;
        }

        /// <summary>
        /// Returns the workspace name for open buttons or the group caption for the group ID, cut
        /// to MAX_DESCRIPTIONLEN characters. An unparsable or out-of-range index yields an empty
        /// label with handled still set.
        /// </summary>
        internal string GetControlLabel(string ribbonControlId, ref bool handled)
        {
            string label = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton))
            {
                int idx = 0;
                // A non-numeric suffix leaves idx at 0, outside the 1..Count range.
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_workspaces.Count)
                {
                    label = m_workspaces[idx - 1].name;
                }
                handled = true;
            }
            else if (ribbonControlId == ID_grpBoxWorkSiteOpenRecentWorkspaces)
            {
                label = m_captions.recentWorkspaces;
                handled = true;
            }

            if (!string.IsNullOrEmpty(label) && label.Length > MAX_DESCRIPTIONLEN)
            {
                label = label.Substring(0, MAX_DESCRIPTIONLEN);
            }

            return label;
        }

        /// <summary>
        /// Copies a workspace's fields into a WorkspaceInfo and appends it. Only the two attribute
        /// reads are guarded: a failure there stores empty strings for both, while a failure on the
        /// other fields propagates out of Update.
        /// </summary>
        private void Add(IManWorkspace ws)
        {
            WorkspaceInfo info;

            info.objectID = ws.ObjectID;
            info.name = ws.Name;
            info.description = ws.Description;
            info.owner = ws.Owner.Name;
            info.database = ws.Database.Name;
            try
            {
                // The "as string" cast gives null for a value that is not a string, and the
                // supertip then omits it just like an empty one.
                info.c1 = ws.GetAttributeValueByID(imProfileAttributeID.imProfileCustom1) as string;
                info.c2 = ws.GetAttributeValueByID(imProfileAttributeID.imProfileCustom2) as string;
            }
            catch (Exception)
            {
                info.c1 = string.Empty;
                info.c2 = string.Empty;
            }

            m_workspaces.Add(info);
        }

        /// <summary>
        /// Loads captions and workspaces when the Recent Workspaces preference is visible;
        /// otherwise nothing is loaded, and after Clear every button reports hidden.
        /// </summary>
        internal void Update(IManSession session, int threshold)
        {
            if (!session.WorkArea.UserPreferences.GetVisibleByID(imPreferenceType.imRecentWorkspaces))
            {
                return;
            }

            // Sent as the Location in every open action.
            m_location = session.WorkArea.RecentWorkspaces.ObjectID;

            m_captions.recentWorkspaces = session.WorkArea.UserPreferences.GetCaptionByID(imPreferenceType.imRecentWorkspaces);
            m_captions.database = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileDatabase).Caption;
            m_captions.description = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileDescription).Caption;
            m_captions.owner = LocalizableResources.IDS_LABEL_OWNER;
            m_captions.name = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileName).Caption;
            m_captions.c1 = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileCustom1).Caption;
            m_captions.c2 = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileCustom2).Caption;

            foreach (IManWorkspace ws in session.WorkArea.RecentWorkspaces)
            {
                Add(ws);
                // Checked after each Add, so threshold 5 with 9 recent workspaces keeps the first
                // 5.
                if (m_workspaces.Count >= threshold)
                    break;
            }
        }

        /// <summary>
        /// The screentip is the untruncated workspace name.
        /// </summary>
        internal string GetControlScreentip(string ribbonControlId, ref bool handled)
        {
            string screentip = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_workspaces.Count)
                {
                    screentip = m_workspaces[idx - 1].name;
                }
                handled = true;
            }

            return screentip;
        }

        /// <summary>
        /// Writes an owner line, then description, c1 and c2 lines only when they are non-empty,
        /// then the database line without a trailing newline, each as "caption: value". The c1 and
        /// c2 lines use the attribute captions stored by Update.
        /// </summary>
        internal string GetControlSupertip(string ribbonControlId, ref bool handled)
        {
            string supertip = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_workspaces.Count)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(string.Format("{0}: {1}", m_captions.owner, m_workspaces[idx - 1].owner));
                    if (!string.IsNullOrEmpty(m_workspaces[idx - 1].description))
                    {
                        sb.AppendLine(string.Format("{0}: {1}", m_captions.description, m_workspaces[idx - 1].description));
                    }
                    if (!string.IsNullOrEmpty(m_workspaces[idx - 1].c1))
                    {
                        sb.AppendLine(string.Format("{0}: {1}", m_captions.c1, m_workspaces[idx - 1].c1));
                    }
                    if (!string.IsNullOrEmpty(m_workspaces[idx - 1].c2))
                    {
                        sb.AppendLine(string.Format("{0}: {1}", m_captions.c2, m_workspaces[idx - 1].c2));
                    }
                    sb.AppendFormat("{0}: {1}", m_captions.database, m_workspaces[idx - 1].database);

                    supertip = sb.ToString();
                }
                handled = true;
            }

            return supertip;
        }

        /// <summary>
        /// Uses two separate if blocks rather than else-if; the separator ID does not start with
        /// the open-button prefix, so only one block applies to any ID.
        /// </summary>
        internal bool GetControlVisible(string ribbonControlId, ref bool handled)
        {
            bool visible = false;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_workspaces.Count)
                {
                    visible = true;
                }
                handled = true;
            }

            if (ribbonControlId == ID_grpBoxWorkSiteOpenRecentWorkspacesSeparator)
            {
                if (m_workspaces.Count > 0)
                {
                    visible = true;
                }
                handled = true;
            }

            return visible;
        }

        /// <summary>
        /// Builds an OpenDocument request with the recent-workspaces location and the workspace's
        /// object ID; an out-of-range index leaves actionParams unchanged but still sets handled.
        /// </summary>
        internal void OnControlAction(string ribbonControlId, ref WSBackstageViewActionParams actionParams, ref bool handled)
        {
            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_workspaces.Count)
                {
                    actionParams.ActionType = WSBackstageViewActions.OpenDocument;
                    actionParams.ActionId = ACTION_OPENFROM;
                    actionParams.Location = m_location;
                    actionParams.ObjectId = m_workspaces[idx - 1].objectID;
                }
                handled = true;
            }
        }

        /// <summary>
        /// In-range open buttons get the shared workspace image; the separator gets the prefix plus
        /// the count, e.g. 4 workspaces give "separator@4".
        /// </summary>
        internal string GetControlImage(string ribbonControlId, ref bool handled)
        {
            string strImage = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenRecentWorkspacesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_workspaces.Count)
                {
                    strImage = IMAGE_grpBoxWorkSiteOpenRecentWorkspacesOpenButton;
                }
                handled = true;
            }

            if (ribbonControlId == ID_grpBoxWorkSiteOpenRecentWorkspacesSeparator)
            {
                strImage = string.Format("{0}{1}", IMAGE_separator, m_workspaces.Count);
                handled = true;
            }

            return strImage;
        }
        /// <summary>
        /// Localized labels for the group label and the supertip lines.
        /// </summary>
        private struct CaptionInfo
        {
            internal string recentWorkspaces;
            internal string name;
            internal string description;
            internal string c1;
            internal string c2;
            internal string owner;
            internal string database;
        }
        /// <summary>
        /// Snapshot of one recent workspace; c1 and c2 hold the values read for imProfileCustom1
        /// and imProfileCustom2.
        /// </summary>
        private struct WorkspaceInfo
        {
            internal string objectID;
            internal string name;
            internal string description;
            internal string database;
            internal string owner;
            internal string c1;
            internal string c2;
        }

        // recent workspaces
        private CaptionInfo m_captions;
        /// <summary>
        /// Kept in the order of the recent-workspaces list; button index n maps to element n-1.
        /// </summary>
        private List<WorkspaceInfo> m_workspaces;
        private string m_location;
    }
}
