/*
 * Extends IWDocument with fields describing a target object: database, type, number, id, name and
 * WSTypes value.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("9276D013-9154-42C9-9A5F-996933109A60")]
    public interface IWDocumentShortcut : IWDocument
    {
        string TargetDatabase { get; set; }
        string TargetDoc_Type { get; set; }
        Int64 TargetDocument_Number { get; set; }
        string TargetID { get; set; }
        string TargetName { get; set; }
        string TargetType { get; set; }
        WSTypes TargetWSType { get; set; }
    }
}
