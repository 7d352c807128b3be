using System;
using Com.Jaldenex.Worksite.iManExt2;
using weldaVo.Worksite.Common.EmailAssist;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using WorkSiteEmailManagement.Properties;
using iManExt2 = Com.Jaldenex.Worksite.iManExt2;
using iManExt = Com.Jaldenex.Worksite.iManExt;
using quadeZo = Interop.quadeZo;

namespace DalvaVel
{
	[ComVisible(false)]
	partial class CBrowseFolder  
	{	
		DMS m_oDms;
		Debug m_Log;		
		bool m_bBrowseCancelled;
		bool m_bOffSite;
        WindowWrapper m_oWnd;
        private Com.Jaldenex.WorkSite.weldaVo.IManObject m_oFilingFolder;
        RegistryHandler m_oRegistry;

		/// <summary>
		///  class c'tor
		/// </summary>
		/// <param name="oDms">WorkSite dms object</param>
		/// <param name="oLog">Debug log object</param>
		/// <param name="hWnd">OE window handle</param>
		/// <param name="oReg">Registry settings handler</param>
		public CBrowseFolder(weldaVo.Worksite.Common.EmailAssist.DMS oDms, 
            weldaVo.Worksite.Common.EmailAssist.Debug oLog, IntPtr hWnd, RegistryHandler oReg)
		{			
             m_oDms = oDms;
			 m_Log=oLog;
             m_oWnd = new WindowWrapper(hWnd);
            m_oRegistry = oReg;
		}

		/// <summary>
		///	Hide the picker window & avoid showing the cancel dialog
		/// </summary>
		/// <param name="pMyInterface">Interface pointer of iManExt2::BrowseCmd</param>
		private void browseCmd_OnCancel(object pMyInterface)
		{
			try
			{
				iManExt2.IManBrowseDlg3 oBrowseDlg = pMyInterface as iManExt2.IManBrowseDlg3;

				if(oBrowseDlg != null)
				{
					oBrowseDlg.CloseOnOK = true;
					//capture cancel action
					m_bBrowseCancelled= true;
				}
			}
			catch(Exception ex)
			{
				m_Log.Add(0,ex.Message + ex.StackTrace, "cmdBulkLoader.browseCmd_OnCancel");
			}
		}


		/// <summary>
		///	Set Document Profile information manually.	
		/// </summary>
		/// <param name="pMyInterface">Interface pointer of iManExt2::BrowseCmd</param>
		private void browseCmd_PostOnOK(object pMyInterface)
		{
			try
			{
				iManExt2.IManBrowseDlg3 oBrowseDlg = pMyInterface as iManExt2.IManBrowseDlg3;

				if(oBrowseDlg != null)
				{
					iManExt2.IManBrowseDlg oBrowseDlgGivenFolder = pMyInterface as iManExt2.IManBrowseDlg;
					object[] oarrSelectedObjects = oBrowseDlgGivenFolder.SelectedObjects as object[];

					if(oarrSelectedObjects !=null && oarrSelectedObjects.Length > 0)
					{
                        // The last entry of the selection is taken, so with several objects
                        // selected only the final one is considered for filing.
                        Com.Jaldenex.WorkSite.weldaVo.IManObject oIManObject = oarrSelectedObjects[oarrSelectedObjects.Length - 1] as Com.Jaldenex.WorkSite.weldaVo.IManObject;
						if(oIManObject != null)
						{
                            // Resolution happens before the refresh so a shortcut or workspace is
                            // mapped to its real target; a null result means no usable destination
                            // and drives the warning path below.
                            Com.Jaldenex.WorkSite.weldaVo.IManObject oIManDestinationObject = this.GetResolvedDestinationToImport(oIManObject);
							try
							{

								// Refreshing a folder fails when it no longer exists on the
								// server; that failure keeps the picker open instead of accepting
								// a stale folder.
								if(oIManObject is Com.Jaldenex.WorkSite.weldaVo.IManFolder)
								{
									Com.Jaldenex.WorkSite.weldaVo.IManFolder oIManFolder = (Com.Jaldenex.WorkSite.weldaVo.IManFolder) oIManObject;
									oIManFolder.Refresh();
								}
							}
							catch(Exception)
							{
								// Keeping CloseOnOK false leaves the dialog open so the user can
								// pick again; no warning is shown on this path.
								oBrowseDlg.CloseOnOK = false;
                                return;
							}
							// A null destination covers an offline or unresolvable shortcut, a
							// workspace with no default e-mail folder, and a default that is not
							// an IManFolder, such as a saved search.
							if(oIManDestinationObject == null)
							{
								// Means we are trying to import to an un-existing folder
                                Com.Jaldenex.WorkSite.weldaVo.IManObject oIManResolvedObject = ConvertFolderShortcut(oIManObject);
                                Com.Jaldenex.WorkSite.weldaVo.IManWorkspace oIManResolvedWorkSpace = oIManResolvedObject as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                                // Only a workspace gets the detailed message naming the configured
                                // save folder; any other unresolved object gets the generic one.
                                if (oIManResolvedWorkSpace != null)
                                {
                                    string sMsg = string.Format(Resources.DefaultEmailFolderNotFound, m_oRegistry.EmailSaveFolder, oIManResolvedWorkSpace.Name, oIManResolvedWorkSpace.Name);
                                    MessageBox.Show(sMsg, Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show(m_oWnd, Resources.msgMissingDefaultFolder, Resources.titleWorkSite);
                                }
                                oBrowseDlg.CloseOnOK = false;
							}
							else
							{
								if(oIManDestinationObject is Com.Jaldenex.WorkSite.weldaVo.IManFolder)
								{
									Com.Jaldenex.WorkSite.weldaVo.IManFolder oIManResolvedFolder = oIManDestinationObject as Com.Jaldenex.WorkSite.weldaVo.IManFolder;

                                    if (oIManResolvedFolder != null)
                                    {
                                        Com.Jaldenex.WorkSite.weldaVo.AccessRight accessRight = oIManResolvedFolder.EffectiveAccess;
                                        // Only read-write or full rights are accepted, since
                                        // filing writes into the folder; any lesser right keeps
                                        // the dialog open with a warning.
                                        if ((accessRight == Com.Jaldenex.WorkSite.weldaVo.AccessRight.imRightReadWrite) || (accessRight == Com.Jaldenex.WorkSite.weldaVo.AccessRight.imRightAll))
                                        {
                                            // This is the only place the chosen filing folder is
                                            // stored; cancel and every failed check leave it
                                            // unchanged.
                                            m_oFilingFolder = oIManDestinationObject as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                                            oBrowseDlg.CloseOnOK = true;
                                        }
                                        else
                                        {
                                            string sFolderPermissionMessage = string.Format(Resources.FolderPermissionWarningMessage, oIManResolvedFolder.Name);
                                            System.Windows.Forms.MessageBox.Show(sFolderPermissionMessage, Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                            oBrowseDlg.CloseOnOK = false;

                                        }
                                    }
									
								}
								
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Any unexpected error is logged only; CloseOnOK keeps whatever value it had.
				m_Log.Add(0,ex.Message + ex.StackTrace, "cmdBulkLoader.browseCmd_PostOnOK");
			}
		}

        /// <summary>
        /// Returns the folder to file into: shortcuts are resolved, and a workspace is replaced by
        /// its default e-mail folder. Any exception yields whatever was resolved so far, possibly
        /// null.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManObject GetResolvedDestinationToImport(Com.Jaldenex.WorkSite.weldaVo.IManObject imanObject)
        {
            Com.Jaldenex.WorkSite.weldaVo.IManObject imanDestinationObject = null;
            try
            {
                if (imanObject != null)
                {
                    imanDestinationObject = ConvertFolderShortcut(imanObject);
                    Com.Jaldenex.WorkSite.weldaVo.IManWorkspace oIMWorkSpace = imanDestinationObject as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                    if (oIMWorkSpace != null)
                    {
                        // A workspace itself is never the destination; when it has no usable
                        // default folder this returns null.
                        imanDestinationObject = GetDefaultFolderForWorkSpace(oIMWorkSpace);
                    }
                }

            }
            catch (System.Exception)
            {
            }
            return imanDestinationObject;
        }

        /// <summary>
        /// Method to get the default folder of an imanWorkSpace if it exists.
        /// </summary>
        /// <param name="imanWorkSpace">A Jaldenex.WeldaVo.IManObject object representing the DMS workspace whose default folder is to be resolved.</param>
        /// <returns>IManFolder object corresponding to the default folder for the workspace</returns>
        Com.Jaldenex.WorkSite.weldaVo.IManObject GetDefaultFolderForWorkSpace(Com.Jaldenex.WorkSite.weldaVo.IManObject imanWorkSpace)
        {
            Com.Jaldenex.WorkSite.weldaVo.IManObject imanDestinationObject = null;
            try
            {
                if (imanWorkSpace != null)
                {
                    // This is a helper method for the WorkSpace selection firing. Should be handled only for WorkSpace

                    Com.Jaldenex.WorkSite.weldaVo.IManObject imanResolvedWorkspace = ConvertFolderShortcut(imanWorkSpace);
                    Com.Jaldenex.WorkSite.weldaVo.IManWorkspace oIMWorkSpace = imanResolvedWorkspace as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                    if (oIMWorkSpace != null)
                    {
                        // The command reads the workspace under the destination key and writes its
                        // result under the "new" key; both names must match what the command
                        // expects.
                        string destinationObjectKey = Constants.DESTINATIONOBJECT; // Destination Object always IManWorkspace
                        string newDestinationObjectKey = "NewDestinationObject"; // "New" as in new destination object

                        // Create the quadeZo.ICommand object to get the folder
                        quadeZo.ICommand GetDefaultEmailFolderCommand = new quadeZo.GetDefaultEmailFolderCmdClass();

                        iManExt.IContextItems spContext = (iManExt.IContextItems)new iManExt.ContextItemsClass();
                        spContext.Add(destinationObjectKey, oIMWorkSpace); // Put workspace in map with destination key

                        // Execute GetDefaultFolder
                        GetDefaultEmailFolderCommand.Initialize(spContext as quadeZo.IContextItems);
                        // Update runs before Execute, matching the command lifecycle the mail
                        // extension uses.
                        GetDefaultEmailFolderCommand.Update();
                        GetDefaultEmailFolderCommand.Execute();

                        // Retrieve the folder from the map.
                        object obj = null;
                        // A missing result key leaves obj null instead of throwing.
                        ExtractContextItem(spContext as iManExt.ContextItems, newDestinationObjectKey, ref obj);
                            //the default "folder" may be a saved search object which we dont want to save to.

                            if(obj != null)
                            {   Com.Jaldenex.WorkSite.weldaVo.IManFolder imanResolvedDestinationFolder = obj as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                                // Non-folder results, such as a saved search, are dropped so
                                // nothing is filed into them.
                                if (imanResolvedDestinationFolder != null)
                            {   imanDestinationObject = imanResolvedDestinationFolder;
                            }
                                }
                            else
                            {   imanDestinationObject = null;
                        }
                    }

                }

            }
            catch (System.Exception ex)
            {
                m_Log.Add(0, ex.Message + ex.StackTrace, "cmdBulkLoader.GetDefaultFolderForWorkSpace");
            }
            return imanDestinationObject;
        }

        /// <summary>
        /// Leaves obj unchanged when the key is absent or the lookup throws, so callers should pass
        /// in null to detect a miss.
        /// </summary>
        public static void ExtractContextItem(iManExt.ContextItems spContext, string name, ref object obj)
        {
            try
            {
                obj = ((iManExt.IContextItems)spContext).Item(name);
            }
            catch
            {
                // Blank catch as this would fail if key not present in map
                // There's no need to let the caller know
            }
        }

        /// <summary>
        /// This is a helper method to convert folders shortcuts to folders. It resolves the shortcuts & returns folders while
        /// leaving other object types unmodified.
        /// </summary>
        /// <param name="imanObject">A Jaldenex.WeldaVo.IManObject object to be converted</param>
        /// <returns>Jaldenex.WeldaVo.IManObject object which has been converted (if required)</returns>
        public static Com.Jaldenex.WorkSite.weldaVo.IManObject ConvertFolderShortcut(Com.Jaldenex.WorkSite.weldaVo.IManObject imanObject)
        {
            // Null is returned for an offline shortcut, a failed resolve, or any exception;
            // non-shortcut objects, including null input, pass through unchanged.
            Com.Jaldenex.WorkSite.weldaVo.IManObject imanResolvedObject = null;
            try
            {
                Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut imanFolderShortcut = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                if (imanFolderShortcut != null)
                {
                    // Do not try to resolve if the folder is offline
                    Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut oIManFolderShortcut = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                    // An offline shortcut is not resolved, so the result stays null and callers
                    // treat the target as missing.
                    if (oIManFolderShortcut != null && !oIManFolderShortcut.Offline)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.IManFolder oIManFolder = oIManFolderShortcut.Resolve();

                        imanResolvedObject = oIManFolder;
                    }
                }
                else
                {
                    // Not a folder shortcut, no need of any conversion
                    imanResolvedObject = imanObject;
                }
            }
            catch
            {
                // Empty catch, cannot resolve shortcuts
            }
            return imanResolvedObject;
        }
	}
}
