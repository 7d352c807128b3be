namespace Com.Jaldenex.Worksite.iManExt
{
	using System.Runtime.InteropServices;

	/// <summary>
	///_ICheckinDlgEvents_SinkHelper is provided as a default COM event sink
	/// implementation for clients of Com.Jaldenex.Worksite.iManExt.ICheckinDlg component.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)] 
	public sealed class _ICheckinDlgEvents_SinkHelper : _ICheckinDlgEvents
	{
		/// <summary>ICheckinDlgEvents::OnOK delegate</summary>
		public _ICheckinDlgEvents_OnOKEventHandler m_OnOKDelegate;
		/// <summary>ICheckinDlgEvents::OnCancel delegate</summary>
		public _ICheckinDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
		/// <summary>ICheckinDlgEvents::OnInitDialog delegate</summary>
		public _ICheckinDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

		/// <summary>
		/// _ICheckinDlgEvents_SinkHelper::_ICheckinDlgEvents_SinkHelper constructor
		/// </summary>
		internal _ICheckinDlgEvents_SinkHelper()
		{
			// The cookie stays 0 until the sink is advised on a connection point; that cookie is
			// needed to disconnect it.
			m_dwCookie = 0;

            // Handlers are null until a client subscribes, so early events pass through without
            // effect.
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
		}
		
		#region ICheckinDlgEvents Members

		public void OnOK(object pIManDocInfo)
		{
			// Each event checks its own handler, so a client may attach OK without Cancel or
			// InitDialog.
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
