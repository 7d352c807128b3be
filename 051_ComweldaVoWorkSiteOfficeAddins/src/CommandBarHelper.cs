/*
 * Builds and finds Office command-bar UI for an add-in: toolbars, toolbar buttons, popup menus on
 * the main menu bar, and buttons inside those menus. Every path reaches the host's CommandBars
 * collection through a late-bound property read. Menus and buttons are described by
 * IWSCommandGroup and IWSCommandButton nodes; a group chain is walked up to its root and then
 * rebuilt downward through GetOrCreatePopupMenu, one popup level per group. A static cached menu
 * bar is shared by all instances and reused while its name matches the bar wanted. Button images
 * come from a name-keyed image table, then from files beside the executing assembly, and most
 * failures are logged and turned into null results.
 */
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Holds one host object and one image table; the Excel reference is set only for an Excel
    /// host, and that decides whether later lookups use "Worksheet Menu Bar" or "Menu Bar".
    /// </summary>
    class CommandBarHelper
    {
        /// <summary>
        /// Kept untyped so CommandBars can be read by reflection from any host that exposes that
        /// property.
        /// </summary>
        private System.Object applicationObject;
        /// <summary>
        /// Maps resource names to Image objects; may be null or empty, in which case image lookups
        /// fall straight through to files on disk.
        /// </summary>
        private System.Collections.Hashtable cImageList;
        private Excel.Application excelApplication;
        private MiscUtils _miscUtils;
        private LogEvent _logEvent;
        /// <summary>
        /// Passed for optional COM parameters so they take their defaults.
        /// </summary>
        private System.Object missing = System.Type.Missing;
        /// <summary>
        /// Static, so shared by every instance: the last top-level bar found by name. It is reused
        /// only while its Name matches the bar wanted, and is cleared when reading or comparing its
        /// name throws.
        /// </summary>
        private static CommandBar _menubar;

        /// <summary>
        /// MiscUtils receives the same host object; excelApplication stays null unless the host
        /// passes the Excel Application type test.
        /// </summary>
        public CommandBarHelper(System.Object application, System.Collections.Hashtable imgList)
        {
            this.applicationObject = application;
            this.cImageList = imgList;

            this._miscUtils = new MiscUtils(application);
            this._logEvent = new LogEvent();

            if (this.applicationObject is Excel.Application)
            {
                this.excelApplication = this.applicationObject as Excel.Application;
            }
        }

        // Get the extension command bar. if it isn't there, return null.
        public CommandBar GetCommandBar(string commandBarName)
        {
            CommandBars coll = null;
            CommandBar cmdBar = null;
            // cmdBar still holds the last enumerated bar when no name matched, so bFound, not
            // cmdBar, decides whether a bar is returned.
            bool bFound = false;

            try
            {
                // Late-bound read of the host's CommandBars property; only ArgumentException is
                // caught below, so other exceptions from this call or the enumeration reach the
                // caller.
                coll = (CommandBars)applicationObject.GetType().InvokeMember(
                "CommandBars",
                BindingFlags.GetProperty,
                null,
                applicationObject,
                null);

                if (coll.Count > 0)
                {
                    IEnumerator enumeration = coll.GetEnumerator();
                    while (enumeration.MoveNext())
                    {
                        cmdBar = enumeration.Current as CommandBar;
                        if (cmdBar != null)
                        {
                            // Ordinal case-insensitive match, so "menu bar" finds "Menu Bar"; the
                            // first matching bar wins.
                            if (string.Compare(cmdBar.Name, commandBarName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                bFound = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.ArgumentException)
            {
                cmdBar = null;
            }
            if (!bFound)
            {
                return null;
            }

            return cmdBar;
        }


        // Get or create the command bar
        public CommandBar GetOrCreateToolbar(string cmdBarName)
        {
            // The lookup runs outside the try, so any exception GetCommandBar lets through reaches
            // the caller rather than the log.
            CommandBar cmdBar = this.GetCommandBar(cmdBarName);
            try
            {
                if (cmdBar == null)
                {
                    //Find the CommandBar, and create it if it doesn't exist
                    CommandBars cmdBars = (CommandBars)applicationObject.GetType().InvokeMember(
                      "CommandBars",
                      BindingFlags.GetProperty,
                      null,
                      applicationObject,
                      null);
                    // The fourth argument true makes the bar temporary, so the host discards it
                    // when it closes.
                    cmdBar = cmdBars.Add(cmdBarName, missing, missing, true);
                }

                if (cmdBar != null)
                {
                    // Both found and newly added bars are made visible and docked at the top on
                    // every call.
                    cmdBar.Visible = true;
                    cmdBar.Position = MsoBarPosition.msoBarTop;
                }
            }
            catch (Exception ex)
            {
                _logEvent.LogWarningEvent("GetOrCreateToolbar: " + cmdBarName + " - " + ex.ToString());
                // Any failure, even after the bar was found, is logged and yields null.
                cmdBar = null;
            }
            return cmdBar;
        }

        // Get or create a button on the toolbar
        public CommandBarButton GetOrCreateToolbarButton(string cmdBarName, string Id, string sToolTip, int nFaceID, int nDefaultPos, bool bBeginGroup)
        {
            CommandBarButton cmdButton = null;

            // pCmdBar is null when the toolbar step failed; FindControl then throws inside the try
            // and the catch returns null.
            CommandBar pCmdBar = this.GetOrCreateToolbar(cmdBarName);

            try
            {
                // Looks up a button control by Tag (the Id), so repeated calls reuse the button
                // instead of adding duplicates.
                cmdButton = (CommandBarButton)pCmdBar.FindControl(MsoControlType.msoControlButton, missing, Id, missing, missing);

                if (cmdButton == null)
                {
                    // The Id goes in as the control's Parameter and is also set as Tag below; true
                    // makes the control temporary.
                    cmdButton = (CommandBarButton)pCmdBar.Controls.Add(MsoControlType.msoControlButton, missing, Id, missing, true);
                }

                if (cmdButton != null)
                {
                    cmdButton.Caption = sToolTip;
                    // The caption keeps "&" accelerator markers while the tooltip drops them, so
                    // "&Save" shows as "Save".
                    cmdButton.TooltipText = sToolTip.Replace("&", "");
                    cmdButton.FaceId = nFaceID;
                    cmdButton.Tag = Id;
                    cmdButton.BeginGroup = bBeginGroup;
                    // Moves only for positions from 1 to one less than the control count; with 5
                    // controls, 1 to 4 move the button while 0 or 5 leave it where Add put it.
                    if (nDefaultPos > 0 && nDefaultPos < cmdButton.Parent.Controls.Count)
                    {
                        cmdButton.Move(Missing.Value, nDefaultPos);
                    }
                }
            }
            catch (Exception ex)
            {
                _logEvent.LogWarningEvent("GetOrCreateToolbarButton: " + Id + " - " + ex.ToString());
                cmdButton = null;
            }
            return cmdButton;
        }

        // Get or create a pop up menu (menu) on the menu bar;
        public CommandBarPopup GetorCreateCommandBar(CommandBarPopup cmdBar, IWSCommandGroup group, bool GetOnly)
        {
            CommandBarPopup cmdPopup = null;
            try
            {
                // A null group returns null without logging.
                if (group != null)
                {
                    // A group tied to an application name returns null when MiscUtils reports that
                    // application absent.
                    if (group.ApplicationName != null && group.ApplicationName.Length > 0 && !_miscUtils.ApplicationExists(group.ApplicationName))
                    {
                        return null;
                    }

                    // A named assembly must load; Assembly.Load throws when it cannot, and the
                    // catch logs and returns null.
                    if (group.AssemblyName != null && group.AssemblyName.Length > 0)
                    {
                        Assembly assemb = Assembly.Load(group.AssemblyName);
                        if (assemb == null)
                        {
                            throw new Exception("Unable to load the Assembly" + group.AssemblyName);
                        }
                    }

                    // GetOnly is inverted into the create flag, so true means look up only and
                    // never add.
                    cmdPopup = GetOrCreatePopupMenu(cmdBar, group, !GetOnly);
                }
            }
            catch (Exception ex)
            {
                _logEvent.LogWarningEvent("GetorCreateCommandBar: " + group.AssemblyName + " - " + ex.ToString());
                cmdPopup = null;
            }
            return cmdPopup;
        }

        // get or create a command button.
        public CommandBarButton GetorCreateCommandButton(CommandBarPopup cmdPopup, IWSCommandButton wsButton)
        {
            CommandBarButton cmdButton = null;
            try
            {
                if (wsButton != null)
                {
                    if (wsButton.ApplicationName != null && wsButton.ApplicationName.Length > 0 && !_miscUtils.ApplicationExists(wsButton.ApplicationName))
                    {
                        return null;
                    }

                    // Placement is chosen in this order: a parent with a command bar Id puts the
                    // button on the toolbar named by the parent's Id; else an IdMso fetches an
                    // existing built-in button from the popup; else InsertBeforeIdMso, or a
                    // non-empty Label with InsertAfterIdMso, creates a captioned button in the
                    // popup. With none of these the result stays null.
                    if (wsButton.Parent.CommandbarId != null && wsButton.Parent.Id != null)
                    {
                        cmdButton = GetOrCreateToolbarButton(wsButton.Parent.Id, wsButton.Id, wsButton.TooltipText, wsButton.FaceId, wsButton.DefaultIndex, wsButton.BeginGroup);
                    }
                    else if ( wsButton.IdMso != null )
                    {
                        cmdButton = GetCommandBarButtonByIDMso(cmdPopup, wsButton.IdMso);
                    }
                    else if (wsButton.InsertBeforeIdMso != null)
                    {
                        cmdButton = CreateButtonBeforeThisID(cmdPopup, wsButton.Id, wsButton.Label, wsButton.InsertBeforeIdMso, wsButton.DefaultIndex, wsButton.BeginGroup, wsButton.FaceId);
                    }
                    else if (wsButton.Label != null && wsButton.Label.Length > 0)
                    {
                        cmdButton = CreateButtonAfterThisID(cmdPopup, wsButton.Id, wsButton.Label, wsButton.InsertAfterIdMso, wsButton.DefaultIndex, wsButton.BeginGroup, wsButton.FaceId);
                    }

                    if (cmdButton != null)
                    {
                        // ImageWs and MaskWs take precedence over Image and Mask when set.
                        CreateImageOnButton(cmdButton, wsButton.ImageWs != null ? wsButton.ImageWs : wsButton.Image, wsButton.MaskWs != null ? wsButton.MaskWs : wsButton.Mask);
                        // OnAction and Tag are set only for a non-empty Id, so built-in buttons
                        // fetched by IdMso alone keep their own action.
                        if (wsButton.Id != null && wsButton.Id.Length > 0)
                        {
                            cmdButton.OnAction = "!<WorkSiteOffice2007Addins.Connect>";
                            cmdButton.Tag = wsButton.Id;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logEvent.LogWarningEvent("GetorCreateCommandButton: " + wsButton.AssemblyName + " - " + ex.ToString());
                cmdButton = null;
            }

            return cmdButton;
        }

        // get the popup menu based on the group
        public CommandBarPopup GetPopupMenu(IWSCommandGroup wsGroup)
        {
            if (wsGroup == null)
            {
                return null;
            }

            CommandBarPopup cmdPopup = null;

            // Collects the group and its ancestors leaf first; for File > Export > PDF the list is
            // [PDF, Export, File].
            ArrayList arrCmdGrps = new ArrayList();
            arrCmdGrps.Add(wsGroup);
            while (wsGroup.Parent != null)
            {
                wsGroup = wsGroup.Parent;
                arrCmdGrps.Add(wsGroup);
            }

            // Starts at the root, the last entry, on a top-level bar, then descends toward the
            // leaf looking each level up inside the previous popup. The create flag is false, so
            // missing levels are not added.
            cmdPopup = GetOrCreatePopupMenu(null, (IWSCommandGroup)arrCmdGrps[arrCmdGrps.Count - 1], false);
            if (cmdPopup != null)
            {
                // If a level is not found, the next call gets a null parent and searches from the
                // top-level bar again.
                for (int i = arrCmdGrps.Count - 2; i >= 0; i--)
                {
                    cmdPopup = GetOrCreatePopupMenu(cmdPopup, (IWSCommandGroup)arrCmdGrps[i], false);
                }
            }
            return cmdPopup;
        }


        // Get a Tool bar control from an IWSCommandButton node .
        private CommandBarControl GetToolBarControl(IWSCommandButton wsButton)
        {
            // Only buttons whose parent group names a command bar live on toolbars, and that
            // toolbar is named by the parent's Id, as GetOrCreateToolbarButton created it.
            if (wsButton.Parent == null || wsButton.Parent.CommandbarId == null)
            {
                return null;
            }

            // Get the command bar based on the ID
            CommandBar cmdBar = GetCommandBar(wsButton.Parent.Id);
            if (cmdBar == null)
            {
                return null;
            }
            // Matches on Tag, which GetOrCreateToolbarButton set to the button Id.
            return cmdBar.FindControl(MsoControlType.msoControlButton, missing, wsButton.Id, missing, missing);
        }

        // Get a command bar control from an IWSCommandButton node .
        public CommandBarControl GetCommandBarControl(IWSCommandButton wsButton)
        {
            if (wsButton == null)
            {
                return null;
            }

            CommandBarControl cmdBarControl = null;
            ArrayList arrCmdGrps = new ArrayList();

            // Same ancestor walk as GetPopupMenu, but starting from the button's parent group;
            // after the loop cmdGrp is the root.
            IWSCommandGroup cmdGrp = wsButton.Parent;
            arrCmdGrps.Add(cmdGrp);
            while (cmdGrp.Parent != null)
            {
                cmdGrp = cmdGrp.Parent;
                arrCmdGrps.Add(cmdGrp);
            }

            // With no parent popup, the root group's own bar is searched if it has a CommandbarId,
            // otherwise the host's main menu bar.
            CommandBarPopup cmdBarPopup = GetOrCreatePopupMenu(null, (IWSCommandGroup)arrCmdGrps[arrCmdGrps.Count - 1], false);
            if (cmdBarPopup != null)
            {
                for (int i = arrCmdGrps.Count - 2; i >= 0; i--)
                {
                    cmdBarPopup = GetOrCreatePopupMenu(cmdBarPopup, (IWSCommandGroup)arrCmdGrps[i], false);
                }

                if (cmdBarPopup != null)
                {
                    // Controls.Parent is the popup's command bar; the search matches both the
                    // built-in IdMso and the Tag Id.
                    cmdBarControl = cmdBarPopup.Controls.Parent.FindControl(missing, wsButton.IdMso, wsButton.Id, missing, missing);
                }
            }
            else if (cmdGrp.CommandbarId != null && cmdGrp.Id != null)
            {
                // Used only when no popup was resolved and the root group is itself a toolbar.
                cmdBarControl = GetToolBarControl(wsButton);
            }

            return cmdBarControl;
        }

        // Create the image on the Button
        public void CreateImageOnButton(CommandBarButton oButton, string imageName, string imageMaskName)
        {
            if (oButton == null)
            {
                return;
            }

            // Null in both names leaves the button untouched; empty strings get through here but
            // fail the length checks below.
            if (imageName == null && imageMaskName == null)
            {
                return;
            }

            bool bCopied = false;
            if (imageName != null && imageName.Length > 0)
            {
                // A name containing a backslash is treated as a path and skips the image table.
                // Other names are tried as given, then with the resource prefix, then with the
                // prefix and ".bmp". For example, "Save" can match
                // "Com.weldaVo.WorkSiteOfficeAddins.Images.Save.bmp".
                if (imageName.IndexOf("\\") < 0 && this.cImageList != null && this.cImageList.Count > 0)
                {
                    string imageKey = string.Empty;
                    if (this.cImageList.ContainsKey(imageName))
                    {
                        imageKey = imageName;
                    }
                    else if (this.cImageList.ContainsKey(@"Com.weldaVo.WorkSiteOfficeAddins.Images." + imageName))
                    {
                        imageKey = @"Com.weldaVo.WorkSiteOfficeAddins.Images." + imageName;
                    }
                    else if (this.cImageList.ContainsKey(@"Com.weldaVo.WorkSiteOfficeAddins.Images." + imageName + ".bmp"))
                    {
                        imageKey = @"Com.weldaVo.WorkSiteOfficeAddins.Images." + imageName + ".bmp";
                    }

                    if (!string.IsNullOrEmpty(imageKey))
                    {
                        Image oImage = this.cImageList[imageKey] as Image;
                        if (oImage != null)
                        {
                            bCopied = true;
                            try
                            {
                                // Conversion or assignment failures are swallowed; bCopied is
                                // already true, so no file fallback is tried afterwards.
                                oButton.Picture = MyHost.Convert(oImage);
                            }
                            catch { };
                            oImage = null;
                        }
                    }
                }

                // Reached when the name contains a backslash, the table is null, empty or has no
                // match, or the entry is not an Image.
                if (!bCopied)
                {
                    try
                    {
                        // Assume the image is in the same directory as the executing assembly
                        if (imageName.IndexOf("\\") < 0)
                        {
                            // A bare name is joined to the assembly folder; location
                            // C:\a\addin.dll with name "Save.bmp" gives C:\a\Save.bmp.
                            string sLocation = Assembly.GetExecutingAssembly().Location;
                            int nLastSlash = sLocation.LastIndexOf("\\");
                            imageName = sLocation.Substring(0, nLastSlash + 1) + imageName;
                        }

                        // Check if the file exists 
                        if (File.Exists(imageName))
                        {
                            Image oImage = Image.FromFile(imageName);
                            if (oImage != null)
                            {
                                try
                                {
                                    oButton.Picture = MyHost.Convert(oImage);
                                }
                                catch { };
                                oImage = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logEvent.LogWarningEvent("CreateImageOnButton: " + imageName + " - " + ex.ToString());
                    }
                }
            }

            // Set the button's Mask (transparency) if needed
            bCopied = false;
            // The flag is reset so the mask runs its own table-then-file sequence independent of
            // the image result.
            if (imageMaskName != null && imageMaskName.Length > 0)
            {
                // Unlike the image, the mask table lookup runs even for names containing a
                // backslash, using the same three key forms.
                string resMask = string.Empty;
                if (this.cImageList != null && this.cImageList.ContainsKey(imageMaskName))
                {
                    resMask = imageMaskName;
                }
                else if (this.cImageList != null && this.cImageList.ContainsKey(@"Com.weldaVo.WorkSiteOfficeAddins.Images." + imageMaskName))
                {
                    resMask = @"Com.weldaVo.WorkSiteOfficeAddins.Images." + imageMaskName;
                }
                else if (this.cImageList != null && this.cImageList.ContainsKey(@"Com.weldaVo.WorkSiteOfficeAddins.Images." + imageMaskName + ".bmp"))
                {
                    resMask = @"Com.weldaVo.WorkSiteOfficeAddins.Images." + imageMaskName + ".bmp";
                }

                if (resMask != null && resMask.Length > 0)
                {
                    bCopied = true;
                    // This cast and conversion are outside any try, so a non-Image entry or a
                    // conversion error propagates to the caller.
                    oButton.Mask = MyHost.Convert((Image)this.cImageList[resMask]);
                }

                if (!bCopied)
                {
                    try
                    {
                        // Assume the image is in the same directory as the executing assembly
                        if (imageMaskName.IndexOf("\\") < 0)
                        {
                            string sLocation = Assembly.GetExecutingAssembly().Location;
                            int nLastSlash = sLocation.LastIndexOf("\\");
                            imageMaskName = sLocation.Substring(0, nLastSlash + 1) + imageMaskName;
                        }

                        // Check if the file exists 
                        if (File.Exists(imageMaskName))
                        {
                            Image oImage = Image.FromFile(imageMaskName);
                            if (oImage != null)
                            {
                                oButton.Mask = MyHost.Convert(oImage);
                                oImage = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logEvent.LogWarningEvent("CreateImageOnButton: " + imageMaskName + " - " + ex.ToString());
                    }
                }
            }
        }

        // Get or Create a a wsGroup pop up menu (menu) on the menu bar;
        private CommandBarPopup GetOrCreatePopupMenu(CommandBarPopup cmdBar, IWSCommandGroup wsGroup)
        {
            // Two-argument form always asks for creation when the popup is missing.
            return GetOrCreatePopupMenu(cmdBar, wsGroup, true);
        }

        // Get or Create a wsGroup pop up menu (menu) on the menu bar;
        private CommandBarPopup GetOrCreatePopupMenu(CommandBarPopup cmdBar, IWSCommandGroup wsGroup, bool bCreate)
        {
            if (wsGroup == null)
            {
                return null;
            }
            CommandBarPopup cmdPopup = null;
            CommandBar pCommandBar = null;

            if (cmdBar == null)
            {
                // Top-level bar choice: the group's own bar when it has a CommandbarId, the
                // worksheet menu bar for Excel, else the general menu bar.
                string sCmdBarName = "Menu Bar";
                if (wsGroup.CommandbarId != null && wsGroup.Id != null)
                {
                    sCmdBarName = wsGroup.Id;
                }
                else if (this.excelApplication != null)
                {
                    sCmdBarName = "Worksheet Menu Bar";
                }

                try
                {
                    // The cache is reused only when its name matches; a mismatch or an exception
                    // while reading the name clears it.
                    if (_menubar != null && string.Compare(_menubar.Name, sCmdBarName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        pCommandBar = _menubar;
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

                if (cmdBar == null && pCommandBar == null)
                {
                    // On a cache miss the bar is looked up and cached, even when the lookup
                    // returns null.
                    pCommandBar = this.GetCommandBar(sCmdBarName);
                    _menubar = pCommandBar;
                }
            }

            // IdMso is preferred for lookup; a group with only an IdMso can be found but never
            // created below.
            if (wsGroup.IdMso != null)
            {
                // The group is identified by its IdMso.
                try
                {
                    if( cmdBar != null)
                    {
                        // FindControl's second argument is the built-in control Id; if it throws,
                        // Controls is indexed by the same value instead.
                        cmdPopup = (CommandBarPopup)cmdBar.Controls.Parent.FindControl(missing, wsGroup.IdMso, null, missing, missing);
                    }
                    else
                    {
                        cmdPopup = (CommandBarPopup)pCommandBar.Controls.Parent.FindControl(missing, wsGroup.IdMso, null, missing, missing);
                    }
                }
                catch
                {
                    try
                    {
                        if (cmdBar != null)
                        {
                            cmdPopup = (CommandBarPopup)cmdBar.Controls[wsGroup.IdMso];
                        }
                        else
                        {
                            cmdPopup = (CommandBarPopup)pCommandBar.Controls[wsGroup.IdMso];
                        }
                    }
                    catch (Exception ex)
                    {
                        // When both lookups fail the error is logged and cmdPopup stays null,
                        // which allows creation below.
                        _logEvent.LogWarningEvent("GetOrCreatePopupMenu: " + wsGroup.Id + " - " + ex.ToString());
                    }
                }
            }
            else if (wsGroup.Id != null)
            {
                // look up the menu using the Id
                try
                {
                    if (cmdBar != null)
                    {
                        // Searches by Tag, which the create branch sets to the group Id.
                        cmdPopup = (CommandBarPopup)cmdBar.Controls.Parent.FindControl(missing, missing, wsGroup.Id, missing, missing);
                    }
                    else
                    {
                        cmdPopup = (CommandBarPopup)pCommandBar.Controls.Parent.FindControl(missing, missing, wsGroup.Id, missing, missing);
                    }
                }
                catch
                {
                    try
                    {
                        if (cmdBar != null)
                        {
                            cmdPopup = (CommandBarPopup)cmdBar.Controls[wsGroup.Id];
                        }
                        else
                        {
                            cmdPopup = (CommandBarPopup)pCommandBar.Controls[wsGroup.Id];
                        }
                    }
                    catch (Exception ex)
                    {
                        _logEvent.LogWarningEvent("GetOrCreatePopupMenu: " + wsGroup.Id + " - " + ex.ToString());
                    }
                }
            }

            // Creation needs the create flag and an Id, and happens only when lookup found
            // nothing.
            if (bCreate && cmdPopup == null && wsGroup.Id != null)
            {
                // create when Id is available
                try
                {
                    // Position starts at DefaultIndex and is replaced by the anchor's index when
                    // the anchor is found: Index for before, Index + 1 for after. An anchor at
                    // Index 3 gives 3 before or 4 after.
                    int nInsertLocation = wsGroup.DefaultIndex;
                    CommandBarControl cmdBarCtrl = null;
                    if (wsGroup.InsertBeforeIdMso != null)
                    {
                        if (cmdBar != null)
                        {
                            // Under a parent popup the anchor is sought in that popup's sub-bar;
                            // at top level a throwing FindControl falls back to indexing Controls,
                            // and a failure there leaves no anchor.
                            cmdBarCtrl = cmdBar.CommandBar.FindControl(missing, wsGroup.InsertBeforeIdMso, missing, missing, missing);
                        }
                        else
                        {
                            try
                            {
                                cmdBarCtrl = pCommandBar.FindControl(missing, wsGroup.InsertBeforeIdMso, missing, missing, missing);
                            }
                            catch
                            {
                                try
                                {
                                    cmdBarCtrl = pCommandBar.Controls[wsGroup.InsertBeforeIdMso];
                                }
                                catch
                                { 
                                }
                            }

                        }
                        if (cmdBarCtrl != null)
                        {
                            nInsertLocation = cmdBarCtrl.Index;
                        }
                    }
                    else if (wsGroup.InsertAfterIdMso != null)
                    {
                        if (cmdBar != null)
                        {
                            cmdBarCtrl = cmdBar.CommandBar.FindControl(missing, wsGroup.InsertAfterIdMso, missing, missing, missing);
                        }
                        else
                        {
                            try
                            {
                                cmdBarCtrl = pCommandBar.FindControl(missing, wsGroup.InsertAfterIdMso, missing, missing, missing);
                            }
                            catch
                            { 
                                try
                                {
                                    cmdBarCtrl = pCommandBar.Controls[wsGroup.InsertAfterIdMso];
                                }
                                catch
                                { 
                                }
                            }
                        }
                        if (cmdBarCtrl != null)
                        {
                            nInsertLocation = cmdBarCtrl.Index + 1;
                        }
                    }

                    if (nInsertLocation == -1 && cmdBarCtrl != null)
                    {
                        nInsertLocation = cmdBarCtrl.Parent.accChildCount;
                    }

                    if (cmdBar != null)
                    {
                        // The popup is added at the computed Before position and marked temporary.
                        cmdPopup = (CommandBarPopup)cmdBar.Controls.Add(MsoControlType.msoControlPopup, missing, missing, nInsertLocation, true);
                    }
                    else
                    {
                        cmdPopup = (CommandBarPopup)pCommandBar.Controls.Add(MsoControlType.msoControlPopup, missing, missing, nInsertLocation, true);
                    }
                    // Tag is set to the group Id so later Id lookups find this popup.
                    cmdPopup.Tag = wsGroup.Id;
                    cmdPopup.Caption = wsGroup.Label;
                    // DefaultIndex is applied with Move only when no anchor was named and it lies
                    // from 0 to one less than the control count.
                    if (wsGroup.InsertBeforeIdMso == null && wsGroup.InsertAfterIdMso == null && wsGroup.DefaultIndex >= 0 && wsGroup.DefaultIndex < cmdPopup.Parent.Controls.Count)
                    {
                        cmdPopup.Move(missing, wsGroup.DefaultIndex);
                    }
                }
                catch (Exception ex)
                {
                    // A failure after Add is logged but returns the popup as far as it was
                    // configured; a failure before it returns null.
                    _logEvent.LogWarningEvent("GetOrCreatePopupMenu: " + wsGroup.Id + " - " + ex.ToString());
                }
            }
            return cmdPopup;
        }

        // Get a menu button by IdMso, optionally within a group identified by IdMso
        public CommandBarButton InternalGetCommandBarButtonByIDMso(object groupIDMso, object IdMso)
        {
            if (IdMso == null)
            {
                return null;
            }

            // Always works from the host's main menu bar, never from a group's own toolbar.
            string sCmdBarName = "Menu Bar";
            CommandBar pCommandBar = null;
            CommandBarPopup cmdPopup = null;
            if (this.excelApplication != null)
            {
                sCmdBarName = "Worksheet Menu Bar";
            }
            try
            {
                // Same cache rule as GetOrCreatePopupMenu; on a name mismatch the lookup below
                // replaces the cached bar.
                if (_menubar != null && string.Compare(_menubar.Name, sCmdBarName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    pCommandBar = _menubar;
                }
            }
            catch
            {
                _menubar = null;
            }

            if (pCommandBar == null)
            {
                pCommandBar = this.GetCommandBar(sCmdBarName);
                _menubar = pCommandBar;
            }

            if (groupIDMso != null)
            {
                try
                {
                    cmdPopup = (CommandBarPopup)pCommandBar.Controls.Parent.FindControl(missing, groupIDMso, null, missing, missing);
                }
                catch (Exception)
                {
                    // This indexer fallback has no catch, so its failure reaches the caller.
                    cmdPopup = (CommandBarPopup)pCommandBar.Controls[groupIDMso];
                }
            }

            // With no groupIDMso cmdPopup is null, and the helper then returns null, so a group is
            // needed to find any button.
            CommandBarButton cmdButton = GetCommandBarButtonByIDMso(cmdPopup, IdMso);

            pCommandBar = null;
            cmdPopup = null;

            return cmdButton;
        }

        // get the IdMso button based on the Id
        private CommandBarButton GetCommandBarButtonByIDMso(CommandBarPopup oMenuPopup, Object IdMso)
        {
            if (IdMso == null)
            {
                return null;
            }
            CommandBarButton oBtn = null;

            if (oMenuPopup == null)
            {
                return null;
            }

            try
            {
                // Searches the popup's own sub-bar by built-in Id; with Recursive left at its
                // default, nested popups are not searched.
                oBtn = (CommandBarButton)oMenuPopup.CommandBar.FindControl(MsoControlType.msoControlButton, IdMso, missing, missing, missing);
            }
            catch (Exception ex)
            {
                _logEvent.LogWarningEvent("GetCommandBarButtonByIDMso: " + IdMso + " - " + ex.ToString());
                oBtn = null;
            }
            return oBtn;
        }

        // get the Id button based on the Id
        private CommandBarButton GetCommandBarButtonById(CommandBarPopup oMenuPopup, Object id)
        {
            if (id == null)
            {
                return null;
            }
            CommandBarButton oBtn = null;

            if (oMenuPopup == null)
            {
                return null;
            }
            try
            {
                // Matches on Tag, which AddCommandButton sets from the Id.
                oBtn = (CommandBarButton)oMenuPopup.CommandBar.FindControl(MsoControlType.msoControlButton, missing, id, missing, missing);
            }
            catch (Exception ex)
            {
                oBtn = null;
                _logEvent.LogWarningEvent("GetCommandBarButtonById: " + id + " - " + ex.ToString());
            }
            return oBtn;
        }

        // add a command button 
        private CommandBarButton AddCommandButton(CommandBarPopup oMenuPopup, Object Id, string sCaption, Object varBefore)
        {
            CommandBarButton oBtn = null;
            if (oMenuPopup == null)
            {
                return null;
            }
            try
            {
                // An existing button with this Tag is reused so repeated setup does not add
                // duplicates.
                oBtn = (CommandBarButton)oMenuPopup.CommandBar.FindControl(MsoControlType.msoControlButton, missing, Id, missing, missing);

                if (oBtn == null)
                {
                    // The Id is passed as the Parameter argument, varBefore sets the position, and
                    // true makes the button temporary.
                    oBtn = (CommandBarButton)oMenuPopup.CommandBar.Controls.Add(MsoControlType.msoControlButton, missing, Id, varBefore, true);
                }

                if (oBtn != null)
                {
                    oBtn.Caption = sCaption;
                    // The Tag needs to be set so that we can determine when the button is clicked 
                    oBtn.Tag = Id.ToString();
                    // Caption-only style, so the button shows its text rather than a face image.
                    oBtn.Style = MsoButtonStyle.msoButtonCaption;
                }
            }
            catch (Exception ex)
            {
                _logEvent.LogWarningEvent("AddCommandButton: " + Id + " - " + ex.ToString());
                oBtn = null;
            }
            return oBtn;
        }

        // create command button before this ID
        private CommandBarButton CreateButtonBeforeThisID(CommandBarPopup cmdPopup, string Id, string sCaption, string BeforeThisIDMso, int nDefaultIndex, bool beforeGroup, int nFaceID)
        {
            // The position defaults to nDefaultIndex and becomes the anchor's Index when found, so
            // the new button takes the anchor's slot; an anchor at 4 moves the new button to 4.
            int nLoc = nDefaultIndex;
            CommandBarButton oThisCB = this.GetCommandBarButtonByIDMso(cmdPopup, BeforeThisIDMso);
            if (oThisCB != null)
            {
                nLoc = oThisCB.Index;
            }
            CommandBarButton oIwos = this.GetCommandBarButtonById(cmdPopup, Id);
            // An existing button with this Tag is returned as it is, with no FaceId, group or
            // position update.
            if (oIwos == null)
            {
                try
                {
                    // AddCommandButton returns null on failure; the next line then throws and the
                    // catch logs it and returns null.
                    oIwos = this.AddCommandButton(cmdPopup, Id, sCaption, missing);
                    oIwos.FaceId = nFaceID;
                    oIwos.BeginGroup = beforeGroup;
                    // Moves only for positions from 0 to one less than the control count;
                    // otherwise the button stays where it was added.
                    if (nLoc < oIwos.Parent.Controls.Count && nLoc >= 0)
                    {
                        oIwos.Move(missing, nLoc);
                    }
                }
                catch (Exception ex)
                {
                    _logEvent.LogWarningEvent("CreateButtonBeforeThisID: " + ex.ToString());
                    oIwos = null;
                }
            }
            oThisCB = null;
            return oIwos;
        }

        // create command button after this ID
        private CommandBarButton CreateButtonAfterThisID(CommandBarPopup cmdPopup, string Id, string caption, string afterThisIdMso, int defaultIndex, bool beginGroup, int faceId)
        {
            CommandBarButton oIwos = null;
            CommandBarButton oThisCB = null;
            // The position is defaultIndex unless the anchor IdMso is found, then one past it; an
            // anchor at Index 2 gives 3.
            int nLoc = defaultIndex;
            try
            {
                if (afterThisIdMso != null)
                {
                    oThisCB = this.GetCommandBarButtonByIDMso(cmdPopup, afterThisIdMso);
                }
                if (oThisCB != null)
                {
                    nLoc = oThisCB.Index + 1;
                }
                oIwos = this.GetCommandBarButtonById(cmdPopup, Id);
                // Only a newly added button is moved; an existing one keeps its place.
                if (oIwos == null)
                {
                    oIwos = this.AddCommandButton(cmdPopup, Id, caption, missing);
                    if (nLoc < oIwos.Parent.Controls.Count && nLoc >= 0)
                    {
                        oIwos.Move(missing, nLoc);
                    }
                }
                // Unlike the before variant, FaceId and BeginGroup are refreshed on existing
                // buttons too, and a null or empty caption keeps the current one.
                if (oIwos != null)
                {
                    if (caption != null && caption.Length > 0)
                    {
                        oIwos.Caption = caption;
                    }
                    oIwos.FaceId = faceId;
                    oIwos.BeginGroup = beginGroup;
                }
            }
            catch (Exception ex)
            {
                _logEvent.LogWarningEvent("CreateButtonAfterThisID: " + Id + " - " + ex.ToString());
                oIwos = null;
            }
            oThisCB = null;
            return oIwos;
        }
    }
}
