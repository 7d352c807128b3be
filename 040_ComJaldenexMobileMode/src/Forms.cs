/*
 * Collects a database's forms, keyed by form type cast to int, so each type appears at most once.
 * Populate walks the portable session's forms for this database by name. For each form with a
 * non-zero id it gets a Form through Form.GetFor, fills it with SetTo and adds it. Lookups by type
 * throw when the type is absent.
 */
using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Interfaces;


namespace Com.Jaldenex.MobileMode
{
		[ClassInterface(ClassInterfaceType.AutoDispatch)]
		[ComVisible(true)]
		[DefaultMemberAttribute("Item")]
		[Serializable]
		public partial class Forms : IManObjectBase, NRTForms, IOSForms
	{
		/// <summary>
		/// For example, database moniker DB gives "DB!Forms".
		/// </summary>
		public static string GetMonikerFor(Database db)
		{
			StringBuilder sb=new StringBuilder();
			sb.AppendFormat("{0}!{1}", db.Moniker, "Forms");
			return sb.ToString();
		}


		public static Forms GetFor(Database db)
		{
			string moniker=GetMonikerFor(db);
											
			Forms f=(Forms)db.Sessioned.DMS.Cache.Request(moniker);

			if (f == null)
				f = new Forms(db);
			return f;
		}


		/// <summary>
		/// A second form of the same type throws ObjectAlreadyExists.
		/// </summary>
		public void InternalAdd(Form formToAdd)
		{
			if(m_Forms.ContainsKey((int)formToAdd.Type))
				throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
			m_Forms.Add((int)formToAdd.Type, formToAdd);
		}
        

		public Form InternalItem(imFormType formType)
		{
			if (!m_Forms.ContainsKey((int)formType))
				throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, "FormType="+formType, "Forms");
			return (Form)m_Forms[(int)formType];
		}


		private void Populate()
		{
			iPortable.INRTSession session = (iPortable.INRTSession)m_Databased.DMS.InternalPortableSession;
			foreach (iPortable.INRTForm portableForm in session.Databases.Item(m_Databased.Database.Name).Forms)
			{
				// Entries with FormID 0 are skipped and never added.
				if (portableForm.FormID != 0)
				{
					Form form = Form.GetFor(m_Databased.Database, portableForm.FormID);
					form.SetTo(portableForm);
					InternalAdd(form);
				}
			}
		}
		

		public int Count
		{
			get
			{
				return m_Forms.Count;
			}
		}
		/// <summary>
		/// The array of forms is built on the first call and reused by later calls.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			if (m_FormsVector == null)
			{
				m_FormsVector=new Form[m_Forms.Count];
				int i=0;
				foreach (DictionaryEntry de in m_Forms)
					m_FormsVector[i++]=(Form)de.Value;
			}
			return m_FormsVector.GetEnumerator();
		}
		/// <summary>
		/// Index is unboxed as imFormType. A type with no form throws ObjectDoesNotExist.
		/// </summary>
		public NRTForm Item(object Index)
		{
			return InternalItem((imFormType)Index);
		}
		public IManForm ItemByFormType(imFormType Index)
		{
			return InternalItem(Index);
		}


		IOSForm IOSForms.Item(imFormType formType)
		{
			return InternalItem(formType);
		}


		//NON-INTERFACE MEMBERS BELOW HERE


		public bool Empty
		{
			get
			{
				return m_Forms.Count == 0;
			}
		}


		static Forms()
		{
			s_Type=new IManObjectTypeClass(imObjectType.imForms);
		}
	}
}
