namespace Com.Jaldenex.Worksite.iManExt
{
	using Com.Jaldenex.WorkSite.weldaVo;
	using System.Runtime.InteropServices;

	/// <summary>
	///_ISearchDlgEvents_SinkHelper is provided as a default COM event sink
	/// implementation for clients of Com.Jaldenex.Worksite.iManExt.ISearchDlg component.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)] 
	public sealed class _ISearchDlgEvents_SinkHelper : _ISearchDlgEvents
	{
		/// <summary>ISearchDlgEvents::OnOK delegate</summary>
		public _ISearchDlgEvents_OnOKEventHandler m_OnOKDelegate;
		/// <summary>ISearchDlgEvents::OnCancel delegate</summary>
		public _ISearchDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
		/// <summary>ISearchDlgEvents::OnInitDialog delegate</summary>
		public _ISearchDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
		/// <summary>ISearchDlgEvents::OnChange delegate</summary>
		public _ISearchDlgEvents_OnChangeEventHandler m_OnChangeDelegate;

		/// <summary>
		/// _ISearchDlgEvents_SinkHelper::_ISearchDlgEvents_SinkHelper constructor
		/// </summary>
		internal _ISearchDlgEvents_SinkHelper()
		{
			// Zero means no connection point has handed out a cookie yet; it is kept so the advise
			// can be reversed with the same value.
			m_dwCookie = 0;

            // Each handler starts null, so events arriving before a client subscribes do nothing.
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
            m_OnChangeDelegate = null;
		}
		
		#region ISearchDlgEvents Members

		public void OnOK(object pIManDocInfo)
		{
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
		/// <summary>
		/// Fires as a field on the search dialog changes; AttrId names which attribute changed, and
		/// the document object is passed on unchanged.
		/// </summary>
		public void OnChange(object pIManDocInfo, AttributeID AttrId)
		{
			// A missing handler means the change is ignored rather than raising an exception back
			// into the dialog.
			if (m_OnChangeDelegate != null)
				m_OnChangeDelegate(pIManDocInfo, AttrId);
		}
		
		#endregion

		/// <summary>
		/// identifies current event source for a particular instance
		/// </summary>
		public int m_dwCookie;
	}
}
