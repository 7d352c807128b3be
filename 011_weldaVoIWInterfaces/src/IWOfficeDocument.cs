namespace weldaVo.IWInterfaces
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("B24C2B4E-AF6E-44ED-87C2-4754E76F243C")]
    public interface IWOfficeDocument : IDisposable
    {
        /// <summary>
        /// The application that owns this document.
        /// </summary>
        IWOfficeApplication OfficeApplication { get; }

        /// <summary>
        /// Gets and sets a flag that determines whether COM object should be released
        /// or not when this class get disposed.
        /// </summary>
        bool ReleaseComObjectOnDispose { get; set; }

        bool AutoFooter(string sFooter);

        bool UpdateFooter(string sFooter);

        /// <summary>
        /// byUser is false unless given, for automatic updates.
        /// </summary>
        bool InsertOrUpdateFooter(string sFooter, bool updateOnly, bool byUser = false);

        bool IsOperatingInsideOtherContainer();

        void EditFooter();

        string GetFileFullName(IWOptions wOptions);

        /// <summary>
        /// Both methods take the email to match sender domains against.
        /// </summary>
        string GetWMailFileProperties(string matchingEmail);
        string RemoveWMailFileProperties(string matchingEmail);

        /// <summary>
        /// Gets the windows handle of the active window.
        /// </summary>
        int ActiveWindowHwnd { get; }
    }
}
