/*
 * Bundles the sessionless additional properties with the collection of per-session settings, and
 * fans each load or save out to both, always properties first and sessions second. Callers persist
 * or refresh the whole settings tree through this one object.
 */
using System;
using System.Collections.Generic;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Db;

namespace Com.Jaldenex.MobileMode
{
    #region DMSSettings
    [Serializable]
    class DMSSettings
    {
        private AdditionalPropertiesSettings m_AdditionalProperties;
        private SessionsSettings m_Sessions;

        internal DMSSettings()
        {
            m_AdditionalProperties = new AdditionalPropertiesSettings();
            m_Sessions = new SessionsSettings();
        }

        internal AdditionalPropertiesSettings AdditionalProperties { get { return m_AdditionalProperties; } }
        internal SessionsSettings Sessions { get { return m_Sessions; } }

        internal void SaveToOffline()
        {
            m_AdditionalProperties.SaveToOffline_Sessionless();
            m_Sessions.SaveToOffline();
        }

        internal void LoadFromOffline()
        {
            m_AdditionalProperties.LoadFromOffline_Sessionless();
            m_Sessions.LoadFromOffline();
        }

        /// <summary>
        /// The protocol version goes only to the properties and the name list only to the sessions,
        /// which clear themselves and rebuild one entry per name.
        /// </summary>
        internal void LoadFromOnline(List<string> sessionNames, string strProtocolVersion_)
        {
            m_AdditionalProperties.LoadFromOnline(strProtocolVersion_);
            m_Sessions.LoadFromOnline(sessionNames);
        }
    }
    #endregion
}
