/*
 * COM-visible results of a file form. The saved file name and filter index are settable, while the
 * chosen action, the selected objects (as a collection and as JSON), the output parameters as
 * JSON, the parent object, the parent ID and the server name are read-only.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("CB7A3201-C291-4C14-88D4-0D1C5DAA8F45")]
    public interface IWFormReturnResults
    {
        string SavedFileName
        {
            get;
            set;
        }

        int SelectedActionID
        {
            get; //// 0: Save, 1: Cancel
        }

        int SelectedFilterIndex
        {
            get;
            set;
        }

        IWObjects SelectedWObjects
        {
            get;
        }

        string SelectedObjectsAsJson
        {
            get;
        }

        string OutputParamsAsJson
        {
            get;
        }

        IWObject ParentObject
        {
            get;
        }

        string SelectedFileParentID
        {
            get;
        }

        string SelectedServerName
        {
            get;
        }
    }
}
