/*
 * Answers version questions about running Word, Excel, PowerPoint and Visio instances by turning
 * each application's Version string into a number through ConvertOfficeVersionNumber and comparing
 * it with fixed thresholds. The per-application checks do the comparing, and the IsOffice methods
 * pick one of them by testing the runtime type of an untyped application object. The accessibility
 * checks use the 2010-or-later tests to decide whether a Protected View probe must run before the
 * active document, workbook or presentation is read. The instance methods load and save WorkSite
 * profiles for a document or a checked-out file, and read one boolean integration option from an
 * option collection.
 */
using System;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using lib = Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class MiscUtil
    {
        /// <summary>
        /// Static fields are created once, when the class is first initialized, and are shared by
        /// every part of this partial class and by every MiscUtil instance.
        /// </summary>
        static lib.LogEvent _logEvent = new lib.LogEvent();
        static lib.FileUtil _fileUtil = new lib.FileUtil();
        /// <summary>
        /// The application object is fetched in the static initializer. If GetWSApplication throws
        /// here, the first use of MiscUtil fails with a TypeInitializationException rather than at
        /// a later call site.
        /// </summary>
        static global::Jaldenex.Worksite.Common.WSApplication _wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
        static RenreDex.ReadRegCustomClass _ReadRegCustom = new RenreDex.ReadRegCustomClass();
        /// <summary>
        /// These static interop references default to null and hold whatever application object is
        /// later assigned to them.
        /// </summary>
        static Microsoft.Office.Interop.Word._Application wordApplication;
        static Microsoft.Office.Interop.Excel._Application excelApplication;
        static Microsoft.Office.Interop.PowerPoint._Application powerPointApplication;
        static Microsoft.Office.Interop.Visio.Application visioApplication;


        /// <summary>
        /// Each exact-version check passes app.Version through ConvertOfficeVersionNumber and
        /// returns true only when the result equals one threshold. Reading app.Version is a COM
        /// call, so an exception from a disconnected application reaches the caller, because these
        /// checks have no try/catch.
        /// </summary>
        internal static bool IsExcel2003(Microsoft.Office.Interop.Excel.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2003)
                return false;
            return true;
        }

        internal static bool IsExcel2007(Microsoft.Office.Interop.Excel.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsExcel2010(Microsoft.Office.Interop.Excel.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsExcel2013(Microsoft.Office.Interop.Excel.Application app)
        {
            // This check compares against the literal 15 instead of a named constant, unlike the
            // 2003 to 2010 checks. Changing the OFFICE_VERSION constants therefore leaves it as it
            // is, so the two must be kept in step by hand.
            if (ConvertOfficeVersionNumber(app.Version) != 15)
                return false;
            return true;
        }

        /// <summary>
        /// The OrLater checks reject only values below the threshold, so an exact match counts as
        /// later. For example, a converted version of 15 makes both IsExcel2013 and
        /// IsExcel2013OrLater true, while 16 makes only IsExcel2013OrLater true.
        /// </summary>
        internal static bool IsExcel2007OrLater(Microsoft.Office.Interop.Excel.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsExcel2010OrLater(Microsoft.Office.Interop.Excel.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2010)
                return false;
            return true;
        }

        /// <summary>
        /// A converted version of 14 gives false here, and any value of 15 or more gives true.
        /// </summary>
        internal static bool IsExcel2013OrLater(Microsoft.Office.Interop.Excel.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < 15)
                return false;
            return true;
        }

        /// <summary>
        /// The PowerPoint checks mirror the Excel ones but take the PowerPoint interop Application
        /// type, whose Version property is compared the same way. The 2000 check compares against
        /// the literal 9.
        /// </summary>
        internal static bool IsPowerPoint2000(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != 9)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2003(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2003)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2007(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2010(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2013(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != 15)
                return false;
            return true;
        }

        /// <summary>
        /// As with Excel, a version equal to OFFICE_VERSION_2007 passes, because only a strictly
        /// smaller number returns false.
        /// </summary>
        internal static bool IsPowerPoint2007OrLater(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2010OrLater(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2013OrLater(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < 15)
                return false;
            return true;
        }

        /// <summary>
        /// The Visio checks follow the same pattern against the Visio interop Application. The 2000
        /// and 2013 checks use the literals 9 and 15, and the others use the shared OFFICE_VERSION
        /// constants.
        /// </summary>
        internal static bool IsVisio2000(Microsoft.Office.Interop.Visio.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != 9)
                return false;
            return true;
        }

        internal static bool IsVisio2003(Microsoft.Office.Interop.Visio.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2003)
                return false;
            return true;
        }

        internal static bool IsVisio2007(Microsoft.Office.Interop.Visio.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsVisio2010(Microsoft.Office.Interop.Visio.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsVisio2013(Microsoft.Office.Interop.Visio.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != 15)
                return false;
            return true;
        }

        /// <summary>
        /// Returns true for any converted version at or above OFFICE_VERSION_2007, so every later
        /// Visio release passes without a separate check.
        /// </summary>
        internal static bool IsVisio2007OrLater(Microsoft.Office.Interop.Visio.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsVisio2010OrLater(Microsoft.Office.Interop.Visio.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsVisio2013OrLater(Microsoft.Office.Interop.Visio.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < 15)
                return false;
            return true;
        }

        /// <summary>
        /// The runtime type of app is tested in the order Word, Excel, PowerPoint, Visio, and the
        /// first match forwards to that application's check. A null argument fails every is test
        /// and falls through to false, as does any object that is none of the four interop types.
        /// For example, an Excel application object is sent to IsExcel2000 and its answer is
        /// returned unchanged.
        /// </summary>
        internal static bool IsOffice2000(object app)
        {
            if (app is Microsoft.Office.Interop.Word.Application)
            {
                return IsWord2000((Microsoft.Office.Interop.Word.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Excel.Application)
            {
                return IsExcel2000((Microsoft.Office.Interop.Excel.Application)app);
            }
            else if (app is Microsoft.Office.Interop.PowerPoint.Application)
            {
                return IsPowerPoint2000((Microsoft.Office.Interop.PowerPoint.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Visio.Application)
            {
                return IsVisio2000((Microsoft.Office.Interop.Visio.Application)app);
            }
            // Reached only when app is null or not one of the four application types, so such
            // callers get false rather than an exception.
            return false;
        }

        /// <summary>
        /// The same type dispatch as IsOffice2000, but it forwards to the 2003 exact-match checks.
        /// </summary>
        internal static bool IsOffice2003(object app)
        {
            if (app is Microsoft.Office.Interop.Word.Application)
            {
                return IsWord2003((Microsoft.Office.Interop.Word.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Excel.Application)
            {
                return IsExcel2003((Microsoft.Office.Interop.Excel.Application)app);
            }
            else if (app is Microsoft.Office.Interop.PowerPoint.Application)
            {
                return IsPowerPoint2003((Microsoft.Office.Interop.PowerPoint.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Visio.Application)
            {
                return IsVisio2003((Microsoft.Office.Interop.Visio.Application)app);
            }
            return false;
        }

        internal static bool IsOffice2007(object app)
        {
            if (app is Microsoft.Office.Interop.Word.Application)
            {
                return IsWord2007((Microsoft.Office.Interop.Word.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Excel.Application)
            {
                return IsExcel2007((Microsoft.Office.Interop.Excel.Application)app);
            }
            else if (app is Microsoft.Office.Interop.PowerPoint.Application)
            {
                return IsPowerPoint2007((Microsoft.Office.Interop.PowerPoint.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Visio.Application)
            {
                return IsVisio2007((Microsoft.Office.Interop.Visio.Application)app);
            }
            return false;
        }

        internal static bool IsOffice2010(object app)
        {
            if (app is Microsoft.Office.Interop.Word.Application)
            {
                return IsWord2010((Microsoft.Office.Interop.Word.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Excel.Application)
            {
                return IsExcel2010((Microsoft.Office.Interop.Excel.Application)app);
            }
            else if (app is Microsoft.Office.Interop.PowerPoint.Application)
            {
                return IsPowerPoint2010((Microsoft.Office.Interop.PowerPoint.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Visio.Application)
            {
                return IsVisio2010((Microsoft.Office.Interop.Visio.Application)app);
            }
            return false;
        }

        /// <summary>
        /// The Excel, PowerPoint and Visio branches end in a comparison with the literal 15, and
        /// the Word branch uses IsWord2013.
        /// </summary>
        internal static bool IsOffice2013(object app)
        {
            if (app is Microsoft.Office.Interop.Word.Application)
            {
                return IsWord2013((Microsoft.Office.Interop.Word.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Excel.Application)
            {
                return IsExcel2013((Microsoft.Office.Interop.Excel.Application)app);
            }
            else if (app is Microsoft.Office.Interop.PowerPoint.Application)
            {
                return IsPowerPoint2013((Microsoft.Office.Interop.PowerPoint.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Visio.Application)
            {
                return IsVisio2013((Microsoft.Office.Interop.Visio.Application)app);
            }
            return false;
        }

        /// <summary>
        /// The dispatch matches the exact-version methods, but each branch forwards to an OrLater
        /// check, so the answer is true for the named release and every higher version number.
        /// </summary>
        internal static bool IsOffice2007OrLater(object app)
        {
            if (app is Microsoft.Office.Interop.Word.Application)
            {
                return IsWord2007OrLater((Microsoft.Office.Interop.Word.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Excel.Application)
            {
                return IsExcel2007OrLater((Microsoft.Office.Interop.Excel.Application)app);
            }
            else if (app is Microsoft.Office.Interop.PowerPoint.Application)
            {
                return IsPowerPoint2007OrLater((Microsoft.Office.Interop.PowerPoint.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Visio.Application)
            {
                return IsVisio2007OrLater((Microsoft.Office.Interop.Visio.Application)app);
            }
            return false;
        }

        internal static bool IsOffice2010OrLater(object app)
        {
            if (app is Microsoft.Office.Interop.Word.Application)
            {
                return IsWord2010OrLater((Microsoft.Office.Interop.Word.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Excel.Application)
            {
                return IsExcel2010OrLater((Microsoft.Office.Interop.Excel.Application)app);
            }
            else if (app is Microsoft.Office.Interop.PowerPoint.Application)
            {
                return IsPowerPoint2010OrLater((Microsoft.Office.Interop.PowerPoint.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Visio.Application)
            {
                return IsVisio2010OrLater((Microsoft.Office.Interop.Visio.Application)app);
            }
            return false;
        }

        /// <summary>
        /// An unrecognised or null object returns false here as well, so callers cannot tell an old
        /// version from an unsupported object type.
        /// </summary>
        internal static bool IsOffice2013OrLater(object app)
        {
            if (app is Microsoft.Office.Interop.Word.Application)
            {
                return IsWord2013OrLater((Microsoft.Office.Interop.Word.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Excel.Application)
            {
                return IsExcel2013OrLater((Microsoft.Office.Interop.Excel.Application)app);
            }
            else if (app is Microsoft.Office.Interop.PowerPoint.Application)
            {
                return IsPowerPoint2013OrLater((Microsoft.Office.Interop.PowerPoint.Application)app);
            }
            else if (app is Microsoft.Office.Interop.Visio.Application)
            {
                return IsVisio2013OrLater((Microsoft.Office.Interop.Visio.Application)app);
            }
            return false;
        }

        /// <summary>
        /// The Documents.Count test runs first so ActiveDocument is read only when at least one
        /// document is open. The version test then decides whether the Protected View probe is
        /// needed. Any exception thrown along the way, including one from a COM call, is caught and
        /// reported as false.
        /// </summary>
        internal static bool IsActiveDocumentAccessible(Microsoft.Office.Interop.Word.Application app)
        {
            bool bAccessible = false;

            try
            {
                if (app.Documents.Count > 0)
                {
                    // For 2010 and later, the helper checks Protected View before it touches
                    // ActiveDocument.
                    if (IsWord2010OrLater(app))
                    {
                        bAccessible = IsActiveDocumentAccessibleInWord2010(app);
                    }
                    else
                    {
                        // Before 2010 no Protected View probe is made, so a non-null
                        // ActiveDocument is enough to count as accessible.
                        if (app.ActiveDocument != null)
                        {
                            bAccessible = true;
                        }
                    }
                }
            }
            catch
            {
                // Any failure, whether from Count, the version check or ActiveDocument, is
                // reported as inaccessible rather than passed on to the caller.
                bAccessible = false;
            }
            return bAccessible;
        }

        /// <summary>
        /// Has no try/catch of its own. It relies on IsActiveDocumentAccessible, its only caller
        /// here, to turn exceptions into false. The Protected View test comes first, so
        /// ActiveDocument is not read while that view is active.
        /// </summary>
        static bool IsActiveDocumentAccessibleInWord2010(Microsoft.Office.Interop.Word.Application app)
        {
            // If the Word app is using Protected view
            if (Com.weldaVo.WorkSiteOfficeAddins.Patcher.WordO14Patcher.IsProtectedViewActivated(app))
                return false;

            // If the Document Object is there and accessible it is Accessible

            if (app.ActiveDocument != null)
                return true;

            return false;
        }

        /// <summary>
        /// Follows the same steps as IsActiveDocumentAccessible for Excel. The workbook count is
        /// checked first, the 2010-or-later branch adds a Protected View probe, and any exception
        /// yields false.
        /// </summary>
        internal static bool IsActiveWorkbookAccessible(Microsoft.Office.Interop.Excel.Application app)
        {
            bool bAccessible = false;

            try
            {
                if (app.Workbooks.Count > 0)
                {
                    if (IsExcel2010OrLater(app))
                    {
                        bAccessible = IsActiveWorkbookAccessibleInExcel2010(app);
                    }
                    else
                    {
                        if (app.ActiveWorkbook != null)
                        {
                            bAccessible = true;
                        }
                    }
                }
            }
            catch
            {
                bAccessible = false;
            }
            return bAccessible;
        }

        /// <summary>
        /// Returns false as soon as Protected View is reported, and otherwise returns whether
        /// ActiveWorkbook is non-null. Exceptions are left to the calling method's catch.
        /// </summary>
        static bool IsActiveWorkbookAccessibleInExcel2010(Microsoft.Office.Interop.Excel.Application app)
        {
            // If the Excel app is using Protected view
            if (Com.weldaVo.WorkSiteOfficeAddins.Patcher.ExcelO14Patcher.IsProtectedViewActivated(app))
                return false;

            if (app.ActiveWorkbook != null)
                return true;

            return false;
        }

        /// <summary>
        /// The PowerPoint version of the same test. An empty Presentations collection returns false
        /// without reading ActivePresentation, and a thrown exception also returns false.
        /// </summary>
        internal static bool IsActivePresentationAccessible(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            bool bAccessible = false;

            try
            {
                if (app.Presentations.Count > 0)
                {
                    if (IsPowerPoint2010OrLater(app))
                    {
                        bAccessible = IsActivePresentationAccessibleInPowerPoint2010(app);
                    }
                    else
                    {
                        if (app.ActivePresentation != null)
                        {
                            bAccessible = true;
                        }
                    }
                }
            }
            catch
            {
                bAccessible = false;
            }
            return bAccessible;
        }

        /// <summary>
        /// Same order as the Word and Excel helpers: the Protected View check first, then the
        /// ActivePresentation null test.
        /// </summary>
        static bool IsActivePresentationAccessibleInPowerPoint2010(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            // If the PowerPoint app is using Protected view
            if (Com.weldaVo.WorkSiteOfficeAddins.Patcher.PowerPointO14Patcher.IsProtectedViewActivated(app))
                return false;
            // Otherwise if there is an active presentation it is Accessible
            if (app.ActivePresentation != null)
                return true;
            return false;
        }

        /// <summary>
        /// Loads the profile of imDoc with the second argument 0 and saves it straight back with
        /// Save(false). The return value shows only whether both calls completed without an
        /// exception.
        /// </summary>
        internal bool PortableUpdateProfile(Com.Jaldenex.WorkSite.weldaVo.IManDocument imDoc)
        {
            bool bSuccess = false;

            try
            {
                Com.Jaldenex.Worksite.IManExProfile.ExProfileClass epNew = new Com.Jaldenex.Worksite.IManExProfile.ExProfileClass();

                epNew.LoadProfile(imDoc, 0);
                epNew.Save(false);

                // Set only after Save returns, so a failure in either LoadProfile or Save leaves
                // the result false.
                bSuccess = true;
            }
            catch
            {
            }

            return bSuccess;
        }


        /// <summary>
        /// Works on the profile file that sits with a checked-out copy. It returns false when no
        /// profile exists for the path and true once the property has been set and the profile
        /// saved.
        /// </summary>
        internal bool SetNewVersionFlagOff2(string strFileCheckoutPath, bool bTurnOnFlag)
        {
            // Stays false when no profile is found for strFileCheckoutPath. Nothing is loaded or
            // saved in that case.
            bool bSuccess = false;

            Com.Jaldenex.Worksite.IManExProfile.ExProfileClass epProfile = new Com.Jaldenex.Worksite.IManExProfile.ExProfileClass();

            if (epProfile.ProfileExists(strFileCheckoutPath) == true)
            {
                // The profile is loaded first so that SetAdditionalProp acts on the existing
                // profile for this file rather than on an empty one. It is saved once the property
                // is set, and unlike PortableUpdateProfile it does not catch exceptions.
                epProfile.LoadFromFile(strFileCheckoutPath, false);

                // A true argument writes the value "N" under EXPROFILE_AUTONEWVERSION in the
                // EXPROFILE_DOCPROF section, and a false argument passes null for that value
                // instead.
                if (bTurnOnFlag == true)
                {
                    epProfile.SetAdditionalProp(EXPROFILE_AUTONEWVERSION, "N", EXPROFILE_DOCPROF);
                }
                else
                {
                    epProfile.SetAdditionalProp(EXPROFILE_AUTONEWVERSION, null, EXPROFILE_DOCPROF);
                }

                // Changes made by SetAdditionalProp are persisted only through this Save. An
                // exception from it or from the earlier calls leaves the method before bSuccess is
                // set.
                epProfile.Save(false);

                bSuccess = true;
            }

            return bSuccess;
        }

        /// <summary>
        /// Walks a chain of lookups, from the option collection to the INTEGRATION option, its key
        /// collection, and finally the NoZeroByteCreation item. Each step uses a null check or an
        /// as cast, so a missing or wrongly typed link at any level returns false instead of
        /// throwing.
        /// </summary>
        internal bool GetNoZeroByteCreation(Com.weldaVo.WorkSiteAddinInterfaces.IWSOptions wsOptions)
        {
            bool bNoZeroByteCreation = false;

            // A null or empty option collection skips the whole lookup and returns the default
            // false.
            if(wsOptions != null && wsOptions.Count > 0)
            {
                object obj = wsOptions.ItemByName("INTEGRATION");
                if(obj != null)
                {
                    Com.weldaVo.WorkSiteAddinInterfaces.WSOption wsOption = obj as Com.weldaVo.WorkSiteAddinInterfaces.WSOption;
                    if(wsOption != null)
                    {
                        // The as cast yields null when OptionNameValueCollection is not a
                        // WSOptionKeys, and that also ends the lookup with false.
                        Com.weldaVo.WorkSiteAddinInterfaces.WSOptionKeys wsOptionKeys = wsOption.OptionNameValueCollection as Com.weldaVo.WorkSiteAddinInterfaces.WSOptionKeys;
                        if(wsOptionKeys != null && wsOptionKeys.Count > 0)
                        {
                            Com.weldaVo.WorkSiteAddinInterfaces.WSItem optionItem = wsOptionKeys.ItemByName("NoZeroByteCreation") as Com.weldaVo.WorkSiteAddinInterfaces.WSItem;
                            if(optionItem != null && optionItem.Object != null)
                            {
                                // Only the text "1" or "true" in any letter case turns the flag
                                // on. For example, "TRUE" gives true, while "yes", "0" or an empty
                                // string leave it false. A null Object is filtered out just above,
                                // so ToString is never called on null here.
                                if(optionItem.Object.ToString() == "1" || optionItem.Object.ToString().ToLowerInvariant() == "true") bNoZeroByteCreation = true;
                            }
                        }
                    }
                }
            }

            return bNoZeroByteCreation;
        }
    }
}
