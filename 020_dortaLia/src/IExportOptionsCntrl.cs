using System.Drawing;
using iManExtInterfaces;

namespace dortaLia
{
    /// <summary>
    /// An application's options panel shown inside the save-as-fixed-format dialog.
    /// </summary>
    public interface IExportOptionsCntrl
    {
        Point Location { set; }
        int Height { set; }
        int Width { set; }
        object ActiveDocument { set; }
        IExportAsFixedFormatParams ExportFixedParams { get; set; }
        void Show(object objParent);
        void OnOk();
    }
}
