/*
 * Holds one form's layout: its type, id, caption, position, size and its controls. GetFor takes a
 * form from the DMS cache by moniker or constructs one. SetTo then fills it from a portable form
 * and marks it initialized, so the Internal* getters and the interface properties only read fields
 * that SetTo wrote.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Interfaces;


namespace Com.Jaldenex.MobileMode
{
		[ClassInterface(ClassInterfaceType.AutoDispatch)]
		[ComVisible(true)]
		[DefaultMemberAttribute("Caption")]
		[Serializable]
		public partial class Form : IManObjectBase, NRTForm, IOSForm, IManForm
	{
		/// <summary>
		/// For example, database moniker DB and form id 7 give "DB!Form:7:".
		/// </summary>
		public static string GetMonikerFor(Database db, int formid)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			sb.AppendFormat("{0}!{1}:{2}:", db.Moniker, "Form", formid);
			return sb.ToString();
		}


		/// <summary>
		/// A newly constructed form is not filled here; callers pass it to SetTo.
		/// </summary>
		public static Form GetFor(Database db, int formid)
		{
			string moniker=GetMonikerFor(db, formid);
											
			Form f=(Form)db.Sessioned.DMS.Cache.Request(moniker);

			if (f == null)
				f = new Form(db, formid);
			return f;
		}


		/// <summary>
		/// Maps the four named portable types to their counterparts. Any other value is cast by its
		/// numeric value.
		/// </summary>
		private imFormType UpconvertFormType(iPortable.FormType ft)
		{
			switch (ft)
			{
				case iPortable.FormType.dcForm:
					return imFormType.imFormDetailForm;
				case iPortable.FormType.menuForm:
					return imFormType.imFormMenuForm;
				case iPortable.FormType.EditForm:
					return imFormType.imFormEditForm;
				case iPortable.FormType.MainForm:
					return imFormType.imFormMainForm;
				default:
					return (imFormType)ft;
			}
		}

		public void SetTo(iPortable.INRTForm form)
		{
			// A zero form is mapped explicitly to imFormZeroForm rather than passed through the
			// converter.
			if (form.Type != iPortable.FormType.zeroForm)
				m_FormType = UpconvertFormType(form.Type);
			else
				m_FormType = imFormType.imFormZeroForm;
			m_FormID = form.FormID;
			m_Caption =	form.Caption;
			m_X = form.X;
			m_Y = form.Y;
			m_Height = form.Height;
			m_Width = form.Width;
			// The controls collection is fetched for this database and form id, then loaded from
			// the portable form's controls. This needs m_FormID to be assigned first, as it is on
			// the line above.
			m_Controls = MobileMode.Controls.GetFor(m_Databased.Database, m_FormID);
			m_Controls.SetTo(form.Controls);
			// Marks the form initialized only after all fields and controls are set.
			SetInitialized();
		}


		public imFormType InternalFormType
		{
			get
			{
				return m_FormType;
			}
		}
		public int InternalFormID
		{
			get
			{
				return m_FormID;
			}
		}
		public string InternalCaption
		{
			get
			{
				return m_Caption;
			}
		}
		public int InternalX
		{
			get
			{
				return m_X;
			}
		}
		public int InternalY
		{
			get
			{
				return m_Y;
			}
		}
		public int InternalHeight
		{
			get
			{
				return m_Height;
			}
		}
		public int InternalWidth
		{
			get
			{
				return m_Width;
			}
		}
		public Controls InternalControls
		{
			get
			{
				return m_Controls;
			}
		}


        public string Caption
		{
			get
			{
				return InternalCaption;
			}
		}
		public NRTControls Controls
		{
			get
			{
				return InternalControls;
			}
		}
		public int FormID
		{
			get
			{
				return InternalFormID;
			}
		}
		public int Height
		{
			get
			{
				return InternalHeight;
			}
		}
		/// <summary>
		/// Converts by numeric value from imFormType to FormType.
		/// </summary>
		public FormType Type
		{
			get
			{
				return (FormType)InternalFormType;
			}
		}
		public int Width
		{
			get
			{
				return InternalWidth;
			}
		}
		public int X
		{
			get
			{
				return InternalX;
			}
		}
		public int Y
		{
			get
			{
				return InternalY;
			}
		}


		IManControls IManForm.Controls
		{
			get
			{
				return InternalControls;
			}
		}
		imFormType IManForm.Type
		{
			get
			{
				return InternalFormType;
			}
		}


		//NON-INTERFACE MEMBERS BELOW HERE


		public imFormType FormType
		{
			get
			{
				return InternalFormType;
			}
		}


		IOSControls IOSForm.Controls
		{
			get
			{
				return InternalControls;
			}
		}


		static Form()
		{
			s_Types=new IManObjectTypeClass(imObjectType.imForm);
		}
	}
}
