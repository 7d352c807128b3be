/*
 * Maps profile attribute identifiers to CLR types, and attribute names back to identifiers.
 * GetProfileAttributeDataType sorts attributes into DateTime, int, double and bool groups, and
 * anything else is string. GetProfileAttributeValueByName compares the given text with each enum
 * member name, ignoring case. Neither method keeps state.
 */
using System;
using weldaVo.IWInterfaces.UI.CustomView;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.iwObjects
{
    public class WProfileUtil
    {
        /// <summary>
        /// Get WSProfileAttributeID data type
        /// </summary>
        /// <param name="wAttrID"></param>
        /// <returns></returns>
        public static Type GetProfileAttributeDataType(WSProfileAttributeID wAttrID)
        {
            // Custom slots map by number: 21 to 24 give DateTime, 17 to 20 give double, and 25 to
            // 28 give bool.
            switch (wAttrID)
            {
                // Every date-like attribute, including modification, archive, sync and lock-due
                // times, is reported as DateTime.
                case WSProfileAttributeID.wpaModifiedDate:
                case WSProfileAttributeID.wpaCreationDate:
                case WSProfileAttributeID.wpaCustom21:
                case WSProfileAttributeID.wpaCustom22:
                case WSProfileAttributeID.wpaCustom23:
                case WSProfileAttributeID.wpaCustom24:
                case WSProfileAttributeID.wpaDeleteDate:
                case WSProfileAttributeID.wpaPurgeDate:
                case WSProfileAttributeID.wpaAccessDate:
                case WSProfileAttributeID.wpaOperationDate:
                case WSProfileAttributeID.wpaMetaLastModified:
                case WSProfileAttributeID.wpaSecurityLastModified:
                case WSProfileAttributeID.wpaHoldLastRun:
                case WSProfileAttributeID.wpaArchiveCreatedDate:
                case WSProfileAttributeID.wpaPlaceholderLastSync:
                case WSProfileAttributeID.wpaArchiveModifiedDate:
                case WSProfileAttributeID.wpaLockInfoDue:
                    return typeof(DateTime);

                // Document number, version, retain days and size are reported as int.
                case WSProfileAttributeID.wpaDocNum:
                case WSProfileAttributeID.wpaVersion:
                case WSProfileAttributeID.wpaRetainDays:
                case WSProfileAttributeID.wpaSize:
                    return typeof(int);

                case WSProfileAttributeID.wpaCustom17:
                case WSProfileAttributeID.wpaCustom18:
                case WSProfileAttributeID.wpaCustom19:
                case WSProfileAttributeID.wpaCustom20:
                    return typeof(double);

                // This group is reported as bool for every attribute listed, including count and
                // token attributes.
                case WSProfileAttributeID.wpaIndexable:
                case WSProfileAttributeID.wpaIsRelated:
                case WSProfileAttributeID.wpaCustom25:
                case WSProfileAttributeID.wpaCustom26:
                case WSProfileAttributeID.wpaCustom27:
                case WSProfileAttributeID.wpaCustom28:
                case WSProfileAttributeID.wpaAcl:
                case WSProfileAttributeID.wpaExtensionObject:
                case WSProfileAttributeID.wpaLiveToken:
                case WSProfileAttributeID.wpaOriginalToken:
                case WSProfileAttributeID.wpaIsCheckedOut:
                case WSProfileAttributeID.wpaIsDraft:
                case WSProfileAttributeID.wpaCompareAccess:
                case WSProfileAttributeID.wpaArchivedStatus:
                case WSProfileAttributeID.wpaArchivePartial:
                case WSProfileAttributeID.wpaDocCount:
                case WSProfileAttributeID.wpaRecUpdated:
                case WSProfileAttributeID.wpaSubFolders:
                case WSProfileAttributeID.wpaShowTopLevelAuditData:
                case WSProfileAttributeID.wpaExternal:
                    return typeof(bool);

                // Every attribute not listed above, such as description or type, is treated as
                // string.
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Returns null for null or empty text, and for text that matches no member name. For
        /// example, "WPADOCNUM" gives wpaDocNum, while numeric text such as "5" matches nothing.
        /// </summary>
        public static WSProfileAttributeID? GetProfileAttributeValueByName(string sAttrID)
        {
            if (string.IsNullOrEmpty(sAttrID))
                return null;

            // loop through all the enum values
            foreach (WSProfileAttributeID item in Enum.GetValues(typeof(WSProfileAttributeID)))
            {
                // Compares with case ignored, under the current culture.
                if (string.Compare(item.ToString(), sAttrID, true) == 0)
                    return item;
            }

            return null;
        }
    }








}
