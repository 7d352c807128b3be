using System.Runtime.InteropServices;

namespace weldaVo.Work.SPM
{
    /// <summary>
    /// What the editor page sees as window.external: it reads InputParameters (JSON), logs through
    /// Logger(), and hands its result back by setting OutputParameters (JSON), which closes the dialog.
    /// </summary>
    [ComVisible(true), Guid("3E1F6A0C-9D2B-4B7E-8C15-6A4F2D9E0B73"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IObjectForScripting
    {
        ILogger Logger();
        string InputParameters { get; set; }
        object OutputParameters { get; set; }
        void Close();
    }
}
