namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
   
    public partial class LatestVerForm : LocalizableLatestVerForm
    {
        private MiscUtil _miscUtil;             //object of MiscUtil
        private bool m_boolAlwaysLatest;
        /// <summary>
        /// Define a Document Object which is Container document which has the Link Pasted.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.IManDocument m_objNRTContainerDocument;

        /// <summary>
        /// Define a Document Object which is Source document.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.IManDocument m_objNRTSourceDocument;

        #region Constructor
        public LatestVerForm()
        {
            _miscUtil = new MiscUtil();
            string strInstallpath = _miscUtil.GetInstallPath();
            helpProvider1.HelpNamespace = strInstallpath + "iMan02K.chm";
            helpProvider1.SetHelpKeyword(this, "2006");
            this.btnLatestVersion.Click += new System.EventHandler(this.btnLatestVersion_Click);
            this.btnThisVersion.Click += new System.EventHandler(this.btnThisVersion_Click);
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            this.Load +=new System.EventHandler(this.LatestVerForm_Load);
        }
        #endregion

        #region Properties
        public bool AlwaysLatest
        {
            get
            {
                return m_boolAlwaysLatest;
            }

            set
            {
                m_boolAlwaysLatest = value;
            }
        }
        public Com.Jaldenex.WorkSite.weldaVo.IManDocument SourceDocument
        {
            get
            {
                return m_objNRTSourceDocument;
            }

            set
            {
                m_objNRTSourceDocument = value;
            }
        }
        public Com.Jaldenex.WorkSite.weldaVo.IManDocument ContainerDocument
        {
            get
            {
                return m_objNRTContainerDocument;
            }

            set
            {
                m_objNRTContainerDocument = value;
            }
        }

        #endregion
    }
}
