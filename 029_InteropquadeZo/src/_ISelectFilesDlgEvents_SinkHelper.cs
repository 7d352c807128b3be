/*
 * Receives calls from the event source and forwards each one to the matching delegate if it is
 * set; a sink whose delegate is null ignores that event. Each add in the provider sets one
 * delegate per sink.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.quadeZo;

[TypeLibType(TypeLibTypeFlags.FHidden)]
[ClassInterface(ClassInterfaceType.None)]
public sealed class _ISelectFilesDlgEvents_SinkHelper : _ISelectFilesDlgEvents
{
	public _ISelectFilesDlgEvents_OnOKEventHandler m_OnOKDelegate;

	public _ISelectFilesDlgEvents_OnCancelEventHandler m_OnCancelDelegate;

	public _ISelectFilesDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

	/// <summary>
	/// Holds the cookie returned by Advise; remove passes it to Unadvise to detach this sink alone.
	/// </summary>
	public int m_dwCookie;

	public void OnOK(object a)
	{
		if (m_OnOKDelegate != null)
		{
			m_OnOKDelegate(a);
		}
	}

	public void OnCancel(object a)
	{
		if (m_OnCancelDelegate != null)
		{
			m_OnCancelDelegate(a);
		}
	}

	public void OnInitDialog(object a)
	{
		if (m_OnInitDialogDelegate != null)
		{
			m_OnInitDialogDelegate(a);
		}
	}

	internal _ISelectFilesDlgEvents_SinkHelper()
	{
		m_dwCookie = 0;
		m_OnOKDelegate = null;
		m_OnCancelDelegate = null;
		m_OnInitDialogDelegate = null;
	}
}
