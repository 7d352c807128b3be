using System.Drawing;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfbaseWebForm
#else
    public interface IfbaseWebForm 
#endif
    {
        string FormText { get; set; }

        bool ShowFormWhilePageLoading { get; set; }

        bool UIMode { get; set; }

        string Route { get; set; }

        Size FormClientSize { get; set; }

        Size FormSize { get; set; }

        Point FormLocation { get; set; }

        void AddURLParameter(string name, string value);

    }
}
