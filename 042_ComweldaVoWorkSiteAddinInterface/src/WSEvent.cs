/*
 * Holds one event binding: an event identifier, the action to run and an optional assembly name,
 * each trimmed on the way in, with null kept as null.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using WeldaVo;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    [Serializable]
    [ComVisible(true),
    ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSEvent"),
    ClassInterface(ClassInterfaceType.None),
    DefaultMember("EventId"),
    System.Runtime.InteropServices.Guid("69C098BF-E20B-4020-911F-65D313ECDAF7")
    ]
    public sealed class WSEvent : IWSEvent
    {
        string m_eventId;
        string m_onAction;
        string m_assemblyName;

        //===================================================================
        public WSEvent()
        {
            m_eventId = null;
            m_onAction = null;
            m_assemblyName = null;
        }

        //===================================================================
        public WSEvent(string EventId, string OnAction, string AssemblyName)
        {
            // If either EventId or OnAction is null or empty, nothing is stored, so all three
            // fields stay null, AssemblyName included.
            if (string.IsNullOrEmpty(EventId) || string.IsNullOrEmpty(OnAction))
            {
                return;
            }
            m_eventId = EventId.Trim();
            m_onAction = OnAction.Trim();
            // AssemblyName may be null; only a non-null value is trimmed, e.g. " Lib " becomes
            // "Lib".
            m_assemblyName = (AssemblyName==null)? AssemblyName : AssemblyName.Trim();
        }

        //===================================================================
        public string EventId
        {
            get { return m_eventId;}
            // The setter trims but does not reject an empty value; WSEvents.Add ignores events
            // whose EventId is null or empty.
            set { m_eventId=(value==null)? value:value.Trim(); }
        }

        //===================================================================
        public string OnAction
        {
            get { return m_onAction;}
            set { m_onAction=(value==null)? value:value.Trim(); }
        }

        //===================================================================
        public string AssemblyName
        {
            get{ return m_assemblyName;}
            set{ m_assemblyName=(value==null)? value:value.Trim();}
        }
    }
}
