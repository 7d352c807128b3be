/*
 * Declares the IDispatch-based interface through which PowerPoint delivers application events to
 * this program. A sink class implementing it receives calls for presentation lifecycle, window,
 * selection, slide show and protected-view activity once it is advised on PowerPoint's connection
 * point. Calls are matched by DispId, so declaration order does not matter, but each DispId must
 * stay as declared. Only the ref VARIANT_BOOL Cancel parameters return a value to PowerPoint;
 * every other argument is input only.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The GUID is the IID used for connection-point lookup and must match PowerPoint's event
    /// interface. The DispIds run from 0x7d1 through 0x7f1 (2001 to 2033), with each value used
    /// exactly once.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("914934C2-5A91-11CF-8700-00AA0060263B")]
    public interface IPptEvents10
    {
        /// <summary>
        /// The x and y drop coordinates arrive as plain ints alongside the target slide.
        /// </summary>
        [DispId(0x7f0)]
        void AfterDragDropOnSlide([In, MarshalAs(UnmanagedType.Interface)] Slide Sld, [In] int x, [In] int y);
        [DispId(0x7f1)]
        void AfterShapeSizeChange([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.Shape shp);
        /// <summary>
        /// Some events pass _Presentation and others pass Presentation; both marshal as a plain
        /// interface pointer.
        /// </summary>
        [DispId(0x7e4)]
        void AfterNewPresentation([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres);
        [DispId(0x7e5)]
        void AfterPresentationOpen([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres);
        [DispId(0x7e6)]
        void PresentationSync([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.Presentation Pres, [In] MsoSyncEventType SyncEventType);
        [DispId(0x7e9)]
        void PresentationBeforeClose([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.Presentation Pres, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        /// <summary>
        /// Takes only the presentation and a by-reference Cancel, so a handler can stop the save
        /// but receives no SaveAsUI flag, unlike the Word and Excel versions.
        /// </summary>
        [DispId(0x7e2)]
        void PresentationBeforeSave([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0x7ef)]
        void PresentationCloseFinal([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.Presentation Pres);
        [DispId(0x7ea)]
        void ProtectedViewWindowOpen([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow);
        [DispId(0x7eb)]
        void ProtectedViewWindowBeforeEdit([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        /// <summary>
        /// The close reason is typed as a PpProtectedViewCloseReason enum, and Cancel is by
        /// reference, so setting it to true reaches PowerPoint.
        /// </summary>
        [DispId(0x7ec)]
        void ProtectedViewWindowBeforeClose([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow, [In] PpProtectedViewCloseReason ProtectedViewCloseReason, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0x7ee)]
        void ProtectedViewWindowDeactivate([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow);
        [DispId(0x7ed)]
        void ProtectedViewWindowActivate([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow);
        [DispId(0x7da)]
        void WindowDeactivate([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres, [In, MarshalAs(UnmanagedType.Interface)] DocumentWindow Wn);
        /// <summary>
        /// Passes the slide show window together with the Effect about to run.
        /// </summary>
        [DispId(0x7e3)]
        void SlideShowNextClick([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.Effect nEffect);
        [DispId(0x7d9)]
        void WindowActivate([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres, [In, MarshalAs(UnmanagedType.Interface)] DocumentWindow Wn);
        [DispId(0x7e7)]
        void SlideShowOnNext([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);
        [DispId(0x7e8)]
        void SlideShowOnPrevious([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);
        [DispId(0x7d7)]
        void NewPresentation([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres);
        [DispId(0x7d4)]
        void PresentationClose([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres);
        [DispId(0x7d8)]
        void PresentationNewSlide([In, MarshalAs(UnmanagedType.Interface)] Slide Sld);
        [DispId(0x7d6)]
        void PresentationOpen([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres);
        [DispId(0x7df)]
        void PresentationPrint([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres);
        /// <summary>
        /// Has no Cancel parameter, so this event can only observe a save; PresentationBeforeSave
        /// above is the one that can stop it.
        /// </summary>
        [DispId(0x7d5)]
        void PresentationSave([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres);
        [DispId(0x7db)]
        void SlideShowBegin([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);
        [DispId(0x7de)]
        void SlideShowEnd([In, MarshalAs(UnmanagedType.Interface)] _Presentation Pres);
        [DispId(0x7dc)]
        void SlideShowNextBuild([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);
        [DispId(0x7dd)]
        void SlideShowNextSlide([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);
        /// <summary>
        /// The selection-change and color-scheme events pass a SlideRange rather than a single
        /// slide.
        /// </summary>
        [DispId(0x7e0)]
        void SlideSelectionChanged([In, MarshalAs(UnmanagedType.Interface)] SlideRange SldRange);
        [DispId(0x7e1)]
        void ColorSchemeChanged([In, MarshalAs(UnmanagedType.Interface)] SlideRange SldRange);
        [DispId(0x7d3)]
        void WindowBeforeDoubleClick([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.Selection Sel, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        /// <summary>
        /// Carries only the Cancel flag and no Selection, unlike WindowBeforeDoubleClick above. A
        /// handler cannot tell what was right-clicked from its arguments.
        /// </summary>
        [DispId(0x7d2)]
        void WindowBeforeRightClick([In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0x7d1)]
        void WindowSelectionChange([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.PowerPoint.Selection Sel);
    }
}
