/*
 * Lets managed code handle the QuickViewDocument notification from a COM preview control and call
 * its dispatch methods. A caller adding a handler makes the provider find the control's connection
 * point on first use, create a sink helper holding that handler, and register the sink with
 * Advise. Later notifications reach the sink, which invokes its delegate. Removing the handler
 * unregisters the matching sink and, once the last sink is gone, releases the connection point so
 * a later add starts over. Add and remove both lock on the provider, so sink list changes happen
 * one at a time.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System;
namespace Com.Jaldenex.Worksite.Controls
{
	/// <summary>
	/// Receives the notification as an implementation of the events interface; one instance exists
	/// per added handler.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _DAutoDocPreviewEvents_SinkHelper : _DAutoDocPreviewEvents
	{
		/// <summary>
		/// The handler this sink forwards to; when null, an incoming notification does nothing.
		/// </summary>
		public _DAutoDocPreviewEvents_QuickViewDocumentEventHandler m_QuickViewDocumentDelegate;
		/// <summary>
		/// Cookie returned by Advise for this sink, passed back to Unadvise to end this one
		/// connection.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Entry point called on the sink when the notification fires.
		/// </summary>
		public void QuickViewDocument()
		{
			if (this.m_QuickViewDocumentDelegate != null)
				this.m_QuickViewDocumentDelegate.Invoke();
		}

		/// <summary>
		/// Internal, so only code in this assembly creates sinks; the cookie and delegate are set
		/// after Advise succeeds.
		/// </summary>
		internal _DAutoDocPreviewEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_QuickViewDocumentDelegate = (_DAutoDocPreviewEvents_QuickViewDocumentEventHandler)null;
		}
	}
	internal sealed partial class _DAutoDocPreviewEvents_EventProvider : _DAutoDocPreviewEvents_Event, IDisposable
	{
		/// <summary>
		/// Held weakly, so the provider does not keep the container alive; Init reads its Target
		/// and requires the container to still exist.
		/// </summary>
		private System.WeakReference m_wkConnectionPointContainer;
		/// <summary>
		/// Sinks currently advised, in the order added; null before the first add and after the
		/// last remove.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means not yet initialized or fully released; add uses this to decide whether Init
		/// must run.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point and starts an empty sink list; only called while holding
		/// the lock from add.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)null;
			// Interface id requested from the container, built from a fixed 16-byte array.
			Guid riid = new Guid(new byte[16]
			{
				(byte) 10,
				(byte) 177,
				(byte) 140,
				(byte) 15,
				(byte) 232,
				(byte) 142,
				(byte) 18,
				(byte) 70,
				(byte) 138,
				(byte) 138,
				(byte) 88,
				(byte) 37,
				(byte) 0,
				(byte) 254,
				(byte) 142,
				(byte) 69
			});
			((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out connectionPoint);
			this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)connectionPoint;
			// A new list replaces any earlier one, which is why Init runs only when no connection
			// point is held.
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Adding the same delegate twice creates two separate sinks and two connections.
		/// </summary>
		public void add_QuickViewDocument(_DAutoDocPreviewEvents_QuickViewDocumentEventHandler A_1)
		{
			bool lockTaken = false;
			try
			{
				// Locking on the provider keeps Init, Advise and the list update from interleaving
				// with another add or remove.
				System.Threading.Monitor.Enter((object)this, ref lockTaken);
				int pdwCookie = 0;
				if (this.m_ConnectionPoint == null)
					this.Init();
				_DAutoDocPreviewEvents_SinkHelper previewEventsSinkHelper = new _DAutoDocPreviewEvents_SinkHelper();
				// The sink is registered before its delegate is set, so a notification arriving
				// during Advise reaches a null delegate and is ignored.
				this.m_ConnectionPoint.Advise((object)previewEventsSinkHelper, out pdwCookie);
				previewEventsSinkHelper.m_dwCookie = pdwCookie;
				previewEventsSinkHelper.m_QuickViewDocumentDelegate = A_1;
				// A failure in Advise throws before this line, leaving the sink out of the list.
				this.m_aEventSinkHelpers.Add((object)previewEventsSinkHelper);
			}
			finally
			{
				if (lockTaken)
					System.Threading.Monitor.Exit((object)this);
			}
		}

		/// <summary>
		/// Removes only the first sink whose delegate equals the argument; a handler added twice
		/// needs two removals.
		/// </summary>
		public void remove_QuickViewDocument(_DAutoDocPreviewEvents_QuickViewDocumentEventHandler A_1)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter((object)this, ref lockTaken);
				// Nothing was ever added, or everything was already removed; the call does
				// nothing.
				if (this.m_aEventSinkHelpers != null)
				{
					// Count is taken before any removal, and the loop breaks right after removing,
					// so the index never passes the shrinking list.
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAutoDocPreviewEvents_SinkHelper aEventSinkHelper = (_DAutoDocPreviewEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Delegate equality compares target and method, so an equivalent
							// delegate instance also matches.
							if (aEventSinkHelper.m_QuickViewDocumentDelegate != null && aEventSinkHelper.m_QuickViewDocumentDelegate.Equals((object)A_1))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								// Uses the stored cookie so only this sink's connection ends.
								this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
								// Count is the size before removal: with one sink, count 1
								// releases everything; with two, count 2 keeps the connection
								// point for the remaining sink.
								if (count <= 1)
								{
									Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
									this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)null;
									this.m_aEventSinkHelpers = (System.Collections.ArrayList)null;
								}
								break;
							}
							else
								++index;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
					System.Threading.Monitor.Exit((object)this);
			}
		}

		/// <summary>
		/// The argument is cast to the container interface, so an object lacking it throws here.
		/// </summary>
		public _DAutoDocPreviewEvents_EventProvider(object A_1)
		{
			this.m_wkConnectionPointContainer = new System.WeakReference((object)(System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)A_1, false);
		}

		/// <summary>
		/// Runs the Finalize found on object through reflection, then suppresses finalization for
		/// this instance.
		/// </summary>
		public void Dispose()
		{
			typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke((object)this, null);
			GC.SuppressFinalize((object)this);
		}
	}
	/// <summary>
	/// Imported COM class; each extern method forwards to the same-numbered method of the
	/// underlying object, and adding handlers for its event goes through the events interface it
	/// declares as a source.
	/// </summary>
	[ComSourceInterfaces(typeof(_DAutoDocPreviewEvents)), ClassInterface(ClassInterfaceType.None), Guid("45EE8354-947B-452C-8647-155FB5BBB0FE"), ComImport, TypeLibType(TypeLibTypeFlags.FControl | TypeLibTypeFlags.FCanCreate)]
	public class AutoDocPreviewClass : _DAutoDocPreview, AutoDocPreview, _DAutoDocPreviewEvents_Event
	{
		/// <summary>
		/// Loads the file at filePath into the viewer; the XML string and the delete flag go to the
		/// control unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
		public virtual extern void ViewDocument([In, MarshalAs(UnmanagedType.BStr)] string filePath, [In, MarshalAs(UnmanagedType.BStr)] string XmlWordsOrPhrases, [In] bool bDeleteFileOnClose);

		[DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void FindHiliteNext();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
		public virtual extern void ClearView();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
		public virtual extern void ShowEmailSubject([In] bool bShow);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
		public virtual extern void SetViewerMode([In] int iViewerMode);

		/// <summary>
		/// The control writes the handle into the ref argument; the caller's value is only a slot
		/// for the result.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
		public virtual extern void GetViewerInstanceHandle([In, Out] ref int plWndHandle);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7)]
		public virtual extern void IsPrintEnabled([In, Out] ref bool pbPrintEnabled);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
		public virtual extern void IsPrintSetupEnabled([In, Out] ref bool pbPrintSetupEnabled);

		[DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void PrintSetup();

		[DispId(10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void PrintDocument();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(11)]
		public virtual extern void SearchText([MarshalAs(UnmanagedType.BStr)] string bstrSearchString, bool vbEntireScope, bool vbMatchCase, bool vbFindBackward);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(12)]
		public virtual extern void QuickViewWarning([In, MarshalAs(UnmanagedType.BStr)] string filePath, [In] bool bShowLink, [In, MarshalAs(UnmanagedType.BStr)] string linkText);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(13)]
		public virtual extern void ClearWarning();

		/// <summary>
		/// DispId 14 is skipped here because the events interface uses it for QuickViewDocument.
		/// </summary>
		[DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void GetLinkWasClicked([In, Out] ref bool pbLinkWasEnabled);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(16)]
		public virtual extern void SetLinkWasClicked([In] bool bLinkWasEnabled);
	}
	/// <summary>
	/// Dispatch interface whose methods and DispIds match the class above one for one, so calls go
	/// through IDispatch by number.
	/// </summary>
	[Guid("506BEA8C-A755-485A-B485-2D15619D858A"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
	public interface _DAutoDocPreview
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ViewDocument([In, MarshalAs(UnmanagedType.BStr)] string filePath, [In, MarshalAs(UnmanagedType.BStr)] string XmlWordsOrPhrases, [In] bool bDeleteFileOnClose);

		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void FindHiliteNext();

		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ClearView();

		[DispId(4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ShowEmailSubject([In] bool bShow);

		[DispId(5)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SetViewerMode([In] int iViewerMode);

		[DispId(6)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void GetViewerInstanceHandle([In, Out] ref int plWndHandle);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7)]
		void IsPrintEnabled([In, Out] ref bool pbPrintEnabled);

		[DispId(8)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void IsPrintSetupEnabled([In, Out] ref bool pbPrintSetupEnabled);

		[DispId(9)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void PrintSetup();

		[DispId(10)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void PrintDocument();

		[DispId(11)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SearchText([MarshalAs(UnmanagedType.BStr)] string bstrSearchString, bool vbEntireScope, bool vbMatchCase, bool vbFindBackward);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(12)]
		void QuickViewWarning([In, MarshalAs(UnmanagedType.BStr)] string filePath, [In] bool bShowLink, [In, MarshalAs(UnmanagedType.BStr)] string linkText);

		[DispId(13)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ClearWarning();

		[DispId(15)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void GetLinkWasClicked([In, Out] ref bool pbLinkWasEnabled);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SetLinkWasClicked([In] bool bLinkWasEnabled);
	}
	/// <summary>
	/// Source interface the sink helper implements; its single method uses DispId 14.
	/// </summary>
	[Guid("0F8CB10A-8EE8-4612-8A8A-582500FE8E45"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
	public interface _DAutoDocPreviewEvents
	{
		[DispId(14)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void QuickViewDocument();
	}
	/// <summary>
	/// Handler type stored by each sink; it takes no arguments, so a handler learns nothing beyond
	/// the fact that the notification fired.
	/// </summary>
	[ComVisible(false)]
	public delegate void _DAutoDocPreviewEvents_QuickViewDocumentEventHandler();
}
