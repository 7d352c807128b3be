using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// One attribute-value condition of a profile search.
    /// </summary>
    public class WProfileSearchParameter : IWProfileSearchParameter
    {
        public WSProfileAttributeID Attribute { get; set; }
        public string Value { get; set; }
    }
}
