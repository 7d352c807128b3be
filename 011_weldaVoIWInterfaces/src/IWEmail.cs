using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Extends IWObject with read-only email and profile fields. Values can be written only through
    /// SetAttributeByID. It shares many field names with IWDocument but does not derive from it, so
    /// code typed to IWDocument can't take an IWEmail.
    /// </summary>
    [ComVisible(true)]
    [Guid("693DDD5D-532B-446A-99B7-0C683E8FDCA9")]
    public interface IWEmail : IWObject
    {
        string Author { get; }
        Int64 ConversationCount { get; }
        string CC { get; }
        string Class { get; }
        string ConversationID { get; }
        string ConversationName { get; }
        DateTime CreateDate { get; }
        string Custom1 { get; }
        string Custom2 { get; }
        string DefaultSecurity { get; }
        string DocType { get; }
        Int64 DocNum { get; }
        DateTime EditDate { get; }
        string DocExtension { get; }
        string From { get; }
        bool HasAttachment { get; }
        string ID { get; }
        bool InUse { get; }
        bool IsCheckedOut { get; }
        bool IsHiPaa { get; }
        string IWL { get; }
        string LastUser { get; }
        string Description { get; }
        string Operator { get; }
        DateTime ReceiveDate { get; }
        DateTime SentDate { get; }
        Int64 Size { get; }
        string Subject { get; }
        string To { get; }
        string Type { get; }
        Int64 VersionNumber { get; }
        IWWorkspace Workspace { get; }
        WSTypes WSType { get; }
        void SetAttributeByID(WSProfileAttributeID Attribute, object pVal);
        object GetAttributeValueByID(WSProfileAttributeID Attribute);
    }


}
