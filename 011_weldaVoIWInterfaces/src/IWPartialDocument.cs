namespace weldaVo.IWInterfaces
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("06F593B5-B541-4D12-8063-7EB9F9A43C4E")]
    public interface IWPartialDocument : IWObject
    {
        // IDL helpstring("The document ID"),]
        string ID { get; set; }

        // IDL helpstring("The IWL for the document"),]
        string IWL { get; set; }

        // IDL helpstring("The document type IDocument or IDocument"),]
        IWEnumDocumentType DocumentType { get; set; }

        // IDL helpstring("The document version number"),]
        long DocNum { get; set; }

        // IDL helpstring("The version number"),]
        long VersionNumber { get; set; }

        // IDL helpstring("The Parent Object IFolder or IWorkspace Object"),]
        IWObject ParentObject { get; set; }

        // IDL helpstring("The Parent ID GUID of containing folder or workspace"),]
        string Parent_ID { get; set; }

        // IDL helpstring("Creates the corresponding WDocument"),]
        IWDocument GetWDocument { get; }
    }
}
