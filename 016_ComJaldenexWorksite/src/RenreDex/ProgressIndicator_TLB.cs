/*
 * Exposes a native object with two parameterless calls and two calls that each take a message
 * string. IProgressIndicator declares the dual interface, and ProgressIndicatorClass makes it
 * creatable by class GUID. Every call is forwarded to the COM object and returns nothing, so a
 * failure shows up only as an exception raised from a failing HRESULT.
 */
namespace RenreDex
{
    /// <summary>
    /// The four members take vtable slots in declaration order right after the IDispatch slots,
    /// whatever their dispatch ids are. Inserting a member between them would shift the later slots
    /// and misroute early-bound calls.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible) 
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))))]
    [System.Runtime.InteropServices.GuidAttribute("93CDC1D9-6186-4F48-9FCA-EE9E14D16D12")]
    public interface IProgressIndicator
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Show();

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void Hide();

        /// <summary>
        /// The dispatch id jumps from 2 to 4 here, so late-bound callers must use 4 and 5 for the
        /// two message calls. No member of this interface is bound to id 3, so a dispatch call with
        /// id 3 does not reach any of these methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void ShowMessage([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string message);
        
        /// <summary>
        /// The message is sent as a BSTR. A null string crosses as a null BSTR rather than an empty
        /// one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void UpdateMessage([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string message);
    }
    
    /// <summary>
    /// Wrapper object for the COM component with class id of {7775F6D3-93BD-4640-AC92-D446898EC924}
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("7775F6D3-93BD-4640-AC92-D446898EC924")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class ProgressIndicatorClass : IProgressIndicator, ProgressIndicator
    {
        /// <summary>
        /// The class keeps ids 1, 2, 4 and 5 in step with the interface, so calls made on the class
        /// and calls made through IProgressIndicator reach the same native methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Show();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Hide();

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ShowMessage([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string message);
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdateMessage([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string message);
    }
}
