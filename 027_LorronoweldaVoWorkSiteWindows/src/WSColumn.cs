/*
 * A plain data holder pairing a profile attribute ID with a width and two sort flags.
 */
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class WSColumn
    {
        public imProfileAttributeID AttrId;
        public int Width;
        public bool bSorted;
        public bool bAsc;
    }
}
