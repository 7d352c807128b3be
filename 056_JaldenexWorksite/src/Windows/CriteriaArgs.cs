using System;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Class CriteriaArgs.
    /// </summary>
    public class CriteriaArgs : EventArgs
    {
        /// <summary>
        /// The attr id
        /// </summary>
        imProfileAttributeID attrId;

        /// <summary>
        /// Initializes a new instance of the <see cref="CriteriaArgs"/> class.
        /// </summary>
        /// <param name="attrId">The attr id.</param>
        public CriteriaArgs(imProfileAttributeID attrId)
        {
            // The attribute ID is fixed at construction and exposed read-only, so every handler of
            // one event sees the same attribute.
            this.attrId = attrId;
        }
        /// <summary>
        /// Gets the attribute id.
        /// </summary>
        /// <value>The attribute id.</value>
        public imProfileAttributeID AttributeId
        {
            get
            {
                return attrId;
            }
        }
    }
}
