/*
 * Turns a command name into a COM command object that the add-in can use. GetCustomCommand builds
 * a registry path under HKEY_LOCAL_MACHINE\Software from localized resource strings, ending in
 * either the online or the offline subkey, and reads the value with the given name.
 * CreateCustomizeInstance accepts that value as a braced CLSID, a ProgID, or a ProgID@MenuText
 * string, creates the object in-process and asks it for ICommand. The named Get...Command methods
 * each pass a fixed value name, and most of them use the online set. Any failure returns null:
 * registry read errors are dropped silently, while creation errors are logged and shown to the
 * user.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Com.Jaldenex.Worksite.iManExt;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Holds only constants and no instance state, so every instance resolves commands the same way
    /// and callers may create one wherever they need it.
    /// </summary>
    internal sealed class CustomizedCommand
    {
     #region Variable
      /// <summary>
      /// Each constant is a registry value name under the commands key. The string must match the
      /// registry, not the constant's name: KEY_CHECKINCMD is "CheckIn" and KEY_BROWSEFOLDERSCMD is
      /// "ServerSelection".
      /// </summary>
      private const string KEY_LOGINCMD = "LoginCmd";
      private const string KEY_IMPORTCMD = "ImportCmd";
      private const string KEY_EDITPROFILECMD = "EditProfile";
      private const string KEY_VERSIONSCMD = "VersionsCmd";
      private const string KEY_NEWVERSIONCMD = "NewVersion";
      private const string KEY_ADVSEARCHCMD = "AdvSearchCmd";
      private const string KEY_CREATEFOLDERCMD = "CreateFolderCmd";
      private const string KEY_EDITFOLDERCMD = "EditFolderCmd";
      private const string KEY_CHECKOUTCMD = "CheckoutCmd";
      private const string KEY_CHECKINCMD = "CheckIn";
      private const string KEY_CHANGEPASSWORDCMD = "ChangePasswordCmd";
      private const string KEY_BROWSEOBJECTSCMD = "BrowseObjectsCmd";
      private const string KEY_OPENCMD = "Open";
      private const string KEY_DELETECMD = "DeleteCmd";
      private const string KEY_UNDOCHECKOUTCMD = "UndoCheckout";
      private const string KEY_OPTIONSCMD = "OptionsCmd";
      private const string KEY_DELETEWORKSPACECMD = "DeleteWorkspaceCmd";
      private const string KEY_CREATEFOLDERSCMD = "CreateFoldersCmd";
      private const string KEY_PRINTCMD = "PrintCmd";
      private const string KEY_COPYFOLDERCMD = "CopyFolderCmd";
      private const string KEY_EDITPROJECTCMD = "EditProjectCmd";
      private const string KEY_EDITWORKSPACECMD = "EditWorkspaceCmd";
      private const string KEY_EDITINBOXCMD = "EditInboxCmd";
      private const string KEY_EDITSAVEDSRCHCMD = "EditSavedSrchCmd";
      private const string KEY_CREATEWORKSPACECMD = "CreateWorkspaceCmd";
      private const string KEY_SENDCOPYCMD = "SendCopyCmd";
      private const string KEY_SENDLINKCMD = "SendLinkCmd";
      private const string KEY_BROWSEOPENCMD = "BrowseOpenCmd";
      private const string KEY_SELECTWORKSPACECMD = "SelectWorkspaceCmd";
      private const string KEY_NEWDOCUMENTPROFILECMD = "ImportDocument";
      private const string KEY_OPENASNEWVERSIONCMD = "OpenNewVersion";
      private const string KEY_SAVEASOPTIONCMD = "SaveAsOption";
      private const string KEY_BROWSEFOLDERSCMD = "ServerSelection";
      private const string KEY_ENHANCEDFILEOPENCMD = "EnhancedOpen";
      private const string KEY_ENHANCEDFILESAVECMD = "EnhancedSave";
      /// <summary>
      /// This is a value name, not a key path, so the slash is part of the name and does not add a
      /// subkey level.
      /// </summary>
      private const string KEY_REGISTERSERVERCMD = "Register/UnRegister";

    #endregion

     #region Public Functions

     #region Constructor
      public CustomizedCommand()
      {
      }
    #endregion

      #region CreateCustomizeCommand

      /// <summary>
      /// Create command instance
      /// </summary>
      private object CreateCustomizeInstance(string sCmdGuid)
      {
        // Interface ID passed to CoCreateInstance so that the returned object can be cast to
        // ICommand below.
        Guid IID_ICommand = new Guid("62F8CCF7-3C71-11D2-8B38-00A0C970A730");
        Guid clsid;
        // Starts as the empty Guid and is filled by whichever branch below matches the registry
        // string's form.
        clsid = new Guid();
        try
        {
          // Stays empty unless the string has the ProgID@text form, so the command's own MenuText
          // is left untouched in the other cases.
          string sMenuText = "";
          // A braced CLSID is parsed directly. A malformed one makes the Guid constructor throw
          // FormatException, which the catch below reports.
          if(sCmdGuid.StartsWith("{"))
          {
            clsid = new Guid(sCmdGuid);
          }
          else if (sCmdGuid.Contains("."))
          {
            // A dotted string without '@' is treated as a plain ProgID, for example "Lib.Cmd", and
            // resolved to a CLSID.
            if (!sCmdGuid.Contains("@"))
            {
              NativeMethods.CLSIDFromProgID(sCmdGuid, ref clsid);
            }
            else
            {
              // Splits at the first '@'. For "Lib.Cmd@Open File", nPos is 7, so the ProgID is
              // "Lib.Cmd" and the menu text is Substring(8, 17-7-1) = "Open File". Any later '@'
              // stays in the menu text.
              int nPos = sCmdGuid.IndexOf("@");
              string sProgID = sCmdGuid.Substring(0, nPos);
              sMenuText = sCmdGuid.Substring(nPos+1, sCmdGuid.Length-nPos-1);
              NativeMethods.CLSIDFromProgID(sProgID, ref clsid);
            }
          }
          else
          {
              // Strings that are neither braced nor dotted, such as a GUID without braces, return
              // null without showing a message.
              return null;
          }
          // Creates an in-process, non-aggregated instance. If the object does not support
          // ICommand, the cast throws and is handled by the catch.
          ICommand customCommand = (ICommand)NativeMethods.CoCreateInstance(
                       ref clsid,
                       null,// outer IUnknown not part of aggregation
                       NativeMethods.CLSCTX.CLSCTX_INPROC_SERVER,
                       IID_ICommand);
          // Overrides the menu text only when the part after '@' is non-empty, so "Lib.Cmd@" keeps
          // the command's default text.
          if (sMenuText.Length > 0)
          {
            customCommand.MenuText = sMenuText;
          }
          
         
          return customCommand;
        }
        catch(Exception ex)
        {
            // Parsing, ProgID lookup, creation and cast failures all end here. The error is
            // logged, then shown with its exception type, message and full stack trace. The
            // resource's %1 placeholder is replaced by the raw registry string.
            LogHelper.PublishException(ExceptionType.Trace, ex, string.Empty);
            // The theming scope is disposed right after the dialog closes, so it covers only the
            // message box.
            using( new EnableThemingInScope(true))
            {
                WSMessageBox.Show(LocalizableResources.ERROR_GETCUSTOMCOMMAND.Replace("%1",sCmdGuid) + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
        }
        // Reached only after an exception has been reported. The successful path returns inside
        // the try block.
        return null;
      }


      #endregion

      #region GetCustomCommand

        
      /// <summary>
      /// Defaults to the online command set.
      /// </summary>
      public object GetCustomCommand(string sCommandName)
      {
        return GetCustomCommand(sCommandName, true);
      }
      /// <summary>
      /// Retrieves commands from the registry.
      /// </summary>
      /// <returns>
      /// The command ICommand interface object if exists; otherwise NULL.
      /// </returns>
      public object GetCustomCommand(string sCommandName, bool bOnline)
      {
        // The full path is HKLM\Software\<manufacturer>\<suite>\<addins>\<commands>\<online or
        // offline>, with each segment taken from localized resources.
        string sKey = @"HKEY_LOCAL_MACHINE\Software\";
        string sBS = @"\";
        sKey += LocalizableResources.KEY_MANUFACTURER + sBS + LocalizableResources.KEY_PRODUCT_SUITENAME + sBS + LocalizableResources.KEY_PRODUCT_ADDINS + sBS + LocalizableResources.KEY_PRODUCT_COMMANDS + sBS;
        if (bOnline)
        {
          sKey +=  LocalizableResources.KEY_PRODUCT_MODE_ONLINE;
        }
        else
        {
          sKey +=  LocalizableResources.KEY_PRODUCT_MODE_OFFLINE;
        }

        try
        {
          // Registry.GetValue returns null when the key is missing and the "" default when the
          // value is missing, and both lead to null here. A value that is not a string makes the
          // cast throw, which is swallowed below.
          string sCmdGuid = (string)Registry.GetValue(sKey, sCommandName, "");
          if (sCmdGuid == null || sCmdGuid == "")
          {
            return null;
          }
          // Creation errors are reported inside CreateCustomizeInstance. Only registry read and
          // cast errors reach the empty catch here.
          return CreateCustomizeInstance(sCmdGuid);
        }
        catch (Exception)
        {
        }
        return null;
      }
      #endregion

      #region GetLoginCommand

      public object GetLoginCommand()
      {
        return GetCustomCommand(KEY_LOGINCMD);
      }
      #endregion

      #region GetOptionsCommand
      public object GetOptionsCommand()
      {
        return GetCustomCommand(KEY_OPTIONSCMD);
      }

      #endregion

      #region GetCreateWorkspaceCommand
      public object GetCreateWorkspaceCommand()
      {
        return GetCustomCommand(KEY_CREATEWORKSPACECMD);
      }

      #endregion
      #region GetOfflineCommand

      /// <summary>
      /// Looks the command up in the offline set.
      /// </summary>
      public object GetOfflineCommand(string sCmdName)
      {
        // Uses the offline subkey for the given name, so the same name can map to a different
        // command than it does online.
        return GetCustomCommand(sCmdName, false);
      }
      #endregion
      #region GetImportCommand

      public object GetImportCommand()
      {
        return GetCustomCommand(KEY_IMPORTCMD);
      }
      #endregion;

      #region GetOnlineEditProfileCommand
      public object GetOnlineEditProfileCommand()
      {
        return GetCustomCommand(KEY_EDITPROFILECMD);
      }
      #endregion

      #region GetPortableEditProfileCommand
      public object GetPortableEditProfileCommand()
      {
        // Same value name as GetOnlineEditProfileCommand, but read from the offline subkey.
        return GetCustomCommand(KEY_EDITPROFILECMD, false);
      }
      #endregion

      #region GetVersionsCommand

      public object GetVersionsCommand()
      {
        return GetCustomCommand(KEY_VERSIONSCMD);
      }

      #endregion

      #region GetNewVersionCommand

      public object GetNewVersionCommand()
      {
        return GetCustomCommand(KEY_NEWVERSIONCMD);
      }

      #endregion

      #region GetAdvSearchCommand
      public object GetAdvSearchCommand()
      {
        return GetCustomCommand(KEY_ADVSEARCHCMD);
      }

      #endregion
      #region GetCreateFolderCommand
      public object GetCreateFolderCommand()
      {
        return GetCustomCommand(KEY_CREATEFOLDERCMD);
      }

      #endregion

      #region GetEditFolderCommand
      public object GetEditFolderCommand()
      {
        return GetCustomCommand(KEY_EDITFOLDERCMD);
      }
      #endregion

      #region GetCheckoutCommand
      public object GetCheckoutCommand()
      {
        return GetCustomCommand(KEY_CHECKOUTCMD);
      }

      #endregion
      #region GetCheckinCommand

      /// <summary>
      /// The only named getter that lets the caller choose between the online and offline sets.
      /// </summary>
      public object GetCheckinCommand(bool bOnline)
      {
        return GetCustomCommand(KEY_CHECKINCMD, bOnline);
      }

      #endregion
      #region GetChangePasswordCommand
      public object GetChangePasswordCommand()
      {
        return GetCustomCommand(KEY_CHANGEPASSWORDCMD);
      }
      #endregion

      #region GetBrowseObjectsCommand

      public object GetBrowseObjectsCommand()
      {
        return GetCustomCommand(KEY_BROWSEOBJECTSCMD);
      }
      #endregion;
      #region GetOpenCommand
      public object GetOpenCommand()
      {
        return GetCustomCommand(KEY_OPENCMD);
      }
      #endregion

      #region GetDeleteCommand
      public object GetDeleteCommand()
      {
        return GetCustomCommand(KEY_DELETECMD);
      }
      #endregion

      #region GetUndoCheckoutCommand
      public object GetUndoCheckoutCommand()
      {
        return GetCustomCommand(KEY_UNDOCHECKOUTCMD);
      }
      #endregion

      #region GetSendCopyCommand
      public object GetSendCopyCommand()
      {
        return GetCustomCommand(KEY_SENDCOPYCMD);
      }
      #endregion

      #region GetSendLinkCommand
      public object GetSendLinkCommand()
      {
        return GetCustomCommand(KEY_SENDLINKCMD);
      }
      #endregion

      #region GetBrowseOpenCommand
      public object GetBrowseOpenCommand()
      {
        return GetCustomCommand(KEY_BROWSEOPENCMD);
      }
      #endregion

      #region GetSelectWorkspaceCommand
      public object GetSelectWorkspaceCommand()
      {
        return GetCustomCommand(KEY_SELECTWORKSPACECMD);
      }
      #endregion

      #region GetOnlineNewDocumentProfileCommand
      public object GetOnlineNewDocumentProfileCommand()
      {
        return GetCustomCommand(KEY_NEWDOCUMENTPROFILECMD);
      }
      #endregion

      #region GetPortableNewDocumentProfileCommand
      public object GetPortableNewDocumentProfileCommand()
      {
        // Same value name as the online new-document-profile getter, but resolved from the offline
        // subkey.
        return GetCustomCommand(KEY_NEWDOCUMENTPROFILECMD, false);
      }
      #endregion

      #region GetOpenAsNewVersionCommand
      public object GetOpenAsNewVersionCommand()
      {
        return GetCustomCommand(KEY_OPENASNEWVERSIONCMD);
      }
      #endregion

      #region GetSaveAsOptionCommand
      public object GetSaveAsOptionCommand()
      {
        return GetCustomCommand(KEY_SAVEASOPTIONCMD);
      }
      #endregion

      #region GetBrowseFoldersCommand
      public object GetBrowseFoldersCommand()
      {
        return GetCustomCommand(KEY_BROWSEFOLDERSCMD);
      }
      #endregion

      #region GetEnhancedFileOpenCommand
      public object GetEnhancedFileOpenCommand()
      {
        return GetCustomCommand(KEY_ENHANCEDFILEOPENCMD);
      }
      #endregion

      #region GetEnhancedFileSaveCommand
      public object GetEnhancedFileSaveCommand()
      {
        return GetCustomCommand(KEY_ENHANCEDFILESAVECMD);
      }
      #endregion

      #region GetRegisterUnRegisterCommand
      public object GetRegisterUnRegisterCommand()
      {
        // The value name "Register/UnRegister" is read from the online set like the other default
        // getters.
        return GetCustomCommand(KEY_REGISTERSERVERCMD);
      }
      #endregion
    #endregion
    }
}
