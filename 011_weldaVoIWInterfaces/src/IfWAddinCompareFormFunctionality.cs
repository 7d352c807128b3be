namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfWAddinCompareFormFunctionality
#else
    public interface IfWAddinCompareFormFunctionality
#endif
    {
        void GetResolvedDocuments(string revised, string original);
        void SetRevisedDocumentLocalPath(string fullPath);
        void SetOriginalDocumentLocalPath(string fullPath);
        void SetRevisedDocumentFromRemote();
        void SetOriginalDocumentFromRemote();
        bool GetCompareAndCombineFormFlag(CompareAndCombineFlags flagIdentifier);
        void SetCompareAndCombineFormFlag(CompareAndCombineFlags flagIdentifier, bool flag);
    }
}
