/*
 * COM-visible, enumerable set of profile search terms. Add pairs an attribute with a value and
 * returns the parameter, and Contains tests for an attribute.
 */
namespace weldaVo.IWInterfaces
{
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("8DF5BFDD-05CB-4FDF-A4A4-CDB508371D8D")]
    public interface IWProfileSearchParameters : IEnumerable
    {
        IWProfileSearchParameter Add(WSProfileAttributeID AttributeToAdd, string ValueToAdd);

        void Clear();

        bool Contains(WSProfileAttributeID AttributeToTestFor);
    }
}
