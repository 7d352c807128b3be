/*
 * Event data for the dialog's OK and Cancel events; every property starts non-null.
 */
using System;

namespace weldaVo.Work.SPM
{
    public class SPMDialogEventArgs : EventArgs
    {
        public Trustees NewGroupTrustees { get; set; } = new Trustees();
        public Trustees NewUserTrustees { get; set; } = new Trustees();
        public string DefaultSecurity { get; set; } = string.Empty;
    }
}
