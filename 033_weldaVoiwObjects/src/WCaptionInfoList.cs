/*
 * Holds a list of WCaptionInfo entries in its data property; nothing else.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace weldaVo.iwObjects
{
    [ExcludeFromCodeCoverage]
    public class WCaptionInfoList
    {
        public List<WCaptionInfo> data { get; set; }
        public WCaptionInfoList() { }
    }
}
