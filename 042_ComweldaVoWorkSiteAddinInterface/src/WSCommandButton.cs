/*
 * Holds the settings for one command button as a COM-visible data object: identity, label, images,
 * placement, state, help and the action text. Every string setter trims surrounding whitespace and
 * passes null through unchanged, so "  Save " is stored as "Save". Parent links the button to its
 * group; WSCommandGroup's WSCommandButtons setter assigns it for every button in the collection it
 * receives. TooltipText is the only derived value; all other getters return what was stored.
 */
namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    using System.Runtime.InteropServices;
    using System.Reflection;

    #region Command Button
    /// <summary> This COM visible Class contains information about create a button </summary>
    [System.Serializable,
       ClassInterface(ClassInterfaceType.None),
       ComVisible(true),
       ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSCommandButton"),
       Guid("32055260-3090-43f8-81B5-072F58CE68FF"),
       DefaultMember("Id")]
    public sealed class WSCommandButton : IWSCommandButton
    {
        /// <summary>
        /// FaceId starts at 0, DefaultIndex at -1, Enabled true, BeginGroup false and Parent null.
        /// Visible and HelpID are not set here, so they keep the field defaults false and 0, and
        /// every string starts null.
        /// </summary>
        public WSCommandButton()
        {
            m_nFaceID = 0;
            m_nDefaultPosition = -1;
            m_bEnabled = true;
            m_bBeginGroup = false;
            m_wsGroup = null;
        }

        /// <summary>
        /// Plain back-reference with no checks. WSCommandGroup fills it when a button collection is
        /// assigned to the group, but a button added to that collection afterwards is not linked
        /// this way.
        /// </summary>
        public IWSCommandGroup Parent
        {
            get { return m_wsGroup; }
            set { m_wsGroup = value; }
        }

        public string IdMso
        {
            get { return m_sIdMso; }
            set { m_sIdMso = value != null ? value.Trim() : value; }
        }

        /// <summary>
        /// WSCommandButtons keys a button by its lowercased Id, or by IdMso when Id is null or
        /// empty. Set Id before adding the button, because that collection computes the key from
        /// the current value when it later removes the button.
        /// </summary>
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

        /// <summary>
        /// An empty stored tooltip counts as unset, so assigning "" brings back the fallback.
        /// </summary>
        public string TooltipText
        {
            get
            {
                if (m_sTooltipText != null && m_sTooltipText.Length > 0)
                {
                    return m_sTooltipText;
                }
                else
                {
                    // The tooltip falls back on the label, or NULL for built-in addins
                    string sLabel = Label;
                    if (sLabel != null && sLabel.Length > 0)
                    {
                        return sLabel.Replace("&", "");
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            set { m_sTooltipText = value != null ? value.Trim() : value; }
        }

        /// <summary>
        /// ImageWs, MaskWs, Image and Mask are four independent strings. None of them is checked as
        /// a path or matched against the others.
        /// </summary>
        public string ImageWs
        {
            get { return m_sBitmapWs; }
            set { m_sBitmapWs = value != null ? value.Trim() : value; }
        }
        public string MaskWs
        {
            get { return m_sMaskWs; }
            set { m_sMaskWs = value != null ? value.Trim() : value; }
        }

        public string Image
        {
            get { return m_sBitmapPath; }
            set { m_sBitmapPath = value != null ? value.Trim() : value; }
        }

        public string Mask
        {
            get { return m_sMask; }
            set { m_sMask = value != null ? value.Trim() : value; }
        }

        /// <summary>
        /// Taken as given with no range check; 0 unless set.
        /// </summary>
        public int FaceId
        {
            get { return m_nFaceID; }
            set { m_nFaceID = value; }
        }

        /// <summary>
        /// InsertAfterIdMso and InsertBeforeIdMso can both be set at once; this class does not
        /// check that they agree.
        /// </summary>
        public string InsertAfterIdMso
        {
            get { return m_sInsertAfterIdMso; }
            set { m_sInsertAfterIdMso = value != null ? value.Trim() : value; }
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

        public bool Enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }

        /// <summary>
        /// Starts false because the constructor leaves it unset, unlike Enabled, which starts true.
        /// </summary>
        public bool Visible
        {
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }

        public bool BeginGroup
        {
            get { return m_bBeginGroup; }
            set { m_bBeginGroup = value; }
        }

        /// <summary>
        /// Stored as trimmed text and not parsed into keys here.
        /// </summary>
        public string Shortcut
        {
            get { return m_sShortcut; }
            set { m_sShortcut = value != null ? value.Trim() : value; }
        }

        public string HelpFile
        {
            get { return m_sHelpFile; }
            set { m_sHelpFile = value != null ? value.Trim() : value; }
        }

        public int HelpID
        {
            get { return m_nHelpID; }
            set { m_nHelpID = value; }
        }

        /// <summary>
        /// ApplicationName, AssemblyName and OnAction are kept only as strings; this class never
        /// resolves or invokes them.
        /// </summary>
        public string ApplicationName
        {
            get { return m_sApplicationName; }
            set { m_sApplicationName = value != null ? value.Trim() : value; }
        }

        public string AssemblyName
        {
            get { return m_sAssemblyName; }
            set { m_sAssemblyName = value != null ? value.Trim() : value; }
        }

        public string OnAction
        {
            get { return m_sOnAction; }
            set { m_sOnAction = value != null ? value.Trim() : value; }
        }

        //
        // fields
        //
        ///<summary> group where this button belongs. </summary>
        private IWSCommandGroup m_wsGroup;

        /// <summary>
        /// These backing fields are written only by the constructor and the property setters.
        /// </summary>
        private string m_sId;
        private string m_sIdMso;
        private string m_sLabel;
        private string m_sTooltipText;
        private string m_sBitmapPath;
        private string m_sMask;
        private string m_sBitmapWs;
        private string m_sMaskWs;
        private int m_nFaceID;
        private string m_sInsertAfterIdMso;
        private string m_sInsertBeforeIdMso;
        private int m_nDefaultPosition;
        private bool m_bEnabled;
        private bool m_bVisible;
        private bool m_bBeginGroup;
        private string m_sShortcut;
        private string m_sHelpFile;
        private int m_nHelpID;

        ///<summary> Name: where the callback method belongs</summary>
        private string m_sApplicationName;

        ///<summary>Full name of the assembly whose version is to be retrieved. 
        /// For Names, see AssemblyName;</summary>
        private string m_sAssemblyName;

        ///<summary>cllback method string: what to be executed once the button
        /// is clicked.</summary>
        private string m_sOnAction;
    }
    #endregion
}
