using Com.Jaldenex.Worksite.iManExt2;
using System;
using System.Linq;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;


namespace BulkLoader
{
    /// <summary>
    /// This class will create a browse command object. It will also take
    /// another class (which should implement IManext2Events interface) and
    /// hook up the pre and post processing events that the class defines.
    /// </summary>
    partial class cBrowseCmdWrapper
    {
        #region Private Members

        bool bCancelClicked;
        cDestination m_oDestination;
        HandleHolder m_oParentWindow;
        cDestination m_oPostonOK_RetrievedDestination;

        Debug m_log = Debug.SingletonDebug();

        #endregion

        #region Constructor

        public cBrowseCmdWrapper(HandleHolder oParentWindow)
        {
            m_oParentWindow = oParentWindow;
        }

        #endregion

        #region Simple properties

        public bool CancelClicked
        {
            get { return bCancelClicked; }
        }

        public cDestination Destination
        {
            get { return m_oDestination; }
        }

        #endregion

        #region ShowBrowse

        /// <summary>
        /// This method will show the browse dlg and return the destination
        /// </summary>
        /// <param name="oContextHelper"></param>
        /// <param name="oOptions"></param>
        /// <param name="oDestination">prior destination - may be null</param>
        /// <returns></returns>
        public cDestination ShowBrowseDlg(
            cContextHelper oContextHelper,
            RegistryHelper oOptions,
            cDestination oDestination)
        {
            m_log.Add(Debug.LevelValues.INFORMATION, "ShowBrowseDlg called", "cBrowseCmdWrapper");

            while (!bCancelClicked && (oDestination == null || !Helper.IsDestinationValid(oDestination)))
            {
                oDestination = ShowEAIBrowseDlg(m_oParentWindow, oOptions, oContextHelper, oDestination);
            }
            m_oDestination = oDestination;
            return oDestination;
        }

        /// <summary>
        /// This method will show the IManBrowseDlg. After the dlg has been
        /// shown, the user will have selected a destination.
        /// </summary>
        /// <param name="oParentWindow"></param>
        /// <param name="oOptions"></param>
        /// <param name="oContextHelper"></param>
        /// <param name="oInitialDestination"></param>
        /// <returns></returns>
        private cDestination ShowEAIBrowseDlg(
            HandleHolder oParentWindow,
            RegistryHelper oOptions,
            cContextHelper oContextHelper,
            cDestination oInitialDestination)
        {
            IManObject oObj = null;
            cDestination oDestination = null;

            //
            // create the browse cmd object, the browse dlg (browse engine)
            // is displayed when this object is executed.
            //
			ICommand browseCmd = GetBrowseCmd(oOptions, oContextHelper);
            //
            // create parameters to be sent to the dlg
            //
            ContextItems oContextItems = new ContextItemsClass();
            oContextItems.Add(Constants.SelectedNRTSessions, oContextHelper.SelectedNRTSessionsList().ToArray());
            oContextItems.Add(Constants.ParentWindow, oParentWindow);

            //
            // Show the dlg
            //
            int[] v = { 32, 24, 55, 141 };
            
            // These are object type codes passed straight to the browse command to restrict what
            // can be selected.
            oContextItems.Add(Constants.IManExt2_BrowseCmd_SelectableObjectTypes, v);
            oContextItems.Add(Constants.IManExt2_BrowseCmd_WindowTitle, 
                Helper.GetResource(BulkLoader.Properties.BulkLoaderLocalizableResources.SELECT_DESTINATION)); 
            oContextItems.Add(Constants.IManExt2_MultiFileSelection, false);
            oContextItems.Add(Constants.IManExt2_BrowseCmd_OkButtonCaption, 
                Helper.GetResource(BulkLoader.Properties.BulkLoaderLocalizableResources.SELECT));
            oContextItems.Add(Constants.IManExt2_BrowseCmd_CancelButtonCaption, 
                Helper.GetResource(BulkLoader.Properties.BulkLoaderLocalizableResources.CANCEL)); 
            
            // Opens the dialog at the previous destination so a rejected choice does not make the
            // user browse from the start again.
            if (oInitialDestination != null)
                oContextItems.Add(Constants.IMANEXT2_DEFAULTLOCATION, oInitialDestination.DestinationAsMonikerPath);

            browseCmd.Initialize(oContextItems);
            browseCmd.Execute();

            //
            // did the user select OK?
            //
            if (m_oPostonOK_RetrievedDestination != null)
            {
                oDestination = m_oPostonOK_RetrievedDestination;
            }
            else
            {
                oObj = GetDestinationContextItem(oContextItems);
                // No selected object is treated as a cancel, which ends the caller's loop.
                if (null == oObj)
                    bCancelClicked = true;
                else if (!bCancelClicked)
                {
                    //
                    // return an cDestination object
                    //
                    cDestination oTempDestination = Helper.GetDestination(oObj, oParentWindow, true);
                    if (oTempDestination.Valid)
                        oDestination = oTempDestination;
                }
            }
            return oDestination;
        }

        //
        // get the selection from the context object 
        // that is returned by the Browse command
        //
        private IManObject GetDestinationContextItem(ContextItems oContext)
        {
            IManObject oObj = null;
            try
            {
                object o = null;

                //
                // Careful! The IManExt2 browse command stores it's context value in a different context item!
                //
                Helper.ExtractContextItem(oContext, Constants.IMANEXT2_BROWSECMD_SELECTED_OBJECTS, ref o);
                if (o != null)
                {
                    object[] objs = (object[])o;
                    // Uses the lower bound because COM SAFEARRAYs may not start at index zero.
                    oObj = objs[objs.GetLowerBound(0)] as IManObject;
                }
            }
            catch
            {
                // nada
            }
            return oObj;
        }

        //
        // get the selected item from a browse dlg
        //
        private IManObject GetSelectionFromDlg(object oDlg)
        {
            IManObject oObj = null;
            try
            {
                object[] oSelection = (object[])((IManBrowseDlg)oDlg).SelectedObjects;
				if (null != oSelection)
					oObj = oSelection[0] as IManObject;
            }
            catch
            {
                // nada
            }
            return oObj;
        }

        private void SetCloseOnOK(object oDlg, bool bValue)
        {
            try
            {
                ((IManBrowseDlg3)oDlg).CloseOnOK = bValue;
            }
            catch
            {
                // nada
            }
        }

        /// <summary>
        /// Get the proper cmd object depending upon what the user has
        /// specified in their registry
        /// </summary>
        /// <param name="oOptions"></param>
        /// <returns></returns>
        private ICommand GetBrowseCmd(RegistryHelper oOptions, cContextHelper oContextHelper)
        {
            ICommand oCmd = null;
            // Falls back to the standard IManExt2 browse command when custom commands are off, no
            // name is set for this mode, or creation fails.
            string sCmdName = "";

            if (oOptions.UseCustomCmds)
            {
                sCmdName = oOptions.GetCustomBrowseCmdByMode(oContextHelper.InOffSiteMode);
                if (sCmdName != "")
                    oCmd = Helper.CreateCmd(sCmdName);
            }

            if (null == oCmd)
                oCmd = new Com.Jaldenex.Worksite.iManExt2.IManBrowseCmdClass();

            AddEventHandlers(oCmd);
            return oCmd;
        }
        void browseCmd_OnCancel(object pMyInterface)
        {
            bCancelClicked = true;
            // Lets the dialog close on cancel even if an earlier invalid choice turned close-on-OK
            // off.
            SetCloseOnOK(pMyInterface, true);
        }
        void browseCmd_PostOnOK(object pMyInterface)
        {
            try
            {
                m_log.Add(Debug.LevelValues.INFORMATION, "browseCmd_PostOnOK called", "cBrowseCmdWrapper");

                IManObject oIManObj = GetSelectionFromDlg(pMyInterface);
                if (oIManObj != null)
                {
                    cDestination oDestination = Helper.GetDestination(oIManObj, m_oParentWindow, true);
                    if (oDestination.Valid)
                    {
                        SetCloseOnOK(pMyInterface, true);
                        m_oPostonOK_RetrievedDestination = oDestination;
                    }
                    else
                    {
                        // Keeps the dialog open when the chosen object does not give a valid
                        // destination.
                        SetCloseOnOK(pMyInterface, false);
                    }
                }
            }
            catch (Exception ex)
            {
                m_log.Add(Debug.LevelValues.ERROR, ex.Message, "cmdBulkLoader.browseCmd_PostOnOK");
            }
        }
        #endregion
    }
}
