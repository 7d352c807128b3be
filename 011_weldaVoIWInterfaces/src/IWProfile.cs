namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Profile attributes are read and written by ID.
    /// </summary>
    [ComVisible(true)]
    [Guid("4E2A5AA4-CC51-4E6D-9DAE-6CB4615DCFE5")]
    public interface IWProfile : IWObject
    {
        // IDL helpstring("Get an attribute by ID"),]
        object GetAttributeByID(WSProfileAttributeID Attribute);

        // IDL helpstring("Get an attribute value by ID"),]
        object GetAttributeValueByID(WSProfileAttributeID Attribute);

        // IDL helpstring("Set an attribute by ID"),]
        void SetAttributeByID(WSProfileAttributeID Attribute, object pVal);
    }
}
