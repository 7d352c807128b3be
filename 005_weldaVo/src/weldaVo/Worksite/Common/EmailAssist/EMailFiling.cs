using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/*
 * EmailFiling.cs - defines the entry point for EmailAssist automation.  The interface IEMAILFILING
 *                  is provided for automation through VBA and .NET applications.  For information on
 *                  IEMAILFILING see EmailFilingAutomation.cs
 */

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// EMailFiling implements the IEMAILFILING interface
    /// </summary>
    [Serializable(),
     ComVisible(true), ComDefaultInterface(typeof(IEMailFiling)),
     GuidAttribute("9677AB87-AA25-44bc-B1FB-6B562FF17E53")]
    public class EMailFiling : StandardOleMarshalObject, IEMailFiling
    {
        internal string _licenseKey = "LICENSE-KEY-PLACEHOLDER";

        private Connect m_oConnect;

        private WorkSiteEmailManagement.EMMAutomation m_EMToolbarAutomation;

        private bool _validKey;

        /// <summary>
        /// Set the EMM == will setup the Connect class control object pointer
        /// </summary>
        public object EMM
        {
            set
            {
                // The cast throws InvalidCastException if the value is not a Connect, and a null
                // value clears the connection.
                this.m_oConnect = (Connect)value;

                // The automation object may already exist when EMM is set later, so it is
                // repointed to keep it on the same Connect.
                if (this.m_EMToolbarAutomation != null)
                {
                    this.m_EMToolbarAutomation._connect = this.m_oConnect;
                }
            }
        }

        /// <summary>
        /// Will call the toolbars email filing method
        /// </summary>
        /// <param name="oObject"></param>
        public void EmailFiling(Object oObject)
        {
            // The cast throws if the argument is not a ribbon control. If EMM is unset, the call
            // does nothing.
            Microsoft.Office.Core.IRibbonControl oIRibbonControl = ((Microsoft.Office.Core.IRibbonControl)oObject);

            if (m_oConnect != null)
            {
                m_oConnect.EmailFiling(oIRibbonControl);
            }
        }

        /// <summary>
        /// Initializes the Email Assist Framework
        /// </summary>
        public void Initialize(string key)
        {
            try
            {
                // validate the key to be sure someone is using defined code
                if (String.CompareOrdinal(_licenseKey, key) == 0)
                {
                    this._validKey = true;
                }

                // If EMM is not set yet, Automation is not switched on here, and setting EMM later
                // does not switch it on.
                if ((this._validKey) && (m_oConnect != null))
                {
                    m_oConnect.Automation = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the COM object that will allow email automation to occur
        /// called from IEMAILFILING -returns IEMMAUTOMATION
        /// </summary>
        public WorkSiteEmailManagement.IEMMAutomation EMToolbarAutomation()
        {
            // Automation is handed out only after Initialize accepted the key. Otherwise any
            // cached object is dropped and null is returned, so callers must check for null.
            if (this._validKey)
            {
                if (this.m_EMToolbarAutomation == null)
                {
                    this.m_EMToolbarAutomation = new WorkSiteEmailManagement.EMMAutomation();
                }
                if (this.m_EMToolbarAutomation != null)
                {
                    // The connection is reassigned on every call because EMM may have been set
                    // after the object was created.
                    this.m_EMToolbarAutomation._connect = this.m_oConnect;
                }
            }
            else
            {
                this.m_EMToolbarAutomation = null;
            }
            return this.m_EMToolbarAutomation;
        }
    }

    /// <summary>
    /// Class used to signal to calling applications that a monitored session has either been
    /// added through the SessionChange event or removed from one. Use the SessionAdded property 
    /// to determine what change occurred.
    /// </summary>
    public partial class SessionChangedEventArgs : EventArgs
    {

        public bool SessionAdded
        {
            get
            {
                return this.bResult;
            }
        }

    }
}
