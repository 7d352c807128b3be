/*
 * Works out default profile values, mainly author and class, for items being filed.
 * GetDefaultValue tries a template document's attribute first, then a folder's stored default,
 * then per-attribute fallbacks from the registry options or from the item's email addresses. A
 * value of %USERID% at either stage is replaced by the logged-in user from GetLoggedInUser. Author
 * lookup by email goes through GetWorkSitUserForEmailAddress, which searches the databases of the
 * destination's session. Errors are logged through Debug, and whatever value was found so far is
 * returned instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;

namespace BulkLoader
{
    partial class cProfileHelper
    {
        /// <summary>
        /// This method prefers the destination's own user ID; only with no destination does it fall
        /// back to the first session of the context's NRTDMS.
        /// </summary>
        public string GetLoggedInUser(cDestination oDestination, cContextHelper oContextHelper)
        {
            if (oDestination != null) //We have a destination, so we can get the logged in user from there
            {
                return oDestination.LoggedInUserID;
            }
            else //We didn't have a destination, or can't get one from the folder/document so get the user from whatever NRT session we have available
            {
                // The Sessions collection is indexed from 1, so this reads the first session.
                return (oContextHelper.NRTDMS as IManDMS).Sessions.ItemByIndex(1).UserID;
            }
        }

        /// <summary>
        /// Determines the default value for a specified attribute using the Default Profile settings
        /// </summary>
        /// <param name="oDestination">Destination to work the value out from</param>
        /// <param name="oOptions">Options holding the email profiling defaults</param>
        /// <param name="oDocTemplate">Document to take the value from, if profiling a version. </param>
        /// <param name="lAttributeID">The attribute to work the default value out for.</param>
        /// <returns>A string with the default value for this attribute based on the Profiling Defaults for either oDestination or the relevant document. Return an empty string if there is no default value.</returns>
        public string GetDefaultValue(BulkMailItem oItem, cDestination oDestination, cContextHelper oContextHelper, RegistryHelper oOptions, IManDocument oDocTemplate, imProfileAttributeID lAttributeID)
        {
            // Level 4 is used for the trace lines in this class, and level 0 for the exception
            // entries.
            Debug.SingletonDebug().Add(4, "GetDefaultValue begins @@@@@", "cProfileHelper");
            string sDefaultValue = "";
            
            try
            {
                // A template document takes precedence: when it is given, the destination folder
                // is not consulted at all.
                if (oDocTemplate != null)
                {
                    sDefaultValue = (string)oDocTemplate.GetAttributeValueByID(lAttributeID);
                }
                else if (oDestination != null)
                {
                    // Only folder destinations carry stored profile defaults here; for any other
                    // destination type the value stays empty and the fallbacks below apply.
                    if (oDestination.DestinationType == imObjectType.im_FolderObject)
                    {
                        sDefaultValue = GetValueFromFolderProfile((IManFolder)oDestination.DestinationObject, lAttributeID);
                    }

                    if (imProfileAttributeID.imProfileAuthor == lAttributeID)
                    {
                        Debug.SingletonDebug().Add(4, "Folder has default author set to " + sDefaultValue, "cProfileHelper.GetDefaultValue");
                    }
                }
                // ToUpper makes the placeholder match in any case, so "%userid%" is also replaced
                // by the logged-in user.
                if (sDefaultValue.ToUpper() == "%USERID%")
                {
                    sDefaultValue = GetLoggedInUser(oDestination, oContextHelper);
                    if (imProfileAttributeID.imProfileAuthor == lAttributeID)
                    {
                        Debug.SingletonDebug().Add(4, "Folder has default author set to %USERID%. Default Author = " + sDefaultValue, "cProfileHelper.GetDefaultValue");
                    }
                }
                // Only an empty result triggers these fallbacks. A non-empty value from the
                // template or the folder, including one already resolved from %USERID%, is
                // returned as it is.
                if (sDefaultValue == "")
                {
                    switch (lAttributeID)
                    {
		                case imProfileAttributeID.imProfileAuthor :
                            Debug.SingletonDebug().Add(4, "Folder does not have default author set", "cProfileHelper.GetDefaultValue");
                            // The registry author default is checked next, and it can also be the
                            // %USERID% placeholder, compared without regard to case.
                            if (oOptions.AuthorEmailProfileDefault != "") // We have a default author profile setting from the Outlook Profiling Defaults
                            {
                                Debug.SingletonDebug().Add(4, "Email profile defaults have author set to " + oOptions.AuthorEmailProfileDefault , "cProfileHelper.GetDefaultValue");
                                if (oOptions.AuthorEmailProfileDefault.ToUpper() == "%USERID%")
                                {
                                    sDefaultValue = GetLoggedInUser(oDestination, oContextHelper);
                                    Debug.SingletonDebug().Add(4, "Email profile defaults has author set to %USERID%. Default Author = " + sDefaultValue, "cProfileHelper.GetDefaultValue");
                                }
                                else
                                {
                                    sDefaultValue = oOptions.AuthorEmailProfileDefault;
                                    Debug.SingletonDebug().Add(4, "Email profile defaults has author set " + sDefaultValue, "cProfileHelper.GetDefaultValue");
                                }
                            }
                            else // means we have no author default in the email profiling defaults
                            {
                                Debug.SingletonDebug().Add(4, "Email profile defaults do not define Author. Determining author", "cProfileHelper.GetDefaultValue");
                                // With no mail item and no registry default, the author stays
                                // empty.
                                if (oItem != null)
                                {
                                    List<string> sEmailAddresses = new List<string>();
                                    // The folder open in the active explorer decides the
                                    // direction: if it is named "sent items" in any case, sender
                                    // addresses are collected; otherwise recipient addresses are
                                    // collected.
                                    if (oItem.Application != null && oItem.Application.ActiveExplorer().CurrentFolder.Name.ToLower() == "sent items") //Need to get who the email was sent TO otherwise we get the departed user
                                    {
                                        oItem.SentByEmailAddress(ref sEmailAddresses);
                                    }
                                    else
                                    {
                                        oItem.ReceivedByEmailAddress(ref sEmailAddresses);
                                    }


                                    // A user search needs the destination's session and an online
                                    // connection; in off-site mode, or with no destination, the
                                    // logged-in user becomes the author.
                                    if (oDestination != null && ! oContextHelper.InOffSiteMode)
                                    {
                                        sDefaultValue = GetWorkSitUserForEmailAddress(sEmailAddresses, oDestination.TargetDatabase.Session);
                                    }
                                    else
                                    {
                                        sDefaultValue = GetLoggedInUser(oDestination, oContextHelper);
                                    }
                                    Debug.SingletonDebug().Add(4, "Author based on email address = " + sDefaultValue, "cProfileHelper.GetDefaultValue");
                                }
                            }
                            break;
                        case imProfileAttributeID.imProfileClass :
                            // The configured default class and "E-MAIL" are passed to
                            // Helper.ReturnValueIfBlank to choose the class.
                            sDefaultValue = Helper.ReturnValueIfBlank(oOptions.DefaultEmailClass, "E-MAIL");
                            break;
                        // Attributes other than author and class have no fallback, so they come
                        // back empty.
                        default:
                            sDefaultValue = "";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above is logged, and the method returns the value
                // reached before the exception.
                Debug.SingletonDebug().Add(0, "Exception: " + ex.Message + ex.StackTrace, "cProfileHelper.GetDefaultValue");
            }

            Debug.SingletonDebug().Add(4, "GetDefaultValue ends @@@@@", "cProfileHelper");
            return sDefaultValue;
        }

        /// <summary>
        /// The folder keeps per-attribute defaults as additional properties named "iMan___"
        /// followed by the attribute's numeric ID; for example, an ID of 3 is looked up as
        /// "iMan___3". If there is no such property, the result is an empty string.
        /// </summary>
        private string GetValueFromFolderProfile(IManFolder oFolder, imProfileAttributeID lAttributeID)
        {
            string sFolderProfileDefaultValue = "";
            // Refresh runs first, so the lookup uses the folder's current properties rather than
            // values cached earlier.
            oFolder.AdditionalProperties.Refresh();

            IManAdditionalProperties oAdditionalProperties = oFolder.AdditionalProperties;
            if (oAdditionalProperties != null)
            {
                IManAdditionalProperty oADProperty = oAdditionalProperties.ItemByName("iMan___" + (int)lAttributeID);
                if (oADProperty != null)
                {
                    sFolderProfileDefaultValue = oADProperty.Value;
                }
            }

            return sFolderProfileDefaultValue;
        }
        /// <summary>
        /// Searches each database of the session in turn, trying every address within a database,
        /// and returns the Name of the first user found. For example, with two databases and
        /// addresses a and b, the search checks database 1 for a and b, then database 2 for a, and
        /// stops at the first match. It returns an empty string if nothing matches or an exception
        /// occurs.
        /// </summary>
        private string GetWorkSitUserForEmailAddress(List<string> sEmailAddresses, IManSession oSession)
        {
            Debug.SingletonDebug().Add(4, "GetWorkSitUserForEmailAddress begins @@@@@", "cProfileHelper");
            string sAuthor = "";
            try
            {
                // These settings are written to the caller's session object, so they stay in
                // effect after this method returns.
                oSession.Timeout = 99999;
                oSession.MaxRowsForSearch = 9999;
                INRTDMS oNRTDMS = (INRTDMS)oSession.DMS;
                int iNoOfDBs = oSession.Databases.Count;
                bool bFoundUser = false;
                // Databases are indexed from 1, and the bFoundUser test ends the outer loop once
                // the inner loop has broken out on a match.
                for (int i = 1; !bFoundUser && i <= iNoOfDBs; i++)
                {
                    INRTDatabase oNRTDB = (INRTDatabase)oSession.Databases.ItemByIndex(i);
                    if (oNRTDB != null)
                    {
                        IManUsers oUsers;

                        foreach (string sEmailAddress in sEmailAddresses)
                        {
                            Debug.SingletonDebug().Add(4, "Searching for WorkSite user with email " + sEmailAddress, "");
                            INRTUserParameters oParams = oNRTDMS.CreateUserParameters();
                            oParams.Add(UserAttributeID.imUserEMail, sEmailAddress);
                            object bDeleted = new object();

                            oUsers = (IManUsers)oNRTDB.FindUsers((NRTUserParameters)oParams, ref bDeleted);

                            if (oParams != null)
                            {
                                // The parameter object is built anew for each address and released
                                // straight after its search.
                                Marshal.ReleaseComObject(oParams);
                                oParams = null;
                            }
                            if (oUsers != null && oUsers.Count != 0)
                            {
                                // When several users share the address, the first one in the
                                // result set is taken.
                                sAuthor = oUsers.ItemByIndex(1).Name;
                                Debug.SingletonDebug().Add(4, "Found user " + sAuthor + " with email address " + sEmailAddress, "");
                                bFoundUser = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.SingletonDebug().Add(0, "Caught exception - " + ex.Message + ex.StackTrace, "GetWorkSitUserForEmailAddress");
            }

            Debug.SingletonDebug().Add(4, "GetWorkSitUserForEmailAddress ends @@@@@", "cProfileHelper");
            return sAuthor;
        }
    }
}
