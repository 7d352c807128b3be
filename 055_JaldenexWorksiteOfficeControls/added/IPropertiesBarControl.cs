using System.Runtime.InteropServices;

namespace Jaldenex.Worksite.Office.Controls
{
    /// <summary>
    /// Raised by the properties pane's Edit button; sender is the pane's control.
    /// </summary>
    public delegate void EditPropertiesEventHandler(object sender);

    /// <summary>
    /// What the Office add-in's Connect reaches on the task pane's ContentControl.
    /// </summary>
    [ComVisible(true)]
    public interface IPropertiesBarControl
    {
        string Description { get; set; }
        string Client { get; set; }
        string Matter { get; set; }
        string Comments { get; set; }
        bool NeedReactivate { get; set; }
        int Height { get; }
        void SetCaption(string Caption, int imProfileAttributeID);
        event EditPropertiesEventHandler EditPropertiesClicked;
    }
}
