/*
 * Default values for a new e-mail profile are read from a per-user registry key and applied to a
 * shared profile object. Each value is also recorded as a "controlID~value" string.
 * initializeDefaultNewProfileItems builds a table that maps a numeric control ID to a profile
 * attribute and a value kind. loadDefaultNewProfile then walks that table, looks up each control
 * ID as a registry value name, and sets the attribute on the profile. Every constructor, and
 * FillProfileMetaData, works through the same static table, string list and profile field. A later
 * call therefore clears and replaces what an earlier instance loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Win32;

using Jaldenex.WorkSite.Common.Logging;

using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.WorkSite.FileSite.EmailFilingFolders
{
    public class ProfileMetaData
    {
        #region profile attributes
        /// <summary>
        /// These numbers become MetaDataItem control IDs. Through ToString they are also the
        /// registry value names that loadDefaultNewProfile reads, and the prefix before "~" in each
        /// recorded string.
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

        /// <summary>
        /// Control IDs paired with the description attributes of author, operator, type, class,
        /// custom 1 to 12 and last user. The last-user ID is not placed in the item table here.
        /// </summary>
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

        /// <summary>
        /// EC21 to EC28 below reuse the numbers 3376 to 3383, so each of them shares a control ID,
        /// and so a registry value name, with one of these constants.
        /// </summary>
        protected const int QCFR21 = 3376;
        protected const int QCTO21 = 3377;
        protected const int QCFR22 = 3378;
        protected const int QCTO22 = 3379;
        protected const int QCFR23 = 3380;
        protected const int QCTO23 = 3381;
        protected const int QCFR24 = 3382;
        protected const int QCTO24 = 3383;

        /// <summary>
        /// Control IDs for custom attributes 5 to 28. They count up by one from 3360, so EC5 is
        /// 3360 and EC20 is 3375.
        /// </summary>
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

        /// <summary>
        /// Only the plain and description IDs of these groups appear in the item table. They map
        /// practice to custom 29, sub-practice to custom 30, and subclass to the subclass
        /// attributes.
        /// </summary>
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

        /// <summary>
        /// The only item typed as a combo. loadDefaultNewProfile has no case for that kind, so this
        /// value is never read or recorded.
        /// </summary>
        protected const int EDEFAULTSECURITY = 3392;

        #endregion

        /// <summary>
        /// One table row: the control ID that names the registry value, the profile attribute it
        /// sets, and the CtrlType ordinal that chooses how the value is converted.
        /// </summary>
        protected internal class MetaDataItem
        {
            public uint ctrlID;
            public imProfileAttributeID attrID;
            /// <summary>
            /// Holds a CtrlType value cast to uint, so nrtText is 0 and nrtCombo is 4, and the
            /// switch in loadDefaultNewProfile compares against those casts.
            /// </summary>
            public uint ctrlType;

            public MetaDataItem(uint ID, imProfileAttributeID attrID,  uint ctrlType)
            {
                this.ctrlID = ID;
                this.attrID = attrID;
                this.ctrlType = ctrlType;
            }

            /// <summary>
            /// Leaves every field at its default, which is ID 0 with the nrtText kind.
            /// </summary>
            public MetaDataItem()
            {

            }
        }

        /// <summary>
        /// The declaration order fixes the ordinals stored in ctrlType. Reordering these members
        /// changes how existing table rows are handled.
        /// </summary>
        protected enum CtrlType
        {
            nrtText,
            nrtLong,
            nrtBool,
            nrtDate,
            nrtCombo
        }

        #region members

        /// <summary>
        /// Static, so every instance and the static fill method share one table, which is rebuilt
        /// on each load.
        /// </summary>
        static List<MetaDataItem> metaDataItems = new List<MetaDataItem>();
        /// <summary>
        /// Static too: each load clears it, so an instance's ToStringArray reflects the most recent
        /// load by any instance.
        /// </summary>
        static List<string> metaDataItemStrings = new List<string>();
        /// <summary>
        /// The profile that attributes are written to. While it is null, values are still read and
        /// recorded but nothing is set.
        /// </summary>
        static IManProfile imanProfile;

        #endregion

        #region constructors and methods

        /// <summary>
        /// Clears the shared profile so a load only collects strings. The table must be built
        /// before the load, since the load iterates it.
        /// </summary>
        public ProfileMetaData()
        {
            imanProfile = null;
            initializeDefaultNewProfileItems();
            loadDefaultNewProfile();
        }

        /// <summary>
        /// A null profile skips everything and leaves the shared table, strings and profile as an
        /// earlier load left them.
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
        /// Runs the default constructor first, so the registry strings are loaded and then the
        /// given strings are appended after them. For example, a registry load giving "391~Memo"
        /// plus an input of {"382~X"} yields both entries, in that order.
        /// </summary>
        public ProfileMetaData(string[]profileMetaData): this()
        {
            if (profileMetaData != null && profileMetaData.Length > 0)
            {
                foreach (string item in profileMetaData)
                    metaDataItemStrings.Add(item);
            }
        }

        /// <summary>
        /// Sets the attributes directly on the given profile object. The ref parameter is never
        /// reassigned, so the caller's reference stays the same. A null profile does nothing.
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
        /// Returns null rather than an empty array when no value was loaded or supplied. Callers
        /// must check for null.
        /// </summary>
        public string[] ToStringArray()
        {
            if (metaDataItemStrings.Count > 0)
            {
                return metaDataItemStrings.ToArray();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Clearing first keeps repeated calls from piling up duplicate rows. The rows are then
        /// added in the order text, combo, long, bool, date, and the recorded strings follow that
        /// order.
        /// </summary>
        private static void initializeDefaultNewProfileItems()
        {
            metaDataItems.Clear();

            //text values
            metaDataItems.Add(new MetaDataItem(CDOCNAME, imProfileAttributeID.imProfileDescription, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(CALIAS, imProfileAttributeID.imProfileName, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(CAUTHOR, imProfileAttributeID.imProfileAuthor, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(COP, imProfileAttributeID.imProfileOperator, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(CDOCTYPE, imProfileAttributeID.imProfileType, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(CCLASS, imProfileAttributeID.imProfileClass, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(SUBCLASS, imProfileAttributeID.imProfileSubClass, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(CCUSTOM1, imProfileAttributeID.imProfileCustom1, (uint)CtrlType.nrtText));
            // Each client and matter control pairs the custom code attribute with its description
            // attribute, and both are read as text.
            metaDataItems.Add(new MetaDataItem(NEWDOC_CLIENT_DESCRPT, imProfileAttributeID.imProfileCustom1Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(CCUSTOM2, imProfileAttributeID.imProfileCustom2, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_MATTER_DESCRPT, imProfileAttributeID.imProfileCustom2Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(CCUSTOM3, imProfileAttributeID.imProfileCustom3, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM3_DESCRPT, imProfileAttributeID.imProfileCustom3Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(CCUSTOM4, imProfileAttributeID.imProfileCustom4, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM4_DESCRPT, imProfileAttributeID.imProfileCustom4Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC5, imProfileAttributeID.imProfileCustom5, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM5_DESCRPT, imProfileAttributeID.imProfileCustom5Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC6, imProfileAttributeID.imProfileCustom6, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM6_DESCRPT, imProfileAttributeID.imProfileCustom6Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC7, imProfileAttributeID.imProfileCustom7, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM7_DESCRPT, imProfileAttributeID.imProfileCustom7Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC8, imProfileAttributeID.imProfileCustom8, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM8_DESCRPT, imProfileAttributeID.imProfileCustom8Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC9, imProfileAttributeID.imProfileCustom9, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM9_DESCRPT, imProfileAttributeID.imProfileCustom9Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC10, imProfileAttributeID.imProfileCustom10, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM10_DESCRPT, imProfileAttributeID.imProfileCustom10Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC11, imProfileAttributeID.imProfileCustom11, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM11_DESCRPT, imProfileAttributeID.imProfileCustom11Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC12, imProfileAttributeID.imProfileCustom12, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CUSTOM12_DESCRPT, imProfileAttributeID.imProfileCustom12Description, (uint)CtrlType.nrtText));
            // Custom 13 to 16 have no description row, unlike custom 1 to 12.
            metaDataItems.Add(new MetaDataItem(EC13, imProfileAttributeID.imProfileCustom13, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC14, imProfileAttributeID.imProfileCustom14, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC15, imProfileAttributeID.imProfileCustom15, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(EC16, imProfileAttributeID.imProfileCustom16, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(PRACTICE, imProfileAttributeID.imProfileCustom29, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(PRACTICE_DESCRIPTION,imProfileAttributeID.imProfileCustom29Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(SUBPRACTICE, imProfileAttributeID.imProfileCustom30, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(SUBPRACTICE_DESCRIPTION, imProfileAttributeID.imProfileCustom30Description, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_AUTHOR_DESCRPT, imProfileAttributeID.imProfileAuthorDescription, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_OP_DESCRPT, imProfileAttributeID.imProfileOperatorDescription, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_TYPE_DESCRPT, imProfileAttributeID.imProfileTypeDescription, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(NEWDOC_CLASS_DESCRPT, imProfileAttributeID.imProfileClassDescription, (uint)CtrlType.nrtText));
            metaDataItems.Add(new MetaDataItem(SUBCLASS_DESCRIPTION, imProfileAttributeID.imProfileSubClassDescription, (uint)CtrlType.nrtText));
            // Default security is typed as a combo, so the loader's switch passes it by.
            metaDataItems.Add(new MetaDataItem(EDEFAULTSECURITY, imProfileAttributeID.imProfileDefaultSecurity, (uint)CtrlType.nrtCombo));

            //longs
            metaDataItems.Add(new MetaDataItem(EC17, imProfileAttributeID.imProfileCustom17, (uint)CtrlType.nrtLong));
            metaDataItems.Add(new MetaDataItem(EC18, imProfileAttributeID.imProfileCustom18, (uint)CtrlType.nrtLong));
            metaDataItems.Add(new MetaDataItem(EC19, imProfileAttributeID.imProfileCustom19, (uint)CtrlType.nrtLong));
            metaDataItems.Add(new MetaDataItem(EC20, imProfileAttributeID.imProfileCustom20, (uint)CtrlType.nrtLong));

            //bools
            metaDataItems.Add(new MetaDataItem(EC25, imProfileAttributeID.imProfileCustom25, (uint)CtrlType.nrtBool));
            // Bool rows turn a registry value into the strings "true" or "false" rather than
            // passing it through.
            metaDataItems.Add(new MetaDataItem(EC26, imProfileAttributeID.imProfileCustom26, (uint)CtrlType.nrtBool));
            metaDataItems.Add(new MetaDataItem(EC27, imProfileAttributeID.imProfileCustom27, (uint)CtrlType.nrtBool));
            metaDataItems.Add(new MetaDataItem(EC28, imProfileAttributeID.imProfileCustom28, (uint)CtrlType.nrtBool));

            //dates
            metaDataItems.Add(new MetaDataItem(EC21, imProfileAttributeID.imProfileCustom21, (uint)CtrlType.nrtDate));
            // Date rows pass the raw registry value to the profile unchanged, just as text and
            // long rows do.
            metaDataItems.Add(new MetaDataItem(EC22, imProfileAttributeID.imProfileCustom22, (uint)CtrlType.nrtDate));
            metaDataItems.Add(new MetaDataItem(EC23, imProfileAttributeID.imProfileCustom23, (uint)CtrlType.nrtDate));
            metaDataItems.Add(new MetaDataItem(EC24, imProfileAttributeID.imProfileCustom24, (uint)CtrlType.nrtDate));
        }

        /// <summary>
        /// A missing key leaves the string list empty and the profile untouched, because the list
        /// is cleared before the key is opened.
        /// </summary>
        private static void loadDefaultNewProfile()
        {
            //load up attribute values into profile object and string array
            metaDataItemStrings.Clear();

            //registy check
            RegistryKey rk = Registry.CurrentUser;
            if (rk != null)
            {
                // Opened read-only. When the key is absent, no item is read.
                RegistryKey rkDefaultProfile = rk.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultEmailProfile");
                if (rkDefaultProfile != null)
                {
                    //add to imProfile
                    for (int index = 0; index < metaDataItems.Count; index++)
                    {
                        // Reset for each row, so a row with no registry value adds nothing to the
                        // string list.
                        string value = string.Empty;
                        MetaDataItem item = metaDataItems[index];

                        if (item != null)
                        {
                            // The switch compares against the uint casts of CtrlType because
                            // ctrlType is stored as uint.
                            switch (item.ctrlType)
                            {
                                // Text and long values are handled the same way: whatever object
                                // the registry returns is passed to the profile as is.
                                case (uint)CtrlType.nrtText:
                                case (uint)CtrlType.nrtLong:
                                    {
                                        // The value name is the decimal control ID. CDOCNAME, for
                                        // example, is read from the value named "391".
                                        Object rkvalue = rkDefaultProfile.GetValue(item.ctrlID.ToString());

                                        if (rkvalue != null)
                                        {
                                            // An exception from SetAttributeByID is swallowed, and
                                            // the finally block still records the string. A value
                                            // the profile rejects therefore still appears in
                                            // ToStringArray.
                                            try
                                            {
                                                if (imanProfile != null)
                                                {
                                                    imanProfile.SetAttributeByID(item.attrID, rkvalue);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            finally
                                            {
                                                // For example, control 391 with registry value
                                                // "Memo" is recorded as "391~Memo".
                                                value = string.Format("{0}~{1}", item.ctrlID, rkvalue);
                                            }
                                        }
                                        break;
                                    }
                                // Only the letter Y, in either case, counts as true. Any other
                                // stored value, such as "N" or "1", becomes "false".
                                case (uint)CtrlType.nrtBool:
                                    {
                                        object rkvalue = rkDefaultProfile.GetValue(item.ctrlID.ToString());
                                        if (rkvalue != null)
                                        {
                                            try
                                            {
                                                if (imanProfile != null)
                                                {
                                                    // The profile receives the string "true" or "false",
                                                    // not a bool.
                                                    imanProfile.SetAttributeByID(item.attrID, ((rkvalue.ToString().
                                                        Equals("Y", StringComparison.OrdinalIgnoreCase)) 
                                                        ? "true" : "false"));
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            finally
                                            {
                                                // The same conversion is applied to the recorded
                                                // string, so EC25 (3380) with registry value "y" is
                                                // recorded as "3380~true".
                                                value = string.Format("{0}~{1}", item.ctrlID, ((rkvalue.ToString().
                                                    Equals("Y", StringComparison.OrdinalIgnoreCase)) ? "true" : "false"));
                                            }
                                        }
                                        break;
                                    }
                                // The registry object is handed over without parsing, and its
                                // ToString form goes into the recorded string.
                                case (uint)CtrlType.nrtDate:
                                    {
                                        object rkvalue = rkDefaultProfile.GetValue(item.ctrlID.ToString());

                                        if (rkvalue != null)
                                        {
                                            try
                                            {
                                                if (imanProfile != null)
                                                {
                                                    imanProfile.SetAttributeByID(item.attrID, rkvalue);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            finally
                                            {
                                                value = string.Format("{0}~{1}", item.ctrlID, rkvalue);
                                            }
                                        }
                                        break;
                                    }
                                // Reached by the combo row, which leaves value empty so nothing is
                                // recorded for it.
                                default:
                                    break;
                            }
                        }

                        // Rows that had no registry value, or were not handled by the switch, are
                        // skipped here.
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            metaDataItemStrings.Add(value);
                        }
                    }

                    // The subkey is closed only after every row has been read from it.
                    rkDefaultProfile.Close();
                }

                rk.Close();
            }
        }

        #endregion
    }
}
