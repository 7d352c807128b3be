namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfWAddinCompareForm : IfiwForm
#else
    public interface IfWAddinCompareForm : IfiwForm
#endif
    {
        void PredesignateComparisonOperands(IWObject originalDocument,
            IWObject revisedDocument);

        void PredesignateComparisonOperandAgainstActiveDocument(IWObject documentObj, bool asOriginal);

        IWEnumConnectionMode ConnectionMode { set; }

        string RevisedAuthor { get; set; }
    }
}
