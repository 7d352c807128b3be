namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Enumerated type list flags for the compare and combine document.
    /// </summary>
    public enum CompareAndCombineFlags
    {
        /// <summary>
        /// Specifies that formatting be regarded as a revision.
        /// </summary> 
        CompareFormatting = 0,
        /// <summary>
        /// Specifies that moved text be marked as changed text instead of as moved text. 
        /// </summary> 
        CompareMoves = 1,
        /// <summary>
        /// Specifies that case changes be regarded as revisions.
        /// </summary> 
        CompareCaseChanges = 2,
        /// <summary>
        /// Specifies that changes in white space be regarded as revisions. 
        /// </summary> 
        CompareWhiteSpace = 3,
        /// <summary>
        /// Specifies that changes in tables be regarded as revisions.
        /// </summary> 
        CompareTables = 4,
        /// <summary>
        /// Specifies that changes in headers be regarded as revisions. 
        /// </summary> 
        CompareHeaders = 5,
        /// <summary>
        /// Specifies that changes in footnotes be regarded as revisions.
        /// </summary> 
        CompareFootnotes = 6,
        /// <summary>
        /// Specifies that changes in text boxes be regarded as revisions.
        /// </summary> 
        CompareTextboxes = 7,
        /// <summary>
        /// Specifies that changes in fields be regarded as revisions. 
        /// </summary> 
        CompareFields = 8,
        /// <summary>
        /// Specifies that changes in comments be regarded as revisions.
        /// </summary> 
        CompareComments = 9,
        /// <summary>
        /// Specifies that comparison warnings should be completely ignored. 
        /// </summary> 
        IgnoreAllComparisonWarnings = 10
    }
}
