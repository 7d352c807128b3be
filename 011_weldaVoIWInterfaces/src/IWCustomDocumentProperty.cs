/*
 * Exposes a read-only property as an attribute id, a name and an untyped value.
 */
namespace weldaVo.IWInterfaces
{
    public interface IWCustomDocumentProperty
    {
        WSProfileAttributeID AttributeID { get; }
        string PropertyName { get; }
        object PropertyValue { get; }
    }
}
