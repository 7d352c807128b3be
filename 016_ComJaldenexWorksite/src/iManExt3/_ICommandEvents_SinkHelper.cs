/*
 * Forwards command events arriving through _ICommandEvents to the delegate field named after each
 * event, passing the single object argument through. A null field means the call simply returns. A
 * multicast delegate runs all its handlers in order, and any exception they throw propagates back
 * to the caller.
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
    public sealed class _ICommandEvents_SinkHelper : _ICommandEvents
	{

		public int m_dwCookie;

		public _ICommandEvents_PreOnOKEventHandler m_PreOnOKDelegate;
		/// <summary>
		/// PreOnOK and PostOnOK have separate fields, so a handler attached to one is not called
		/// for the other.
		/// </summary>
		public void PreOnOK(object A_1)
		{
            if (m_PreOnOKDelegate != null)
            {
                m_PreOnOKDelegate(A_1);
            }
		}

		public  _ICommandEvents_PostOnOKEventHandler m_PostOnOKDelegate;
		public void PostOnOK(object A_1)
		{
            if (m_PostOnOKDelegate != null)
            {
                m_PostOnOKDelegate(A_1);
            }
		}

		public  _ICommandEvents_OnCancelEventHandler m_OnCancelDelegate;
		public void OnCancel(object A_1)
		{
            if (m_OnCancelDelegate != null)
            {
                m_OnCancelDelegate(A_1);
            }
		}

		public  _ICommandEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
		public void OnInitDialog(object A_1)
		{
            if (m_OnInitDialogDelegate != null)
            {
                m_OnInitDialogDelegate(A_1);
            }
		}

		/// <summary>
		/// Internal, so only this assembly can create the helper; every delegate starts null and
		/// the cookie starts at 0.
		/// </summary>
		internal _ICommandEvents_SinkHelper()
		{
            m_dwCookie = 0;
            m_PreOnOKDelegate = null;
            m_PostOnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
		}

	}  // class

}  // namespace
