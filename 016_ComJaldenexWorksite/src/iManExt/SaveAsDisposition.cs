namespace Com.Jaldenex.Worksite.iManExt
{
    /// <summary>
    /// The numeric values cross the COM boundary, so they must not be renumbered. Cancel is
    /// negative, and Local is 9, not the next value.
    /// </summary>
    public enum SaveAsDisposition
    {
        imCancel = -1,
        imNewVersion = 0,
        imNewDocument = 1,
        imReplaceOriginal = 2,
        imReplaceDocumentOnly = 3,
        imLocal = 9,
        // Names other client libraries give the same answers of the save-as prompt.
        Cancel = imCancel,
        SaveAsNewVersion = imNewVersion,
        SaveToweldaVo = imNewDocument,
        Continue = imNewDocument,
        noResponse = 10,
        saveasNewDoc = imNewDocument,
        saveasNewVersion = imNewVersion,
        saveAsOptionNew = imNewDocument,
        saveAsOptionInvalid = noResponse
    }
}
