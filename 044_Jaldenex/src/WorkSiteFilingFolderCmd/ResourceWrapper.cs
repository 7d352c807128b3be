/*
 * Exposes one shared object that, when first created, queries the string value "EMM\\EMDeskSite"
 * through IRegReadWrapper and stores whether it reads as "Y". It also supplies the message box
 * caption text from the project resources.
 */
using RenreDex;

namespace WorkSiteFilingFolderCmd
{
    /// <summary>
    /// Resource wrapper singleton class.
    /// </summary>
    internal class ResourceWrapper
    {
        private static ResourceWrapper s_SingletonObject = null;
        private bool m_bEMForDeskSite;
        
        /// <summary>
        /// Initialize a new instance of the <see cref="ResourceWrapper"/> class.
        /// </summary>
        private ResourceWrapper()
        {
            try
            {
                IRegReadWrapper regReader = new ReadRegCustomClass();
                string bForDeskSite = regReader.QueryStringValue("EMM\\EMDeskSite", "n");
                // The comparison ignores case, so "y" or "Y" sets the flag and any other value,
                // including null, clears it.
                m_bEMForDeskSite = string.Compare(bForDeskSite, "Y", true) == 0 ? true : false;
            }
            catch
            {
                // Any exception while creating the reader or querying leaves the flag false, so
                // construction does not throw.
                m_bEMForDeskSite = false;
            }   
        }

        /// <summary>
        /// Gets a singleton instance.
        /// </summary>
        public static ResourceWrapper Instance
        {
            get
            {
                // The instance is built on the first read of Instance and then reused.
                if (s_SingletonObject == null)
                {
                    s_SingletonObject = new ResourceWrapper();
                }

                return s_SingletonObject;
            }
        }

        public string MessageBoxCaption
        {
            get
            {
                // The text comes from the generated project resources.
                return Properties.Resources.WorkSite_SubMenu_Caption;
            }
        }
    }
}
