/*
 * Resolves a ribbon control's Id to a configured WorkSite event and asks that event's plugin for
 * the control's image, enabled state, visibility, supertip, description or pressed state. Every
 * callback follows the same path. It looks up the event by control Id, takes the plugin object
 * from the shared instance table keyed by the event's OnAction, and creates it there if it is
 * missing. It then copies the current host context (application object, mode, cache, options,
 * parent window) into the plugin before reading the property it needs. Most of each callback runs
 * inside a catch-all, so a failing plugin or resource yields the default: null image, enabled or
 * visible true, empty text, or not pressed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;

using stdole;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Holds the host context that the ribbon callbacks copy into each plugin instance before
    /// querying it.
    /// </summary>
    public class WSCommandManager
    {
        /// <summary>
        /// Host application object, passed unchanged to every plugin as ApplicationObject.
        /// </summary>
        private object applicationObject;
        private ApplicationHelper _applicationHelper;
        /// <summary>
        /// Word application reference; of the callbacks shown, only the WSMailMerge branch of
        /// GetWSControlEnabled hands it to a plugin.
        /// </summary>
        private Microsoft.Office.Interop.Word.Application wordApplication;
        private WSOptions _wsOptions;
        private WSEvents _wsEvents;
        private MiscUtils _miscUtils;
        private FileUtil _fileUtil;
        /// <summary>
        /// Shared cache handed to plugins as their WSCache.
        /// </summary>
        private WSCache g_GlobalCache;
        /// <summary>
        /// Current connection mode. It picks the connect or disconnect logo, gates the
        /// SaveAsNewVersion controls and is copied into every plugin.
        /// </summary>
        private EnumApplicationMode _enumApplicationMode;
        //===================================================================
#region Local Procedures
        //--------------------------------------------------------------------------------------------
        // LocalGetImage
        //--------------------------------------------------------------------------------------------
        internal virtual IPictureDisp GetWSControlImage(IRibbonControl ribbonControl)
        {
            // This lookup sits outside the try, so a failure here is not swallowed by the catch
            // below; a missing event simply returns null.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
            IPictureDisp ipd = null;

            try
            {
                if (wsEvent == null)
                    return ipd;

                // Table of plugin instances keyed by OnAction name. Without it no plugin can be
                // asked, so the default null image is returned.
                Hashtable ht= _miscUtils.GetCachedInstance();

                if (ht == null)
                    return ipd;

                // An event with no OnAction has no plugin behind it, so the method falls through
                // and returns null.
                if (wsEvent.OnAction != null && wsEvent.OnAction.Length > 0)
                {
                    if (!ht.Contains(wsEvent.OnAction))
                    {
                        // Creates the plugin on first use, then fetches the table again so the
                        // lookup below finds the new instance.
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                        ht = _miscUtils.GetCachedInstance();
                    }

                    object myObj = ht[wsEvent.OnAction];

                    if (myObj != null)
                    {
                        // Objects that do not implement IWSBaseInterface are ignored and the image
                        // stays null.
                        if (myObj is IWSBaseInterface)
                        {
                            IWSBaseInterface wsPlugin = (IWSBaseInterface)myObj;

                            if (wsPlugin == null)
                                return ipd;

                            // The same instance is reused across callbacks, so the current mode,
                            // document host, options and window handle are pushed in each time,
                            // and StatusChanged is reset to false.
                            wsPlugin.ApplicationMode = _enumApplicationMode;
                            wsPlugin.ApplicationObject = this.applicationObject;
                            wsPlugin.ApplicationName = _applicationHelper.GetApplicationName();
                            wsPlugin.WSCache = g_GlobalCache;
                            wsPlugin.ParentWindowHandle = _miscUtils.GetHWnd();
                            wsPlugin.StatusChanged = false;
                            wsPlugin.WSOptions = _wsOptions;
                            wsPlugin.ApplicationMode = _enumApplicationMode;

                            // Images are looked up by name in the add-in's LocalizableResources,
                            // using the current UI culture so localized variants are picked up.
                            ResourceManager myResourceManager = new ResourceManager("Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources", this.GetType().Assembly);

                            if (myResourceManager != null)
                            {
                                Object logo = null;

                                // The login control shows a state-dependent logo: when the mode is
                                // not WSConnected it shows Connect32, and when connected it shows
                                // Disconnect32.
                                if (ribbonControl.Id == "Jaldenex.LoginWorkSite")
                                {
                                    if (_enumApplicationMode != EnumApplicationMode.WSConnected)
                                        logo = myResourceManager.GetObject("Connect32", System.Globalization.CultureInfo.CurrentUICulture);
                                    else
                                        logo = myResourceManager.GetObject("Disconnect32", System.Globalization.CultureInfo.CurrentUICulture);

                                    // If neither logo resource exists, the code falls through to
                                    // the plugin's own Image resource below.
                                    if (logo != null)
                                    {
                                        Image img;

                                        // A resource can come back as an Icon or a Bitmap. Any
                                        // other type fails the Bitmap cast, and the catch then
                                        // returns null.
                                        if (logo is Icon)
                                            img = ((Icon)logo).ToBitmap();
                                        else
                                        {
                                            Bitmap bmp = (Bitmap)logo;
                                            // The parameterless MakeTransparent treats the
                                            // bitmap's lower-left pixel colour as the transparent
                                            // colour.
                                            bmp.MakeTransparent();
                                            img = bmp;
                                        }

                                        // MyHost.Convert turns the GDI+ image into the
                                        // IPictureDisp that the ribbon expects.
                                        return MyHost.Convert(img);
                                    }
                                }

                                // wsPlugin.Image is first treated as a resource name; if no such
                                // resource exists, it is tried as a file path below.
                                logo = myResourceManager.GetObject(wsPlugin.Image, System.Globalization.CultureInfo.CurrentUICulture);

                                if (logo != null)
                                {
                                    Image img;

                                    if (logo is Icon)
                                        img = ((Icon)logo).ToBitmap();
                                    else
                                    {
                                        Bitmap bmp = (Bitmap)logo;
                                        bmp.MakeTransparent();
                                        img = bmp;
                                    }

                                    return MyHost.Convert(img);
                                }
                            }

                            // ipd is still null whenever this point is reached, so this is the
                            // last fallback: load the image straight from disk if Image names an
                            // existing file.
                            if (ipd == null && System.IO.File.Exists(wsPlugin.Image))
                            {
                                Image img = Image.FromFile(wsPlugin.Image);

                                if (img != null)
                                    ipd = MyHost.Convert(img);
                            }
                        }
                    }
                }

            }
            catch
            {
                // Any failure (resource cast, file load, plugin property) ends with the null image
                // set above.
                ;
            }
            return ipd;
        }
        //--------------------------------------------------------------------------------------------
        // LocalGetEnabled
        //--------------------------------------------------------------------------------------------
        internal virtual bool GetWSControlEnabled(IRibbonControl ribbonControl)
        {
            // Decides whether a ribbon control is enabled. The result defaults to true, so a
            // missing event, missing table or swallowed error leaves the control usable.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
            bool enabled = true;

            try
            {
                if (wsEvent == null)
                    return enabled;

                string fullPathName = "";
                object objDocument = null;

                // Fetches the active document's full path once; the hard-coded Id rules below
                // depend on it.
                _applicationHelper.GetActiveDocumentFullName(ref fullPathName, out objDocument);

                // SaveAsNewVersion controls are decided here and never reach the plugin. For
                // example, when connected, with a non-coauthored document that exists on disk and
                // is not read-only, the result is true; any failed test returns false.
                if (ribbonControl.Id.StartsWith("Jaldenex.SaveAsNewVersion"))
                {
                    if (_enumApplicationMode != EnumApplicationMode.WSConnected)
                        return false;

                    if (MiscUtils.IsCoauthoredFile(fullPathName))
                        return false;

                    // A path counts if it is a WorkSite document or an existing local file; either
                    // way, read-only disables the control.
                    if (_fileUtil.IsWorkSiteDocument(fullPathName) || System.IO.File.Exists(fullPathName))
                    {
                        if (_fileUtil.IsReadOnly(fullPathName))
                            return false;

                        return true;
                    }

                    return false;
                }

                // This test must stay ahead of the WorkSiteSave test below, because
                // "Jaldenex.WorkSiteSaveSync" also starts with "Jaldenex.WorkSiteSave" and would
                // otherwise get only the coauthoring check.
                if (ribbonControl.Id.StartsWith("Jaldenex.WorkSiteSaveSync"))
                {
                    WSFile wsFile = null;
                    // This overload returns the active document as a WSFile, which carries both
                    // its path and its read-only flag.
                    _applicationHelper.GetActiveDocumentFullName(ref wsFile);

                    int preserveOldVersion = _miscUtils.GetPreserveOldVersionInfo();

                    // Sync save is disabled for non-WorkSite documents, read-only documents, or
                    // when the preserve-old-version setting equals 1. Otherwise control passes on
                    // to the plugin's own answer.
                    if (!_fileUtil.IsWorkSiteDocument(wsFile.FullName) || preserveOldVersion == 1 || wsFile.ReadOnly)
                        return false;
                }
                else if (ribbonControl.Id.StartsWith("Jaldenex.WorkSiteSave") || ribbonControl.Id.StartsWith("Jaldenex.WorkSiteLocalSave"))
                {
                    // Plain and local WorkSite saves are disabled for coauthored files; all other
                    // cases continue to the plugin.
                    if (MiscUtils.IsCoauthoredFile(fullPathName))
                        return false;
                }

                // From here on the plugin decides. The fixed rules above can only turn a control
                // off, never force it on.
                Hashtable ht = _miscUtils.GetCachedInstance();

                if (ht == null)
                    return enabled;

                if (wsEvent.OnAction != null && wsEvent.OnAction.Length > 0)
                {
                    if (!ht.Contains(wsEvent.OnAction))
                    {
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                        ht = _miscUtils.GetCachedInstance();
                    }

                    object myObj = ht[wsEvent.OnAction];

                    if (myObj != null)
                    {
                        if (myObj is IWSBaseInterface)
                        {
                            IWSBaseInterface wsPlugin = (IWSBaseInterface)myObj;

                            if (wsPlugin == null)
                                return enabled;

                            // Context is refreshed on the cached plugin before Enabled is read,
                            // because the mode and active document may have changed since the last
                            // callback.
                            wsPlugin.ApplicationMode = _enumApplicationMode;
                            wsPlugin.ApplicationObject = this.applicationObject;
                            wsPlugin.ApplicationName = _applicationHelper.GetApplicationName();
                            wsPlugin.WSCache = g_GlobalCache;
                            wsPlugin.ParentWindowHandle = _miscUtils.GetHWnd();
                            wsPlugin.StatusChanged = false;
                            wsPlugin.WSOptions = _wsOptions;
                            wsPlugin.ApplicationMode = _enumApplicationMode;

                            WSFile wsFile = null;
                            // The active document is fetched again as a WSFile so it can be handed
                            // to file-aware plugins before they compute Enabled.
                            _applicationHelper.GetActiveDocumentFullName(ref wsFile);

                            // The interface checks run in order and the first match wins. An
                            // object implementing several of these interfaces is treated as the
                            // earliest one listed.
                            if (myObj is IWSFileHandler)
                            {
                                IWSFileHandler fileHandler = myObj as IWSFileHandler;

                                if (fileHandler != null)
                                {
                                    fileHandler.ActiveFile = wsFile;
                                    enabled = fileHandler.Enabled;
                                }
                            }
                            else if (myObj is IWSCheckinDocument)
                            {
                                IWSCheckinDocument checkinDocument = myObj as IWSCheckinDocument;

                                if (checkinDocument != null)
                                {
                                    checkinDocument.ActiveFile = wsFile;
                                    enabled = checkinDocument.Enabled;
                                }
                            }
                            else if (myObj is IWSFooter)
                            {
                                IWSFooter footer = myObj as IWSFooter;
                                // Unlike the sibling branches, this one has no null check; the
                                // as-cast cannot yield null after the is test.
                                footer.ActiveFile = wsFile;
                                enabled = footer.Enabled;
                            }
                            else if (myObj is IWSFilesHandler)
                            {
                                IWSFilesHandler filesHandler = myObj as IWSFilesHandler;

                                if (filesHandler != null)
                                {
                                    filesHandler.ActiveFile = wsFile;
                                    enabled = filesHandler.Enabled;
                                }
                            }
                            else if (myObj is WSMailMerge)
                            {
                                WSMailMerge mmHelper = myObj as WSMailMerge;
                                if (mmHelper != null)
                                {
                                    mmHelper.WSCommandManager = this;
                                    mmHelper.WordApplication = this.wordApplication;
                                }
                                enabled = wsPlugin.Enabled;
                            }
                            else
                                enabled = wsPlugin.Enabled;
                        }
                    }
                }
            }
            catch
            {
                // Errors keep whatever value enabled held when the exception occurred, true unless
                // a handler had already set it.
                ;
            }

            return enabled;
        }
        //--------------------------------------------------------------------------------------------
        // LocalGetVisible
        //--------------------------------------------------------------------------------------------
        internal virtual bool GetWSControlVisible(IRibbonControl ribbonControl)
        {
            // Visibility callback. The variable named enabled below actually carries the plugin's
            // Visible value.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);

            // The "Jaldenex.Local" control is always hidden, whatever its plugin says.
            if (ribbonControl.Id == "Jaldenex.Local")
                return false;

            // SaveAsNewVersion controls are hidden outright when not connected. Both checks run
            // before the try, without consulting any plugin.
            if (ribbonControl.Id.StartsWith("Jaldenex.SaveAsNewVersion") && _enumApplicationMode != EnumApplicationMode.WSConnected)
                return false;

            bool enabled = true;

            try
            {
                // A missing event, missing table or unknown plugin type leaves the control
                // visible.
                if (wsEvent == null)
                    return enabled;

                Hashtable ht = _miscUtils.GetCachedInstance();

                if (ht == null)
                    return enabled;

                if (wsEvent.OnAction != null && wsEvent.OnAction.Length > 0)
                {
                    if (!ht.Contains(wsEvent.OnAction))
                    {
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                        ht = _miscUtils.GetCachedInstance();
                    }

                    object myObj = ht[wsEvent.OnAction];

                    if (myObj != null)
                    {
                        if (myObj is IWSBaseInterface)
                        {
                            IWSBaseInterface wsPlugin = (IWSBaseInterface)myObj;

                            if (wsPlugin == null)
                                return enabled;

                            // Same context refresh as the other callbacks, so Visible is computed
                            // against the current mode and host.
                            wsPlugin.ApplicationMode = _enumApplicationMode;
                            wsPlugin.ApplicationObject = this.applicationObject;
                            wsPlugin.ApplicationName = _applicationHelper.GetApplicationName();
                            wsPlugin.WSCache = g_GlobalCache;
                            wsPlugin.ParentWindowHandle = _miscUtils.GetHWnd();
                            wsPlugin.StatusChanged = false;
                            wsPlugin.WSOptions = _wsOptions;
                            wsPlugin.ApplicationMode = _enumApplicationMode;
                            enabled = wsPlugin.Visible;
                        }
                    }
                }
            }
            catch
            {
                ;
            }
            return enabled;
        }
        //--------------------------------------------------------------------------------------------
        // LocalGetScreentip
        //--------------------------------------------------------------------------------------------
        internal virtual string GetWSControlSupertip(IRibbonControl ribbonControl)
        {
            // Returns the plugin's Supertip text, or an empty string when no event, table or
            // suitable plugin is found or any step throws.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
            string description = string.Empty;

            try
            {
                if (wsEvent == null)
                    return description;

                Hashtable ht = _miscUtils.GetCachedInstance();

                if (ht == null)
                    return description;

                if (wsEvent.OnAction != null && wsEvent.OnAction.Length > 0)
                {
                    // Lazily creates the plugin, exactly as in the image callback, so requesting a
                    // supertip alone is enough to instantiate it.
                    if (!ht.Contains(wsEvent.OnAction))
                    {
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                        ht = _miscUtils.GetCachedInstance();
                    }

                    object myObj = ht[wsEvent.OnAction];

                    if (myObj != null)
                    {
                        if (myObj is IWSBaseInterface)
                        {
                            IWSBaseInterface wsPlugin = (IWSBaseInterface)myObj;

                            if (wsPlugin == null)
                                return description;

                            // Context is refreshed before Supertip is read, since the text may
                            // depend on the mode or the active application.
                            wsPlugin.ApplicationMode = _enumApplicationMode;
                            wsPlugin.ApplicationObject = this.applicationObject;
                            wsPlugin.ApplicationName = _applicationHelper.GetApplicationName();
                            wsPlugin.WSCache = g_GlobalCache;
                            wsPlugin.ParentWindowHandle = _miscUtils.GetHWnd();
                            wsPlugin.StatusChanged = false;
                            wsPlugin.WSOptions = _wsOptions;
                            wsPlugin.ApplicationMode = _enumApplicationMode;
                            description = wsPlugin.Supertip;
                        }
                    }
                }

            }
            catch
            {
                ;
            }
            return description;
        }//--------------------------------------------------------------------------------------------
        // LocalGetDescription
        //--------------------------------------------------------------------------------------------
        internal virtual string GetWSControlDescription(IRibbonControl ribbonControl)
        {
            // Same lookup as the supertip callback, but reads the plugin's Description property
            // instead. It also defaults to an empty string.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
            string description = string.Empty;

            try
            {
                if (wsEvent == null)
                    return description;

                Hashtable ht = _miscUtils.GetCachedInstance();

                if (ht == null)
                    return description;

                if (wsEvent.OnAction != null && wsEvent.OnAction.Length > 0)
                {
                    if (!ht.Contains(wsEvent.OnAction))
                    {
                        // First use creates the instance and the table is re-read so the new entry
                        // is found.
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                        ht = _miscUtils.GetCachedInstance();
                    }

                    object myObj = ht[wsEvent.OnAction];

                    if (myObj != null)
                    {
                        if (myObj is IWSBaseInterface)
                        {
                            IWSBaseInterface wsPlugin = (IWSBaseInterface)myObj;

                            if (wsPlugin == null)
                                return description;

                            // Plugins receive fresh context so their Description reflects the
                            // current state.
                            wsPlugin.ApplicationMode = _enumApplicationMode;
                            wsPlugin.ApplicationObject = this.applicationObject;
                            wsPlugin.ApplicationName = _applicationHelper.GetApplicationName();
                            wsPlugin.WSCache = g_GlobalCache;
                            wsPlugin.ParentWindowHandle = _miscUtils.GetHWnd();
                            wsPlugin.StatusChanged = false;
                            wsPlugin.WSOptions = _wsOptions;
                            wsPlugin.ApplicationMode = _enumApplicationMode;
                            description = wsPlugin.Description;
                        }
                    }
                }

            }
            catch
            {
                ;
            }

            return description;
        }//--------------------------------------------------------------------------------------------
        // LocalGetPressed
        //--------------------------------------------------------------------------------------------
        internal virtual bool GetPressed(IRibbonControl ribbonControl)
        {
            // Reports a toggle control's pressed state as the plugin's session connection state;
            // the event lookup here sits inside the try.
            try
            {
                IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
                bool isConnected = false;

                if (wsEvent == null)
                    return isConnected;

                Hashtable ht = _miscUtils.GetCachedInstance();

                if (ht == null)
                    return isConnected;

                if (wsEvent.OnAction != null && wsEvent.OnAction.Length > 0)
                {
                    if (!ht.Contains(wsEvent.OnAction))
                    {
                        // A pressed-state query can also be the first use of the plugin, so it is
                        // created on demand here.
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                        ht = _miscUtils.GetCachedInstance();
                    }

                    object myObj = ht[wsEvent.OnAction];

                    if (myObj != null)
                    {
                        // The plugin is reached through IWSSession rather than IWSBaseInterface.
                        // An object without that interface falls through to false.
                        IWSSession wsSession = myObj as IWSSession;

                        if (wsSession != null)
                        {
                            // Only the session-level properties are refreshed here; mode and
                            // options are not assigned in this callback.
                            wsSession.ApplicationObject = this.applicationObject;
                            wsSession.ApplicationName = _applicationHelper.GetApplicationName();
                            wsSession.WSCache = g_GlobalCache;
                            wsSession.ParentWindowHandle = _miscUtils.GetHWnd();
                            wsSession.StatusChanged = false;

                            // Pressed mirrors IsConnected directly: connected returns true,
                            // otherwise false.
                            if (wsSession.IsConnected)
                            {
                                isConnected = true;
                                return isConnected;
                            }
                            else
                            {
                                isConnected = false;
                                return isConnected;
                            }
                        }
                    }
                }
            }
            catch { ; }

            // Reached on a missing OnAction, a missing or non-session plugin, or any swallowed
            // error; the control then shows as not pressed.
            return false;
        }        
#endregion
    }
}
