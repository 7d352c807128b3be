// The picker's data contract, with the members its callers use:
// iManLibraryPickerData (the DMS), iManServerItem (a session) and iManDataBaseItem (a library).
using System.Collections.Generic;

namespace Com.weldaVo.iManLibraryPicker
{
    public interface ILibraryPickerData
    {
        List<ILibraryPickerData> Items { get; }

        string Name { get; }

        bool Automatic { get; set; }

        List<ILibraryPickerData> SelectedItems { get; }

        bool Selected { get; set; }
    }
}
