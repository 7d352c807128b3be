namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwBrowseForm : IfiwForm
#else
    public interface IfiwBrowseForm : IfiwForm
#endif
    {
        bool Multiselect { get; set; }
    }
}
