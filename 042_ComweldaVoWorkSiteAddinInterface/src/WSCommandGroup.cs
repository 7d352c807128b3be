/*
 * Describes a command group that can nest: it holds a collection of child groups and a collection
 * of buttons. When either collection is assigned, it walks that collection once and sets each
 * member's Parent to itself. The other members are stored settings (ids, label, placement, command
 * bar, assembly and application names). Their string setters trim whitespace and keep null.
 */
namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    using System.Runtime.InteropServices;
    using System.Reflection;

    #region Command Group
    /// <summary> This COM visible Class manage button groups </summary>
    [System.Serializable,
       ClassInterface(ClassInterfaceType.None),
       ComVisible(true),
       ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroup"),
       Guid("84E7E6CD-4D56-4f65-AC8A-A43CEB48FC49"),
       DefaultMember("Id")]
    public sealed class WSCommandGroup : IWSCommandGroup
    {
        /// <summary>
        /// Only DefaultIndex (-1) and BeginGroup (false) get explicit values. The groups, the
        /// buttons, Parent and every string start null.
        /// </summary>
        public WSCommandGroup()
        {
            m_wsGroups = null;      // Every "IWCommandGroup" has an IWCommandGroups. At this time we don't connect them.
            m_nDefaultPosition = -1;  // order of this very button in the list of peer buttons

            m_bBeginGroup = false;
        }

        public IWSCommandGroups WSCommandGroups
        {
            get { return m_wsGroups; }
            // Linking happens only at assignment time, so a group added to the collection later
            // gets no Parent from here. Fill the collection first, or set Parent directly.
            // Assigning null only drops the reference; groups linked before keep this group as
            // Parent. The loop calls ItemByIndex for 0 to Count-1.
            set
            {
                m_wsGroups = value;
                if (m_wsGroups != null)
                {
                    for (int i = 0; i < m_wsGroups.Count; i++)
                        m_wsGroups.ItemByIndex(i).Parent = this;
                }
            }
        }

        public IWSCommandButtons WSCommandButtons
        {
            get { return m_wsButtons; }
            set
            {
                // Works like the groups setter: each button present now gets this group as Parent,
                // but buttons added later do not. Assigning a collection that already belongs to
                // another group re-parents all of its buttons to this one.
                m_wsButtons = value;
                if (m_wsButtons != null)
                {
                    for (int i = 0; i < m_wsButtons.Count; i++)
                        m_wsButtons.ItemByIndex(i).Parent = this;
                }
            }
        }

        /// <summary>
        /// Set by a parent group's WSCommandGroups setter or directly. No check keeps it consistent
        /// with the parent's collection.
        /// </summary>
        public IWSCommandGroup Parent
        {
            get { return m_wsParentGroup; }
            set { m_wsParentGroup = value; }
        }

        public string AssemblyName
        {
            get { return m_sAssemblyName; }
            set { m_sAssemblyName = value != null ? value.Trim() : value; }
        }

        /// <summary>
        /// Stored as trimmed text; nothing in this class reads it.
        /// </summary>
        public string CommandbarId
        {
            get { return m_sCommandbarId; }
            set { m_sCommandbarId = value != null ? value.Trim() : value; }
        }

        public string IdMso
        {
            get { return m_sIdMso; }
            set { m_sIdMso = value != null ? value.Trim() : value; }
        }

        public string Id
        {
            get { return m_sId; }
            set { m_sId = value != null ? value.Trim() : value; }
        }

        public string Label
        {
            get { return m_sLabel; }
            set { m_sLabel = value != null ? value.Trim() : value; }
        }

        public string InsertAfterIdMso
        {
            get
            {
                return m_sInsertAfterIdMso;
            }
            set
            {
                m_sInsertAfterIdMso = value != null ? value.Trim() : value;
            }
        }

        public string InsertBeforeIdMso
        {
            get
            {
                return m_sInsertBeforeIdMso;
            }
            set
            {
                m_sInsertBeforeIdMso = value != null ? value.Trim() : value;
            }
        }

        /// <summary>
        /// Defaults to -1 and accepts any integer.
        /// </summary>
        public int DefaultIndex
        {
            get { return m_nDefaultPosition; }
            set { m_nDefaultPosition = value; }
        }

        public bool BeginGroup
        {
            get { return m_bBeginGroup; }
            set { m_bBeginGroup = value; }
        }

        public string ApplicationName
        {
            get { return m_sApplicationName; }
            set { m_sApplicationName = value != null ? value.Trim() : value; }
        }

        ///<summary> Name for reference of this button. </summary>
        private string m_sId;
        private string m_sIdMso;
        private string m_sLabel;
        private string m_sInsertAfterIdMso;
        private string m_sInsertBeforeIdMso;
        private int m_nDefaultPosition;
        private bool m_bBeginGroup;

        ///<summary> Name: where the entry point method belongs</summary>
        private string m_sApplicationName;

        ///<summary>Full name of the assembly whose version is to be retrieved. 
        /// For Names, see AssemblyName; For audit trails, fully qualified names are recommended. </summary>
        private string m_sAssemblyName;
        private string m_sCommandbarId;

        /// <summary>
        /// Replace these only through the properties, because the setters carry out the Parent
        /// linking.
        /// </summary>
        private IWSCommandGroups m_wsGroups;
        private IWSCommandButtons m_wsButtons;

        private IWSCommandGroup m_wsParentGroup;
    }
    #endregion
}
