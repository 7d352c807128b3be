/*
 * Wraps the COM command manager and command collection, and defines the status and type codes that
 * commands use. CommandMgrClass and CommandsClass are ComImport classes whose extern members
 * forward to COM. CommandsClass also implements IEnumerable, so foreach walks the COM collection.
 * Both enums give some values several alias names, so those members compare equal, and converting
 * such a value back to text may yield any of its aliases.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt;

[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[Guid("62F8CCF0-3C71-11D2-8B38-00A0C970A730")]
[ClassInterface(ClassInterfaceType.None)]
public partial class CommandMgrClass : ICommandMgr, CommandMgr
{
    /// <summary>
    /// Source is marshaled as a VARIANT, so it can take any value COM can hold in one, such as a
    /// string or an interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    public virtual extern void Load([In][MarshalAs(UnmanagedType.Struct)] object Source);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    public virtual extern void Update();
}

public enum CommandStatus
{
    /// <summary>
    /// The primary codes are 0 or single bits (1, 2, 8, 16, 512, 4096, 65536), so one status value
    /// can hold several at once; for example, 2 | 8 = 10 means disabled and checked.
    /// </summary>
    nrActiveCommand = 0,
    nrGrayedCommand = 1,
    nrDisabledCommand = 2,
    nrCheckedCommand = 8,
    nrUnCheckedCommand = 16,
    nrRadioCheckedCommand = 512,
    nrDefaultCommand = 4096,
    nrInactiveCommand = 65536,
    /// <summary>
    /// The mask 201227 is 131072 + 65536 + 4096 + 512 + 8 + 2 + 1, and ANDing a status with it
    /// keeps only those bits. For example, a status of 8 | 16 = 24 gives 24 &amp; 201227 = 8.
    /// FHidden keeps the member out of type library browsers.
    /// </summary>
    [TypeLibVar(TypeLibVarFlags.FHidden)]
    nrCommandStatusMask = 201227,
    // Names other client libraries give the same states.
    cmdEnabled = nrActiveCommand,
    /// <summary>
    /// Aliases share values, so Enum.ToString on 2 may return DISABLED, cmdDisabled or another name
    /// for 2; compare statuses by value, not by name.
    /// </summary>
    cmdDisabled = nrDisabledCommand,
    cmdStatusEnabled = nrActiveCommand,
    cmdStatusInvalidSingleSelect = nrGrayedCommand,
    cmdStatusDisabled = nrDisabledCommand,
    cmdStatusChecked = nrCheckedCommand,
    cmdStatusUnchecked = nrUnCheckedCommand,
    cmdStatusHidden = nrInactiveCommand,
    ciCommandStatusEnabled = nrActiveCommand,
    ciCommandStatusDisabled = nrDisabledCommand,
    ENABLED = nrActiveCommand,
    NO_PERMISSION = nrGrayedCommand,
    DISABLED = nrDisabledCommand,
    /// <summary>
    /// NOT_ON_DOC (4) and UNINSTALLED (131072) are the only codes here with no nr-prefixed
    /// counterpart.
    /// </summary>
    NOT_ON_DOC = 4,
    CHECKED = nrCheckedCommand,
    UNCHECKED = nrUnCheckedCommand,
    HIDDEN = nrInactiveCommand,
    UNINSTALLED = 131072,
}

public enum CommandType
{
    /// <summary>
    /// Type codes count up from 0 to 8 and are single values, not bits.
    /// </summary>
    nrNullCommand = 0,
    nrStandardCommand = 1,
    nrSeparatorCommand = 2,
    nrSubmenuCommand = 3,
    nrGroupCommand = 4,
    nrRibbonGroupCommand = 5,
    nrRibbonTabCommand = 6,
    nrRibbonDropdownCommand = 7,
    nrHiddenRibbonTabCommand = 8,
    /// <summary>
    /// nrLastCommandType is 9, one past the highest real type, and is hidden from type library
    /// browsers.
    /// </summary>
    [TypeLibVar(TypeLibVarFlags.FHidden)]
    nrLastCommandType = 9,
    // Names other client libraries give the same types.
    ctCommand = nrStandardCommand,
    cmdMenuItem = nrStandardCommand,
    cmdPopup = nrSubmenuCommand,
    /// <summary>
    /// cmdTypeExternal maps to nrNullCommand (0), unlike cmdTypeExe, which maps to
    /// nrStandardCommand (1).
    /// </summary>
    cmdTypeExternal = nrNullCommand,
    cmdTypeExe = nrStandardCommand,
    cmdTypeSeparator = nrSeparatorCommand,
    cmdTypePopup = nrSubmenuCommand,
    cmdtSingleDocType = nrStandardCommand,
    ciCommandTypeSingleDocument = nrStandardCommand,
    ibpCommandType_NoContext = nrStandardCommand,
    COMMAND_TYPE_MENUITEM = nrStandardCommand,
    SINGLE_LEVEL = nrStandardCommand,
    SEPARATOR = nrSeparatorCommand,
    MULTI_LEVEL = nrSubmenuCommand,
    EM_BUTTON = nrStandardCommand,
    EM_SEPARATOR = nrSeparatorCommand,
    IX_CMD_TYPE_POPUP = nrSubmenuCommand,
}

[ComImport]
[Guid("62F8CCF2-3C71-11D2-8B38-00A0C970A730")]
[DefaultMember("Item")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public partial class CommandsClass : ICommands, Commands, IEnumerable
{
    /// <summary>
    /// DispId 0 makes Item the default member, matching DefaultMember("Item"), so late-bound
    /// callers can index the collection by name. From C# it is an ordinary method, not an indexer.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern ICommand Item([In][MarshalAs(UnmanagedType.BStr)] string Name);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    public virtual extern void Add([In][MarshalAs(UnmanagedType.Interface)] ICommand Command, [In][MarshalAs(UnmanagedType.BStr)] string AddBefore);

    /// <summary>
    /// Commands are addressed by name here and in Item, with the names passed as BSTR strings.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    public virtual extern void Remove([In][MarshalAs(UnmanagedType.BStr)] string Name);

    /// <summary>
    /// DispId -4 marks the COM enumerator. The custom marshaler turns the returned IEnumVARIANT
    /// into an IEnumerator, which is what lets foreach over this class work.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(-4)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public virtual extern IEnumerator GetEnumerator();
}
