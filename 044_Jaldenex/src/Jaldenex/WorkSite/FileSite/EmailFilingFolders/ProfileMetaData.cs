/*
 * Reads a default set of profile values from the current user's registry, turns them into
 * "id~value" strings, and can also set each value on an IManProfile.
 * initializeDefaultNewProfileItems builds a table that pairs each control ID with a profile
 * attribute and a control type. loadDefaultNewProfile walks that table, reads the registry value
 * named after each control ID, and records each one it finds. The table, the string list and the
 * target profile are static, so each constructor and FillProfileMetaData overwrite what earlier
 * calls left. The table must be built before the load, and ToStringArray hands back the collected
 * strings.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Resources;

namespace Jaldenex.WorkSite.FileSite.EmailFilingFolders
{
    public class ProfileMetaData
    {
        /// <summary>
        /// These values match the ctrlType numbers stored in MetaDataItem; loadDefaultNewProfile
        /// compares them after a cast to uint.
        /// </summary>
        protected enum CtrlType : int
        {
            nrtText = 0,
            nrtLong,
            nrtBool,
            nrtDate,
            nrtCombo
        };

        /// <summary>
        /// One table row: which registry value to read, which profile attribute receives it, and
        /// how its value is converted.
        /// </summary>
        protected internal class MetaDataItem
        {
            /// <summary>
            /// Serves both as the registry value name, through ToString, and as the prefix of the
            /// recorded string. For example, CDOCNAME (391) is read from the value named "391" and
            /// recorded as "391~...".
            /// </summary>
            public uint ctrlID;
            public imProfileAttributeID attrID;
            public uint ctrlType;

            public MetaDataItem(uint ID, imProfileAttributeID attrID, uint ctrlType)
            {
                this.ctrlID = ID;
                this.attrID = attrID;
                this.ctrlType = ctrlType;
            }

            public MetaDataItem()
            {
            }
        };

        /// <summary>
        /// Control IDs passed to MetaDataItem; each one that appears in the table becomes a
        /// registry value name.
        /// </summary>
        protected const int CDATABASE = 380;
        protected const int CDOCTYPE = 381;
        protected const int CAUTHOR = 382;
        protected const int COP = 383;
        protected const int CCLASS = 384;
        protected const int CCUSTOM1 = 385;
        protected const int CCUSTOM2 = 386;
        protected const int CCUSTOM3 = 387;
        protected const int CCUSTOM4 = 388;
        protected const int CCOMMENT = 390;
        protected const int CDOCNAME = 391;
        protected const int CPICKAUTHOR = 392;
        protected const int CPICKOP = 393;
        protected const int CPICKCLASS = 394;
        protected const int CPICKCUSTOM1 = 395;
        protected const int CPICKCUSTOM2 = 396;
        protected const int CPICKCUSTOM3 = 397;
        protected const int CPICKCUSTOM4 = 398;
        protected const int CDOCNUM = 399;
        protected const int CDOCVER = 400;
        protected const int CALIAS = 401;
        protected const int CPICKTYPE = 402;
        protected const int NEWDOC_TYPE_DESCRPT = 4150;
        protected const int NEWDOC_AUTHOR_DESCRPT = 4151;
        protected const int NEWDOC_OP_DESCRPT = 4152;
        protected const int NEWDOC_CLASS_DESCRPT = 4153;
        protected const int NEWDOC_CLIENT_DESCRPT = 4154;
        protected const int NEWDOC_MATTER_DESCRPT = 4155;
        protected const int NEWDOC_CUSTOM3_DESCRPT = 4156;
        protected const int NEWDOC_CUSTOM4_DESCRPT = 4157;
        protected const int NEWDOC_CUSTOM5_DESCRPT = 4158;
        protected const int NEWDOC_CUSTOM6_DESCRPT = 4159;
        protected const int NEWDOC_CUSTOM7_DESCRPT = 4160;
        protected const int NEWDOC_CUSTOM8_DESCRPT = 4161;
        protected const int NEWDOC_CUSTOM9_DESCRPT = 4162;
        protected const int NEWDOC_CUSTOM10_DESCRPT = 4163;
        protected const int NEWDOC_CUSTOM11_DESCRPT = 4164;
        protected const int NEWDOC_CUSTOM12_DESCRPT = 4165;
        protected const int NEWDOC_LASTUSER_DESCRPT = 4166;
        protected const int QCFR21 = 3376;
        protected const int QCTO21 = 3377;
        protected const int QCFR22 = 3378;
        protected const int QCTO22 = 3379;
        protected const int QCFR23 = 3380;
        protected const int QCTO23 = 3381;
        protected const int QCFR24 = 3382;
        protected const int QCTO24 = 3383;
        protected const int EC5 = 3360;
        protected const int EC6 = 3361;
        protected const int EC7 = 3362;
        protected const int EC8 = 3363;
        protected const int EC9 = 3364;
        protected const int EC10 = 3365;
        protected const int EC11 = 3366;
        protected const int EC12 = 3367;
        protected const int EC13 = 3368;
        protected const int EC14 = 3369;
        protected const int EC15 = 3370;
        protected const int EC16 = 3371;
        protected const int EC17 = 3372;
        protected const int EC18 = 3373;
        protected const int EC19 = 3374;
        protected const int EC20 = 3375;
        protected const int EC21 = 3376;
        protected const int EC22 = 3377;
        protected const int EC23 = 3378;
        protected const int EC24 = 3379;
        protected const int EC25 = 3380;
        protected const int EC26 = 3381;
        protected const int EC27 = 3382;
        protected const int EC28 = 3383;
        protected const int PRACTICE = 4020;
        protected const int PRACTICE_LOOKUP = 4025;
        protected const int PRACTICE_DESCRIPTION = 4026;
        protected const int PRACTICE_LABEL = 934;
        protected const int SUBCLASS = 4010;
        protected const int SUBCLASS_LOOKUP = 4015;
        protected const int SUBCLASS_DESCRIPTION = 4016;
        protected const int SUBCLASS_LABEL = 936;
        protected const int SUBPRACTICE = 4030;
        protected const int SUBPRACTICE_LOOKUP = 4035;
        protected const int SUBPRACTICE_DESCRIPTION = 4036;
        protected const int SUBPRACTICE_LABEL = 935;
        protected const int EDEFAULTSECURITY = 3392;

        /// <summary>
        /// Shared by all instances and rebuilt from scratch by every
        /// initializeDefaultNewProfileItems call.
        /// </summary>
        static List<MetaDataItem> metaDataItems = new List<MetaDataItem>();
        /// <summary>
        /// Cleared at the start of every load and then refilled. It holds only the latest load's
        /// results plus any strings the string[] constructor appended.
        /// </summary>
        static List<string> metaDataItemStrings = new List<string>();
        /// <summary>
        /// When null, the load still builds the strings but sets nothing on a profile. Otherwise it
        /// keeps the last profile assigned until the parameterless constructor resets it.
        /// </summary>
        static IManProfile imanProfile;

        /// <summary>
        /// Resets the target profile first, so this load only gathers strings.
        /// </summary>
        public ProfileMetaData()
        {
            imanProfile = null;
            initializeDefaultNewProfileItems();
            loadDefaultNewProfile();

        }

        /// <summary>
        /// A null profile skips everything, so the static table, strings and profile from the
        /// previous call stay unchanged.
        /// </summary>
        public ProfileMetaData(IManProfile profile)
        {
            if (profile != null)
            {
                imanProfile = profile;
                initializeDefaultNewProfileItems();
                loadDefaultNewProfile();
            }
        }

        /// <summary>
        /// this() runs first and loads the registry strings, so the given strings are appended
        /// after them rather than replacing them. A null or empty array adds nothing.
        /// </summary>
        public ProfileMetaData(string[] profileMetaData) : this()
        {
            if (profileMetaData != null && profileMetaData.Length > 0)
            {
                foreach (string metaDataItem in profileMetaData)
                    metaDataItemStrings.Add(metaDataItem);
            }
        }

        /// <summary>
        /// Does the same work as the IManProfile constructor without creating an instance; the ref
        /// parameter is only read, never reassigned.
        /// </summary>
        public static void FillProfileMetaData(ref IManProfile profile)
        {
            if (profile != null)
            {
                imanProfile = profile;
                initializeDefaultNewProfileItems();
                loadDefaultNewProfile();
            }
        }


        /// <summary>
        /// Returns null, not an empty array, when nothing was collected, such as when the registry
        /// key is absent.
        /// </summary>
        public string[] ToStringArray()
        {
            if (metaDataItemStrings.Count > 0)
                return metaDataItemStrings.ToArray();
            else
                return null;
        }

        /// <summary>
        /// Each entry has the control type its value is read as. 0 is text, 2 is bool, 3 is
        /// date, and 4 is combo. The list order sets the order of the collected strings.
        /// </summary>
        private static void initializeDefaultNewProfileItems()
        {
            // Clearing first stops repeated calls from adding the same rows twice.
            metaDataItems.Clear();
            metaDataItems.Add(new MetaDataItem(CDOCNAME, imProfileAttributeID.imProfileAttrDocName, 0));
            metaDataItems.Add(new MetaDataItem(CALIAS, imProfileAttributeID.imProfileAttrAlias, 0));
            metaDataItems.Add(new MetaDataItem(CAUTHOR, imProfileAttributeID.imProfileAttrAuthor, 0));
            metaDataItems.Add(new MetaDataItem(COP, imProfileAttributeID.imProfileAttrOperator, 0));
            metaDataItems.Add(new MetaDataItem(CDOCTYPE, imProfileAttributeID.imProfileAttrType, 0));
            metaDataItems.Add(new MetaDataItem(CCLASS, imProfileAttributeID.imProfileAttrClass, 0));
            metaDataItems.Add(new MetaDataItem(SUBCLASS, imProfileAttributeID.imProfileAttrSubClass, 0));
            metaDataItems.Add(new MetaDataItem(CCUSTOM1, imProfileAttributeID.imProfileAttrCustom5, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CLIENT_DESCRPT, imProfileAttributeID.imProfileAttrCustom25, 0));
            metaDataItems.Add(new MetaDataItem(CCUSTOM2, imProfileAttributeID.imProfileAttrCustom6, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_MATTER_DESCRPT, imProfileAttributeID.imProfileAttrCustom26, 0));
            metaDataItems.Add(new MetaDataItem(CCUSTOM3, imProfileAttributeID.imProfileAttrCustom7, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM3_DESCRPT, imProfileAttributeID.imProfileAttrCustom27, 0));
            metaDataItems.Add(new MetaDataItem(CCUSTOM4, imProfileAttributeID.imProfileAttrCustom8, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM4_DESCRPT, imProfileAttributeID.imProfileAttrCustom28, 0));
            metaDataItems.Add(new MetaDataItem(EC5, imProfileAttributeID.imProfileAttrCustom9, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM5_DESCRPT, imProfileAttributeID.imProfileAttrCustom29, 0));
            metaDataItems.Add(new MetaDataItem(EC6, imProfileAttributeID.imProfileAttrCustom10, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM6_DESCRPT, imProfileAttributeID.imProfileAttrCustom30, 0));
            metaDataItems.Add(new MetaDataItem(EC7, imProfileAttributeID.imProfileAttrCustom11, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM7_DESCRPT, imProfileAttributeID.imProfileAttrCustom31, 0));
            metaDataItems.Add(new MetaDataItem(EC8, imProfileAttributeID.imProfileAttrCustom12, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM8_DESCRPT, imProfileAttributeID.imProfileAttrCustom32, 0));
            metaDataItems.Add(new MetaDataItem(EC9, imProfileAttributeID.imProfileAttrCustom13, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM9_DESCRPT, imProfileAttributeID.imProfileAttrCustom33, 0));
            metaDataItems.Add(new MetaDataItem(EC10, imProfileAttributeID.imProfileAttrCustom14, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM10_DESCRPT, imProfileAttributeID.imProfileAttrCustom34, 0));
            metaDataItems.Add(new MetaDataItem(EC11, imProfileAttributeID.imProfileAttrCustom15, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM11_DESCRPT, imProfileAttributeID.imProfileAttrCustom35, 0));
            metaDataItems.Add(new MetaDataItem(EC12, imProfileAttributeID.imProfileAttrCustom16, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM12_DESCRPT, imProfileAttributeID.imProfileAttrCustom36, 0));
            metaDataItems.Add(new MetaDataItem(EC13, imProfileAttributeID.imProfileAttrCustom17, 0));
            metaDataItems.Add(new MetaDataItem(EC14, imProfileAttributeID.imProfileAttrCustom18, 0));
            metaDataItems.Add(new MetaDataItem(EC15, imProfileAttributeID.imProfileAttrCustom19, 0));
            metaDataItems.Add(new MetaDataItem(EC16, imProfileAttributeID.imProfileAttrCustom20, 0));
            metaDataItems.Add(new MetaDataItem(PRACTICE, imProfileAttributeID.imProfileAttrPractice, 0));
            metaDataItems.Add(new MetaDataItem(PRACTICE_DESCRIPTION, imProfileAttributeID.imProfileAttrPracticeDescomp_id, 0));
            metaDataItems.Add(new MetaDataItem(SUBPRACTICE, imProfileAttributeID.imProfileAttrSubPractice, 0));
            metaDataItems.Add(new MetaDataItem(SUBPRACTICE_DESCRIPTION, imProfileAttributeID.imProfileAttrSubPracticeDescomp_id, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_AUTHOR_DESCRPT, imProfileAttributeID.imProfileAttrCustom21, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_OP_DESCRPT, imProfileAttributeID.imProfileAttrCustom22, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_TYPE_DESCRPT, imProfileAttributeID.imProfileAttrCustom23, 0));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CLASS_DESCRPT, imProfileAttributeID.imProfileAttrCustom24, 0));
            metaDataItems.Add(new MetaDataItem(SUBCLASS_DESCRIPTION, imProfileAttributeID.imProfileAttrDescomp_id, 0));
            metaDataItems.Add(new MetaDataItem(EDEFAULTSECURITY, imProfileAttributeID.imProfileAttrSecurity, 4));
            // Rows from here on use type 2, so their registry values go through the "Y" conversion
            // in loadDefaultNewProfile.
            metaDataItems.Add(new MetaDataItem(EC17, imProfileAttributeID.imProfileAttrExtendedClass16, 2));
            metaDataItems.Add(new MetaDataItem(EC18, imProfileAttributeID.imProfileAttrExtendedClass17, 2));
            metaDataItems.Add(new MetaDataItem(EC19, imProfileAttributeID.imProfileAttrExtendedClass18, 2));
            metaDataItems.Add(new MetaDataItem(EC20, imProfileAttributeID.imProfileAttrExtendedClass19, 2));
            // These are type 3 rows. The pairs are listed in the order 23, 24, 21, 22, and the
            // collected strings keep that order.
            metaDataItems.Add(new MetaDataItem(QCFR23, imProfileAttributeID.imProfileAttrExtendedClass24, 3));
            metaDataItems.Add(new MetaDataItem(QCTO23, imProfileAttributeID.imProfileAttrExtendedClass25, 3));
            metaDataItems.Add(new MetaDataItem(QCFR24, imProfileAttributeID.imProfileAttrExtendedClass26, 3));
            metaDataItems.Add(new MetaDataItem(QCTO24, imProfileAttributeID.imProfileAttrExtendedClass27, 3));
            metaDataItems.Add(new MetaDataItem(QCFR21, imProfileAttributeID.imProfileAttrExtendedClass20, 3));
            metaDataItems.Add(new MetaDataItem(QCTO21, imProfileAttributeID.imProfileAttrExtendedClass21, 3));
            metaDataItems.Add(new MetaDataItem(QCFR22, imProfileAttributeID.imProfileAttrExtendedClass22, 3));
            metaDataItems.Add(new MetaDataItem(QCTO22, imProfileAttributeID.imProfileAttrExtendedClass23, 3));
        }

        private static void loadDefaultNewProfile()
        {
            // Cleared even if the key below is missing; the list then stays empty and
            // ToStringArray returns null.
            metaDataItemStrings.Clear();

            RegistryKey hkcu = Registry.CurrentUser;

            if (hkcu != null)
            {
                // OpenSubKey returns null when this key does not exist, and then no strings are
                // collected.
                RegistryKey rKey = hkcu.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\iManExt\\DefaultEmailProfile");
                if (rKey != null)
                {
                    string metaDataString;

                    // Rows are visited in table order. A row with no registry value adds nothing,
                    // so the result can be shorter than the table.
                    for (int i = 0; i < metaDataItems.Count; i++)
                    {
                        metaDataString = string.Empty;
                        MetaDataItem metaDataItem = metaDataItems[i];
                        if (metaDataItem != null)
                        {
                            // Text and long rows pass the registry value to the profile unchanged.
                            if (metaDataItem.ctrlType == (uint)CtrlType.nrtText || metaDataItem.ctrlType == (uint)CtrlType.nrtLong)
                            {
                                object objValue = rKey.GetValue(metaDataItem.ctrlID.ToString());
                                if (objValue != null)
                                {
                                    // Without a target profile, only the string is recorded.
                                    if (imanProfile != null)
                                    {
                                        try
                                        {
                                            // A failure here is swallowed, so the string below is
                                            // still recorded even when the profile rejects the
                                            // value.
                                            imanProfile.SetAttributeByID(metaDataItem.attrID, objValue);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // Example: a value "391" holding "Memo" gives "391~Memo"; a
                                    // DWORD value is formatted as its decimal number.
                                    metaDataString = string.Format("{0}~{1}", metaDataItem.ctrlID, objValue);
                                }
                            }
                            else if (metaDataItem.ctrlType == (uint)CtrlType.nrtBool)
                            {
                                object objValue = rKey.GetValue(metaDataItem.ctrlID.ToString());
                                if (objValue != null)
                                {
                                    if (imanProfile != null)
                                    {
                                        try
                                        {
                                            // Only "Y" in any case counts as true; "N", "1" and
                                            // "yes" all become "false". The same text goes to both
                                            // the profile and the string, so a value "3372"
                                            // holding "y" records "3372~true".
                                            imanProfile.SetAttributeByID(metaDataItem.attrID, objValue.ToString().Equals("Y", StringComparison.OrdinalIgnoreCase) ? "true" : "false");
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    metaDataString = string.Format("{0}~{1}", metaDataItem.ctrlID, objValue.ToString().Equals("Y", StringComparison.OrdinalIgnoreCase) ? "true" : "false");
                                }
                            }
                            else if (metaDataItem.ctrlType == (uint)CtrlType.nrtDate)
                            {
                                // Date rows are handled like text rows: the raw registry object is
                                // passed on and formatted as it is.
                                object objValue = rKey.GetValue(metaDataItem.ctrlID.ToString());
                                if (objValue != null)
                                {
                                    if (imanProfile != null)
                                    {
                                        try
                                        {
                                            imanProfile.SetAttributeByID(metaDataItem.attrID, objValue);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    metaDataString = string.Format("{0}~{1}", metaDataItem.ctrlID, objValue);
                                }
                            }
                        }

                        // An empty string means no value was found for this row, so nothing is
                        // added for it.
                        if (!string.IsNullOrEmpty(metaDataString))
                            metaDataItemStrings.Add(metaDataString);
                    }
                    // The subkey is closed only after every row has been read from it.
                    rKey.Close();
                }
                hkcu.Close();
            }
        }
    }

}
