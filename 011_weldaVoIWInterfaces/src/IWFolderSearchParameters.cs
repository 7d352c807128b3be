/*
 * COM-visible, enumerable set of folder search terms. Add takes an attribute and a value and
 * returns the resulting parameter, and Contains tests for an attribute.
 */
namespace weldaVo.IWInterfaces
{
    using System.Collections;
    using System.Runtime.InteropServices;

    // Runtime.InteropServices.uuid("9EE2BA1E-6F7C-45F9-BF8E-10D05FDB5A81"),

    [ComVisible(true)]
    [Guid("9EE2BA1E-6F7C-45F9-BF8E-10D05FDB5A81")]
    public interface IWFolderSearchParameters : IEnumerable
    {
        IWFolderSearchParameter Add(WFolderSearchAttributeID AttributeToAdd, string ValueToAdd);

        void Clear();

        bool Contains(WFolderSearchAttributeID AttributeToTestFor);
    }
}
