/*
 * Backs the My Favorites group of the Office backstage Open view with a snapshot of the user's
 * WorkSite favorites folder. Update reads the folder's subfolders into m_favorites, up to a
 * threshold, and also stores localized captions and the folder's object ID. Clear empties that
 * snapshot, and because Update only appends, Clear runs before a refresh. The ribbon callbacks for
 * label, screentip, supertip, visibility, image and action each map a control ID to an entry: open
 * buttons carry a 1-based index after a fixed prefix, and an index beyond the loaded count gives
 * an empty or hidden control. Each callback sets handled only for IDs this menu owns.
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
    internal class BackstageViewOpenMyFavoritesMenu
    {
        /// <summary>
        /// Exact ID of the group itself; its label is the My Favorites caption.
        /// </summary>
        private const string ID_grpBoxWorkSiteOpenMyFavorites = "grpBoxWorkSiteOpen.MyFavorites";
        /// <summary>
        /// Prefix of the open-button IDs; the rest of the ID is a 1-based index into m_favorites,
        /// e.g. the prefix followed by "3" selects m_favorites[2].
        /// </summary>
        private const string ID_grpBoxWorkSiteOpenMyFavoritesOpenButton = "grpBoxWorkSiteOpen.MyFavorites.OpenButton";
        /// <summary>
        /// Separator that is visible only when at least one favorite is loaded.
        /// </summary>
        private const string ID_grpBoxWorkSiteOpenMyFavoritesSeparator = "grpBoxWorkSiteOpen.MyFavorites.Separator";
        private const int MAX_DESCRIPTIONLEN = 50;  // limitation of office captions

        /// <summary>
        /// Action ID sent with every open request, together with m_location as the source
        /// container.
        /// </summary>
        private const string ACTION_OPENFROM = "WorkSite.OpenFileFrom";

        /// <summary>
        /// Image IDs chosen per entry in Add; a favorite that is not a shortcut keeps
        /// IMAGE_FavoritesCategory.
        /// </summary>
        private const string IMAGE_FolderShortcut = "FolderShortcut@small";
        private const string IMAGE_SearchFolderShortcut = "SearchFolderShortcut@small";
        private const string IMAGE_LinkSiteFolderShortcut = "LinkSiteFolderShortcut@small";
        private const string IMAGE_WorkspaceShortcut = "WorkspaceShortcut@small";
        private const string IMAGE_FavoritesCategory = "FavoritesCategory@small";
        /// <summary>
        /// Prefix for the separator image ID; GetControlImage appends the current favorites count
        /// to it.
        /// </summary>
        private const string IMAGE_separator = "separator@";

        /// <summary>
        /// Only the list is created here; caption fields and m_location stay null until Clear or
        /// Update sets them.
        /// </summary>
        internal BackstageViewOpenMyFavoritesMenu()
        {
            m_favorites = new List<FavoriteInfo>();
        }

        /// <summary>
        /// Resets the snapshot so a following Update starts from an empty list; captions become
        /// empty strings rather than null.
        /// </summary>
        internal void Clear()
        {
            m_favorites.Clear();

            m_captions.myFavorites = string.Empty;
            m_captions.name = string.Empty;
            m_captions.description = string.Empty;
            m_captions.owner = string.Empty;
            m_captions.database = string.Empty;

            m_location = string.Empty;
        }

        /// <summary>
        /// Returns the favorite's name for an open button or the group caption for the group ID,
        /// cut to MAX_DESCRIPTIONLEN characters. An unparsable or out-of-range index still sets
        /// handled but returns an empty label.
        /// </summary>
        internal string GetControlLabel(string ribbonControlId, ref bool handled)
        {
            string label = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton))
            {
                int idx = 0;
                // A suffix that is not a number leaves idx at 0, which falls outside the 1..Count
                // range checked below.
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_favorites.Count)
                {
                    label = m_favorites[idx-1].name;
                }
                handled = true;
            }
            else if (ribbonControlId == ID_grpBoxWorkSiteOpenMyFavorites)
            {
                label = m_captions.myFavorites;
                handled = true;
            }

            // Null or empty labels skip truncation; a 62-character name comes back as its first 50
            // characters.
            if (!string.IsNullOrEmpty(label) && label.Length > MAX_DESCRIPTIONLEN)
            {
                label = label.Substring(0, MAX_DESCRIPTIONLEN);
            }

            return label;
        }

        /// <summary>
        /// Builds one entry from a favorites subfolder and appends it. Any exception while reading
        /// the folder skips that folder, and since the entry is added last, no half-filled entry
        /// reaches the list.
        /// </summary>
        private void Add(IManFolder folder)
        {
            try
            {
                FavoriteInfo info;

                info.objectID = folder.ObjectID;
                info.name = folder.Name;
                info.description = folder.Description;
                info.owner = folder.Owner.Name;
                info.database = folder.Database.Name;
                // Default image for a plain folder; replaced below when the folder is a shortcut.
                info.image = IMAGE_FavoritesCategory;

                if (folder is IManFolderShortcut)
                {
                    IManFolderShortcut shortcut = folder as IManFolderShortcut;
                    // Offline shortcuts are left out and do not count toward the Update threshold.
                    if (shortcut.Offline)
                    {
                        return;
                    }
                    imObjectType type = shortcut.TargetType.ObjectType;
                    switch (type)
                    {
                        case imObjectType.imFileSearchRegion:
                            info.image = IMAGE_SearchFolderShortcut;
                            break;
                        case imObjectType.imWorkspace:
                            info.image = IMAGE_WorkspaceShortcut;
                            break;
                        // Any other target type gets the folder-shortcut image, switched to the
                        // link-site image when the shortcut also exposes IManFolder3 with a
                        // link-site view type.
                        default:
                            {
                                info.image = IMAGE_FolderShortcut;
                                IManFolder3 f3 = shortcut as IManFolder3;
                                if (f3 != null && f3.ViewType == imFolderViewType.imFolderViewLinkSite)
                                {
                                    info.image = IMAGE_LinkSiteFolderShortcut;
                                }
                            }
                            break;
                    }
                }

                m_favorites.Add(info);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads captions and favorites when the My Favorites preference is visible. When it is
        /// hidden, nothing is loaded, so after Clear every open button reports hidden. Any
        /// exception ends the load silently and keeps the entries added so far.
        /// </summary>
        internal void Update(IManSession session, int threshold)
        {
            try
            {
                if (!session.WorkArea.UserPreferences.GetVisibleByID(imPreferenceType.imMyFavorites))
                {
                    return;
                }

                // Sent as the Location of every open action built in OnControlAction.
                m_location = session.WorkArea.FavoritesFolder.ObjectID;

                m_captions.myFavorites = session.WorkArea.UserPreferences.GetCaptionByID(imPreferenceType.imMyFavorites);
                m_captions.database = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileDatabase).Caption;
                m_captions.description = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileDescription).Caption;
                // The owner caption comes from local resources, while the other captions come from
                // the preferred database's attribute definitions.
                m_captions.owner = LocalizableResources.IDS_LABEL_OWNER;
                m_captions.name = session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileName).Caption;

                foreach (IManFolder folder in session.WorkArea.FavoritesFolder.SubFolders)
                {
                    Add(folder);
                    // Checked after each Add, so with threshold 5 and 8 subfolders the loop stops
                    // once 5 entries exist; skipped folders let it read further.
                    if (m_favorites.Count >= threshold)
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The screentip is the favorite's full name, without the truncation GetControlLabel
        /// applies.
        /// </summary>
        internal string GetControlScreentip(string ribbonControlId, ref bool handled)
        {
            string screentip = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_favorites.Count)
                {
                    screentip = m_favorites[idx - 1].name;
                }
                handled = true;
            }

            return screentip;
        }

        /// <summary>
        /// Builds an owner line, a description line only when the description is non-empty, and a
        /// final database line with no trailing newline, each written as "caption: value".
        /// </summary>
        internal string GetControlSupertip(string ribbonControlId, ref bool handled)
        {
            string supertip = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_favorites.Count)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(string.Format("{0}: {1}", m_captions.owner, m_favorites[idx - 1].owner));
                    if (!string.IsNullOrEmpty(m_favorites[idx - 1].description))
                    {
                        sb.AppendLine(string.Format("{0}: {1}", m_captions.description, m_favorites[idx - 1].description));
                    }
                    sb.AppendFormat("{0}: {1}", m_captions.database, m_favorites[idx - 1].database);

                    supertip = sb.ToString();
                }
                handled = true;
            }

            return supertip;
        }

        /// <summary>
        /// Open buttons are visible only for indexes 1 through the loaded count; the separator is
        /// visible only when at least one favorite is loaded.
        /// </summary>
        internal bool GetControlVisible(string ribbonControlId, ref bool handled)
        {
            bool visible = false;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_favorites.Count)
                {
                    visible = true;
                }
                handled = true;
            }
            else if (ribbonControlId == ID_grpBoxWorkSiteOpenMyFavoritesSeparator)
            {
                if (m_favorites.Count > 0)
                {
                    visible = true;
                }
                handled = true;
            }

            return visible;
        }

        /// <summary>
        /// Fills actionParams with an open request for the chosen favorite; for an out-of-range
        /// index actionParams is left unchanged but handled is still set.
        /// </summary>
        internal void OnControlAction(string ribbonControlId, ref WSBackstageViewActionParams actionParams, ref bool handled)
        {
            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_favorites.Count)
                {
                    actionParams.ActionType = WSBackstageViewActions.OpenDocument;
                    actionParams.ActionId = ACTION_OPENFROM;
                    actionParams.Location = m_location;
                    actionParams.ObjectId = m_favorites[idx - 1].objectID;
                }

                handled = true;
            }
        }

        /// <summary>
        /// Open buttons take the image chosen in Add; the separator's image ID is the prefix plus
        /// the count, e.g. 3 favorites give "separator@3".
        /// </summary>
        internal string GetControlImage(string ribbonControlId, ref bool handled)
        {
            string strImage = string.Empty;

            if (ribbonControlId.StartsWith(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton))
            {
                int idx = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_grpBoxWorkSiteOpenMyFavoritesOpenButton.Length), out idx);
                if (idx >= 1 && idx <= m_favorites.Count)
                {
                    strImage = m_favorites[idx - 1].image;
                }

                handled = true;
            }
            else if (ribbonControlId == ID_grpBoxWorkSiteOpenMyFavoritesSeparator)
            {
                strImage = string.Format("{0}{1}", IMAGE_separator, m_favorites.Count);
                handled = true;
            }

            return strImage;
        }

        /// <summary>
        /// Localized labels used for the group label and the supertip lines.
        /// </summary>
        private struct CaptionInfo
        {
            internal string myFavorites;
            internal string name;
            internal string description;
            internal string owner;
            internal string database;
        }
        /// <summary>
        /// Snapshot of one favorite folder, read once in Add so the callbacks use only this copy.
        /// </summary>
        private struct FavoriteInfo
        {
            internal string objectID;
            internal string name;
            internal string description;
            internal string database;
            internal string owner;
            internal string image;
        }

        // my favorites
        private CaptionInfo m_captions;
        /// <summary>
        /// Kept in the favorites folder's subfolder order; button index n maps to element n-1.
        /// </summary>
        private List<FavoriteInfo> m_favorites;
        /// <summary>
        /// Object ID of the favorites folder, sent as the Location of open actions.
        /// </summary>
        private string m_location;
    }
}
