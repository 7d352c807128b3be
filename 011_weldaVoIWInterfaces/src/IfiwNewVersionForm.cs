using System.Collections;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwNewVersionForm : IfiwForm
#else
    public interface IfiwNewVersionForm : IfiwForm
#endif
    {
        string DocID { get; set; }

        bool LocalMode { get; set; }

        string OutputParamsAsJSON { get; }

        int FormSelectedAction { get; }

        ArrayList DocumentTypeFilters { get; set; }

        int SelectedType { get; set; }

        string StartingProfile { get; set; }

    }
}
