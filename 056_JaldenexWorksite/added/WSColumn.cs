// One grid column's display settings, as the column pages of the preferences use it. This assembly's own copy
// (part 027 holds the same class for its own assembly).
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Windows
{
    public class WSColumn
    {
        public imProfileAttributeID AttrId;
        public int Width;
        public bool bSorted;
        public bool bAsc;
    }
}
