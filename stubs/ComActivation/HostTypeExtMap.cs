// Stand-in for the DMS desktop client's type-extension map (iManExt2 TypeExtMapManClass), created with `new` of the
// [ComImport] class of part 016: which document type of a database a file extension is stored under, asked of the
// database itself (the DMS stand-in, stubs/weldaVo).
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt2;
using Com.Jaldenex.WorkSite.weldaVo;

namespace ComActivation
{
    /// <summary>
    /// The map of file extensions (without the dot) to the database's document types. The client keeps it per database
    /// and rebuilds it on request; here every lookup asks the database (GetDocumentTypeFromPath), so a rebuild is a
    /// lookup too. The database maps each extension to one type: no extension has several.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class TypeExtMapManStandIn : ITypeExtMapMan, TypeExtMapMan, ITypeExtMapMan2
    {
        /// <summary>The type for each extension of extensionList (a string array), at the same index; "" for none.</summary>
        public object GetTypeList(object Database, object extensionList)
        {
            return ((string[])extensionList).Select(extension => GetType(Database, extension)).ToArray();
        }

        public string GetType(object Database, string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return "";
            IManDocumentType type = ((IManDatabase)Database).GetDocumentTypeFromPath("file." + extension.TrimStart('.'));
            return type == null ? "" : type.Name;
        }

        public object ReBuildAndGetTypeList(object Database, object extensionList)
        {
            return GetTypeList(Database, extensionList);
        }

        /// <summary>The extensions the database stores under more than one type: none.</summary>
        public object GetExtWithMultipleTypes(object Database)
        {
            return new string[0];
        }
    }
}
