namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Location together with FirstPage, LastPage or PageNth and PageNo decide where Pages are
    /// inserted.
    /// </summary>
    public interface IWInsertPages
    {
        /// <summary>
        /// File name to be added.
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Page location.
        /// </summary>
        int Location { get; set; }

        /// <summary>
        /// True if page location to insert the file is the first page. Unused in version 7.2.
        /// </summary>
        bool FirstPage { get; set; }

        /// <summary>
        /// True if page location to insert the file is the last page. Unused in version 7.2.
        /// </summary>
        bool LastPage { get; set; }

        /// <summary>
        /// True if page location to insert the file is Nth page, specified by PageNo.
        /// </summary>
        bool PageNth { get; set; }

        /// <summary>
        /// Number of page at which to insert the file.
        /// </summary>
        int PageNo { get; set; }

        /// <summary>
        /// Number of file pages to insert at location.
        /// </summary>
        int Pages { get; set; }
    }
}
