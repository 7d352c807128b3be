/*
 * Holds registry key paths as compile-time string constants, grouped as absolute paths under the
 * Software hive, bare single-segment names, and relative paths. Many paths are built by
 * concatenating other constants, so one segment feeds several results. Because every member is
 * const, each value is copied into any assembly that uses it when that assembly is compiled, and
 * changing a value here reaches callers only after they are rebuilt.
 */
namespace WorkSiteEmailManagement
{
    // Summary: constants for Windows Registry key values
    public struct iKey
    {
        public const string KEY_PRODUCT_SUITE_ROOT = @"Jaldenex\WorkSite\";
        /// <summary>
        /// The version string is spliced into KEY_PRODUCT_ROOT and KEY_COMMON_GENERAL only. The
        /// other 8.0 paths spell "8.0" in their literals, so editing this value leaves them
        /// unchanged.
        /// </summary>
        public const string KEY_PRODUCT_SUITE_VERSION = @"8.0";
        /// <summary>
        /// Gives "...\WorkSite\8.0". Unlike KEY_WORKSITE80, it has no "Software\" prefix and no
        /// trailing backslash.
        /// </summary>
        public const string KEY_PRODUCT_ROOT = @"Jaldenex\WorkSite\" + KEY_PRODUCT_SUITE_VERSION;

        public const string KEY_WORKSITE = @"Software\Jaldenex\WorkSite\";
        /// <summary>
        /// Base for most of the composed absolute paths below. Its trailing backslash lets a
        /// segment be appended directly.
        /// </summary>
        public const string KEY_WORKSITE80 = @"Software\Jaldenex\WorkSite\8.0\";
        /// <summary>
        /// Paths built here end with a backslash. For example, KEY_WORKSITE80_COMMONOPTION is
        /// "Software\Jaldenex\WorkSite\8.0\Common\Options\".
        /// </summary>
        public const string KEY_WORKSITE80_COMMON = KEY_WORKSITE80 + "Common" + "\\";
        public const string KEY_WORKSITE80_COMMONOPTION = KEY_WORKSITE80_COMMON + "Options" + "\\";
        public const string KEY_WORKSITE80_DESKSITE = KEY_WORKSITE80 + "DeskSite" + "\\";
        public const string KEY_WORKSITE80_FILESITE = KEY_WORKSITE80 + "FileSite" + "\\";
        public const string KEY_WORKSITE80_PORTABLE = KEY_WORKSITE80 + "Portable" + "\\";
        public const string KEY_WORKSITE80_INETDETECT = KEY_WORKSITE80 + "iNetworkDetection" + "\\";
        /// <summary>
        /// Built from KEY_WORKSITE80_COMMON, so it ends in "...\8.0\Common\InstallRoot\".
        /// </summary>
        public const string KEY_WORKSITE80_INSTALLROOT = KEY_WORKSITE80_COMMON + "InstallRoot" + "\\";
        public const string KEY_LOGIN80_PATH = KEY_WORKSITE80_COMMON + "Login" + "\\";
        /// <summary>
        /// A bare name with no separators and no root, unlike the full paths around it.
        /// </summary>
        public const string KEY_REG_SERVERS = "RegisteredServers";
        public const string KEY_IMANEXT_PATH = @"Software\Jaldenex\WorkSite\8.0\iManExt\";
        public const string KEY_DEFAULTEMAILPROFILE = "DefaultEmailProfile";
        /// <summary>
        /// Sits directly under WorkSite, not under the 8.0 subkey, and has no trailing backslash.
        /// </summary>
        public const string KEY_WORKSITE80_OFFSITE = @"Software\Jaldenex\WorkSite\OffSite";

        public const string KEY_ING_GENERAL = @"Software\Jaldenex\WorkSite\8.0\integration\General\";

        // Display defaults
        public const string KEY_DISPDEF80_PATH = KEY_WORKSITE80_COMMON + @"General\Display Defaults\";

        //ODMA Path
        public const string KEY_ODMA32_KEY_PATH = @"ODMA32\MHODMA\DEFAULT";

        public const string KEY_ADVANCEDOPTION8_PATH = KEY_WORKSITE80_COMMON + @"Advanced Options\";
        /// <summary>
        /// Uses escaped backslashes instead of a verbatim string but has the same form as the
        /// others. Its trailing backslash lets "Options\" be appended on the next line.
        /// </summary>
        public const string WELDAVO_OFFICE2000_INTEGRATION = "Software\\Jaldenex\\WorkSite\\8.0\\integration\\";
        public const string WELDAVO_OFFICE2000_OPTIONS = WELDAVO_OFFICE2000_INTEGRATION + "Options\\";

        /// <summary>
        /// Single-segment names with no separators, unlike the paths above.
        /// </summary>
        public const string KEY_GENERAL = "General";
        public const string KEY_MENUSETTINGS = "MenuSettings";
        public const string KEY_OPTIONS = "Options";
        public const string KEY_COMMON = "Common";
        public const string KEY_PORTABLE = "Portable";
        public const string KEY_ECHO = "Echo";

        /// <summary>
        /// Yields "Software\Jaldenex\WorkSite\8.0\Common\General\".
        /// </summary>
        public const string KEY_COMMON_GENERAL = @"Software\Jaldenex\WorkSite\" + KEY_PRODUCT_SUITE_VERSION + @"\Common\General\";

        //Key used to check if the 2007 Compatibility Pack of Office 2007 is installed
        public const string KEY_COMPATIBILITY_PACK = @"SOFTWARE\Classes\Installer\Products\00002109020090400000000000F01FEC";

        //KEY Used to store the help message of SHAPE85 HOTFIX trigger message
        public const string KEY_SHAPEHOTFIX = @"Software\NetRight\iManExt";

        //Key to save and get the defalt save format from PowerPoint
        public const string KEY_POWERPOINT_DEFAULT_SAVEFORMAT = @"Software\Microsoft\Office\12.0\PowerPoint\Options";


        //Window Size key to be used only with relative paths to keep the same.
        public const string KEY_INTEGRATION_WINDOWSIZE = @"Software\Jaldenex\WorkSite\8.0\integration\Window Size";
        /// <summary>
        /// Like the next constant, it has no trailing backslash.
        /// </summary>
        public const string KEY_INTEGRATION_KEY_FRMWELDAVOLINKSCOLUMNS = "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks";
        public const string KEY_INTEGRATION_KEY_FRMREPLACEWELDAVOLINKSCOLUMNS = "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks";

        // Relative paths:
        public const string KEY_INETDETECT = @"iNetworkDetection\";
        public const string KEY_REL_COMMONOPTIONS = @"Common\Options\";
        /// <summary>
        /// Registry key names are case-insensitive, so this names the same subkey as the
        /// "integration" prefix used elsewhere.
        /// </summary>
        public const string KEY_REL_INTEGRATION = @"INTEGRATION\";
        public const string KEY_REL_OPTIONS = @"integration\Options\";
        public const string KEY_REL_MENUSETTINGS = @"integration\MenuSettings\";
        public const string KEY_REL_INSTALLROOT = @"Common\InstallRoot\";
        public const string KEY_REL_GENERAL_PORTABLE = @"Common\General\Portable\";
        public const string KEY_REL_IMANET_SEARCH = @"iManExtSearch\";
        public const string KEY_REL_EXPRESS_SEARCH_DOCUMENT = @"iManExt\Express Search\Popup Menus\Document\";
        public const string KEY_REL_INT_CUSTOM_FIELDSMAP = @"Integration\Custom Fields Map\";
        /// <summary>
        /// Differs from KEY_REL_IMANET_SEARCH only in letter case, so both resolve to the same
        /// registry subkey.
        /// </summary>
        public const string KEY_REL_IMANEXTSEARCH = @"imanextsearch\";
        /// <summary>
        /// Starts with "Software\", so it is a full path even though it sits among the relative
        /// ones.
        /// </summary>
        public const string KEY_CLIENT_WORKSITE_OFFSITE = @"Software\Jaldenex\WorkSite\Client\OffSite\";
    }
}
