namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfSaveAsFixedFormatDocumentForm : IfiwForm
#else
    public interface IfSaveAsFixedFormatDocumentForm : IfiwForm
#endif
    {
        bool EnableNewDocument { set; }
        bool EnableNewVersion { set; }
        IExportOptionsControl ExportOptionsCntrl { set; }
        IExportAsFixedFormatParams ExportParams { get; }
    }
}
