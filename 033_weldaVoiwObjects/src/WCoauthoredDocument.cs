/*
 * Decides whether a URL or path names a document being coauthored, and pulls its database, user
 * and document number out of it. The constructor URL-decodes the input and passes it to
 * ParseCoauthoredUrl, which fills the properties and sets IsValid. The static helpers each build a
 * temporary instance and read IsValid, UserId or GetWObject from it. IsSupportedFormat works
 * separately and only checks the file extension against the supported lists.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.Web;
using System.Diagnostics.CodeAnalysis;
using weldaVo.Utilities;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    public class WCoauthoredDocument
    {
        #region supported 

        /// <summary>
        /// Entries are lowercase and have no leading dot, because IsSupportedFormat compares them
        /// exactly against a lowercased extension.
        /// </summary>
        protected static string[] SupportedWordExt = new string[] { "docx", "dotx" };
        protected static string[] SupportedExcelExt = new string[] { "xlsx", "xlsm", "xlsb" };
        protected static string[] SupportedPptExt = new string[] { "pptx", "ppsx", "potx", "pptm", "potm", "ppsm" };

        #endregion

        #region properties

        [ExcludeFromCodeCoverage]
        public string DatabaseName { get; private set; }
        [ExcludeFromCodeCoverage]
        public string Description { get; private set; }
        [ExcludeFromCodeCoverage]
        public string DocNumber { get; private set; }
        [ExcludeFromCodeCoverage]
        public string DocExt { get; private set; }
        [ExcludeFromCodeCoverage]
        public string UserId { get; private set; }
        #endregion

        #region constructor

        /// <summary>
        /// the decoded url of coauthored doc
        /// </summary>
        /// <param name="docUrl"></param>
        public WCoauthoredDocument(string docUrl)
        {
            if (UrlUtil.IsValidURL(docUrl))
            {
                // Trailing slashes are trimmed so that the last segment after splitting is the
                // file name and not an empty token.
                DocumentUrl = HttpUtility.UrlDecode(docUrl)?.TrimEnd(new char[] { '/' });
                // When the URL check fails, IsValid stays false and DocumentUrl stays null.
                IsValid = this.ParseCoauthoredUrl(DocumentUrl);
            }
        }
        #endregion

        #region inner wrapper

        [ExcludeFromCodeCoverage]
        public string DocumentUrl { get; private set; }
        [ExcludeFromCodeCoverage]
        public bool IsValid { get; private set; }

        #endregion

        #region private functions

        private bool ParseCoauthoredUrl(string url)
        {
            // Every value parsed below comes from this lowercased copy, so all the properties end
            // up lowercase.
            string url_lowered = url.ToLowerInvariant();
            if (!url_lowered.StartsWith("http:") && !url_lowered.StartsWith("https:"))
            {
                return false;
            }

            string[] strTokens = url_lowered.Split(new Char[] { '/' });

            int nTokenNum = 0;
            for (; nTokenNum < strTokens.Length; nTokenNum++)
                if (string.Compare(strTokens[nTokenNum], "imPortable", true) == 0)
                    break;

            if (nTokenNum == strTokens.Length || (nTokenNum + 4) != strTokens.Length)
                return false;

            this.DatabaseName = strTokens[++nTokenNum];

            this.UserId = strTokens[++nTokenNum];

            // The first group is greedy, so the name splits at its last underscore that is
            // followed by digits. For example, "my_file_12.docx" gives "my_file", "12" and "docx".
            Regex docRe = new Regex("^(.+)_(\\d+)\\.(\\w+)$");
            Match match = docRe.Match(strTokens[++nTokenNum]);
            if (!match.Success || match.Groups.Count != 4)
                return false;

            this.Description = match.Groups[1].Value;
            this.DocNumber = match.Groups[2].Value;
            this.DocExt = match.Groups[3].Value;

            return true;
        }
        #endregion

        #region public APIs

        public static bool IsCoauthoredDocument(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
                return false;

            return (new WCoauthoredDocument(fullName)).IsValid;
        }

        public static bool IsOwnedCoauthoredDocument(string fullName, string ownerId)
        {
            if (string.IsNullOrEmpty(fullName) || string.IsNullOrEmpty(ownerId))
                return false;

            WCoauthoredDocument tmp = new WCoauthoredDocument(fullName);
            if (!tmp.IsValid)
                return false;

            // The comparison ignores case because UserId was taken from the lowercased URL.
            if (string.Compare(tmp.UserId, ownerId, true) != 0)
                return false;

            return true;
        }

        public static IWObject GetWObjectFromPath(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
                return null;

            var tmp = new WCoauthoredDocument(fullName);
            return tmp.GetWObject();
        }

        public IWObject GetWObject()
        {
            if (!this.IsValid)
                return null;

            // The version is always 0 here, so database "active" and number "1234" give
            // "active!1234.0".
            return new WObject(this.DatabaseName, $"{this.DatabaseName}!{this.DocNumber}.{0}");
        }

        public static bool IsSupportedFormat(string fullName)
        {
            if (string.IsNullOrWhiteSpace(fullName))
            {
                return false;
            }

            // For example, "Report.DOCX" becomes "docx"; a name with no extension gives an empty
            // string and returns false.
            string fileExt = Path.GetExtension(fullName).TrimStart(new char[] { '.' }).ToLower();
            if (string.IsNullOrWhiteSpace(fileExt))
            {
                return false;
            }

            string foundExt = string.Empty;
            try
            {
                // First throws when nothing matches. The empty catch then leaves foundExt empty,
                // so the next list is tried.
                foundExt = SupportedWordExt.First(p => p.Equals(fileExt));
            }
            catch { }

            if (!string.IsNullOrEmpty(foundExt))
            {
                return true;
            }

            try
            {
                foundExt = SupportedExcelExt.First(p => p.Equals(fileExt));
            }
            catch { }

            if (!string.IsNullOrEmpty(foundExt))
            {
                return true;
            }

            try
            {
                foundExt = SupportedPptExt.First(p => p.Equals(fileExt));
            }
            catch { }

            if (!string.IsNullOrEmpty(foundExt))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
