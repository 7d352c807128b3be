/*
 * Forwards the four events of _IDialogEvents to per-event delegate fields, passing the arguments
 * unchanged and skipping any event whose field is null.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt3;

namespace Com.Jaldenex.Worksite.iManExt3
{
	/// <summary>
	/// Special sink helper class that is used to connect ComEvents interfaces to 
	/// their respective delegates.
	/// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IDialogEvents_SinkHelper : _IDialogEvents
	{

		/// <summary>
		/// Public so code outside the class can keep a value with the helper; the constructor sets
		/// it to 0.
		/// </summary>
		public int m_dwCookie;

		public _IDialogEvents_OnOKEventHandler m_OnOKDelegate;
		public void OnOK(object A_1)
		{
            if (m_OnOKDelegate != null)
            {
                m_OnOKDelegate(A_1);
            }
		}

		public  _IDialogEvents_OnCancelEventHandler m_OnCancelDelegate;
		public void OnCancel(object A_1)
		{
            if (m_OnCancelDelegate != null)
            {
                m_OnCancelDelegate(A_1);
            }
		}

		public  _IDialogEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
		public void OnInitDialog(object A_1)
		{
            if (m_OnInitDialogDelegate != null)
            {
                m_OnInitDialogDelegate(A_1);
            }
		}

		public  _IDialogEvents_OnChangeEventHandler m_OnChangeDelegate;
		/// <summary>
		/// OnChange is the only event here with two parameters, and the attribute ID is forwarded
		/// alongside the object.
		/// </summary>
		public void OnChange(object A_1, Com.Jaldenex.WorkSite.weldaVo.AttributeID A_2)
		{
            if (m_OnChangeDelegate != null)
            {
                m_OnChangeDelegate(A_1, A_2);
            }
		}

		/// <summary>
		/// These null assignments match the field defaults, so a new helper forwards nothing until
		/// a delegate is assigned.
		/// </summary>
		internal _IDialogEvents_SinkHelper()
		{
            m_dwCookie = 0;
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
            m_OnChangeDelegate = null;
		}

	}  // class

}  // namespace
