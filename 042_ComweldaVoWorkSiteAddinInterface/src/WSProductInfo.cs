/*
 * Holds company, suite and product names and versions for COM clients; every property stores its
 * value exactly as given, with no trimming or checks.
 */
using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The class interface is AutoDual, unlike the sibling classes, so COM clients get a generated
    /// dual interface that exposes these properties directly.
    /// </summary>
    [Serializable]
    [ComVisible(true),
    ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSProductInfo"),
    ClassInterface(ClassInterfaceType.AutoDual),
    Guid("228FA964-7C99-455c-9A70-36F591932479")]
    public sealed class WSProductInfo : IWSProductInfo
    {
        /// <summary>
        /// All five fields start as null, since the constructor sets none of them.
        /// </summary>
        string m_sCompanyName;
        string m_sSuiteName;
        string m_sSuiteVersion;
        string m_sProductName;
        string m_sProductVersion;

        //===================================================================
        public WSProductInfo()
        {
        }

        //===================================================================
        public string CompanyName
        {
            get { return m_sCompanyName; }
            set { m_sCompanyName = value; }
        }

        //===================================================================
        public string SuiteName
        {
            get { return m_sSuiteName; }
            set { m_sSuiteName = value; }
	    }

        //===================================================================
        public string SuiteVersion
        {
            get { return m_sSuiteVersion; }
            set { m_sSuiteVersion = value; }
	    }

        //===================================================================
        public string ProductName
        {
            get { return m_sProductName; }
            set { m_sProductName = value; }
        }

        //===================================================================
        public string ProductVersion
        {
            get { return m_sProductVersion; }
            set { m_sProductVersion = value; }
	    }
    }
}
