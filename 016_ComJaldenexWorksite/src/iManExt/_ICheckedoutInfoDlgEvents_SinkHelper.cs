namespace Com.Jaldenex.Worksite.iManExt
{
	using System.Runtime.InteropServices;

	/// <summary>
	///_ICheckedoutInfoDlgEvents_SinkHelper is provided as a default COM event sink
	/// implementation for clients of Com.Jaldenex.Worksite.iManExt.ICheckedoutInfoDlg component.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)] 
	public sealed class _ICheckedoutInfoDlgEvents_SinkHelper : _ICheckedoutInfoDlgEvents
	{
		/// <summary>ICheckedoutInfoDlgEvents::OnOK delegate</summary>
		public _ICheckedoutInfoDlgEvents_OnOKEventHandler m_OnOKDelegate;
		/// <summary>ICheckedoutInfoDlgEvents::OnCancel delegate</summary>
		public _ICheckedoutInfoDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
		/// <summary>ICheckedoutInfoDlgEvents::OnInitDialog delegate</summary>
		public _ICheckedoutInfoDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

		/// <summary>
		/// _ICheckedoutInfoDlgEvents_SinkHelper::_ICheckedoutInfoDlgEvents_SinkHelper constructor
		/// </summary>
		internal _ICheckedoutInfoDlgEvents_SinkHelper()
		{
			// A cookie of 0 marks a sink not yet connected to an event source; the value is
			// assigned later so the connection can be undone.
			m_dwCookie = 0;

            // All handlers start empty, so every event is ignored until a client attaches one.
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
		}
		
		#region ICheckedoutInfoDlgEvents Members

		public void OnOK(object pIManDocInfo)
		{
			// With no handler attached the notification is dropped silently, so the dialog never
			// sees a null reference error from this sink.
			if (m_OnOKDelegate != null)
				m_OnOKDelegate(pIManDocInfo);
		}
		public void OnCancel(object pIManDocInfo)
		{
			if (m_OnCancelDelegate != null)
				m_OnCancelDelegate(pIManDocInfo);
		}
		public void OnInitDialog(object pIManDocInfo)
		{
			if (m_OnInitDialogDelegate != null)
				m_OnInitDialogDelegate(pIManDocInfo);
		}
		
		#endregion

		/// <summary>
		/// identifies current event source for a particular instance
		/// </summary>
		public int m_dwCookie;
	}
}
