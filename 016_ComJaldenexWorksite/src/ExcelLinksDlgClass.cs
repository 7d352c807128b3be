/*
 * Declares a creatable COM class wrapper whose extern members run inside the COM object.
 * Initialize receives the Workbook object marshaled as IDispatch, and Show receives ParentWindow
 * as a plain int.
 */
namespace Com.Jaldenex.WorkSite
{
    /// <summary>
    /// ComSourceInterfaces names the outgoing event interface and ends the list with a null
    /// character, as that attribute expects. The class also implements _IExcelLinksDlgEvents_Event,
    /// the same interface the event provider in this namespace implements.
    /// </summary>
    [
        System.Runtime.InteropServices.Guid("F870182C-015F-11D6-9FAD-00C04F093CD7"),
        System.Runtime.InteropServices.ComSourceInterfaces("Com.Jaldenex.WorkSite._IExcelLinksDlgEvents\0"),
        System.Runtime.InteropServices.ComImport,
        System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
        System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)
    ]
    public class ExcelLinksDlgClass : Com.Jaldenex.WorkSite.IExcelLinksDlg, Com.Jaldenex.WorkSite.ExcelLinksDlg, Com.Jaldenex.WorkSite._IExcelLinksDlgEvents_Event
    {
        #region Methods

        /// <exclude/>
        [
            System.Runtime.InteropServices.DispId(1),
            System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)
        ]
        public virtual extern void Initialize ([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Workbook);
        /// <exclude/>
        [
            System.Runtime.InteropServices.DispId(2),
            System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)
        ]
        public virtual extern void Show       ([System.Runtime.InteropServices.In] int ParentWindow);

        #endregion
    }
}
