using System.Collections;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfbaseBrowseForm
#else
    public interface IfbaseBrowseForm
#endif
    {
        bool LocalMode { get; set; }

        ArrayList DocumentTypeFilters { get; set; }

        string SelectedType { get; set; }

        ArrayList Actions { get; set; }

        void SetStartObject(iwFormWstype ws_type, string id, string library = null);

        string BrowseStartingLocation { get; set; }

        ArrayList AllowedSelectionTypes { get; set; }

        int FormSelectedAction { get; }

        string SelectedObjectsAsJson { get; }

        string ParentID { get; }

        string OutputParamsAsJson { get; }

        string ReturnedProfile { get; }

        IWObjects SelectedWObjects { get; }

        IWObject ParentObject { get; }

        ArrayList Buttons { get; set; }
    }
}
