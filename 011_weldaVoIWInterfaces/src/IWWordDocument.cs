namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWWordDocument
#else
    public interface IWWordDocument
#endif
    {
        IWCustomDocumentProperty AddOrUpdateCustomDocumentProperty(WSProfileAttributeID wAttrID, IWDocument wDoc);

        bool RemoveCustomDocumentProperty(WSProfileAttributeID wAttrID);

        bool UpdateCustomDocumentProperties(IWDocument wDoc);

        IWCustomDocumentProperty GetExistingCustomDocumentProperty(WSProfileAttributeID wAttrID);

        IWCustomDocumentProperty[] GetExistingCustomDocumentProperties();

        bool CustomDocumentPropertyExists { get; }

        IWCustomDocumentProperty InsertCustomDocumentPropertyInFooter(
            WSProfileAttributeID wAttrID, IWDocument wDoc);

    }
}
