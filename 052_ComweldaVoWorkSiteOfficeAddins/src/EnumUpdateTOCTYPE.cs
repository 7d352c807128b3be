namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// The numeric values 0 and 1 are explicit, so they stay fixed if members are reordered.
    /// </summary>
    public enum EnumUpdateTOCTYPE
    {
        PageNumbersOnly = 0,
        EntireTable = 1,
        // the name frmUpdateTOC uses for refreshing the entire table
        AllAttributes = EntireTable
    }
}
