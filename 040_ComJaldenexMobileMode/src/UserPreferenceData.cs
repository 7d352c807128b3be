/*
 * Holds one preference's defaults for serialization: the company caption ID, visible, a
 * placeholder caption, and a modifiable flag that stays true after construction. The class is
 * hidden from COM.
 */
using System;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Resources;
using log4net;

namespace Com.Jaldenex.MobileMode
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [Serializable]
    public class UserPreferenceData
    {
        public imPreferenceType m_CaptionID = imPreferenceType.imPrefCompany;
        public bool m_Visible = true;
        public string m_Caption = "Your caption here";

        public readonly bool m_Modifiable = true;
    }
}
