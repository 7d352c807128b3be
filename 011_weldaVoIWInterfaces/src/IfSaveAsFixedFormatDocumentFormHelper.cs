namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfSaveAsFixedFormatDocumentFormHelper
#else
    public interface IfSaveAsFixedFormatDocumentFormHelper
#endif
    {
        void SetSaveAsNewVersion();
        void SetSaveAsNewDocument();
        string Description { get; }
    }
}
