/*
 * Answers the Office ribbon's queries for a control's image, enabled state, visibility, supertip,
 * description and pressed state. Each callback finds the event registered under the control's Id
 * and takes a handler object from a cache keyed by the event's OnAction string. If the handler is
 * not cached yet, the callback creates it and reads the cache again. It then copies the manager's
 * application mode, application object, name, global cache, window handle and options onto the
 * handler before reading the property it needs. Exceptions are swallowed, so the ribbon gets the
 * callback's default value instead of an error.
 */
using System;
using System.Text;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using System.Windows.Forms;
using System.Collections;
using System.Resources;
using System.Reflection;
using System.Drawing.Imaging;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
     
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        /// <summary>
        /// Returns the picture for a ribbon control, trying up to three sources. The Login control
        /// first uses the Connect32 or Disconnect32 resource, chosen by application mode. Next
        /// comes the resource named by the handler's Image property. Last, Image is treated as a
        /// file path. Icons are converted to bitmaps, and bitmaps are made transparent before
        /// MyHost.Convert turns them into the returned picture. The result is null when there is no
        /// event, no cache, no suitable handler, no image or an exception.
        /// </summary>
        internal virtual stdole.IPictureDisp GetWSControlImage(Microsoft.Office.Core.IRibbonControl ribbonControl)
        {
            // This lookup sits outside the try block, so an exception thrown by it reaches the
            // ribbon instead of giving the null default.
            Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
            stdole.IPictureDisp ipictureDisp = null;

            try
            {
                if (wsEvent == null)
                {
                    return ipictureDisp;
                }

                // The cache maps an OnAction string to the handler instance built for it, so
                // repeated ribbon queries reuse one object per action.
                Hashtable hTable = _miscUtils.GetCachedInstance();

                if (hTable == null)
                {
                    return ipictureDisp;
                }

                // An event with a null or empty OnAction has no handler to ask, so the method
                // falls through to the null default.
                if ((wsEvent.OnAction != null) && (wsEvent.OnAction.Length > 0))
                {
                    if (hTable.Contains(wsEvent.OnAction) == false)
                    {
                        // Passing true asks CreateInstance to add the new handler to the cache,
                        // which is then read again below.
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);

                        // Now that we have the instance this time, let's again get back a cached instance
                        hTable = _miscUtils.GetCachedInstance();
                    }

                    // The key can still be missing if creation failed, which gives null here and
                    // ends with the default.
                    Object wsObject = hTable[wsEvent.OnAction];

                    if (wsObject != null)
                    {
                        if (wsObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface == false)
                        {
                            return ipictureDisp;
                        }

                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface resultantInterface = wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface;
                        if (resultantInterface == null)
                        {
                            return ipictureDisp;
                        }

                        // The handler receives the current host context before any of its
                        // properties are read, so values such as Image can depend on the mode,
                        // options and window.
                        resultantInterface.ApplicationMode = this._enumApplicationMode;
                        resultantInterface.ApplicationObject = this.applicationObject;
                        resultantInterface.ApplicationName = _applicationHelper.GetApplicationName();
                        resultantInterface.WSCache = g_GlobalCache;
                        
                        resultantInterface.ParentWindowHandle = _miscUtils.GetHWnd();
                        resultantInterface.StatusChanged = false;
                        resultantInterface.WSOptions = this._wsOptions;
                        resultantInterface.ApplicationMode = this._enumApplicationMode;

                        // GetObject on this manager returns null for a name that is not in the
                        // resources. A missing resource therefore falls through to the next source
                        // rather than throwing.
                        ResourceManager oManager = new ResourceManager("Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources", this.GetType().Assembly);

                        if (oManager != null)
                        {
                            Object objectResource = null;

                            // When the mode equals WorkSite, the Disconnect32 resource is shown,
                            // and in any other mode Connect32. If the chosen resource is absent,
                            // the handler's own Image is tried next.
                            if (ribbonControl.Id == "Jaldenex.LoginWorkSite")
                            {
                                if (this._enumApplicationMode != EnumApplicationMode.WorkSite)
                                {
                                    objectResource = oManager.GetObject("Connect32", System.Globalization.CultureInfo.CurrentUICulture);
                                }
                                else
                                {
                                    objectResource = oManager.GetObject("Disconnect32", System.Globalization.CultureInfo.CurrentUICulture);
                                }	

                                if (objectResource != null)
                                {
                                    System.Drawing.Image image;

                                    if (objectResource is System.Drawing.Icon)
                                    {
                                        image = (objectResource as System.Drawing.Icon).ToBitmap();
                                    }
                                    else
                                    {
                                        // A resource that is not an Icon is taken to be a Bitmap.
                                        // MakeTransparent with no argument clears the colour of
                                        // the bitmap's lower-left pixel. Any other resource type
                                        // yields null here, and the exception that follows ends in
                                        // the catch block with a null picture.
                                        System.Drawing.Bitmap bitmap = (objectResource as System.Drawing.Bitmap);
                                        bitmap.MakeTransparent();
                                        image = bitmap;
                                    }

                                    return (MyHost.Convert(image));
                                }
                             }

                            // The handler's Image is first used as a resource name in the current
                            // UI culture.
                            objectResource = oManager.GetObject(resultantInterface.Image, System.Globalization.CultureInfo.CurrentUICulture);

                            if (objectResource != null)
                            {
                                System.Drawing.Image image;

                                if (objectResource is System.Drawing.Icon)
                                {
                                    image = (objectResource as System.Drawing.Icon).ToBitmap();
                                }
                                else
                                {
                                    System.Drawing.Bitmap bitmap = (objectResource as System.Drawing.Bitmap);
                                    bitmap.MakeTransparent();
                                    image = bitmap;
                                }

                                return (MyHost.Convert(image));
                            }
                        }

                        // If no resource matched, Image is tried as a path on disk, and the
                        // picture stays null when no such file exists.
                        if ((ipictureDisp == null) && System.IO.File.Exists(resultantInterface.Image))
                        {
                            System.Drawing.Image image = System.Drawing.Image.FromFile(resultantInterface.Image);
                            if (image != null)
                            {
                                ipictureDisp = MyHost.Convert(image);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Errors from the lookup, handler creation, handler properties or resource loading
                // all give the null default.
                ;
            }

            return (ipictureDisp);
        }

        /// <summary>
        /// Decides whether a ribbon control is enabled, returning true unless a rule or the handler
        /// says otherwise. Fixed rules come first: Save As New Version returns its own combined
        /// test without asking the handler. Save Sync and the save buttons can return false early.
        /// Otherwise the handler is given the active document and its Enabled property decides. An
        /// exception leaves the result true.
        /// </summary>
        internal virtual bool GetWSControlEnabled(Microsoft.Office.Core.IRibbonControl ribbonControl)
        {
            Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
            bool boolValue = true;

            try
            {
                if (wsEvent == null)
                {
                    return (boolValue);
                }

                String fullName = "";
                Object selection;
                // The active document's full name is read once and reused by the Id checks below.
                _applicationHelper.GetActiveDocumentFullName(ref fullName, out selection);
                if (ribbonControl.Id.StartsWith("Jaldenex.SaveAsNewVersion"))
                {
                    // Every one of four conditions must hold: WorkSite mode, a file that is not
                    // co-authored, a file that is a WorkSite document or exists on disk, and a
                    // file that is not read-only. For example, an existing local file in WorkSite
                    // mode that is writable and not co-authored gives true.
                    return _enumApplicationMode == EnumApplicationMode.WorkSite
                           && !MiscUtils.IsCoauthoredFile(fullName)
                           && (_fileUtil.IsWorkSiteDocument(fullName) || System.IO.File.Exists(fullName)) 
                           && !_fileUtil.IsReadOnly(fullName);
                }
                // Save Sync is tested before the broader "Jaldenex.WorkSiteSave" prefix because
                // that prefix also matches "Jaldenex.WorkSiteSaveSync". Swapping the order would
                // route Save Sync into the co-authoring check only.
                if (ribbonControl.Id.StartsWith("Jaldenex.WorkSiteSaveSync"))
                {
                    Com.weldaVo.WorkSiteAddinInterfaces.WSFile wsfile = null;
                    // This second lookup fills a WSFile so its ReadOnly flag can be checked. If it
                    // stays null, the dereference below throws and the catch returns the default
                    // true.
                    _applicationHelper.GetActiveDocumentFullName(ref wsfile);
                    int versioningType = _miscUtils.GetPreserveOldVersionInfo();
                    // Save Sync is disabled when the file is not a WorkSite document, when the
                    // versioning setting equals 1, or when the file is read-only. Otherwise the
                    // handler still decides below.
                    if (!_fileUtil.IsWorkSiteDocument(wsfile.FullName) || versioningType == 1 || wsfile.ReadOnly)
                    {
                        return false;
                    }
                }else if (ribbonControl.Id.StartsWith("Jaldenex.WorkSiteSave") ||
                          ribbonControl.Id.StartsWith("Jaldenex.WorkSiteLocalSave"))
                {
                    // A co-authored document disables these save buttons. Any other document goes
                    // on to the handler check.
                    if (MiscUtils.IsCoauthoredFile(fullName))
                    {
                        return false;
                    }
                }

                // The same lazy handler lookup as in the image callback follows. Any step that
                // finds nothing returns true.
                Hashtable hTable = _miscUtils.GetCachedInstance();

                if (hTable == null)
                {
                    return (boolValue);
                }

                if ((wsEvent.OnAction != null) && (wsEvent.OnAction.Length > 0))
                {
                    if (hTable.Contains(wsEvent.OnAction) == false)
                    {
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);

                        // Now that we have the instance this time, let's again get back a cached instance
                        hTable = _miscUtils.GetCachedInstance();
                    }

                    Object wsObject = hTable[wsEvent.OnAction];

                    if (wsObject != null)
                    {
                        if (wsObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface == false)
                        {
                            return (boolValue);
                        }

                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface resultantInterface = wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface;
                        if (resultantInterface == null)
                        {
                            return (boolValue);
                        }

                        resultantInterface.ApplicationMode = this._enumApplicationMode;
                        resultantInterface.ApplicationObject = this.applicationObject;
                        resultantInterface.ApplicationName = _applicationHelper.GetApplicationName();
                        resultantInterface.WSCache = g_GlobalCache;
                        
                        resultantInterface.ParentWindowHandle = _miscUtils.GetHWnd();
                        resultantInterface.StatusChanged = false;
                        resultantInterface.WSOptions = this._wsOptions;
                        resultantInterface.ApplicationMode = this._enumApplicationMode;

                        // The active document is fetched as a WSFile and given to the handler as
                        // ActiveFile, so enablement follows the document in front of the user.
                        Com.weldaVo.WorkSiteAddinInterfaces.WSFile activeDocument = null;
                        _applicationHelper.GetActiveDocumentFullName(ref activeDocument);

                        // The interface tests run in this order and the first match wins. A
                        // handler that implements more than one of these interfaces is treated as
                        // IWSFileHandler before IWSCheckinDocument, IWSFooter or IWSFilesHandler.
                        if (wsObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler)
                        {
                            Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler filehandlerInterface = (wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler);
                            if (filehandlerInterface != null)
                            {
                                filehandlerInterface.ActiveFile = activeDocument;
                                boolValue = filehandlerInterface.Enabled;
                            }
                        }
                        else if (wsObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument)
                        {
                            Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument checkinInterface = (wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument);
                            if (checkinInterface != null)
                            {
                                checkinInterface.ActiveFile = activeDocument;
                                boolValue = checkinInterface.Enabled;
                            }
                        }
                        else if (wsObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSFooter)
                        {
                            Com.weldaVo.WorkSiteAddinInterfaces.IWSFooter footerInterface = (wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSFooter);
                            // The is test above guarantees this cast succeeds, so no null check is
                            // needed in this branch.
                            footerInterface.ActiveFile = activeDocument;
                            boolValue = footerInterface.Enabled;
                        }
                        else if (wsObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSFilesHandler)
                        {
                            Com.weldaVo.WorkSiteAddinInterfaces.IWSFilesHandler filehandlerInterface = (wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSFilesHandler);
                            if (filehandlerInterface != null)
                            {
                                filehandlerInterface.ActiveFile = activeDocument;
                                boolValue = filehandlerInterface.Enabled;
                            }
                        }
                        else
                        {
                            // Check if the required interface is a mail merge interface, if yes, hand it this manager and the word application
                            WSMailMerge mailMerge = wsObject as WSMailMerge;
                            if (mailMerge != null)
                            {
                                mailMerge.WSCommandManager = this;
                                mailMerge.WordApplication = this.wordApplication;
                            }

                            // A handler matching none of the file interfaces reports its base
                            // Enabled value, after any mail merge wiring above.
                            boolValue = resultantInterface.Enabled;
                        }
                    }
                }
            }
            catch
            {
                // Any exception keeps the control enabled, because boolValue is still true unless
                // a handler result was already assigned.
                ;
            }

            return (boolValue);
        }

       

        /// <summary>
        /// Decides whether a ribbon control is shown. The Local button is hidden, and Save As New
        /// Version is hidden outside WorkSite mode. Any other control shows unless its handler's
        /// Visible property returns false, and a missing event, cache or handler, or an exception,
        /// leaves it visible.
        /// </summary>
        internal virtual bool GetWSControlVisible(Microsoft.Office.Core.IRibbonControl ribbonControl)
        {
            // The event is looked up before the fixed Id checks, even when those checks return
            // without using it.
            Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);

            // The "Jaldenex.Local" button is always hidden, whatever its handler says.
            if (ribbonControl.Id == "Jaldenex.Local")
            {
                return false;
            }

            // Save As New Version is hidden in every mode other than WorkSite, before any handler
            // is consulted.
            if (ribbonControl.Id.StartsWith("Jaldenex.SaveAsNewVersion") &&
                this._enumApplicationMode != EnumApplicationMode.WorkSite)
            {
                return false;
            }

            bool boolValue = true;

            try
            {
                if (wsEvent == null)
                {
                    return (boolValue);
                }

                // The cached handler is found or created exactly as in the other callbacks.
                Hashtable hTable = _miscUtils.GetCachedInstance();

                if (hTable == null)
                {
                    return (boolValue);
                }

                if ((wsEvent.OnAction != null) && (wsEvent.OnAction.Length > 0))
                {
                    if (hTable.Contains(wsEvent.OnAction) == false)
                    {
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);

                        // Now that we have the instance this time, let's again get back a cached instance
                        hTable = _miscUtils.GetCachedInstance();
                    }

                    Object wsObject = hTable[wsEvent.OnAction];

                    if (wsObject != null)
                    {
                        if (wsObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface == false)
                        {
                            return (boolValue);
                        }

                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface resultantInterface = wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface;
                        if (resultantInterface == null)
                        {
                            return (boolValue);
                        }

                        resultantInterface.ApplicationMode = this._enumApplicationMode;
                        resultantInterface.ApplicationObject = this.applicationObject;
                        resultantInterface.ApplicationName = _applicationHelper.GetApplicationName();
                        resultantInterface.WSCache = g_GlobalCache;
                        
                        resultantInterface.ParentWindowHandle = _miscUtils.GetHWnd();
                        resultantInterface.StatusChanged = false;
                        resultantInterface.WSOptions = this._wsOptions;
                        resultantInterface.ApplicationMode = this._enumApplicationMode;

                        // The handler receives the full host context set just above before Visible
                        // is read.
                        boolValue = resultantInterface.Visible;
                    }
                }
            }
            catch
            {
                ;
            }

            return (boolValue);
        }

        /// <summary>
        /// Returns the supertip text from the control's handler after giving it the current host
        /// context. An empty string is returned when there is no event, no cache, no base-interface
        /// handler or an exception. A handler whose Supertip is null passes null straight through.
        /// </summary>
        internal virtual string GetWSControlSupertip(Microsoft.Office.Core.IRibbonControl ribbonControl)
        {
            Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
            String stringValue = String.Empty;

            try
            {
                if (wsEvent == null)
                {
                    return (stringValue);
                }

                Hashtable hTable = _miscUtils.GetCachedInstance();

                if (hTable == null)
                {
                    return (stringValue);
                }

                // Without an OnAction there is no handler key, so the empty default is returned.
                if ((wsEvent.OnAction != null) && (wsEvent.OnAction.Length > 0))
                {
                    if (hTable.Contains(wsEvent.OnAction) == false)
                    {
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);

                        // Now that we have the instance this time, let's again get back a cached instance
                        hTable = _miscUtils.GetCachedInstance();
                    }

                    Object wsObject = hTable[wsEvent.OnAction];

                    if (wsObject != null)
                    {
                        if (wsObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface == false)
                        {
                            return (stringValue);
                        }

                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface resultantInterface = wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface;
                        if (resultantInterface == null)
                        {
                            return (stringValue);
                        }

                        resultantInterface.ApplicationMode = this._enumApplicationMode;
                        resultantInterface.ApplicationObject = this.applicationObject;
                        resultantInterface.ApplicationName = _applicationHelper.GetApplicationName();
                        resultantInterface.WSCache = g_GlobalCache;
                        
                        resultantInterface.ParentWindowHandle = _miscUtils.GetHWnd();
                        resultantInterface.StatusChanged = false;
                        resultantInterface.WSOptions = this._wsOptions;
                        resultantInterface.ApplicationMode = this._enumApplicationMode;

                        // The handler's own text is returned unchanged, with no localisation or
                        // trimming applied here.
                        stringValue = resultantInterface.Supertip;
                    }
                }
            }
            catch
            {
                ;
            }

            return (stringValue);
        }

        /// <summary>
        /// Returns the description text from the control's handler, with the same lookup, context
        /// setup and empty-string defaults as the supertip callback.
        /// </summary>
        internal virtual string GetWSControlDescription(Microsoft.Office.Core.IRibbonControl ribbonControl)
        {
            Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
            String stringValue = String.Empty;

            try
            {
                if (wsEvent == null)
                {
                    return (stringValue);
                }

                Hashtable hTable = _miscUtils.GetCachedInstance();

                if (hTable == null)
                {
                    return (stringValue);
                }

                // An event with a null or empty OnAction has no handler and keeps the empty
                // default.
                if ((wsEvent.OnAction != null) && (wsEvent.OnAction.Length > 0))
                {
                    if (hTable.Contains(wsEvent.OnAction) == false)
                    {
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);

                        // Now that we have the instance this time, let's again get back a cached instance
                        hTable = _miscUtils.GetCachedInstance();
                    }

                    Object wsObject = hTable[wsEvent.OnAction];

                    if (wsObject != null)
                    {
                        if (wsObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface == false)
                        {
                            return (stringValue);
                        }

                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface resultantInterface = wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface;
                        if (resultantInterface == null)
                        {
                            return (stringValue);
                        }

                        resultantInterface.ApplicationMode = this._enumApplicationMode;
                        resultantInterface.ApplicationObject = this.applicationObject;
                        resultantInterface.ApplicationName = _applicationHelper.GetApplicationName();
                        resultantInterface.WSCache = g_GlobalCache;
                        
                        resultantInterface.ParentWindowHandle = _miscUtils.GetHWnd();
                        resultantInterface.StatusChanged = false;
                        resultantInterface.WSOptions = this._wsOptions;
                        resultantInterface.ApplicationMode = this._enumApplicationMode;

                        // The handler's Description is returned as is, and it is null if the
                        // handler returns null.
                        stringValue = resultantInterface.Description;
                    }
                }
            }
            catch
            {
                ;
            }

            return (stringValue);
        }


        /// <summary>
        /// Reports whether a toggle control is pressed, which is true only when its handler is an
        /// IWSSession that says it is connected. Unlike the other callbacks, the event lookup here
        /// sits inside the try block. Only the application object, name, cache, window handle and
        /// status flag are set on the handler, not the mode or options. Every other path, including
        /// an exception, returns false.
        /// </summary>
        internal virtual Boolean GetPressed(Microsoft.Office.Core.IRibbonControl ribbonControl)
        {
            try
            {
                Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
                Boolean wsControlValue = false;

                if (wsEvent == null)
                {
                    return (wsControlValue);
                }

                Hashtable hTable = _miscUtils.GetCachedInstance();

                if (hTable == null)
                {
                    return (wsControlValue);
                }

                if ((wsEvent.OnAction != null) && (wsEvent.OnAction.Length > 0))
                {
                    if (hTable.Contains(wsEvent.OnAction) == false)
                    {
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);

                        // Now that we have the instance this time, let's again get back a cached instance
                        hTable = _miscUtils.GetCachedInstance();
                    }

                    Object wsObject = hTable[wsEvent.OnAction];

                    if (wsObject != null)
                    {
                        // A handler that is not an IWSSession leaves the control unpressed,
                        // because the method falls through to the false at its end.
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSSession resultantInterface = wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSSession;
                        if (resultantInterface != null)
                        {
                            resultantInterface.ApplicationObject = this.applicationObject;
                            resultantInterface.ApplicationName = _applicationHelper.GetApplicationName();
                            resultantInterface.WSCache = g_GlobalCache;
                            
                            resultantInterface.ParentWindowHandle = _miscUtils.GetHWnd();
	                        resultantInterface.StatusChanged = false;

                            // The pressed state mirrors the session's IsConnected flag, so the
                            // toggle is down while a session is connected.
                            if (resultantInterface.IsConnected == true)
                            {
                                return (true);
                            }

                            return (false);
                        }
                    }
                }
            }
            catch
            {
                // Errors while finding or querying the session handler show the control as not
                // pressed.
                ;
            }

            return (false);
        }
    }
}
