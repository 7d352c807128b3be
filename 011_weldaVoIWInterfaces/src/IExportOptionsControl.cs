using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Provides the preferred options based on the fixed format type.
    /// </summary>
    [Guid("DF7ED540-366A-4A6F-80E9-7EBDDC20E8AC"), ComVisible(true)]
    public interface IExportOptionsControl
    {
        /// <summary>
        /// Gets the fixed format parameters.
        /// </summary>
        IExportAsFixedFormatParams ExportFixedParams { get; }

        /// <summary>
        /// Gets or sets location where the control should renders.
        /// </summary>
        Point Location { set; }

        /// <summary>
        /// Gets or sets the height of the control.
        /// </summary>
        int Height { set; }

        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        int Width { set; }

        /// <summary>
        /// Gets or sets the active window.  There will be a check to cast ActiveWindow to the proper document setting before performing the UI modification.
        /// </summary>
        Object ActiveDocument { set; }

        /// <summary>
        /// Indicates the parent control for Export Iman Document.
        /// </summary>
        /// <param name="objParent">Parent control for display.</param>
        void Show(Object objParent);

        /// <summary>
        /// Override this method for further control requirements to set document properties.
        /// </summary>
        void OnOk();
    }
}
