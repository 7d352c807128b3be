using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Jaldenex.Worksite.Windows {
	/// <summary>
	///		A RichTextBox class that supports embedding COM as well as WinForm objects.
	/// </summary>
	public class QueryRichTextBox : RichTextBox, IDisposable {
		/// <summary>
		/// An instance of a Dictionary class that is used to store embedded objects.
		/// </summary>
		static Dictionary<uint, StandardRichEditObject> storedObjects;
		/// <summary>
		///		The IRichEditOle interface implemented on the RichTextBoxContainer.
		/// </summary>
		protected IRichEditOle IRichEditOleValue = null;

		/// <summary>
		///		Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		[DllImport("User32.dll", CharSet=CharSet.Auto, PreserveSig=false)]
		public static extern IRichEditOle SendMessage(IntPtr hWnd, int message, int wParam);
		/// <summary>
		///		Pointer to the per-control object.
		/// </summary>
		protected IntPtr IRichEditOlePtr = IntPtr.Zero;

        private ArrayList _aOleObject = new ArrayList();

		/// <summary>
		///		Default constructor.
		/// </summary>
		public QueryRichTextBox()	{
			// The shared static dictionary is created only once, so items already inserted
			// in another box keep resolving through getStoredObject.
			if (storedObjects == null)
				storedObjects = new Dictionary<uint, StandardRichEditObject>(  );

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        public event EventHandler ObjectRemoved;

        /// <summary>
        /// Compares the items captured at PreviewKeyDown with those still embedded after the key is
        /// handled, and raises ObjectRemoved once for each captured item that no longer matches.
        /// </summary>
        public void QueryRichTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if ((e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Back))
                {
                    // find out if any object was removed
                    for (int nIndex = 0; nIndex < _aOleObject.Count; ++nIndex)
                    {
                        StandardRichEditObject searchEditObject = (StandardRichEditObject)_aOleObject[nIndex];
                        if (searchEditObject != null)
                        {
                            bool bFound = false;
                            string searchID = searchEditObject.ID;
                            string searchName = searchEditObject.Name;
                            string searchDescription = searchEditObject.Description;
                            int nCount = GetOleObjectCount();
                            for (int nChild = 0; nChild < nCount; ++nChild)
                            {
                                StandardRichEditObject foundEditObj = GetObjectByIndex(nChild);
                                if (foundEditObj != null)
                                {
                                    string foundID = foundEditObj.ID;
                                    string foundName = foundEditObj.Name;
                                    // The ID is matched ignoring case and the Name is matched
                                    // case-sensitively; both must agree for the item to count as
                                    // still present.
                                    if ((string.Compare(searchID, foundID, true) == 0) &&
                                        (string.Compare(searchName, foundName) == 0)) //case sensitive
                                    {
                                        bFound = true;
                                        break;
                                    }
                                }
                            }
                            // If one keystroke removes several items, the event fires several
                            // times, each time with empty EventArgs and the original sender.
                            if (!bFound && ObjectRemoved != null)
                            {
                                EventArgs ea = new EventArgs();
                                ObjectRemoved(sender, ea);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Takes a snapshot of the embedded items before the key is processed; KeyUp relies on this
        /// list being current.
        /// </summary>
        public void QueryRichTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                // Clearing first means a failed rebuild leaves a partial or empty snapshot rather
                // than a stale one.
                _aOleObject.Clear();
                int nCount = GetOleObjectCount();
                for (int nChild = 0; nChild < nCount; ++nChild)
                {
                    StandardRichEditObject foundEditObj = GetObjectByIndex(nChild);
                    if (foundEditObj != null)
                        _aOleObject.Add(foundEditObj);
                }
            }
            catch { }
        }

		public QueryRichTextBox(IContainer container) {
			container.Add(this);
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Get richedit ole interface.
		/// </summary>
		/// <returns></returns>
		public IRichEditOle GetRichEditOleInterface()
		{
			// The wrapper is cached; later calls reuse it until ReleaseRichEditOleInterface clears
			// it.
			if (null != IRichEditOleValue)  return IRichEditOleValue;

			// EM_GETOLEINTERFACE writes the interface pointer into caller memory, so one
			// pointer-sized block is allocated and zeroed first.
			IntPtr pOleInterface = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(IntPtr)));
			Marshal.WriteIntPtr(pOleInterface, IntPtr.Zero);
			
			try
			{
				const int EM_GETOLEINTERFACE = WIN32.WM_USER + 60;

				if (IntPtr.Zero != WIN32.SendMessage(this.Handle, EM_GETOLEINTERFACE, IntPtr.Zero, pOleInterface))
				{
					// Get pointer to the actual interface. This bumps the ref count by one.
					IntPtr pFirstObj = Marshal.ReadIntPtr(pOleInterface);
					try
					{
						// A zero pointer after a successful message is treated as failure.
						if (IntPtr.Zero != pFirstObj)
						{
							// Get a specific interface
							Guid clsid = new Guid("00020D00-0000-0000-c000-000000000046");
							// The QueryInterface result is held in IRichEditOlePtr and released
							// later by ReleaseRichEditOleInterface.
							Marshal.QueryInterface(pFirstObj, 
								ref clsid, 
								out IRichEditOlePtr);

							// Create .NET wrapper for the class!
							IRichEditOleValue = (IRichEditOle)Marshal.GetTypedObjectForIUnknown(IRichEditOlePtr, typeof(IRichEditOle));
							if (null == IRichEditOleValue)
								throw new Exception("Failed to get the object wrapper for the interface.");											
						}
						else
								throw new Exception("Failed to get the pointer.");											
					
					}
					finally
					{
						// Release to null out the anonymous IUnknown interface pointer.....
						Marshal.Release(pFirstObj);
					}
				}
				else
					throw new Exception("EM_GETOLEINTERFACE failed.");
			}
			catch (Exception e) 
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
				// On any failure the partly built state is cleared, so the method returns null
				// rather than throwing.
				ReleaseRichEditOleInterface();
			}
			finally
			{
				Marshal.FreeCoTaskMem(pOleInterface);
			}

			return IRichEditOleValue;
		}

		/// <summary>
		/// Release interface.
		/// </summary>
		public void ReleaseRichEditOleInterface()
		{
			// release the end session
			if (IRichEditOlePtr != IntPtr.Zero)  Marshal.Release(IRichEditOlePtr);
			IRichEditOlePtr = IntPtr.Zero;
			IRichEditOleValue = null;
		}

		/// <summary>
		/// Get embedded ole object count.
		/// </summary>
		/// <returns></returns>
		public int GetOleObjectCount()
		{
			// Returns 0 when the OLE interface cannot be obtained, so callers' loops simply do
			// nothing.
			if (null == IRichEditOleValue)  IRichEditOleValue = this.GetRichEditOleInterface();
			if (null != IRichEditOleValue)  return IRichEditOleValue.GetObjectCount();
			
			return 0;
		}

        public StandardRichEditObject GetObjectByID(string Value)
        {
            return GetObjectByIDOrName(Value, true);
        }

        public StandardRichEditObject GetObjectByName(string Value)
        {
            return GetObjectByIDOrName(Value, false);
        }

        public StandardRichEditObject GetObjectByREO(REOBJECT reo)
        {
            return getStoredObject(reo.dwUser);
        }

        /// <summary>
        /// Returns the first item whose trimmed value matches case-insensitively; blank values
        /// never match.
        /// </summary>
        private StandardRichEditObject GetObjectByIDOrName(string Value, bool byID)
        {
            StandardRichEditObject editObj = null;
            int count = GetOleObjectCount();
            for (int i = 0; i < count; ++i)
            {
                REOBJECT reo = GetReObjectByIndex(i);
                if (reo != null)
                {
                    StandardRichEditObject foundEditObj = getStoredObject(reo.dwUser);
                    // The search stops at the first embedded object with no stored entry, so items
                    // after it are not checked.
                    if (foundEditObj == null)
                        break;

                    string temp;
                    if (byID)
                        temp = foundEditObj.ID;
                    else
                        temp = foundEditObj.Name;

                    if (temp.Trim().Length != 0 &&
                        temp.Trim().ToLower() == Value.Trim().ToLower())
                    {
                        editObj = foundEditObj;
                        break;
                    }
                }
            }
            return editObj;
        }

		public REOBJECT GetReObjectByIndex(int nIndex)
		{
			REOBJECT reObject = null;
			
			try
			{
				if (null == IRichEditOleValue)  IRichEditOleValue = this.GetRichEditOleInterface();
				
				// An index at or past the count yields null, not an exception.
				if (IRichEditOleValue.GetObjectCount() > nIndex)
				{
					reObject = new REOBJECT();
					IRichEditOleValue.GetObject(nIndex, 
						reObject,
                        GetObjectOptions.REO_GETOBJ_ALL_INTERFACES);
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
			}

			return reObject;
		}

		public string GetObjectIDByIndex(int nIndex)
		{
			string ID = string.Empty;

			StandardRichEditObject editObj = this.GetObjectByIndex(nIndex);
			if (null != editObj)  ID = editObj.ID;

			return ID;
		}

		public StandardRichEditObject GetObjectByIndex(int nIndex)
		{
			StandardRichEditObject editObj = null;
			
			try 
			{
				if (null == IRichEditOleValue)  IRichEditOleValue = GetRichEditOleInterface();
				
				if (IRichEditOleValue.GetObjectCount() > nIndex)
				{
					REOBJECT reo = new REOBJECT();
					IRichEditOleValue.GetObject(nIndex, 
						reo,
                        GetObjectOptions.REO_GETOBJ_POLEOBJ);

					editObj = getStoredObject(reo.dwUser);
				}
			}
			catch (Exception e) 
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
			}

			return editObj;
		}
		
		/// <summary>
		///		Get the stored object for the specified key.
		/// </summary>
		private StandardRichEditObject getStoredObject(uint key)
		{
			StandardRichEditObject sreo;
            sreo = null;
            // Returns null when the key is absent, because TryGetValue leaves the out value at its
            // default.
            storedObjects.TryGetValue(key, out sreo);

			return sreo;
		}

		/// <summary>
		///		Embed a control into the rich edit control.
		/// </summary>
		public void InsertControl(Control control, int hashCode)
		{
			// A null control is ignored and nothing is inserted.
			if (null == control)  return;

			// Create a CLSID for the class - this is only required since the RichEdit
			// object requires it.
			Guid clsidMyObject = Marshal.GenerateGuidForType(control.GetType());
				
			// Create COM storage for the class...
			IntPtr pLockBytes = IntPtr.Zero;
			// The storage lives in global memory that is released with the lock bytes, because the
			// second argument is true.
			WIN32.CreateILockBytesOnHGlobal(IntPtr.Zero, true, out pLockBytes);
			IStorage iStorage=null;
			try
			{
				try
				{
					WIN32.StgCreateDocfileOnILockBytes(pLockBytes, 
						WIN32.STGM_SHARE_EXCLUSIVE | WIN32.STGM_CREATE | WIN32.STGM_READWRITE, 
						0, 
						out iStorage);
				}
				finally
				{
	                // The storage keeps its own reference to the lock bytes, so the local one can
	                // be released straight after creation.
	                Marshal.Release(pLockBytes);
				}

				// Initialize the RichEdit object....
				IRichEditOle ole = SendMessage(this.Handle, WIN32.EM_GETOLEINTERFACE, 0);
				IOleClientSite site=null;
				ole.GetClientSite(out site);

				try
				{
					// Create and initialize the object
					REOBJECT reo = new REOBJECT();
					// REO_CP_SELECTION places the object at the current selection, replacing any
					// selected text.
					reo.cp = WIN32.REO_CP_SELECTION;
					reo.clsid = clsidMyObject;
					reo.pstg = iStorage;
					reo.poleobj = Marshal.GetIUnknownForObject(control);
					reo.polesite = site;
					reo.dvaspect = WIN32.DVASPECT_CONTENT;
					// REO_BELOWBASELINE | REO_INVERTEDSELECT
					reo.dwFlags = 6;
					// dwUser carries the key that getStoredObject later uses to map the embedded
					// object back to its StandardRichEditObject.
					reo.dwUser = (uint)(hashCode);
				
					// Embed the object to the control....
					ole.InsertObject(reo);
				}
				finally
				{
					if (null != site)  Marshal.ReleaseComObject(site);
				}
			}
			finally
			{
				if (null != iStorage)  Marshal.ReleaseComObject(iStorage);
			}
		}

		public bool InsertObject(string ID,
								string name, 
								string description, 
								bool showAlias,
								bool showDescription, 
								bool ambiguous, 
								bool showAmbiguousDefaultItem)
		{
            // The dictionary is recreated here if it has never been set.
            if (storedObjects == null)
                storedObjects = new Dictionary<uint, StandardRichEditObject>(  );

			StandardRichEditObject editObj = new StandardRichEditObject(
				ID, 
				name, 
				description, 
				showAlias,
				showDescription, 
				ambiguous, 
				showAmbiguousDefaultItem, 
				this);

			// Hash codes are not guaranteed to be unique; if two items share one, the later item
			// replaces the earlier in the dictionary, and both embedded objects then resolve to
			// it.
			InsertControl(editObj, editObj.GetHashCode());
			if (storedObjects.ContainsKey((uint)editObj.GetHashCode()))
				storedObjects[(uint)editObj.GetHashCode()] = editObj;
			else
                storedObjects.Add((uint)editObj.GetHashCode(), editObj);
            
            // Always returns true; failures inside InsertControl are not reported here.
            return true;
		}

		void IDisposable.Dispose() {
			base.Dispose();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}

			// The COM interface is released whether or not disposing is true.
			ReleaseRichEditOleInterface();

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
