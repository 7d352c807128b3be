using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;
namespace Microsoft.Office.Core
{
  /// <summary>
  /// Only Id is declared; the DispId binds the call, so the number must stay as is.
  /// </summary>
  [ComImport]
  [Guid("000C0304-0000-0000-C000-000000000046")]
  [CompilerGenerated]
  [TypeIdentifier]
  public interface CommandBar : _IMsoOleAccDispObj
  {
    [DispId(1610874916)]
    int Id
    {
      [DispId(1610874916)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      get;
    }
  }

  /// <summary>
  /// The custom marshaler turns the COM enumerator into an IEnumerator so foreach can walk the
  /// controls.
  /// </summary>
  [ComImport]
  [CompilerGenerated]
  [TypeIdentifier]
  [DefaultMember("Item")]
  [Guid("000C0306-0000-0000-C000-000000000046")]
  public interface CommandBarControls : _IMsoDispObj, IEnumerable
  {
    [DispId(-4)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    IEnumerator GetEnumerator();
  }

  [ComImport]
  [Guid("000C0308-0000-0000-C000-000000000046")]
  [CompilerGenerated]
  [TypeIdentifier]
  public interface CommandBarControl : _IMsoOleAccDispObj
  {
    /// <summary>
    /// Runs the control's action as if clicked.
    /// </summary>
    [DispId(1610874892)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void Execute();

    [DispId(1610874908)]
    CommandBar Parent
    {
      [return: MarshalAs(UnmanagedType.Interface)]
      [DispId(1610874908)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      get;
    }
  }

  #region Enumerations
  /// <summary>
  /// Implicit numbering from zero; the order must match the type library exactly.
  /// </summary>
  [CompilerGenerated]
  [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoControlType")]
  public enum MsoControlType
  {
    //
    // Summary:
    //     Control is built-in.
    msoControlCustom,
    //
    // Summary:
    //     Command button.
    msoControlButton,
    //
    // Summary:
    //     Edit control.
    msoControlEdit,
    //
    // Summary:
    //     Drop-down list box.
    msoControlDropdown,
    //
    // Summary:
    //     Editable combo box.
    msoControlComboBox,
    //
    // Summary:
    //     Drop-down with default action.
    msoControlButtonDropdown,
    //
    // Summary:
    //     Split dropdown.
    msoControlSplitDropdown,
    //
    // Summary:
    //     OCX based drop-down.
    msoControlOCXDropdown,
    //
    // Summary:
    //     Generic drop-down.
    msoControlGenericDropdown,
    //
    // Summary:
    //     Graphical drop-down.
    msoControlGraphicDropdown,
    //
    // Summary:
    //     Pop-up.
    msoControlPopup,
    //
    // Summary:
    //     Graphical pop-up.
    msoControlGraphicPopup,
    //
    // Summary:
    //     Pop-up with default action.
    msoControlButtonPopup,
    //
    // Summary:
    //     Split button pop-up.
    msoControlSplitButtonPopup,
    //
    // Summary:
    //     Split button MRU pop-up.
    msoControlSplitButtonMRUPopup,
    //
    // Summary:
    //     Label.
    msoControlLabel,
    //
    // Summary:
    //     Expanding grid.
    msoControlExpandingGrid,
    //
    // Summary:
    //     Split expanding grid.
    msoControlSplitExpandingGrid,
    //
    // Summary:
    //     Grid.
    msoControlGrid,
    //
    // Summary:
    //     Gauge.
    msoControlGauge,
    //
    // Summary:
    //     Graphic combo.
    msoControlGraphicCombo,
    //
    // Summary:
    //     Pane.
    msoControlPane,
    //
    // Summary:
    //     ActiveX.
    msoControlActiveX,
    //
    // Summary:
    //     Spinner.
    msoControlSpinner,
    //
    // Summary:
    //     Label edit.
    msoControlLabelEx,
    //
    // Summary:
    //     A task pane.
    msoControlWorkPane,
    //
    // Summary:
    //     AutoComplete combobox.
    msoControlAutoCompleteCombo
  }
  #endregion
}
