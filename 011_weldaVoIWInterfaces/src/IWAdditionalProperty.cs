using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Additional property mapping.
    /// </summary>
    [GuidAttribute("D5F31862-3707-438E-A635-D01113419AB7"), ComVisible(true)]
    public interface IWAdditionalProperty
    {
        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        string Name
        {
            // Name is the lookup key used by ItemByName and RemoveByName in
            // IWAdditionalProperties.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        string Value
        {
            get;
            set;
        }
    }
}
