/*
 * Holds registry paths and name segments as constants, with no code that opens or reads the
 * registry. Full paths start at Software and mostly end in a backslash, while the bare names and
 * the KEY_REL_ values are segments meant to be joined onto a root.
 */
namespace Jaldenex.Worksite.Common
{
	/// <summary>
	/// Registry subkey paths used by the client. Relative names such as KEY_REL_* are meant to be
	/// appended to a root like KEY_WORKSITE80, which already ends in a backslash, so for example
	/// KEY_WORKSITE80 plus KEY_REL_COMMONOPTIONS gives
	/// Software\Jaldenex\WorkSite\8.0\Common\Options\.
	/// </summary>
	public struct iKey
	{
		/// <summary>
		/// These three fit together without the Software prefix: KEY_PRODUCT_SUITE_ROOT plus
		/// KEY_PRODUCT_SUITE_VERSION gives Jaldenex\WorkSite\8.0, the value of KEY_PRODUCT_ROOT,
		/// which has no trailing backslash.
		/// </summary>
		public const string KEY_PRODUCT_SUITE_ROOT		= "Jaldenex\\WorkSite\\";
		public const string KEY_PRODUCT_SUITE_VERSION	= "8.0";
		public const string KEY_PRODUCT_ROOT			= "Jaldenex\\WorkSite\\8.0";

		/// <summary>
		/// Appending 8.0\ to this root gives KEY_WORKSITE80.
		/// </summary>
		public const string KEY_WORKSITE			= @"Software\Jaldenex\WorkSite\";
		public const string KEY_WORKSITE80			=  @"Software\Jaldenex\WorkSite\8.0\";
		public const string KEY_WORKSITE80_COMMON		=  @"Software\Jaldenex\WorkSite\8.0\Common\";
		public const string KEY_WORKSITE80_COMMONOPTION		=  @"Software\Jaldenex\WorkSite\8.0\Common\Options\";
		public const string KEY_WORKSITE80_DESKSITE		=  @"Software\Jaldenex\WorkSite\8.0\DeskSite\";
		public const string KEY_WORKSITE80_FILESITE		=  @"Software\Jaldenex\WorkSite\8.0\FileSite\";
		public const string KEY_WORKSITE80_PORTABLE		=  @"Software\Jaldenex\WorkSite\8.0\Portable\";
		public const string KEY_WORKSITE80_INETDETECT		=  @"Software\Jaldenex\WorkSite\8.0\iNetworkDetection\";
		public const string KEY_WORKSITE80_INSTALLROOT		=  @"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot\";
		public const string KEY_LOGIN80_PATH		=  @"Software\Jaldenex\WorkSite\8.0\Common\Login\";
		public const string KEY_REG_SERVERS			= "RegisteredServers";
		public const string KEY_IMANEXT_PATH		= @"Software\Jaldenex\WorkSite\8.0\iManExt\";
		public const string KEY_DEFAULTEMAILPROFILE = "DefaultEmailProfile";
	//offsite dms stuff
		public const string KEY_WORKSITE80_OFFSITE = @"Software\Jaldenex\WorkSite\OffSite";
		public const string KEY_ING_GENERAL			=  @"Software\Jaldenex\WorkSite\8.0\integration\General\";
		public const string KEY_DISPDEF80_PATH		=  @"Software\Jaldenex\WorkSite\8.0\Common\General\Display Defaults\";
		/// <summary>
		/// Has no Software prefix and no trailing backslash, so it is relative to whatever hive or
		/// key the caller opens it under.
		/// </summary>
		public const string KEY_ODMA32_KEY_PATH =  @"ODMA32\MHODMA\DEFAULT"; 
		public const string KEY_EXPRESSSEARCH_PATH =  @"Software\Jaldenex\WorkSite\8.0\ExpressSearch\"; 
		public const string KEY_ADVANCEDOPTION8_PATH =  @"Software\Jaldenex\WorkSite\8.0\Common\Advanced Options\";
		public const string WELDAVO_OFFICE2000_INTEGRATION = @"Software\Jaldenex\WorkSite\8.0\integration\";
		public const string WELDAVO_OFFICE2000_OPTIONS = @"Software\Jaldenex\WorkSite\8.0\integration\Options\";
		/// <summary>
		/// These six are single name segments with no backslash, to be joined to a parent path by
		/// the caller.
		/// </summary>
		public const string KEY_GENERAL				=  "General";	// For tracking the General Portable info.
		public const string KEY_MENUSETTINGS		=  "MenuSettings";
		public const string KEY_OPTIONS				=  "Options";
		public const string KEY_COMMON				=  "Common";
		public const string KEY_PORTABLE			=  "Portable";
		public const string KEY_ECHO				=  "Echo";
		public const string KEY_COMMON_GENERAL		=  @"Software\Jaldenex\WorkSite\8.0\Common\General\";
		public const string KEY_COMPATIBILITY_PACK  = @"SOFTWARE\Classes\Installer\Products\00002109020090400000000000F01FEC";
		public const string KEY_SHAPEHOTFIX = @"Software\BrivaVo\iManExt";
		public const string KEY_POWERPOINT_DEFAULT_SAVEFORMAT= @"Software\Microsoft\Office\12.0\PowerPoint\Options";
		/// <summary>
		/// Unlike most absolute paths here, this one and the two below have no trailing backslash,
		/// so a further segment needs a separator added.
		/// </summary>
		public const string KEY_INTEGRATION_WINDOWSIZE = @"Software\Jaldenex\WorkSite\8.0\integration\Window Size";

		// For tracking the weldaVo Word 2000 Integration last used column width settings.
		public const string KEY_INTEGRATION_KEY_FRMWELDAVOLINKSCOLUMNS = @"Software\Jaldenex\WorkSite\8.0\integration\frmweldaVoLinks";
		// For tracking the weldaVo Word 2000 Integration last used column width settings.
		public const string KEY_INTEGRATION_KEY_FRMREPLACEWELDAVOLINKSCOLUMNS = @"Software\Jaldenex\WorkSite\8.0\integration\frmReplaceWeldaVoLinks";
		
		/* Registry Key Names */
		public const string KEY_INETDETECT			=  @"iNetworkDetection\";
		public const string KEY_INT_MODE_NAME		=  "IntegrationMode";
		public const string KEY_REL_COMMONOPTIONS	=  @"Common\Options\";
		/// <summary>
		/// Windows registry key names are case-insensitive, so this upper-case segment reaches the
		/// same subkey as the integration segment in WELDAVO_OFFICE2000_INTEGRATION.
		/// </summary>
		public const string KEY_REL_INTEGRATION		=  @"INTEGRATION\";
		/// <summary>
		/// Worked example: KEY_WORKSITE80 plus this gives
		/// Software\Jaldenex\WorkSite\8.0\integration\Options\, the same path as
		/// WELDAVO_OFFICE2000_OPTIONS.
		/// </summary>
		public const string KEY_REL_OPTIONS			=  @"integration\Options\";
		public const string KEY_REL_MENUSETTINGS	=  @"integration\MenuSettings\";
		/// <summary>
		/// KEY_WORKSITE80 plus this equals KEY_WORKSITE80_INSTALLROOT.
		/// </summary>
		public const string KEY_REL_INSTALLROOT		=  @"Common\InstallRoot\";
		public const string KEY_REL_GENERAL_PORTABLE =  @"Common\General\Portable\";
		public const string KEY_REL_IMANET_SEARCH	=  @"iManExtSearch\";
		public const string KEY_REL_EXPRESS_SEARCH_DOCUMENT	=  @"iManExt\Express Search\Popup Menus\Document\";
		public const string KEY_REL_INT_CUSTOM_FIELDSMAP =  @"Integration\Custom Fields Map\";
		/// <summary>
		/// Matches KEY_REL_IMANET_SEARCH except for letter case, which the registry ignores, so
		/// both name the same subkey.
		/// </summary>
		public const string KEY_REL_IMANEXTSEARCH	= "imanextsearch\\";
		/// <summary>
		/// An absolute path under a Client segment rather than 8.0, ending in a backslash unlike
		/// KEY_WORKSITE80_OFFSITE.
		/// </summary>
		public const string KEY_CLIENT_WORKSITE_OFFSITE = @"Software\Jaldenex\WorkSite\Client\OffSite\";
	}
}
