/*
 * Wraps one shared static language-key provider in static helpers that read the key/caption pairs,
 * the default key and the last selected key, and store a new selection. Every provider call sits
 * in a try block that swallows all exceptions, so callers get an empty list, an empty string or a
 * silent no-op instead of an error. Only GetAllIDOLLangKeys creates instances, writing the private
 * fields directly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Jaldenex.Worksite.Search
{
    public class WSLanguageKey
    {
        public const string ANY_SEARCHLANGUAGE_ID = "*";

        private string _key;
        private string _caption;

        public string Key
        {
            get
            {
                return _key;
            }
        }

        public string Caption
        {
            get
            {
                return _caption;
            }
        }

        public static IList<WSLanguageKey> GetAllIDOLLangKeys()
        {
            IList<WSLanguageKey> pIDOLLangKeys = new List<WSLanguageKey>();

            try
            {
                object pKeys = null;
                object pCaptions = null;
                string defaultKey = null;

                // Keys and captions arrive as untyped objects that are cast to string arrays, and
                // the default key output is not used. If either is null, reading Length throws and
                // the catch returns the empty list.
                idolLangKeys.GetAllValues(out pKeys, out pCaptions, out defaultKey);

                string[] rgKeys = (string[])pKeys;
                string[] rgCaptions = (string[])pCaptions;

                // Keys and captions are paired by index, so a count mismatch gives null, while the
                // failure paths give a list.
                if (rgKeys.Length != rgCaptions.Length)
                {
                    return null;
                }

                pIDOLLangKeys.Clear();

                for (int i = 0; i < rgKeys.Length; i++)
                {
                    WSLanguageKey pLangKey = new WSLanguageKey();

                    pLangKey._key = rgKeys[i];
                    pLangKey._caption = rgCaptions[i];
                    pIDOLLangKeys.Add(pLangKey);
                }

                return pIDOLLangKeys;
            }
            catch (COMException)
            {
            }
            catch (System.Exception)
            {
            }

            return pIDOLLangKeys;
        }
                
        public static string GetLastSelectedLangKey()
        {
            string lastLangKey = "";

            try
            {
                string strKey = null;
                // The method's return value is used, and the out key is discarded.
                lastLangKey = idolLangKeys.GetLastSelectedKey(out strKey);

                return lastLangKey;                
            }
            catch (COMException)
            {
                lastLangKey = "";
            }
            catch (System.Exception)
            {
                lastLangKey = "";
            }

            return lastLangKey;
        }

        public static string GetDefaultLangKey()
        {
            string defalutLang = "";

            try
            {
                defalutLang = idolLangKeys.GetDefaultKey();

                return defalutLang;
            }
            catch (COMException)
            {
                defalutLang = "";
            }
            catch (System.Exception)
            {
                defalutLang = "";
            }

            return defalutLang;
        }

        /// <summary>
        /// A failure while storing the selection is ignored, so the caller cannot tell whether it
        /// took effect.
        /// </summary>
        public static void SetLastSelectedLangKey(string strLangKey)
        {
            try
            {
                idolLangKeys.SetSelectedKey(strLangKey);
            }
            catch (COMException)
            {
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Created once for the type and shared by every static method.
        /// </summary>
        private static RenreDex.IIDOLLanguageKeys idolLangKeys = new RenreDex.IDOLLanguageKeysClass();
    }
}
