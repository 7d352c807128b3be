/*
 * Forwards the new-profile dialog's event calls, received through _INewProfileDlgEvents, to
 * matching delegate fields with the arguments unchanged. Each event method tests its own field
 * first, so an event with no delegate assigned does nothing and returns. The internal constructor
 * leaves every delegate null and the cookie at 0, and code in the same assembly then assigns the
 * fields it needs.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt2;

namespace Com.Jaldenex.Worksite.iManExt2
{
	/// <summary>
	/// Special sink helper class that is used to connect ComEvents interfaces to 
	/// their respective delegates.
	/// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _INewProfileDlgEvents_SinkHelper : _INewProfileDlgEvents
	{

		public int m_dwCookie;

		public _INewProfileDlgEvents_OnOKEventHandler m_OnOKDelegate;
		public void OnOK(object A_1)
		{
            if (m_OnOKDelegate != null)
            {
                m_OnOKDelegate(A_1);
            }
		}

		public  _INewProfileDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
		public void OnCancel(object A_1)
		{
            if (m_OnCancelDelegate != null)
            {
                m_OnCancelDelegate(A_1);
            }
		}

		public  _INewProfileDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
		public void OnInitDialog(object A_1)
		{
            if (m_OnInitDialogDelegate != null)
            {
                m_OnInitDialogDelegate(A_1);
            }
		}

		public  _INewProfileDlgEvents_OnChangeEventHandler m_OnChangeDelegate;
		/// <summary>
		/// Both the object and the changed attribute ID go to the delegate exactly as received.
		/// </summary>
		public void OnChange(object A_1, Com.Jaldenex.WorkSite.weldaVo.AttributeID A_2)
		{
            if (m_OnChangeDelegate != null)
            {
                m_OnChangeDelegate(A_1, A_2);
            }
		}

        public  _INewProfileDlgEvents_PostOnInitDialogEventHandler m_PostOnInitDialogDelegate;
		public void PostOnInitDialog(object A_1)
		{
            if (m_PostOnInitDialogDelegate != null)
            {
                m_PostOnInitDialogDelegate(A_1);
            }
		}

		internal _INewProfileDlgEvents_SinkHelper()
		{
            m_dwCookie = 0;
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
            m_OnChangeDelegate = null;
            m_PostOnInitDialogDelegate = null;
		}

	}  // class

}  // namespace
