// String helpers BulkMailItem uses (BulkLoader's own copy; EmailFiler has its own).
namespace BulkLoader
{
    public static class StringHelper
    {
        /// <summary>The text between the first cStart and the next cEnd; empty when either is missing.</summary>
        public static string Between(string strSrc, char cStart, char cEnd)
        {
            int nStart = strSrc.IndexOf(cStart);
            if (nStart == -1)
                return string.Empty;
            int nEnd = strSrc.IndexOf(cEnd, nStart + 1);
            return nEnd == -1 ? string.Empty : strSrc.Substring(nStart + 1, nEnd - nStart - 1);
        }

        /// <summary>The text after the last cValue; the whole string when cValue is absent.</summary>
        public static string RightOfRightmostOf(string strSrc, char cValue)
        {
            int nIndex = strSrc.LastIndexOf(cValue);
            return nIndex == -1 ? strSrc : strSrc.Substring(nIndex + 1);
        }

        /// <summary>The text before the last cValue; the whole string when cValue is absent.</summary>
        public static string LeftOfRightmostOf(string strSrc, char cValue)
        {
            int nIndex = strSrc.LastIndexOf(cValue);
            return nIndex == -1 ? strSrc : strSrc.Substring(0, nIndex);
        }
    }
}
