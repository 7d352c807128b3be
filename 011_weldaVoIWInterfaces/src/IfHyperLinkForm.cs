namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfHyperLinkForm:IfiwForm
#else
    public interface IfHyperLinkForm : IfiwForm
#endif
    {
        bool SelectionInDocument { set; }

        string HyperlinkText { get; set; }

        string Hyperlink { set; }

        void HyperLinkFormInitialize();
    }
}
