/*
 * Holds Win32 list-view and header-control message numbers, flags and structures for handling
 * header notifications, along with enums the application shares across its code. Several values
 * are built by offsetting a FIRST base, so editing a base moves every value derived from it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BulkLoader
{
  public struct NMHDR
  {
    public IntPtr hwndFrom;
    public uint idFrom;
    /// <summary>
    /// Typing the notification code as HDN lets header notifications be compared directly, without
    /// a cast.
    /// </summary>
    public HDN code;
  }

  public enum LVM : int
  {
    FIRST = 0x1000,
    /// <summary>
    /// The value is 0x1000 + 31 = 0x101F.
    /// </summary>
    GETHEADER = (FIRST + 31),
    GETCOLUMNORDERARRAY = (FIRST + 59)
  }

  public enum HDM : int
  {
    FIRST = 0x1200,
    SETIMAGELIST = (FIRST + 8),
    GETITEMW = (FIRST + 11),
    SETITEMW = (FIRST + 12)
  }

  public enum HDI : int
  {
    WIDTH = 0x0001,
    /// <summary>
    /// HEIGHT reuses the WIDTH bit, because cxy holds whichever dimension applies.
    /// </summary>
    HEIGHT = WIDTH,
    TEXT = 0x0002,
    FORMAT = 0x0004,
    LPARAM = 0x0008,
    BITMAP = 0x0010,
    IMAGE = 0x0020,
    DI_SETITEM = 0x0040,
    ORDER = 0x0080,
    FILTER = 0x0100
  }

  public enum HDF : int
  {
    LEFT = 0x0000,
    RIGHT = 0x0001,
    CENTER = 0x0002,
    JUSTIFYMASK = 0x0003,
    RTLREADING = 0x0004,
    SORTDOWN = 0x0200,
    SORTUP = 0x0400,
    IMAGE = 0x0800,
    BITMAP_ON_RIGHT = 0x1000,
    BITMAP = 0x2000,
    STRING = 0x4000,
    OWNERDRAW = 0x8000
  }

  public enum HDN : uint
  {
    /// <summary>
    /// FIRST is uint.MaxValue - 299 = 4294966996, which is the unsigned form of -300. Each member
    /// below counts down from it. For example, BEGINTRACKW is 4294966970.
    /// </summary>
    FIRST = uint.MaxValue - 299,
    BEGINTRACKA = (FIRST - 6),
    BEGINTRACKW = (FIRST - 26),
    ENDTRACKA = (FIRST - 7),
    ENDTRACKW = (FIRST - 27),
    TRACKA = (FIRST - 8),
    TRACKW = (FIRST - 28),
    ITEMCHANGEDA = (FIRST - 1),
    ITEMCHANGEDW = (FIRST - 21),
    ENDDRAG = (FIRST - 11)
  }

  // List View Column
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct HDITEM
  {
    /// <summary>
    /// Only the fields whose HDI bits are set in mask are read or filled by the header control.
    /// </summary>
    public HDI mask;
    public int cxy;
    public string pszText;
    public IntPtr hbm;
    public int cchTextMax;
    public HDF fmt;
    public int lParam;
    public int iImage;
    public int iOrder;
    public int type;
    public IntPtr pvFilter;
  }

  public struct NMHEADER
  {
    public NMHDR hdr;
    public int iItem;
    public int iButton;
    public HDITEM pItem;
  }

  public enum CtrlType : int
  {
    nrtText = 0,
    nrtLong = 1,
    nrtBool = 2,
    nrtDate = 3,
    nrtCombo = 4
  }

  /// <summary>
  /// The interface derives from IUnknown, so its methods are called by vtable slot. The declaration
  /// order must therefore stay as it is.
  /// </summary>
  [ComImport]
  [Guid("00000114-0000-0000-C000-000000000046")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IOleWindow
  {
    void GetWindow(out IntPtr phwnd);
    void ContextSensitiveHelp([In, MarshalAs(UnmanagedType.Bool)] bool fEnterMode);
  }

  /// <summary>
  /// Links a form control ID to an attribute, a related control and the kind of editor it uses.
  /// </summary>
  public struct XItem
  {
    public long ctrlID;
    public Com.Jaldenex.WorkSite.weldaVo.AttributeID attrID;
    public long ctrlRelated;
    public CtrlType ctrlType;
    public Boolean enableFlag;
  }

  /// <summary>
  /// The values are implicit, running from 0 for the cancelled-or-failed case to 3.
  /// </summary>
  public enum ImportResult : int
  {
    e_UserCancelledOrImportFailed,
    e_Duplicate,
    e_Success,
    e_OutOfProcessSSF
  }

  internal enum MailboxTypes
  {
    UnknownMailboxType = 0,
    PrimaryOrArchiveMailbox = 1, 
    DelegateMailbox = 2
  }

  public enum StoreKindType : int
  {
    e_SKPublicFolder,
    e_SKPST,
    e_SKOther
  };

  internal enum OutlookItemType : int
  {
    eNone,
    eMailItem,
    eAppointmentItem,
    eContactItem,
    eDistListItem,
    eDocumentItem,
    eJournalItem,
    eMeetingItem,
    eNoteItem,
    ePostItem,
    eRemoteItem,
    eReportItem,
    eTaskItem,
    eTaskRequestAcceptItem,
    eTaskRequestDeclineItem,
    eTaskRequestItem,
    eTaskRequestUpdateItem,
    eSharingItem
  }

  public enum MsgType : int
  {
    SingleMessage = 0,
    MultiMessage,
    AllMessage
  }
  public enum ItemType : int
  {
    IsProcessItem = 0,
    IsSkipItem,
    IsDupItem
  }
}
