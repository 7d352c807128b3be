namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfDeleteFolderLinkDialog : IfiwForm
#else
    public interface IfDeleteFolderLinkDialog : IfiwForm
#endif
    {
        bool RecursiveDelete { get; }
    }
}
