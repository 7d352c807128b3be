using System;
using System.Linq;

namespace weldaVo.Utilities
{
    /// <summary>
    /// Static helpers that check and normalize server addresses. Every method returns an empty
    /// string or false for null or empty input instead of throwing.
    /// </summary>
    public class UrlUtil
    {
        /// <summary>
        /// Check whether the passed in URL is a valid URL
        /// </summary>
        /// <param name="name">URL to validate</param>
        /// <returns>true if it is valid</returns>
        public static bool IsValidURL(string name)
        {
            // Cannot be empty
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // Validate the Uri is absolute and its scheme is HTTP or HTTPS
            Uri uriResult;
            return Uri.TryCreate(name.Trim(), UriKind.Absolute, out uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Extract the relative url from a absolute URL
        /// </summary>
        /// <param name="url"></param>
        /// <param name="removePort"></param>
        /// <returns></returns>
        public static string GetRelativeUrl(string url, bool removePort)
        {
            // if url is empty, just return empty
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }

            // Without an absolute-URI match, the trimmed value is returned as typed, with case and
            // any path kept. Only the port step below can still change it.
            string trimUrl = url.Trim();

            // Remove http:// or https:// prefix
            if (Uri.IsWellFormedUriString(trimUrl, UriKind.Absolute))
            {
                // The value is lowered first so that the scheme matches the lowercase prefixes
                // below. As a result, the returned host is always lowercase.
                trimUrl = trimUrl.ToLowerInvariant();
                trimUrl = trimUrl
                            .Replace(Uri.UriSchemeHttp + Uri.SchemeDelimiter, "")
                            .Replace(Uri.UriSchemeHttps + Uri.SchemeDelimiter, "")
                            .Replace(Uri.UriSchemeHttp + @":\", "")
                            .Replace(Uri.UriSchemeHttps + @":\", "")
                            .TrimEnd('/')
                            .TrimEnd('\\');

                // Remove context path or something appended after host name
                // e.g. MSM http://x.x.x.x/worksite8,  MO 365, http://xxx.com/cloudsite8
                int index = trimUrl.IndexOf('/');
                // An index of zero is skipped on purpose, so a value that starts with '/' is left
                // alone.
                if (index > 0)
                {
                    trimUrl = trimUrl.Substring(0, index);
                }
            }

            // Remove port if needed
            if (removePort)
            {
                // This cuts at the first colon. Example: "srv:443" becomes "srv". A bare IPv6 host
                // would also be cut at its first colon.
                int index = trimUrl.IndexOf(":");
                if (index > 0)
                {
                    trimUrl = trimUrl.Substring(0, index);
                }
            }

            return trimUrl;
        }

        /// <summary>
        /// Get a valid absolute url from a given host name
        /// </summary>
        /// <param name="urlName"></param>
        /// <returns></returns>
        public static string GetValidAbsoluteUrl(string urlName)
        {
            if (string.IsNullOrEmpty(urlName))
            {
                return string.Empty;
            }

            if (IsValidURL(urlName)) //https://xxxx or http://xxxx
            {
                // The input's case is kept here. Only the surrounding whitespace and trailing
                // slash characters are removed.
                return urlName.Trim().TrimEnd('/').TrimEnd('\\');
            }

            return Uri.UriSchemeHttps + Uri.SchemeDelimiter + urlName.Trim().TrimEnd('/').TrimEnd('\\');
        }

        /// <summary>
        /// Get abusolute path from a file name
        /// </summary>
        /// <param name="uriName"></param>
        /// <returns></returns>
        public static string GetUriFormattedPath(string uriName)
        {
            if (string.IsNullOrEmpty(uriName))
            {
                return string.Empty;
            }

            Uri uriResult;
            bool result = Uri.TryCreate(uriName.Trim(), UriKind.RelativeOrAbsolute, out uriResult);
            if (result && uriResult.IsAbsoluteUri)
            {
                return uriResult.AbsoluteUri;
            }

            // Return the file name directly if the file path is not a legal absolute path
            return uriName;
        }
    }
}
