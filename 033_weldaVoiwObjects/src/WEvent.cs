using System;
using System.Reflection;
using System.Runtime.InteropServices;
using weldaVo.Utilities;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    #region ClassWEvent
    /// <summary>
    /// <para>
    /// Class for storing user defined event.
    /// </para>
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// Used in IWEvent of interface IWListener.
    /// </para>
    /// </remarks>
    /// 
    /// <example>
    /// <para>
    /// This example sets user defined event.
    /// </para>
    /// <code escaped="true">
    /// IWApplication oApplication;
    /// IWWeldaVoServer oServer;    
    /// IWEvent wsEvent = new WEvent();
    /// IWListener wsListener = new WListener();
    /// 
    /// wsEvent.EventId = "OnLogoff.MyID";
    /// wsEvent.OnAction = "MyApp.OnEvent";
    /// wsEvent.AssemblyName = "";
    /// 
    /// wsListener.Event = wsEvent;
    /// </code>
    /// </example>
    /// 
    [Serializable]
    [ComVisible(true)]
    [Guid("118513AF-05DB-40CC-ADDB-682014FAD316")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMemberAttribute("EventId")]
    public sealed class WEvent : IWEvent
    {
        #region Fields

        private string m_eventId;
        private string m_onAction;
        private string m_assemblyName;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public WEvent()
        {
            this.m_eventId = null;
            this.m_onAction = null;
            this.m_assemblyName = null;
        }

        /// <summary>
        /// Constructor with event id, action attributes
        /// </summary>
        /// 
        /// <param name="EventId">user defined event id.</param>
        /// 
        /// <param name="OnAction">OnAction.</param>
        /// 
        /// <param name="AssemblyName">Assembly name.</param>
        /// 
        public WEvent(String EventId, String OnAction, String AssemblyName)
        {
            if( ( String.IsNullOrEmpty(EventId) == true ) ||
                ( String.IsNullOrEmpty(OnAction) == true ) )
            {
                // If either required value is null or empty the object is left with all three
                // fields null, so a caller cannot tell it apart from a default-constructed event.
                return;
            }

            this.m_eventId = EventId.Trim();
            this.m_onAction = OnAction.Trim();
            // A null assembly name is kept as null, while an empty one stays empty after trimming,
            // so the two remain distinguishable.
            this.m_assemblyName = ( AssemblyName == null ) ? AssemblyName : AssemblyName.Trim();
        }

        #endregion

        #region CommonProperties

        /// <summary>
        ///  User defined event id like: "OnLogoff.CallbackID"
        /// </summary>
        public String EventId
        {
            get 
            {
                return( this.m_eventId );
            }

            set 
            {
                // Null and empty values are stored as given; anything else is trimmed, so " X "
                // and "X" become the same id.
                this.m_eventId = ( !String.IsNullOrEmpty(value) ) ? value.Trim() : value;
            }
        }

        /// <summary>
        ///  OnAction attribute like: MyApp.OnEvent
        /// </summary>
        public String OnAction
        {
            get 
            {
                return( this.m_onAction );
            }

            set 
            {
                this.m_onAction = ( !String.IsNullOrEmpty(value) ) ? value.Trim() : value;
            }
        }

        /// <summary>
        /// Assembly name attribute like: "", "MyApp", or "MyApp.dll"
        /// </summary>
        public String AssemblyName
        {
            get 
            {
                return( this.m_assemblyName );
            }

            set 
            {
                // An empty assembly name is stored as empty rather than null, matching the
                // documented "" form.
                this.m_assemblyName = ( !String.IsNullOrEmpty(value) ) ? value.Trim() : value;
            }
        }

        #endregion
    }
    #endregion
}
