/*
 * Declares a COM message interface that is reached only through IDispatch, plus two enums used
 * with it. Each call is dispatched by its DispId, so those numbers decide which native member
 * runs; the order of the declarations does not. The TypeIdentifier attributes mark these local
 * declarations as equivalent to the same-identity types in another assembly. Because of that,
 * instances can move between the two without a cast.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// This is here so that we can work around the problem of not being able
// to include the Interop 'Office' with outlook support.  We will
// put all the outlook stuff here so that it will work if we include
// the interop WSMAPIEx.
namespace Interop.WSMAPIEx
{
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [Guid("65256F81-2CE5-4F19-A150-3F2277A4608D")]
  [TypeIdentifier]
  public interface IMAPIExMessage
  {
    /// <summary>
    /// The path goes across as a BSTR. Because the call goes through IDispatch, the flag is packed
    /// as a VARIANT boolean.
    /// </summary>
    [DispId(1)] void LoadFromFile([In][MarshalAs(UnmanagedType.BStr)] string sFileToLoad, [In]
bool bOpenReadWrite);
    [DispId(7)] void SaveChanges();
    [DispId(12)] void Detach();
    [DispId(13)] bool HasAttachments { [DispId(13)] get; }

    /// <summary>
    /// This property is write-only, so code that tries to read it will not compile.
    /// UnmanagedType.Struct on an object wraps the value in a VARIANT for the call.
    /// </summary>
    [DispId(17)] object MAPIOBJECT { [DispId(17)] [param: In][param: MarshalAs(UnmanagedType.Struct)] set; }
    [DispId(22)] string SenderName { [DispId(22)][return: MarshalAs(UnmanagedType.BStr)] get; }
    [DispId(23)] string SenderSMTPAddress { [DispId(23)][return: MarshalAs(UnmanagedType.BStr)] get; }
    [DispId(24)] string MessageClass { [DispId(24)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(24)][param: In, MarshalAs(UnmanagedType.BStr)] set; }
    [DispId(28)] int IconIndex { [DispId(28)] get; [DispId(28)][param: In] set; }
    [DispId(42)] string MessageId { [DispId(42)][return: MarshalAs(UnmanagedType.BStr)] get; }
    /// <summary>
    /// The dispatch call returns a VARIANT date, which the runtime converts to DateTime. The same
    /// applies to ClientSubmitTime.
    /// </summary>
    [DispId(43)] DateTime MessageDeliveryTime { [DispId(43)] get; }
    [DispId(44)] DateTime ClientSubmitTime { [DispId(44)] get; }
    [DispId(45)] string DisplayTo { [DispId(45)][return: MarshalAs(UnmanagedType.BStr)] get; }
    [DispId(46)] string DisplayCc { [DispId(46)][return: MarshalAs(UnmanagedType.BStr)] get; }
    [DispId(47)] string DisplayBcc { [DispId(47)][return: MarshalAs(UnmanagedType.BStr)] get; }

    /// <summary>
    /// Both the getter and the setter pass a COM interface pointer, not a VARIANT.
    /// </summary>
    [DispId(53)]
    MAPIExSession Session { [DispId(53)][return: MarshalAs(UnmanagedType.Interface)] get; [DispId(53)][param: In, MarshalAs(UnmanagedType.Interface)] set; }
    [DispId(58)] int Sensitivity { [DispId(58)] get; [DispId(58)][param: In] set; }
    [DispId(59)] string Categories { [DispId(59)][return: MarshalAs(UnmanagedType.BStr)] get; }
    /// <summary>
    /// The argument is in/out by ref, so the callee may replace the object the caller passed with a
    /// different one.
    /// </summary>
    [DispId(63)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] void GetCustomProps([In][Out][MarshalAs(UnmanagedType.Interface)] ref MAPIExCustomProps CustomProps);
    /// <summary>
    /// The argument is in-only, so no replacement comes back to the caller.
    /// </summary>
    [DispId(64)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] void SetCustomProps([In][MarshalAs(UnmanagedType.Interface)] MAPIExCustomProps CustomProps);
    [DispId(67)]
    string SenderRepresentingEntryId { [DispId(67)][return: MarshalAs(UnmanagedType.BStr)] get; }
  }
  #region Enumerations
  /// <summary>
  /// The numbers are explicit, so reordering members does not change their values. The
  /// TypeIdentifier scope and name tie this enum to its equivalent type, whose values must match.
  /// </summary>
  [TypeIdentifier("07E91900-F1A3-4930-9AA6-1EFC518CDDC2", "Interop.WSMAPIEx.MAPIExDataType")]
  public enum MAPIExDataType
  {
    Unspecified = 0,

    Null = 1,

    I2 = 2,

    Long = 3,

    R4 = 4,

    Double = 5,

    Currency = 6,

    Apptime = 7,

    Error = 8,

    Boolean = 9,

    Object = 10,

    I8 = 11,

    String = 12,

    Systime = 13,

    Clsid = 14,

    Binary = 15,

    Ptr = 16
  }

  /// <summary>
  /// The values are implicit, from PSETIDCommon as 0 up to PSETIDXmlExtractedEntities as 15.
  /// Inserting a member shifts every value after it.
  /// </summary>
  [TypeIdentifier("07E91900-F1A3-4930-9AA6-1EFC518CDDC2", "Interop.WSMAPIEx.PropertySetId")]
  public enum PropertySetId
  {
    PSETIDCommon,

    PSETIDPublicStrings,

    PSETIDAddress,

    PSETIDInternetHeaders,

    PSETIDAppointment,

    PSETIDMeeting,

    PSETIDLog,

    PSETIDMessaging,

    PSETIDNote,

    PSETIDPostRss,

    PSETIDTask,

    PSETIDUnifiedMessaging,

    PSETIDMapi,

    PSETIDAirSync,

    PSETIDSharing,
    PSETIDXmlExtractedEntities
  }
  #endregion
}
