/*
 * Declares the contracts through which an application takes part in switching between two
 * connection modes, wsOnline (1) and wsOffSite (3): a callback the application exposes, a helper
 * it registers with, and the COM class that creates that helper. The helper takes the
 * application's object as a bare IUnknown and hands a callback back the same way. Both sides
 * therefore rely on casting, which queries for the interface they need. The enums give each mode
 * and each answer two names that share a value.
 */
namespace Com.Jaldenex.Worksite.WSAppModeSwitcher
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// No InterfaceType attribute makes this interface dual, so member order fixes the vtable
    /// layout and reordering shifts the slots early-bound callers use.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    [System.Runtime.InteropServices.GuidAttribute("E20DAB80-C4E1-454A-B452-3A6AA848917D")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IWSAppModeSwitchCallback
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string GetAppName();
        
        /// <summary>
        /// The answer crosses as the enum's underlying int, so a native value with no name here,
        /// such as 5, still arrives as (AppModeSwitchDisposition)5; test against the named values
        /// rather than assuming only three. ComAliasName only records the type-library alias.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: ComAliasName("Com.Jaldenex.Worksite.WSAppModeSwitcher.AppModeSwitchDisposition")]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        Com.Jaldenex.Worksite.WSAppModeSwitcher.AppModeSwitchDisposition CanSwitchTo([In] [ComAliasName("Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode")] Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode ConnectionMode);
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SwitchTo([In] [ComAliasName("Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode")] Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode ConnectionMode);
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnSwitchBefore([In] [ComAliasName("Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode")] Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode ConnectionMode);
        
        /// <summary>
        /// bSucceeded crosses as a VARIANT_BOOL, the default form of bool for COM interface
        /// members.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnSwitchAfter([In] [ComAliasName("Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode")] Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode ConnectionMode, [In] bool bSucceeded);
        
        /// <summary>
        /// The result is a plain 32-bit int; this declaration does no conversion to a handle type.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetAppMainWindow();
    }
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    [System.Runtime.InteropServices.GuidAttribute("29B1467B-0CD9-4846-A39F-A0C20DB473A3")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IWSAppModeSwitchHelper
    {
        /// <summary>
        /// The parameter is typed IUnknown, so any COM-visible object compiles here, and whether it
        /// supports the interfaces the native side needs shows only at run time.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RegisterAppModeSwitcher([In] [MarshalAs(UnmanagedType.IUnknown)] object spWSAppModeSwitcher);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Switch([In] [ComAliasName("Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode")] Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode ConnectionMode);
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UnRegisterAppModeSwitcher();

        /// <summary>
        /// The callback comes back as a bare object. Casting it to the interface you need triggers
        /// a QueryInterface, which throws InvalidCastException if the object lacks that interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCallbackInterface([MarshalAs(UnmanagedType.IUnknown)] out object ppWSAddModeSwitchCallback);
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string Ping();
    }
    
    /// <summary>
    /// Constructing this class activates the COM object registered under its Guid as class id, and
    /// its extern members forward to that object.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("E9F809CF-0C38-4DBD-A3BE-0218D9945913")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public class WSAppModeSwitchHelperClass : IWSAppModeSwitchHelper, WSAppModeSwitchHelper
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void RegisterAppModeSwitcher([In] [MarshalAs(UnmanagedType.IUnknown)] object spWSAppModeSwitcher);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Switch([In] [ComAliasName("Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode")] Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode ConnectionMode);
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UnRegisterAppModeSwitcher();

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetCallbackInterface([MarshalAs(UnmanagedType.IUnknown)] out object ppWSAddModeSwitchCallback);
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string Ping();
    }
    
    /// <summary>
    /// The numeric values match enumSwitcherAppMode, so converting through int keeps the meaning:
    /// (enumSwitcherAppMode)(int)_tagEnumAppMode.wsOffSite is wsOffSite, value 3. Value 2 has no
    /// name in either enum.
    /// </summary>
    public enum _tagEnumAppMode
    {
        
        wsOnline = 1,
        
        wsOffSite = 3,
    }
    
    /// <summary>
    /// The values match AppModeSwitchDisposition one for one, and 0, wsDontNeed, is also what
    /// default yields.
    /// </summary>
    public enum _tagModeSwitchDisposition
    {
        
        wsDontNeed = 0,
        
        wsYes = 1,
        
        wsNo = 2,
    }
    
    public enum enumSwitcherAppMode
    {
        
        wsOnline = 1,
        
        /// <summary>
        /// The alias below shares the value 3, so ToString and Enum.GetName on this value may
        /// return either name; compare values, not strings. An unassigned enumSwitcherAppMode is 0,
        /// which matches no name.
        /// </summary>
        wsOffSite = 3,
        
        // Names other client libraries give the same modes.
        enumSwitcherAppMode_Online = wsOnline,
        
        enumSwitcherAppMode_Offline = wsOffSite,
    }
    
    public enum AppModeSwitchDisposition
    {
        
        /// <summary>
        /// 0 is also the default, so an unassigned AppModeSwitchDisposition reads as wsDontNeed,
        /// the same value as AppModeSwitchDisposition_NoSwitchRequired.
        /// </summary>
        wsDontNeed = 0,
        
        wsYes = 1,
        
        wsNo = 2,
        
        // Names other client libraries give the same answers.
        AppModeSwitchDisposition_OK = wsYes,
        
        AppModeSwitchDisposition_NoSwitchRequired = wsDontNeed,
        
        AppModeSwitchDisposition_UserCanceled = wsNo,
    }
}
