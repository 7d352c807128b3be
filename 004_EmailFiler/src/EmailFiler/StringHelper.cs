/*
 * Static string helpers: taking characters from either end, text between two delimiters or after
 * the last one, Y/N conversion, a default for blank input and hex formatting of an array.
 */
using System;

namespace EmailFiler
{
    public class StringHelper
    {
        private StringHelper() { }
        /// <summary>
        /// Null or empty input and a non-positive length give an empty string; a length beyond the
        /// string returns it whole, so Left("abc", 5) is "abc".
        /// </summary>
        public static string Left(string strInputString, int nLength)
        {
            // Validate the arguments
            if (strInputString == string.Empty || strInputString == null)
                return String.Empty;

            if (nLength <= 0)
                return string.Empty;
            if (nLength > strInputString.Length)
                return strInputString;

            strInputString = strInputString.Substring(0, nLength);
            return strInputString;
        }
        /// <summary>
        /// Same guards as Left; otherwise keeps the last nLength characters, so Right("abcdef", 2)
        /// starts at index 4 and gives "ef".
        /// </summary>
        public static string Right(string strInputString, int nLength)
        {
            // Validate the arguments
            if (strInputString == string.Empty || strInputString == null)
                return string.Empty;

            if (nLength <= 0)
                return string.Empty;
            if (nLength > strInputString.Length)
                return strInputString;

            strInputString = strInputString.Substring(strInputString.Length - nLength);
            return strInputString;
        }
        /// <summary>
        /// Takes the text after the first cStart up to the next cEnd after it, so "a[bc]d" with '['
        /// and ']' gives "bc". Returns empty when either character is missing; strSrc must not be
        /// null.
        /// </summary>
        public static string Between(string strSrc, char cStart, char cEnd)
        {
            string strReturnValue = string.Empty;
            int nStart = strSrc.IndexOf(cStart);
            if (nStart != -1)
            {
                nStart = nStart + 1;
                int nEnd = strSrc.IndexOf(cEnd, nStart);
                if (nEnd != -1)
                {
                    strReturnValue = strSrc.Substring(nStart, nEnd - nStart);
                }
            }
            return strReturnValue;
        }
        /// <summary>
        /// Returns what follows the last cValue, so a\b\c.msg split on a backslash gives c.msg.
        /// Returns the whole string when cValue is absent and empty when it is the last character.
        /// </summary>
        public static string RightOfRightmostOf(string strSrc, char cValue)
        {
            int nIndex = strSrc.LastIndexOf(cValue);
            if (nIndex == -1)
                return strSrc;

            return strSrc.Substring(nIndex + 1);
        }
        public static string ConvertBooltoString(bool bValue)
        {
            // Converts the given bool to the equivalent string
            string strReturn = string.Empty;
            if (bValue == true)
            {
                strReturn = "Y";
            }
            else
            {
                strReturn = "N";
            }
            return strReturn;
        }
        /// <summary>
        /// Only the exact string "Y" is true; "y", "Yes", null and all other input give false.
        /// </summary>
        public static bool ConvertStringToBool(string strValue)
        {
            bool bReturn = false;
            try
            {
                if (strValue == "Y")
                {
                    bReturn = true;
                }
                else
                {
                    bReturn = false;
                }
                return bReturn;
            }
            catch (Exception) //Handle the exception if the string can't be changed
            {
                return false;
            }
        }
        /// <summary>
        /// Whitespace-only input is not blank here and is returned as is.
        /// </summary>
        public static string ReturnValueIfBlank(string strInputValue, string strDefaultValue)
        {
            string strValue = string.Empty;
            //Checks the input string to see if it contains anything. If it does, that string is returned, otherwise the default is returned.
            if (string.IsNullOrEmpty(strInputValue))
            {
                strValue = strDefaultValue;
            }
            else
            {
                strValue = strInputValue;
            }
            return strValue;

        }
        /// <summary>
        /// Formats at most nMaxBytes elements, starting from the lower bound and stopping at the
        /// upper bound, each as uppercase hex padded to two digits, so 10 and 255 give "0AFF". A
        /// zero or negative nMaxBytes gives an empty string; elements must be integral for the X
        /// format.
        /// </summary>
        public static string ConvertByteArrayToHexString(Object[] vArray, int nMaxBytes)
        {
            int i = 0;
            int j = 0;
            string strReturn;
            string strTemp = string.Empty;
            string strHex = string.Empty;


            strReturn = string.Empty;
            j = vArray.GetLowerBound(0) + nMaxBytes - 1;
            if (j > vArray.GetUpperBound(0)) j = vArray.GetUpperBound(0);

            for (i = vArray.GetLowerBound(0); i <= j; i++)
            {
                strHex = string.Format("{0:X}", vArray[i]);
                if (strHex.Length == 1)
                    strHex = "0" + strHex;
                strReturn = strReturn + strHex;
            }

            return strReturn;
        }
    }
}
