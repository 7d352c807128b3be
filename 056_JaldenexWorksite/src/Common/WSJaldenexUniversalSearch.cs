/*
 * Builds a search URL by putting a query into a format string that the constructor loads from
 * registry settings; Enabled reports whether both settings were found.
 */
using System;

namespace Jaldenex.Worksite.Common
{
    public class WSJaldenexUniversalSearch
    {
        // Vivisimo related
        private bool m_IUSearchInstalled;
        /// <summary>
        /// With no registry settings this default contains no placeholder, so BuildVivisimoURL
        /// returns "about:blank" for any query.
        /// </summary>
        private string m_strSearchURLFormat = "about:blank";
        private string m_strQueryPlaceholder = "<enterqueryhere>";


        public WSJaldenexUniversalSearch()
        {
            RegLoadQueryFormat();
        }

        public bool Enabled
        {
            get
            {
                return m_IUSearchInstalled;
            }
        }

        /// <summary>
        /// Replaces every occurrence of the placeholder with the query, which is inserted
        /// unencoded; any exception yields an empty string.
        /// </summary>
        public string BuildVivisimoURL(string strQuery)
        {
            string strRet = string.Empty;

            try
            {
                // simply replace place holder
                strRet = m_strSearchURLFormat.Replace(m_strQueryPlaceholder, strQuery);
            } 
            catch {  }

            return strRet;
        }

        #region Registry operations
        
        private void RegLoadQueryFormat()
        {
            RenreDex.ReadRegCustomClass rg = new RenreDex.ReadRegCustomClass();

            if (rg != null)
            {
                string regUniversalSearchURL = rg.QueryStringValue("lanlebexsearch\\UniversalSearchURL", "");
                string regQueryPlaceholder = rg.QueryStringValue("lanlebexsearch\\QueryPlaceholder", "");
                // Both values must be non-empty; if only one is set, the defaults stay and Enabled
                // remains false.
                if (!String.IsNullOrEmpty(regUniversalSearchURL) && !String.IsNullOrEmpty(regQueryPlaceholder) )
                {
                    m_strSearchURLFormat = regUniversalSearchURL;
                    m_strQueryPlaceholder = regQueryPlaceholder;
                    m_IUSearchInstalled = true;
                }
            }
        }

        #endregion

    }
}
