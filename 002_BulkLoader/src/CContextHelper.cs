using System;
using System.Collections.Generic;

using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Runtime.InteropServices;

namespace BulkLoader
{
    /// <summary>
    /// This class will help get the context items out of IManExt.
    /// A new feature was added to allow the caller (Outlook Add-In)
    /// to pass in a destination as either a Moniker or already instantiate
    /// IManObject. If the caller (Outlook) passes in a moniker, we need
    /// 
    /// to get that IManObject and pass that object off to EMF + Server. The
    /// object we no longer need to reinstantiate since outlook should have a
    /// valid object reference. This helper class now reads the same action
    /// line object (which is passed in as a string. We need to pick that
    /// object off and pass it to cDestination. cDestination will be then
    /// use ObjectFromObjectMoniker to return to us the IManObject we need.
    /// </summary>
    public class cContextHelper
    {
        #region private members
        private ContextItems m_contextItems;
        private List<DispatchWrapper> m_nrtSessionsList = new List<DispatchWrapper>();
        private Debug m_oLog = Debug.SingletonDebug();

        private object m_oMailItem;          // This can contain several types of messages
        private object m_offsiteDMS;
        private bool m_bIsMoveOperation;
        private bool m_bIsFileAsPrivate;
        private bool m_bInOffSiteMode;
        private bool m_bIsPrinting;
        private NRTDMS m_oNRTDMS;            // this is the online DMS that we got from EAI (IManExt)
        private NRTSessions m_oNRTSessions;  // the sessions (this is online sessions)
        private IManObject m_oDest;
        private HandleHolder m_oParentWindow;
        private Microsoft.Office.Interop.Outlook.Application m_oOutlookApp;
        private zalneLio.efsBusinessObject m_oEFS;
        private String m_sMessageSavedLocation = String.Empty;
        private string m_ignoreEmailAddress = "";

        const string BULK_LOADER_CONTEXT_HELPER = "cContextHelper";
        #endregion

        #region constructor

        public cContextHelper(ref ContextItems oContext)
        {
            m_contextItems = oContext;
            LoadValues();
            m_oLog.Add(Debug.LevelValues.INFORMATION, "cContextHelper.Constructor called", BULK_LOADER_CONTEXT_HELPER);
        }

        #endregion

        #region simple properties

        public Microsoft.Office.Interop.Outlook.Application OutlookAppObj
        {
            get { return m_oOutlookApp; }
        }

        public zalneLio.efsBusinessObject EFSObject
        {
            get { return m_oEFS; }
        }


        public HandleHolder ParentWindow
        {
            get { return m_oParentWindow; }
        }

        public List<DispatchWrapper> SelectedNRTSessionsList()
        {
            // Built on first use; with no connected sessions it stays empty and is rebuilt on
            // every call.
            if (0 == m_nrtSessionsList.Count)
                ConstructSelectedNRTSessionsList();

            return m_nrtSessionsList;
        }

        public IManObject DestinationObject
        {
            get { return m_oDest; }
        }

        public IManDMS OffSiteDMS
        {
            get { return (IManDMS)m_offsiteDMS; }
        }

        public object Mailitem
        {
            get { return m_oMailItem; }
        }

        /// <summary>
        /// Gathers the non-empty "Email Domain" value of every connected session; any error returns
        /// what was gathered so far.
        /// </summary>
        public List<string> EMailDomains()
        {
            IManSessions oSessions = null;
            List<string> oDomains = new List<string>();

            try
            {
                oSessions = (IManSessions)m_oNRTSessions;
                if (oSessions != null)
                {
                    foreach (IManSession oSession in oSessions)
                    {
                        if (oSession.Connected)
                        {
                            String emailDomain = oSession.ConfigurationData.ItemByName("Email Domain").Value;                            
                            if (emailDomain != "")
                                oDomains.Add(emailDomain);
                        }
                    }
                }
            }
            catch (Exception)
            {
                //
                // eat it
                //
            }

            return oDomains;
        }

        public String MessageSavedLocation
        {
            get { return m_sMessageSavedLocation; }
        }

        public String IgnoreEmailAddress
        {
            get { return m_ignoreEmailAddress; }
        }

        public bool IsSingleMessageMode()
        {
            // Single-message mode holds when a mail item was passed or a saved message path was
            // supplied.
            return null != m_oMailItem || String.Empty != m_sMessageSavedLocation;
        }
        public bool DoPrint
        {
            get { return m_bIsPrinting; }
        }
        public bool InOffSiteMode
        {
            get { return m_bInOffSiteMode; }
        }
        public bool IsMoveOperation
        {
            get { return m_bIsMoveOperation; }
        }
        public bool FileAsPrivate
        {
            get { return m_bIsFileAsPrivate; }
        }

        public bool Docket { get; set; }

        public NRTDMS NRTDMS
        {
            get { return m_oNRTDMS; }
        }

        public bool HasDestination
        {
            get { return (m_oDest != null); }
        }

        public NRTSessions NRTSessions
        {
            get { return m_oNRTSessions; }
        }
        #endregion

        #region general methods

        /// <summary>
        /// This method will check for a connected online session. If any
        /// of the sessions is within the list, it returns true.
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            bool blnConnected = false;

            m_oLog.Add(Debug.LevelValues.INFORMATION, "CmdBulkLoader.IsConnected: begin", "CmdBulkLoader");

            try
            {
                if (m_oNRTDMS != null)
                {
                    NRTSessions oNRTSession = ((INRTDMS3)m_oNRTDMS).Sessions;
                    if (oNRTSession != null)
                    {
                        for (int i = 1; i <= ((INRTSessions)oNRTSession).Count; i++)
                        {
                            NRTSession oOneNRTSession = ((INRTSessions)oNRTSession).Item(i) as NRTSession;
                            if ((null != oOneNRTSession) && ((INRTSession2)oOneNRTSession).Connected)
                            {
                                blnConnected = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //
                // eat it
                //
            }

            m_oLog.Add(Debug.LevelValues.INFORMATION, "CmdBulkLoader.IsConnected: end", "CmdBulkLoader");

            return blnConnected;
        }

        public void SetRefreshFlag(bool bRefresh)
        {
            try
            {
                // Removes any earlier value first, because adding a name that already exists may
                // fail; a missing item throws and is ignored.
                m_contextItems.Remove(Constants.IManExt_Refresh);
            }
            catch
            {
                // nada
            }
            m_contextItems.Add(Constants.IManExt_Refresh, bRefresh);
        }


        private bool IsMobileModeDMS(NRTDMS oDMS)
        {
            if (oDMS.GetType().ToString() == "Com.Jaldenex.MobileMode.DMS")
                return true;
            else
                return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Load the values needed from the context activex object
        /// </summary>
        private void LoadValues()
        {
            // The sessions are read from the DMS, so the DMS must be loaded before anything that
            // depends on the sessions.
            m_oNRTDMS = GetNRTDMS();
            if (null != m_oNRTDMS)
                m_oNRTSessions = ((INRTDMS3)m_oNRTDMS).Sessions;

            m_oDest = GetDestinationContextItem();
            m_oParentWindow = GetParentWindow();

            m_oOutlookApp = GetOutlookAppObj();
            GetEFSObj();

            Helper.ExtractContextItem(m_contextItems, Constants.MAILITEM, ref m_oMailItem);
            Helper.ExtractContextItem(m_contextItems, Constants.OFFSITEDMS, ref m_offsiteDMS);
            m_bIsMoveOperation = Helper.ExtractBooleanValueFromContextItem(m_contextItems, "IsMoveOperation", false);
            m_bIsFileAsPrivate = Helper.ExtractBooleanValueFromContextItem(m_contextItems, Constants.IMANEXT_FILE_AS_PRIVATE, false);
            // The current field value is the default, which is false at construction.
            m_bInOffSiteMode = Helper.ExtractBooleanValueFromContextItem(m_contextItems, Constants.OFFSITE, m_bInOffSiteMode);
            if (!m_bInOffSiteMode && null != m_oNRTDMS)
                m_bInOffSiteMode = IsMobileModeDMS(m_oNRTDMS);

            m_bIsPrinting = Helper.ExtractBooleanValueFromContextItem(m_contextItems, Constants.ISPRINTING, false);

            //
            // Garbage-in, garbage-out again in the name of backward compatability
            //
            object o = null;
            Helper.ExtractContextItem(m_contextItems, "MessageSavedLocation", ref o);
            if (null != o)
                m_sMessageSavedLocation = o.ToString();

            Docket = Helper.ExtractBooleanValueFromContextItem(m_contextItems, Constants.CUSTOM25, false);

            object ignoreMailTextO = null;
            Helper.ExtractContextItem(m_contextItems, "IgnoreEmailAddress", ref ignoreMailTextO);
            if (null != ignoreMailTextO)
                m_ignoreEmailAddress = ignoreMailTextO.ToString();

            LogValues();
        }

        /// <summary>
        /// This method uses the cDebugHelper to write out the supplied
        /// object pointer and its name to the debug log.
        /// </summary>
        /// <param name="oObj"></param>
        /// <param name="sObjectName"></param>
        private void LogIsObject(object oObj, string sObjectName)
        {
            m_oLog.LogIsObject(oObj, sObjectName, BULK_LOADER_CONTEXT_HELPER);
        }

        /// <summary>
        /// This method uses the cDebugHelper to write out the supplied
        /// boolean and its name to the debug log.
        /// </summary>
        /// <param name="oObj"></param>
        /// <param name="sObjectName"></param>
        private void LogBool(bool bValue, string sBoolName)
        {
            m_oLog.Add(Debug.LevelValues.INFORMATION, sBoolName + ":" + bValue, BULK_LOADER_CONTEXT_HELPER);
        }

        /// <summary>
        /// This method will log the key values
        /// </summary>
        private void LogValues()
        {
            LogIsObject(m_oNRTDMS, "NRTDMS object");
            LogIsObject(m_oDest, "cDestination item");
            LogIsObject(m_oParentWindow, "ParentWindow");
            LogIsObject(m_oOutlookApp, "Outlook App object");
            LogIsObject(m_oMailItem, "MailItem object");
            LogIsObject(m_offsiteDMS, "OffSite DMS");

            LogBool(m_bIsMoveOperation, "IsMoveOperation");
            LogBool(m_bIsFileAsPrivate, "IsFileAsPrivate");
            LogBool(m_bIsPrinting, "IsPrinting");
            LogBool(m_bInOffSiteMode, "InOffSiteMode");
        }

        /// <summary>
        /// This method will return the Outlook.Application object
        /// that is passed to us. We will need it for the BulkMailItem
        /// for reading properties off the outlook object.
        /// </summary>
        /// <returns></returns>
        private Microsoft.Office.Interop.Outlook.Application GetOutlookAppObj()
        {
            object oApp = null;
            Microsoft.Office.Interop.Outlook.Application app = null;

            try
            {
                Helper.ExtractContextItem(m_contextItems, "OutlookApp", ref oApp);

                if (oApp != null )
                    app = oApp as Microsoft.Office.Interop.Outlook.Application;
            }
            catch
            {
                //
                // We don't care if any error is generated. If this fails, we are stuck!
                //
            }

            return app;
        }

        private void GetEFSObj()
        {
            object o = null;

            try
            {
                Helper.ExtractContextItem(m_contextItems, "ZalneLioObject", ref o);

                if (o != null)
                    m_oEFS = o as zalneLio.efsBusinessObject;
            }
            catch
            {
                //
                // We don't care if any error is generated. If this fails, we are stuck!
                //
            }

        }

        /// <summary>
        /// This function will read out the window handle from the browse dlg.
        /// Each dlg needs to call their owner's method for setting their
        /// parent window's handle. One instance would be the EAIBrowse dlg...
        /// </summary>
        /// <returns></returns>
        private HandleHolder GetParentWindow()
        {
            HandleHolder oHolder = null;
            try
            {
                // The parent window is stored as an IntPtr; a missing or differently typed item is
                // logged and yields null.
                IntPtr oValue = (IntPtr)((IContextItems)m_contextItems).Item(Constants.ParentWindow);
                oHolder = new HandleHolder(oValue);
            }
            catch (Exception ex)
            {
                m_oLog.Add(Debug.LevelValues.INFORMATION, "Exception: " + ex.Message, "cContextHelper.GetParentWindow");
            }

            return oHolder;
        }

        /// <summary>
        /// Wrapper method around Helper.ExtractContextItem().
        /// </summary>
        /// <param name="sContextItemName"></param>
        /// <param name="oValue"></param>
        /// <returns></returns>
        public bool GetValue(string sContextItemName, ref object oValue)
        {
            return Helper.ExtractContextItem(m_contextItems, sContextItemName, ref oValue);
        }

        /// <summary>
        /// This function will look in the context structure for the destination
        /// that was filed via the URL Action Line. It will try to pick off 
        /// the destination object or it will try to pickup the Destination moniker.
        /// If both are not found we return, returning a "null" value...
        /// </summary>
        /// <returns></returns>
        private IManObject GetDestinationContextItem()
        {
            IManObject oIMan = null;
            object o = null;

            //
            // get destination that was passed (if any) to filing system
            //
            Helper.ExtractContextItem(m_contextItems, Constants.IMANDESTINATIONOBJECT, ref o);

            // The IMan destination item is preferred; the general destination item is read only
            // when the first is absent.
            if (o == null)
            {
                //
                // if we didn't get an iman destination object
                // then check to see if we have a destination object
                // sometimes this will be a moniker, sometimes not...
                //
                Helper.ExtractContextItem(m_contextItems, Constants.DESTINATIONOBJECT, ref o);
            }

            //
            // If we found something, it will be a moniker or an Iman object
            //
            if (o != null)
            {
                // A moniker string fails this cast, so only an actual IManObject is returned,
                // otherwise null.
                oIMan = o as IManObject;
            }
            return oIMan;
        }

        /// <summary>
        /// This function will construct a list of dispatchable objects that
        /// can be passed to other wrapper classes. The context should contain
        /// a NRTDMS object which has all the sessions that exist at the time
        /// that this object was handed to us.
        /// </summary>
        private void ConstructSelectedNRTSessionsList()
        {
            if (m_oNRTSessions != null)
            {
                foreach (NRTSession s in (INRTSessions)m_oNRTSessions)
                {
                    //
                    // Only add connected sessions to the list that we will send to the
                    // browse engine. This way, only the sessions that the user sees in
                    // explorer (and not the disconnected ones) are included in the search.
                    //
                    if ((null != s) && ((INRTSession2)s).Connected)
                        m_nrtSessionsList.Add(new DispatchWrapper(s as object));
                }
            }
        }

        /// <summary>
        /// This method will return the work NRTDMS object that
        /// has been passed to us in the IContextItems structure.
        /// </summary>
        /// <returns></returns>
        private NRTDMS GetNRTDMS()
        {
            object oDMS = null;
            NRTDMS oNDMS = null;
            IManDMS oIManDMS = null;

            Helper.ExtractContextItem(m_contextItems, "NRTDMS", ref oDMS);


            //
            // Garbage-in, garbage-out!
            //
            oNDMS = (NRTDMS)oDMS;
            // Falls back to the IMANDMS item when NRTDMS is missing; both casts throw if the items
            // hold other types.
            if (null == oNDMS)
            {
                Helper.ExtractContextItem(m_contextItems, "IMANDMS", ref oDMS);                
                oIManDMS = (IManDMS)oDMS;
                if (null != oIManDMS)
                {
                    //
                    // Garbage-in, garbage-out!
                    // NRTDMS should cast to IManDMS, but they didn't declare IManDMS inheritance - level below!
                    //
                    oNDMS = (NRTDMS)oIManDMS;
                }
            }
            
            return oNDMS;
        }

        #endregion
    }
}
