// State the search windows share across controls (scope, recent searches, default databases, autocomplete tables,
// documents opened for editing) and the autocomplete history writers.
using System;
using System.Collections;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Windows;
using Microsoft.Win32;

namespace Jaldenex.Worksite.Common
{
    public class CommonData
    {
        private const string AutoCompleteRegKey = @"Software\Jaldenex\WorkSite\8.0\iManExt\AutoCompleteEx\";
        private const int MaxAutoCompleteValues = 20;

        public static IManObject SCOPEOBJECT = null;
        public static int MAXITEMSINRECENTSEARCH = 10;
        public static ArrayList stackRecentSearches = new ArrayList();
        public static IManStrings defaultDatabases = new ManStringsClass();
        public static Hashtable hashAttributeValues = new Hashtable();
        public static Hashtable WShashAttributeValues = new Hashtable();
        public static Hashtable hashCaptionsAttributes = new Hashtable();
        public static ArrayList listOpenDocs = new ArrayList();
        public static ArrayList listClosedDocs = new ArrayList();
        public static ArrayList listOpenDocumentList = new ArrayList();
        public static ArrayList listKeepCheckedOutDocumentList = new ArrayList();

        /// <summary>
        /// Remembers a chosen value ("name&lt;description&gt;") in the per-field history under
        /// AutoCompleteEx\Search\&lt;field number&gt;, which the value lists read back.
        /// </summary>
        public static void AddToAutoCompleteRegistry(imProfileAttributeID attrId, IManObject imObject)
        {
            try
            {
                string strKey = hashAttributeValues[attrId] as string;
                if (strKey == null || imObject == null)
                    return;
                string strName = string.Empty;
                string strDesc = string.Empty;
                if (imObject is IManCustomAttribute)
                {
                    strName = ((IManCustomAttribute)imObject).Name;
                    strDesc = ((IManCustomAttribute)imObject).Description;
                }
                else if (imObject is IManDocumentClass)
                {
                    strName = ((IManDocumentClass)imObject).Name;
                    strDesc = ((IManDocumentClass)imObject).Description;
                }
                else if (imObject is IManDocumentType)
                {
                    strName = ((IManDocumentType)imObject).Name;
                    strDesc = ((IManDocumentType)imObject).Description;
                }
                else if (imObject is IManUser)
                {
                    strName = ((IManUser)imObject).Name;
                    strDesc = ((IManUser)imObject).FullName;
                }
                if (string.IsNullOrEmpty(strName))
                    return;
                AddValue(AutoCompleteRegKey + @"Search\" + strKey, strName, strName + "<" + strDesc + ">");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Remembers a chosen scope (database, folder, tab, workspace) by its object id under the
        /// recent-folders key that the Scope value list reads back.
        /// </summary>
        public static void AddScopeToRegistryKey(IManObject imObject)
        {
            try
            {
                string strKey = hashAttributeValues[(int)AttributeIDs.attributeScope] as string;
                if (strKey == null || imObject == null)
                    return;
                AddValue(AutoCompleteRegKey + strKey, imObject.ObjectID, imObject.ObjectID);
            }
            catch
            {
            }
        }

        private static void AddValue(string strKey, string strName, string strValue)
        {
            using (RegistryKey rKey = Registry.CurrentUser.CreateSubKey(strKey))
            {
                if (rKey == null)
                    return;
                if (rKey.GetValue(strName) == null && rKey.ValueCount >= MaxAutoCompleteValues)
                {
                    rKey.DeleteValue(rKey.GetValueNames()[0], false);
                }
                rKey.SetValue(strName, strValue);
            }
        }
    }
}
