/*
 * Extends IWObject with a document profile: dates, numbers, security, checkout, workspace and
 * virtual-document state. It is COM-visible with a fixed Guid, so member order and the Guid are
 * part of the contract that COM clients rely on. Attributes can also be set and read by
 * WSProfileAttributeID as untyped objects, which pairs with change tracking through Track_Change,
 * ResetTrackChanges and IsAttributeValueChanged.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("F43DAF2B-8B56-4EF1-ACD9-17D247606304")]
    public interface IWDocument : IWObject
    {
        //properties
        string Author { get; set; }
        string Class { get; set; }
        string SubClass { get; set; }
        /// <summary>
        /// DateTime is a value type, so the date properties cannot be null and an unset date has to
        /// be shown by a chosen value.
        /// </summary>
        DateTime Activity_Date { get; set; }
        DateTime CreateDate { get; set; }
        DateTime EditDate { get; set; }
        DateTime FileCreateDate { get; set; }
        DateTime FileModifyDate { get; set; }
        DateTime EditProfileTime { get; set; }
        string Custom1 { get; set; }
        string Custom2 { get; set; }
        string DefaultSecurity { get; set; }
        IWACLs documentSecurity { get; set; }
        string Description { get; set; }
        Int64 DocNum { get; set; }
        string DocExtension { get; set; }
        bool HasAttachment { get; set; }
        string Hash { get; set; }
        string ID { get; set; }
        bool indexable { get; set; }
        bool InUse { get; set; }
        string in_use_by { get; set; }
        bool IsCheckedOut { get; set; }
        bool Is_Archived { get; set; }
        bool Is_Declared { get; set; }
        bool IsHiPaa { get; set; }
        /// <summary>
        /// IsLatest is Int32 while Latest is a string, so the two are separate properties and not
        /// one value seen two ways.
        /// </summary>
        Int32 IsLatest { get; set; }
        bool IsMostRecentActivity { get; set; }
        string IWL { get; set; }
        string LastUser { get; set; }
        string Latest { get; set; }
        string Operator { get; set; }
        Int64 Size { get; set; }
        string content_type { get; set; }
        string Type { get; set; }
        string NativeType { get; set; }
        Int32 NativeTypeIndex { get; set; }
        Int64 VersionNumber { get; set; }
        string VirtualID { get; set; }
        /// <summary>
        /// These three are read-only, while IsVirtual below can be set, so the virtual type is
        /// worked out by the implementation and not assigned here.
        /// </summary>
        IWEnumVirtualDocumentType VirtualDocumentType { get; }
        bool IsOnlineVirtual { get; }
        bool IsOfflineVirtual { get; }
        IWWorkspace Workspace { get; }
        string workspace_id { get; set; }
        string workspace_name { get; set; }
        WSTypes WSType { get; set; }
        IWAdditionalProperties AdditionalProperties { get; set; }
        IWOptionKeys Operations { get; set; }
        bool IsVirtual { get; set; }
        string FilePath { get; set; }
        string Parent_ID { get; set; }
        string checkout_path { get; set; }
        string checkout_location { get; set; }
        DateTime checkout_due_date { get; set; }
        DateTime checkout_date { get; set; }
        string checkout_comments { get; set; }
        /// <summary>
        /// Track_Change is write-only, so whether tracking is on can't be read through this
        /// interface.
        /// </summary>
        bool Track_Change { set; }
        /// <summary>
        /// RequiredFields is a settable array of attribute ids, and MissedRequiredFields reports on
        /// them as a single bool.
        /// </summary>
        WSProfileAttributeID[] RequiredFields { get; set; }
        IWEnumDocumentType DocumentType { get; set; }

        //methods
        void ResetTrackChanges();
        /// <summary>
        /// Values are passed as object, so value types are boxed and type checks happen in the
        /// implementation.
        /// </summary>
        void SetAttributeByID(WSProfileAttributeID Attribute, object pVal);
        object GetAttributeValueByID(WSProfileAttributeID Attribute);
        bool IsAttributeValueChanged(WSProfileAttributeID Attribute);
        bool IsOperationAllowed(IWEnumFileOperation op);
        /// <summary>
        /// One Clone overload takes a document and returns nothing, and the other returns a new
        /// IWDocument.
        /// </summary>
        void Clone(IWDocument wDoc);
        IWDocument Clone();
        bool MakeOffline();
        bool HasweldaVoLink { get; }
        bool IsCompoundFile { get; }
        void InheritiMangeLink(IWDocument wDoc);
        bool MissedRequiredFields { get; }
        void UpdatePropertyByProfile(IWDocument wDoc);
        void UpdateEnumFileType(IWDocument wDoc);
    }
}
