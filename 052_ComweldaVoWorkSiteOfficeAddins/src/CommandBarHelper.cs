/*
 * Builds and looks up legacy Office command-bar UI (toolbars, popup menus and buttons) in the host
 * application from IWSCommandGroup and IWSCommandButton descriptions. Public entry points walk a
 * group's parent chain up to its root and then resolve popups from the top-level bar downward
 * through GetOrCreatePopupMenu. Buttons are placed on a named toolbar, found as an existing
 * built-in control, or added before or after an anchor control or at a default index.
 * CreateImageOnButton then sets a picture and mask from an in-memory image table or from files
 * next to the executing assembly. The top-level bar is cached in a static field shared by every
 * instance, and most COM failures are logged as warnings and returned as null.
 */
using System;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using System.IO;
using Microsoft.Office.Core;
using System.Collections;
using System.Reflection;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Holds one host application object plus its image table; every lookup goes through that
    /// object's CommandBars collection, so an instance only ever touches the UI of the application
    /// it was built with.
    /// </summary>
    internal class CommandBarHelper
    {
        /// <summary>
        /// Kept as object and queried late-bound for its CommandBars property, so the same code
        /// serves any host that exposes that property rather than only one typed application.
        /// </summary>
        private object applicationObject;
        /// <summary>
        /// Name-to-image table; lookups try the bare name, then the name with the Images namespace
        /// prefix, then the prefixed name plus ".bmp", and values are cast to System.Drawing.Image.
        /// </summary>
        private Hashtable cImageList;
        /// <summary>
        /// Set only when the host is Excel; a non-null value switches the default top-level bar
        /// name from "Menu Bar" to "Worksheet Menu Bar".
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application excelApplication;
        private MiscUtils _miscUtils;
        private LogEvent _logEvent;
        /// <summary>
        /// Type.Missing is passed for optional COM arguments so Office applies its own defaults.
        /// </summary>
        private object missing = Type.Missing;
        /// <summary>
        /// Static, so it is shared by all helpers in the process; it caches the last top-level bar
        /// looked up by name and is reused only after its Name is re-read and matches, otherwise it
        /// is cleared or replaced.
        /// </summary>
        private static CommandBar _menubar;

        /// <summary>
        /// The Excel check runs once here, so the bar-name choice made later depends on the host
        /// type fixed at construction.
        /// </summary>
        public CommandBarHelper(object application, Hashtable imgList)
        {
            applicationObject = application;
            cImageList = imgList;
            _miscUtils = new MiscUtils(application);
            _logEvent = new LogEvent();
            if (applicationObject is Microsoft.Office.Interop.Excel.Application)
            {
                excelApplication = applicationObject as Microsoft.Office.Interop.Excel.Application;
            }
        }

        /// <summary>
        /// Scans the host's CommandBars in order and returns the first bar whose Name matches
        /// ignoring case, so "menu bar" finds "Menu Bar". Returns null when the collection is
        /// empty, when nothing matches, or when an ArgumentException is raised; other exceptions
        /// reach the caller. It never creates a bar.
        /// </summary>
        public CommandBar GetCommandBar(string commandBarName)
        {
            CommandBars cbs = null;
            CommandBar cb = null;
            bool found = false;
            try
            {
                cbs = (CommandBars)applicationObject.GetType().InvokeMember("CommandBars",
                               BindingFlags.GetProperty, null, applicationObject, null);
                if (cbs.Count> 0)
                {
                    System.Collections.IEnumerator iEnum = cbs.GetEnumerator();
                    while (iEnum.MoveNext())
                    {
                        cb = iEnum.Current as CommandBar;
                        if(cb != null && String.Compare(cb.Name, commandBarName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            found = true;
                            break;
                        }   
                    }
                }
            }
            catch(ArgumentException)
            {
                cb = null;
            }
            // The found flag matters because cb still holds the last enumerated bar after a full
            // scan without a match; returning cb directly would hand back an unrelated bar.
            if (!found)
            {
                return null;
            }
            return cb;
        }
 
        /// <summary>
        /// Reuses a bar found by name or adds one with Temporary set to true (the fourth argument
        /// of CommandBars.Add). In both cases it forces the bar visible and docked at the top, so
        /// calling it also resets an existing toolbar's placement. Any exception is logged and
        /// yields null.
        /// </summary>
        public CommandBar GetOrCreateToolbar(string cmdBarName)
        {
            CommandBar oCmdbar = GetCommandBar(cmdBarName);
            try
            {
                if (oCmdbar == null)
                {                   
                    CommandBars cbs = (CommandBars)applicationObject.GetType().InvokeMember("CommandBars",
                           BindingFlags.GetProperty, null, applicationObject, null);
                    oCmdbar = cbs.Add(cmdBarName, missing, missing, true);
                }
                if (oCmdbar != null)
                {
                    oCmdbar.Visible = true;
                    oCmdbar.Position = MsoBarPosition.msoBarTop;
                }
                
            }
            catch (Exception oex)
            {
                _logEvent.LogWarningEvent("GetOrCreateToolbar: " + cmdBarName + " - " + oex.ToString());
                oCmdbar = null;
            }
            return oCmdbar;
        }

        /// <summary>
        /// Finds a button on the named toolbar by its Tag, or adds one. Add receives Id only as its
        /// Parameter argument, so setting Tag to Id afterwards is what lets the next FindControl by
        /// Tag locate the same button instead of adding a duplicate. A null toolbar surfaces as an
        /// exception that is logged, and the result is then null.
        /// </summary>
        public CommandBarButton GetOrCreateToolbarButton(string cmdBarName, string Id, string sToolTip, int nFaceID, int nDefaultPos, bool bBeginGroup)
        {
            CommandBarButton oCmdBtn = null;
            CommandBar oToolBar = GetOrCreateToolbar(cmdBarName);
            try
            {
                oCmdBtn = (CommandBarButton)oToolBar.FindControl(MsoControlType.msoControlButton,
                                        missing, Id, missing, missing);
                if (oCmdBtn == null)
                {
                    oCmdBtn = (CommandBarButton)oToolBar.Controls.Add(MsoControlType.msoControlButton,
                                        missing, Id, missing, true);
                }
                if (oCmdBtn != null)
                {
                    oCmdBtn.Caption = sToolTip;
                    // Caption keeps "&" accelerator markers while the tooltip strips them: "&Save"
                    // gives caption "&Save" and tooltip "Save".
                    oCmdBtn.TooltipText = sToolTip.Replace("&","");
                    oCmdBtn.FaceId = nFaceID;
                    oCmdBtn.Tag = Id;
                    oCmdBtn.BeginGroup = bBeginGroup;
                    // Moves only for positions from 1 to Count-1. With 5 controls, position 3
                    // moves the button before the third control, while 0 or 5 leave it where Add
                    // placed it, at the end.
                    if (nDefaultPos > 0 && nDefaultPos < oCmdBtn.Parent.Controls.Count)
                    {
                        oCmdBtn.Move(Missing.Value, nDefaultPos);
                    }
                }
            }
            catch (Exception oex)
            {
                _logEvent.LogWarningEvent("GetOrCreateToolbarButton: " + Id + " - " + oex.ToString());
                oCmdBtn= null;
            }
            return oCmdBtn;
        }

        /// <summary>
        /// Resolves one group's popup under cmdBar. It returns null without touching the UI when
        /// the group names an application that ApplicationExists rejects. A configured assembly
        /// must load first: Assembly.Load throws when it cannot, the exception is logged, and no
        /// menu is returned. GetOnly is inverted into the create flag, so true means look up only.
        /// </summary>
        public CommandBarPopup GetorCreateCommandBar(CommandBarPopup cmdBar, IWSCommandGroup group, bool GetOnly)
        {
            CommandBarPopup oMenu=null;
            try
            {
                if (group != null)
                {
                    if (group.ApplicationName != null && group.ApplicationName.Length > 0)
                    {
                        if (!_miscUtils.ApplicationExists(group.ApplicationName))
                        {
                            return null;
                        }
                    }
                    if (group.AssemblyName != null && group.AssemblyName.Length > 0)
                    {
                        Assembly oUIAssembly;
                        oUIAssembly = System.Reflection.Assembly.Load(group.AssemblyName);
                        if (oUIAssembly == null)
                        {
                            throw new Exception("Unable to load the Assembly" + group.AssemblyName);
                        }
                    }

                    oMenu = GetOrCreatePopupMenu(cmdBar, group, !GetOnly);
                }
            }
            catch (Exception oex)
            {
                _logEvent.LogWarningEvent("GetorCreateCommandBar: " + group.AssemblyName + " - " + oex.ToString());
                oMenu = null;
            }
            return oMenu;
        }

        /// <summary>
        /// Chooses where a button goes, in priority order. A parent with both CommandbarId and Id
        /// means a toolbar button. Otherwise IdMso means an existing built-in button,
        /// InsertBeforeIdMso means a new button placed before that control, and a non-empty Label
        /// means a new button placed after InsertAfterIdMso, or at DefaultIndex when that anchor is
        /// absent. When none of these apply the result is null.
        /// </summary>
        public CommandBarButton GetorCreateCommandButton(CommandBarPopup cmdPopup, IWSCommandButton wsButton)
        {
            CommandBarButton oCmdButton = null;
            try
            {
                if (wsButton != null)
                {
                    if (wsButton.ApplicationName != null && wsButton.ApplicationName.Length > 0)
                    {
                        if (!_miscUtils.ApplicationExists(wsButton.ApplicationName))
                        {
                            return null;
                        }
                    }
                    if (wsButton.Parent.CommandbarId != null && wsButton.Parent.Id != null)
                    {   //This will be as the toolbar button. Add it to proper toolbar.
                        oCmdButton = GetOrCreateToolbarButton(wsButton.Parent.Id, wsButton.Id, wsButton.TooltipText, wsButton.FaceId, wsButton.DefaultIndex, wsButton.BeginGroup);
                    }
                    else if (wsButton.IdMso != null)  //Asking for existing button
                    {
                        oCmdButton = GetCommandBarButtonByIDMso(cmdPopup, wsButton.IdMso);
                    }
                    else if (wsButton.InsertBeforeIdMso != null)  
                    {
                        oCmdButton = CreateButtonBeforeThisID(cmdPopup, wsButton.Id, wsButton.Label, wsButton.InsertBeforeIdMso, wsButton.DefaultIndex, wsButton.BeginGroup, wsButton.FaceId);
                    }
                    else if (wsButton.Label != null && wsButton.Label.Length > 0)  
                    {
                        oCmdButton = CreateButtonAfterThisID(cmdPopup, wsButton.Id, wsButton.Label, wsButton.InsertAfterIdMso, wsButton.DefaultIndex, wsButton.BeginGroup, wsButton.FaceId);
                    }

                    if (oCmdButton != null)
                    {
                        // The Ws-specific image and mask names take precedence over the plain
                        // Image and Mask values whenever they are non-null.
                        CreateImageOnButton(oCmdButton,
                                        (wsButton.ImageWs != null ? wsButton.ImageWs : wsButton.Image),
                                        (wsButton.MaskWs != null ? wsButton.MaskWs : wsButton.Mask));

                        // The OnAction string routes clicks back to the add-in it names, and Tag
                        // carries the button Id so the click handler can tell buttons apart.
                        // Buttons without an Id keep their existing action.
                        if (wsButton.Id != null && wsButton.Id.Length > 0)
                        {
                            oCmdButton.OnAction = "!<WorkSiteOffice2007Addins.Connect>";
                            oCmdButton.Tag = wsButton.Id;

                        }
                    }
                }
            }
            catch (Exception oex)
            {
                _logEvent.LogWarningEvent("GetorCreateCommandButton: " + wsButton.AssemblyName + " - " + oex.ToString());
                oCmdButton = null;
            }
            return oCmdButton;
        }

        /// <summary>
        /// Collects the group and each ancestor into a list, then resolves from the root down
        /// without creating anything. For group C under B under A the list is [C, B, A]: A is found
        /// on the top-level bar, then B inside A, then C inside B. The returned popup is the one
        /// for the group passed in.
        /// </summary>
        public CommandBarPopup GetPopupMenu(IWSCommandGroup wsGroup)
        {
            if (wsGroup == null) return null;
            CommandBarPopup oMenu = null;

            System.Collections.ArrayList oParents = new System.Collections.ArrayList();
            oParents.Add(wsGroup);
            while (wsGroup.Parent != null)
            {
                wsGroup = wsGroup.Parent;
                oParents.Add(wsGroup);
            }
            oMenu = GetOrCreatePopupMenu(null, (IWSCommandGroup)oParents[oParents.Count - 1], false);
            if (oMenu != null)
            {
                for (int i = oParents.Count - 2; i >= 0; i--)
                {
                    oMenu = GetOrCreatePopupMenu(oMenu, (IWSCommandGroup)oParents[i], false);
                }
            }
            return oMenu;
        }

        /// <summary>
        /// Only applies to buttons whose parent is toolbar-backed (CommandbarId set). It looks the
        /// toolbar up by the parent's Id without creating it, then finds the button by Tag equal to
        /// the button's Id.
        /// </summary>
        private CommandBarControl GetToolBarControl(IWSCommandButton wsButton)
        {
            if (wsButton.Parent == null || wsButton.Parent.CommandbarId == null) return null;

            //Get Toolbar
            CommandBar oToolBar = GetCommandBar(wsButton.Parent.Id);
            if (oToolBar == null)
            {   //no toolbar
                return null;
            }

            return oToolBar.FindControl(MsoControlType.msoControlButton,
                missing, wsButton.Id, missing, missing);
        }

        /// <summary>
        /// Locates an existing control for a button without creating menus; wsButton.Parent must
        /// not be null because the ancestor walk dereferences it. The menu path is tried first, and
        /// when the root lookup fails and the root group is toolbar-backed, the toolbar search is
        /// used instead.
        /// </summary>
        public CommandBarControl GetCommandBarControl(IWSCommandButton wsButton)
        {
            if (wsButton == null) return null;
            CommandBarControl oCommandButton = null;

            System.Collections.ArrayList oParents = new System.Collections.ArrayList();
            IWSCommandGroup parent = wsButton.Parent;
            oParents.Add(parent);
            while (parent.Parent != null)
            {
                parent = parent.Parent;
                oParents.Add(parent);
            }
            CommandBarPopup oMenu = GetOrCreatePopupMenu(null, (IWSCommandGroup)oParents[oParents.Count - 1], false);
            if (oMenu != null)
            {
                for (int i = oParents.Count - 2; i >= 0; i--)
                {
                    oMenu = GetOrCreatePopupMenu(oMenu, (IWSCommandGroup)oParents[i], false);
                }
                if(oMenu != null)
                    oCommandButton = oMenu.Controls.Parent.FindControl(missing, wsButton.IdMso, wsButton.Id, missing, missing);
            }
            else if (parent.CommandbarId != null && parent.Id != null)
            { 
                //This might be our toolbar button. 
                oCommandButton = GetToolBarControl(wsButton);
            }
            return oCommandButton;
        }

        /// <summary>
        /// Sets the picture and then the mask, each resolved on its own. A name without a backslash
        /// is first tried in the image table under three keys: for "Save" these are "Save", the
        /// prefixed "...Images.Save" and the prefixed "...Images.Save.bmp". If none match, it is
        /// read as a file from the folder of the executing assembly. A name containing a backslash
        /// is treated as a full path.
        /// </summary>
        public void CreateImageOnButton(CommandBarButton oButton, string imageName, string imageMaskName)
        {
            if (oButton == null) return;
            if (imageName == null && imageMaskName == null)
            { 
                return;
            }
            bool bFromList = false;
            if (imageName != null && imageName.Length > 0)
            {
                // The table is only consulted for bare names and only when it has entries; paths
                // with a backslash go straight to the file branch.
                if (imageName.IndexOf("\\") < 0 && cImageList != null && cImageList.Count > 0)
                {   //Let us use in memory bitmap;
                    string imageToUse = string.Empty;
                    if (cImageList.ContainsKey(imageName))
                    {
                        imageToUse = imageName;
                    }
                    else if (cImageList.ContainsKey("Com.weldaVo.WorkSiteOfficeAddins.Images." + imageName))
                    {
                        imageToUse = "Com.weldaVo.WorkSiteOfficeAddins.Images." + imageName;
                    }
                    else if (cImageList.ContainsKey("Com.weldaVo.WorkSiteOfficeAddins.Images." + imageName + ".bmp"))
                    {
                        imageToUse = "Com.weldaVo.WorkSiteOfficeAddins.Images." + imageName + ".bmp";
                    }
                    if (!string.IsNullOrEmpty(imageToUse))
                    {
                        System.Drawing.Image oImage = cImageList[imageToUse] as System.Drawing.Image;
                        if (oImage != null)
                        {
                            bFromList = true;
                            try
                            {
                                // Errors while assigning the picture are swallowed silently, but
                                // bFromList is already true, so a failed assignment does not fall
                                // back to the file.
                                oButton.Picture = MyHost.Convert(oImage);
                            }
                            catch
                            { }
                            oImage = null;
                        }
                    }

                }
                if (!bFromList)
                {
                    try
                    {
                        if (imageName.IndexOf("\\") < 0)
                        {
                            // Turns a bare name into a path beside the executing assembly: for a
                            // location ending in "\\addins\\x.dll" the text up to and including
                            // the last backslash is kept, giving "...\\addins\\Save".
                            string oAssemblyPath = Assembly.GetExecutingAssembly().Location;
                            int nLast = oAssemblyPath.LastIndexOf("\\");
                            imageName = oAssemblyPath.Substring(0, nLast + 1) + imageName;
                        }
                        // A missing file is not an error; the button simply keeps its current
                        // picture.
                        if (File.Exists(imageName))
                        {
                            System.Drawing.Image oImage = System.Drawing.Image.FromFile(imageName);
                            if (oImage != null)
                            {
                                try
                                {
                                    oButton.Picture = MyHost.Convert(oImage);
                                }
                                catch
                                { }
                                oImage = null;
                            }
                        }
                    }
                    catch (Exception oex)
                    {
                        _logEvent.LogWarningEvent("CreateImageOnButton: " + imageName + " - " + oex.ToString());
                    }
                }
            }
            // Resets the flag so that the mask's lookup is decided independently of how the
            // picture was found.
            bFromList = false;
            if (imageMaskName != null && imageMaskName.Length > 0)
            {
                string image = string.Empty;
                // Unlike the picture branch, the mask lookup runs even for names that contain a
                // backslash, and it reads cImageList without first checking for null.
                if (cImageList.ContainsKey(imageMaskName))
                {
                    image = imageMaskName;
                }
                else if (cImageList.ContainsKey("Com.weldaVo.WorkSiteOfficeAddins.Images." + imageMaskName))
                {
                    image = "Com.weldaVo.WorkSiteOfficeAddins.Images." + imageMaskName;
                }
                else if (cImageList.ContainsKey("Com.weldaVo.WorkSiteOfficeAddins.Images." + imageMaskName + ".bmp"))
                {
                    image = "Com.weldaVo.WorkSiteOfficeAddins.Images." + imageMaskName + ".bmp";
                }

                if (image != null && image.Length > 0)
                {   //Let us use in memory bitmap;
                    bFromList = true;
                    // The table entry is cast directly, so a value that is not a
                    // System.Drawing.Image throws here, outside any try block.
                    oButton.Mask = MyHost.Convert((System.Drawing.Image)cImageList[image]);
                }
                if (!bFromList)
                {
                    try
                    {
                        if (imageMaskName.IndexOf("\\") < 0)
                        {
                            string oAssemblyPath = Assembly.GetExecutingAssembly().Location;
                            int nLast = oAssemblyPath.LastIndexOf("\\");
                            imageMaskName = oAssemblyPath.Substring(0, nLast + 1) + imageMaskName;
                        }
                        // As with the picture, a mask file that does not exist is skipped without
                        // logging.
                        if (File.Exists(imageMaskName))
                        {
                            System.Drawing.Image oImage = System.Drawing.Image.FromFile(imageMaskName);
                            if (oImage != null)
                            {
                                oButton.Mask = MyHost.Convert(oImage);
                                oImage = null;
                            }
                        }
                    }
                    catch (Exception oex)
                    {
                        _logEvent.LogWarningEvent("CreateImageOnButton: "  + imageName + " - " + oex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that always creates a popup when it is not found.
        /// </summary>
        private CommandBarPopup GetOrCreatePopupMenu(CommandBarPopup cmdBar, IWSCommandGroup wsGroup)
        {
            return GetOrCreatePopupMenu(cmdBar, wsGroup, true);
        }

        /// <summary>
        /// Resolves one group's popup, either under cmdBar or, when cmdBar is null, on a top-level
        /// bar. That bar is the group's own Id if the group is toolbar-backed, otherwise "Worksheet
        /// Menu Bar" for Excel or "Menu Bar". Lookup prefers IdMso, used as FindControl's Id
        /// argument, over Id, used as its Tag argument. If FindControl or the popup cast throws,
        /// the Controls indexer is tried as a fallback. Creation happens only when bCreate is set,
        /// nothing was found, and the group has an Id.
        /// </summary>
        private CommandBarPopup GetOrCreatePopupMenu(CommandBarPopup cmdBar, IWSCommandGroup wsGroup, bool bCreate)
        {
            if (wsGroup == null) return null;
            CommandBarPopup oMenu=null;
            CommandBar oToolBar = null;
            
            if (cmdBar == null)
            {
                string menuBarName = "Menu Bar";
                if (wsGroup.CommandbarId != null && wsGroup.Id != null)
                {
                    menuBarName = wsGroup.Id;
                }
                else if (excelApplication != null)
                {
                    menuBarName = "Worksheet Menu Bar";
                }
                try
                {
                    // Reading Name on a cached COM bar can throw once the bar is gone, so the
                    // catch clears the cache rather than letting the lookup fail.
                    if (_menubar != null && String.Compare(_menubar.Name, menuBarName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        oToolBar = _menubar;
                    }
                    else
                    {
                        _menubar = null;
                    }
                }
                catch
                {
                    _menubar = null;
                }
                if(cmdBar == null && oToolBar == null)
                {
                    oToolBar = GetCommandBar(menuBarName);
                    // The cache is overwritten even with null, so a missing bar is looked up again
                    // on the next call.
                    _menubar = oToolBar;
                }
            }

            if (wsGroup.IdMso != null)
            {
                try
                {                    
                    if(cmdBar != null)
                        oMenu = (CommandBarPopup)cmdBar.Controls.Parent.FindControl(missing, wsGroup.IdMso, null, missing, missing);
                    else
                        oMenu = (CommandBarPopup)oToolBar.Controls.Parent.FindControl(missing, wsGroup.IdMso, null, missing, missing);
                }
                catch
                {
                    try
                    {
                        if (cmdBar != null)
                            oMenu = (CommandBarPopup)cmdBar.Controls[wsGroup.IdMso];
                        else
                            oMenu = (CommandBarPopup)oToolBar.Controls[wsGroup.IdMso];
                    }
                    catch (Exception oex)
                    {
                        _logEvent.LogWarningEvent("GetOrCreatePopupMenu: " + wsGroup.Id + " - " + oex.ToString());
                    }
                }                
            }
            else if (wsGroup.Id != null)
            {
                try
                {
                    if (cmdBar != null)
                        oMenu = (CommandBarPopup)cmdBar.Controls.Parent.FindControl(missing, missing, wsGroup.Id, missing, missing);
                    else
                        oMenu = (CommandBarPopup)oToolBar.Controls.Parent.FindControl(missing, missing, wsGroup.Id, missing, missing);
                }
                catch
                {
                    try
                    {
                        if (cmdBar != null)
                            oMenu = (CommandBarPopup)cmdBar.Controls[wsGroup.Id];
                        else
                            oMenu = (CommandBarPopup)oToolBar.Controls[wsGroup.Id];
                    }
                    catch (Exception oex)
                    {
                        _logEvent.LogWarningEvent("GetOrCreatePopupMenu: "+ wsGroup.Id + " - " + oex.ToString());
                    }
                }

            }
            // Requiring an Id ensures the new popup can be tagged and found again by the Tag
            // lookup above.
            if (bCreate && oMenu == null && wsGroup.Id != null) 
            {
                try
                {
                    int defaultIndex = wsGroup.DefaultIndex;
                    CommandBarControl oLocationControl = null;
                    if (wsGroup.InsertBeforeIdMso != null)
                    {
                        if (cmdBar != null)
                            oLocationControl = cmdBar.CommandBar.FindControl(missing, wsGroup.InsertBeforeIdMso, missing, missing, missing);
                        else
                        {
                            try
                            {
                                oLocationControl = oToolBar.FindControl(missing, wsGroup.InsertBeforeIdMso, missing, missing, missing);
                            }
                            catch
                            {
                                try
                                {
                                    oLocationControl = oToolBar.Controls[wsGroup.InsertBeforeIdMso];
                                }
                                catch
                                {}
                            }
                        }
                        if (oLocationControl != null)
                        {
                            // Passing the anchor's Index as Before puts the new popup ahead of it:
                            // with the anchor at 4, the popup takes index 4 and the anchor moves
                            // to 5.
                            defaultIndex = oLocationControl.Index;
                        }
                    }
                    else if (wsGroup.InsertAfterIdMso != null)
                    {
                        if (cmdBar != null)
                            oLocationControl = cmdBar.CommandBar.FindControl(missing, wsGroup.InsertAfterIdMso, missing, missing, missing);
                        else
                        {
                            try
                            {
                                oLocationControl = oToolBar.FindControl(missing, wsGroup.InsertAfterIdMso, missing, missing, missing);
                            }
                            catch
                            {
                                try
                                {
                                    oLocationControl = oToolBar.Controls[wsGroup.InsertAfterIdMso];
                                }
                                catch
                                { }
                            }
                        }
                        if (oLocationControl != null)
                        {
                            // After-placement uses the index that follows the anchor: an anchor at
                            // 4 gives Before 5, so the popup lands directly after it.
                            defaultIndex = oLocationControl.Index + 1;
                        }
                    }
                    if (defaultIndex == -1 && oLocationControl != null)
                    {
                        defaultIndex = oLocationControl.Parent.accChildCount;
                    }

                    if (cmdBar != null)
                        oMenu = (CommandBarPopup)cmdBar.Controls.Add(MsoControlType.msoControlPopup, missing, missing, defaultIndex, true);
                    else
                        oMenu = (CommandBarPopup)oToolBar.Controls.Add(MsoControlType.msoControlPopup, missing, missing, defaultIndex, true);

                    // Tag is set to the group Id so later FindControl calls that pass the Id as
                    // Tag find this popup instead of creating another.
                    oMenu.Tag = wsGroup.Id;
                    oMenu.Caption = wsGroup.Label;
                    // The explicit move is applied only when no anchor was configured and
                    // DefaultIndex lies within the current count: with 8 controls, DefaultIndex 3
                    // moves the popup and DefaultIndex 8 leaves it in place.
                    if (wsGroup.InsertBeforeIdMso == null && wsGroup.InsertAfterIdMso == null && wsGroup.DefaultIndex >= 0 && wsGroup.DefaultIndex < oMenu.Parent.Controls.Count)
                    {
                        oMenu.Move(missing, wsGroup.DefaultIndex);
                    }
                }
                catch (Exception oex)
                {
                    _logEvent.LogWarningEvent("GetOrCreatePopupMenu: "+ wsGroup.Id + " - " + oex.ToString());
                }

            }
            return oMenu;
        }

        /// <summary>
        /// Finds a built-in button inside a built-in menu on the default top-level bar, sharing the
        /// static bar cache with GetOrCreatePopupMenu. A null groupIDMso leaves the menu null, so
        /// the result is null. If the indexer fallback also throws, that exception reaches the
        /// caller.
        /// </summary>
        public CommandBarButton InternalGetCommandBarButtonByIDMso(object groupIDMso, object IdMso)
        {
            if (IdMso == null) return null;
            string menuBarName="Menu Bar";
            CommandBar oToolBar = null;
            CommandBarPopup oMenu = null;
            if (excelApplication != null)
            {
                menuBarName = "Worksheet Menu Bar";
            }
            try
            {
                if (_menubar != null && String.Compare(_menubar.Name, menuBarName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    oToolBar = _menubar;
                }
            }
            catch
            {
                _menubar = null;
            }
            if(oToolBar == null)
            {
                oToolBar = GetCommandBar(menuBarName);
                _menubar = oToolBar;
            }
            if (groupIDMso != null)
            {
                try
                {
                    oMenu = (CommandBarPopup)oToolBar.Controls.Parent.FindControl(missing, groupIDMso, null, missing, missing);
                }
                catch (Exception)
                {
                    oMenu = (CommandBarPopup)oToolBar.Controls[groupIDMso];
                }
            }
            CommandBarButton oCmdButton =  GetCommandBarButtonByIDMso(oMenu, IdMso);
            oToolBar = null;
            oMenu = null;
            return oCmdButton;
        }

        /// <summary>
        /// Searches the popup's CommandBar for a button whose built-in Id equals IdMso. A null Id
        /// or null popup gives null, and a lookup or cast failure is logged and returns null.
        /// </summary>
        private CommandBarButton GetCommandBarButtonByIDMso(CommandBarPopup oMenuPopup, object IdMso)
        {
            if (IdMso == null) return null;
            CommandBarButton oMenuButton = null;
            if (oMenuPopup == null) return null;
            try
            {
                oMenuButton = (CommandBarButton)oMenuPopup.CommandBar.FindControl(MsoControlType.msoControlButton,
                                        IdMso, missing, missing, missing);
            }
            catch (Exception oex)
            {
                _logEvent.LogWarningEvent("GetCommandBarButtonByIDMso: "+ IdMso + " - " + oex.ToString());
                oMenuButton = null;
            }
            return oMenuButton;
        }

        /// <summary>
        /// Same search as by IdMso, but matches the Tag, which is how buttons created by this class
        /// are identified.
        /// </summary>
        private CommandBarButton GetCommandBarButtonById(CommandBarPopup oMenuPopup, object id)
        {
            if (id == null) return null;
            CommandBarButton oMenuButton = null;
            if (oMenuPopup == null) return null;

            try
            {
                oMenuButton = (CommandBarButton)oMenuPopup.CommandBar.FindControl(MsoControlType.msoControlButton,
                        missing, id, missing, missing);
            }
            catch (Exception oex)
            {
                oMenuButton = null;
                _logEvent.LogWarningEvent("GetCommandBarButtonById: "+ id + " - " + oex.ToString());
            }
            return oMenuButton;
        }


        /// <summary>
        /// Reuses a button whose Tag equals Id or adds one as a temporary control before varBefore.
        /// Add only receives Id as Parameter, so Tag is set to Id.ToString() so that later Tag
        /// lookups find it. Every returned button is switched to icon-and-caption style. A null Id
        /// throws inside the try and yields null.
        /// </summary>
        private CommandBarButton AddCommandButton(CommandBarPopup oMenuPopup,
                    object Id, string sCaption, object varBefore)
        {
            CommandBarButton oMenuButton = null;
            if (oMenuPopup == null) return null;
            try
            {
                oMenuButton = (CommandBarButton)oMenuPopup.CommandBar.FindControl(MsoControlType.msoControlButton,
                                        missing, Id, missing, missing);
                if (oMenuButton == null)
                {
                    oMenuButton = (CommandBarButton)oMenuPopup.CommandBar.Controls.Add(
                    MsoControlType.msoControlButton, missing, Id, varBefore, true);
                }
                if (oMenuButton != null)
                {
                    oMenuButton.Caption = sCaption;
                    oMenuButton.Tag = Id.ToString();
                    oMenuButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
                }
            }
            catch (Exception oex)
            {
                _logEvent.LogWarningEvent("AddCommandButton: "+ Id + " - " + oex.ToString());
                oMenuButton = null;
            }
            return oMenuButton;
        }

        /// <summary>
        /// The target position is the anchor's Index when the built-in anchor exists, and
        /// nDefaultIndex otherwise. An existing button with this Id is returned unchanged: its
        /// face, group flag and position are not updated. A new button is appended and then moved.
        /// </summary>
        private CommandBarButton CreateButtonBeforeThisID(CommandBarPopup cmdPopup, string Id, string sCaption, string BeforeThisIDMso, int nDefaultIndex, bool beforeGroup, int nFaceID)
        {
            CommandBarButton newButton, nextButton;
            int nDefPos = nDefaultIndex;
            nextButton = GetCommandBarButtonByIDMso(cmdPopup, BeforeThisIDMso);
            if (nextButton != null)
            {
                nDefPos = nextButton.Index;
            }
            newButton = GetCommandBarButtonById(cmdPopup, Id);
            if (newButton == null) //new Button
            {
                try
                {
                    newButton = AddCommandButton(cmdPopup, Id, sCaption, missing);
                    // If AddCommandButton returns null, this line throws; the catch logs the
                    // exception and returns null.
                    newButton.FaceId = nFaceID;
                    newButton.BeginGroup = beforeGroup;
                    // Moves only for positions from 0 to Count-1. With the anchor at 3 and 6
                    // controls after the add, the new button is moved before position 3, which
                    // pushes the anchor to 4.
                    if (nDefPos < newButton.Parent.Controls.Count && nDefPos >= 0)
                    {
                        newButton.Move(missing, nDefPos);
                    }
                }
                catch (Exception oex)
                {
                    _logEvent.LogWarningEvent("CreateButtonBeforeThisID: " + oex.ToString());
                    newButton = null;
                }
            }
            nextButton = null;
            return newButton;
        }

        /// <summary>
        /// The anchor is optional, and the target is the position after it, or defaultIndex when
        /// there is no anchor. Unlike the before-variant, an existing button gets its caption (when
        /// non-empty), face and group flag refreshed on every call, although its position is left
        /// alone.
        /// </summary>
        private CommandBarButton CreateButtonAfterThisID(CommandBarPopup cmdPopup, string Id, string caption, string afterThisIdMso, int defaultIndex, bool beginGroup, int faceId)
        {
            CommandBarButton newButton=null;
            CommandBarButton afterButton=null;
            int nDefPos = defaultIndex;
            try
            {
                if (afterThisIdMso != null)
                {
                    afterButton = GetCommandBarButtonByIDMso(cmdPopup, afterThisIdMso);
                }
                if (afterButton != null)
                {
                    // An anchor at index 2 gives position 3. When the anchor is the last control
                    // at index n, the appended button sits at n+1, which is not less than Count,
                    // so no move is needed.
                    nDefPos = afterButton.Index + 1;
                }
                newButton = GetCommandBarButtonById(cmdPopup, Id);
                if (newButton == null) //new Button
                {
                    // A null result here throws on Parent and is caught below, so the method
                    // returns null.
                    newButton = AddCommandButton(cmdPopup, Id, caption, missing);
                    if (nDefPos < newButton.Parent.Controls.Count && nDefPos >= 0)
                    {
                        newButton.Move(missing, nDefPos);
                    }
                }
                if (newButton != null)
                {
                    if (caption != null && caption.Length > 0)
                    {
                        newButton.Caption = caption;
                    }
                    newButton.FaceId = faceId;
                    newButton.BeginGroup = beginGroup;
                }
            }
            catch (Exception oex)
            {
                _logEvent.LogWarningEvent("CreateButtonAfterThisID: " + Id + " - " + oex.ToString());
                newButton = null;
            }
            afterButton = null;
            return newButton;
        }
    }
}
