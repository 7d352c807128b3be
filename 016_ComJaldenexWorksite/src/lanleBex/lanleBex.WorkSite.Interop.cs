/*
 * Routes callbacks for three event interfaces (login dialog, command and checkout dialog) to .NET
 * delegates. Each sealed class implements one interface and keeps one public delegate field per
 * callback. Each callback method passes its single object argument to the matching delegate and
 * does nothing when no delegate is set. Outside code fills these fields and the int field, since
 * the constructors leave them all null or zero.
 */
namespace Com.Jaldenex.Worksite.iManExt {

  /// <summary>
  /// FHidden hides the type from type library browsers, and ClassInterfaceType.None stops COM from
  /// getting a class interface, so COM clients see only the implemented event interface.
  /// </summary>
  [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  public sealed class _ILoginDlgEvents_SinkHelper : _ILoginDlgEvents {
    
    /// <summary>
    /// Public and writable, so outside code attaches a handler by assigning or combining delegates
    /// here; a combined delegate calls each handler in turn.
    /// </summary>
    public _ILoginDlgEvents_OnOKEventHandler m_OnOKDelegate;

    public _ILoginDlgEvents_OnCancelEventHandler m_OnCancelDelegate;

    public _ILoginDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

    /// <summary>
    /// Starts at 0 and is public, so code outside this class stores its value.
    /// </summary>
    public int m_dwCookie;

    public void OnOK(object A_1) {
      // Calling a null delegate throws NullReferenceException, so this check makes a callback with
      // no handler a silent no-op.
      if ((this.m_OnOKDelegate != null)) {
        this.m_OnOKDelegate(A_1);
      }
    }
    
    public void OnCancel(object A_1) {
      if ((this.m_OnCancelDelegate != null)) {
        this.m_OnCancelDelegate(A_1);
      }
    }
    
    public void OnInitDialog(object A_1) {
      if ((this.m_OnInitDialogDelegate != null)) {
        this.m_OnInitDialogDelegate(A_1);
      }
    }
    
    /// <summary>
    /// Internal, so only code in this assembly can create a sink.
    /// </summary>
    internal _ILoginDlgEvents_SinkHelper() {
      this.m_dwCookie = 0;
      this.m_OnOKDelegate = null;
      this.m_OnCancelDelegate = null;
      this.m_OnInitDialogDelegate = null;
    }
  }
  
  [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  public sealed class _ICommandEvents_SinkHelper : _ICommandEvents {
    
    /// <summary>
    /// Pre and post OK have separate delegates, so a handler can run before or after the OK
    /// handling.
    /// </summary>
    public _ICommandEvents_PreOnOKEventHandler m_PreOnOKDelegate;

    public _ICommandEvents_PostOnOKEventHandler m_PostOnOKDelegate;

    public _ICommandEvents_OnCancelEventHandler m_OnCancelDelegate;

    public _ICommandEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

    public int m_dwCookie;

    public void PreOnOK(object A_1) {
      if ((this.m_PreOnOKDelegate != null)) {
        this.m_PreOnOKDelegate(A_1);
      }
    }
    
    public void PostOnOK(object A_1) {
      if ((this.m_PostOnOKDelegate != null)) {
        this.m_PostOnOKDelegate(A_1);
      }
    }
    
    public void OnCancel(object A_1) {
      if ((this.m_OnCancelDelegate != null)) {
        this.m_OnCancelDelegate(A_1);
      }
    }
    
    public void OnInitDialog(object A_1) {
      if ((this.m_OnInitDialogDelegate != null)) {
        this.m_OnInitDialogDelegate(A_1);
      }
    }
    
    internal _ICommandEvents_SinkHelper() {
      this.m_dwCookie = 0;
      this.m_PreOnOKDelegate = null;
      this.m_PostOnOKDelegate = null;
      this.m_OnCancelDelegate = null;
      this.m_OnInitDialogDelegate = null;
    }
  }
  
  [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  public sealed class _ICheckoutDlgEvents_SinkHelper : _ICheckoutDlgEvents {
    
    public _ICheckoutDlgEvents_OnOKEventHandler m_OnOKDelegate;

    public _ICheckoutDlgEvents_OnCancelEventHandler m_OnCancelDelegate;

    public _ICheckoutDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

    public int m_dwCookie;

    /// <summary>
    /// Same pattern: forwards the argument unchanged to the handler if one is set.
    /// </summary>
    public void OnOK(object A_1) {
      if ((this.m_OnOKDelegate != null)) {
        this.m_OnOKDelegate(A_1);
      }
    }
    
    public void OnCancel(object A_1) {
      if ((this.m_OnCancelDelegate != null)) {
        this.m_OnCancelDelegate(A_1);
      }
    }
    
    public void OnInitDialog(object A_1) {
      if ((this.m_OnInitDialogDelegate != null)) {
        this.m_OnInitDialogDelegate(A_1);
      }
    }
    
    /// <summary>
    /// Leaves the cookie at 0 and all handlers null until outside code assigns them.
    /// </summary>
    internal _ICheckoutDlgEvents_SinkHelper() {
      this.m_dwCookie = 0;
      this.m_OnOKDelegate = null;
      this.m_OnCancelDelegate = null;
      this.m_OnInitDialogDelegate = null;
    }
  }
}
