/*
 * Defines the metadata field numbers and a native object that returns one value for a given file
 * name and MetadataFields value. IKVUtil declares the dual interface. Constructing KVUtilClass
 * creates the COM object, so Init and GetField are forwarded to it, and the field value comes back
 * as a VARIANT converted to object.
 */
namespace RenreDex
{
    /// <summary>
    /// Enumeration MetadataFields
    /// </summary>
    public enum MetadataFields
    {
        /// <summary>
        /// Values 1 to 7 and 18 to 25 are contiguous, and 8 to 17 and 26 to 99 are unused. The enum
        /// is int-based, so the number sent to COM is exactly the value written here.
        /// </summary>
        emFrom = 1,
        
        emTo = 2,
        
        emSent = 3,
        
        emCc = 4,
        
        emBcc = 5,
        
        emSubject = 6,
        
        emPriority = 7,
        
        /// <summary>
        /// emDefaultSetLast shares the value 7 with emPriority, so the two compare equal and
        /// ToString() on 7 may give either name. A switch cannot have separate case labels for
        /// both. FHidden keeps it out of type browsers.
        /// </summary>
        [System.Runtime.InteropServices.TypeLibVarAttribute(((System.Runtime.InteropServices.TypeLibVarFlags)(System.Runtime.InteropServices.TypeLibVarFlags.FHidden)))]
        emDefaultSetLast = 7,
        
        emAttachFileName = 18,
        
        emConversationTopic = 19,
        
        emCreationTime = 20,
        
        emInternetMessageID = 21,
        
        emLastModificationTime = 22,
        
        emMessageID = 23,
        
        emReceived = 24,
        
        emSensitivity = 25,
        
        /// <summary>
        /// emFirstCustomField, emHasAttachments and emLastCustomField all equal 100. A range check
        /// from the first to the last custom field, 100 to 100, therefore admits emHasAttachments
        /// alone, and these three names cannot be separate switch cases.
        /// </summary>
        [System.Runtime.InteropServices.TypeLibVarAttribute(((System.Runtime.InteropServices.TypeLibVarFlags)(System.Runtime.InteropServices.TypeLibVarFlags.FHidden)))]
        emFirstCustomField = 100,
        
        emHasAttachments = 100,
        
        [System.Runtime.InteropServices.TypeLibVarAttribute(((System.Runtime.InteropServices.TypeLibVarFlags)(System.Runtime.InteropServices.TypeLibVarFlags.FHidden)))]
        emLastCustomField = 100,
    }
    
    /// <summary>
    /// Early-bound calls use vtable slots in declaration order, Init first and GetField second,
    /// after the IDispatch slots. DispIds 1 and 2 matter only for late binding.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible) 
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))))]
    [System.Runtime.InteropServices.GuidAttribute("50BE333B-0D07-474C-9485-65B81C01EF37")]
    public interface IKVUtil
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Init();
        
        /// <summary>
        /// emFieldType is marshaled as its int value. A cast such as (MetadataFields)50 compiles
        /// and is sent as 50 even though no name has that value. The result is a VARIANT, so the
        /// caller must test its runtime type, and an empty VARIANT comes back as null.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object GetField([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName, [System.Runtime.InteropServices.In()] RenreDex.MetadataFields emFieldType);
    }
    
    /// <summary>
    /// Wrapper object for the COM component with class id of {E08E457C-C11D-4E19-8C6E-493637A53DB7}
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("E08E457C-C11D-4E19-8C6E-493637A53DB7")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class KVUtilClass : IKVUtil, KVUtil
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Init();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern object GetField([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName, [System.Runtime.InteropServices.In()] RenreDex.MetadataFields emFieldType);
    }
}
