namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwCommonDocumentForm : IfiwForm
#else    
    public interface IfiwCommonDocumentForm : IfiwForm
#endif
    {
        string DocumentOutputParameters { get; }
    }
}
