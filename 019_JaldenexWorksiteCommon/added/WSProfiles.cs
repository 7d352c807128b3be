// The profile value sets and the synchronisation result that
// 022's SynchronousChangeApplier and WsConflictUserControl pass around, and that SynchronizationErrorsHandler carries.
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Common
{
	/// <summary>One profile attribute and its value.</summary>
	public class WSProfile
	{
		public WSProfile(imProfileAttributeID attributeID, object value)
		{
			AttributeID = attributeID;
			Value = value;
		}

		public imProfileAttributeID AttributeID { get; private set; }

		public object Value { get; set; }

		/// <summary>The value as the DMS stores it: objects (user, class, type) by their name.</summary>
		internal object StoredValue
		{
			get
			{
				IManDocumentType type = Value as IManDocumentType;
				if (type != null)
					return type.Name;
				IManDocumentClass docClass = Value as IManDocumentClass;
				if (docClass != null)
					return docClass.Name;
				IManUser user = Value as IManUser;
				if (user != null)
					return user.Name;
				return Value;
			}
		}

		internal bool IsEmpty
		{
			get
			{
				object v = StoredValue;
				return v == null || (v is string && ((string)v).Length == 0);
			}
		}
	}

	/// <summary>
	/// The editable profile values of a document (or the default values of a folder), keyed by attribute.
	/// </summary>
	public class WSProfiles : IEnumerable
	{
		private readonly Dictionary<imProfileAttributeID, WSProfile> _profiles = new Dictionary<imProfileAttributeID, WSProfile>();

		/// <summary>The attributes a document's profile carries from one copy to another.</summary>
		private static readonly List<imProfileAttributeID> ProfileAttributes = BuildProfileAttributes();

		private static List<imProfileAttributeID> BuildProfileAttributes()
		{
			List<imProfileAttributeID> ids = new List<imProfileAttributeID>
			{
				imProfileAttributeID.imProfileDescription,
				imProfileAttributeID.imProfileComment,
				imProfileAttributeID.imProfileAuthor,
				imProfileAttributeID.imProfileOperator,
				imProfileAttributeID.imProfileClass,
				imProfileAttributeID.imProfileSubClass,
			};
			for (int i = 1; i <= 30; i++)
			{
				imProfileAttributeID id;
				if (Enum.TryParse("imProfileCustom" + i, out id) && !ids.Contains(id))
					ids.Add(id);
			}
			return ids;
		}

		public WSProfiles(IManDocument doc)
		{
			if (doc != null)
				Read(id => doc.GetAttributeValueByID(id));
		}

		/// <summary>The default profile values of a folder (none when the folder keeps no profile).</summary>
		public WSProfiles(IManFolder folder)
		{
			IManProfile profile = folder as IManProfile;
			if (profile != null)
				Read(id => profile.GetAttributeValueByID(id));
		}

		private void Read(Func<imProfileAttributeID, object> get)
		{
			foreach (imProfileAttributeID id in ProfileAttributes)
			{
				object value = null;
				try
				{
					value = get(id);
				}
				catch
				{
				}
				WSProfile profile = new WSProfile(id, value);
				if (!profile.IsEmpty)
					_profiles[id] = profile;
			}
		}

		public int Count { get { return _profiles.Count; } }

		public WSProfile this[imProfileAttributeID id]
		{
			get
			{
				WSProfile profile;
				return _profiles.TryGetValue(id, out profile) ? profile : null;
			}
			set
			{
				if (value == null)
					_profiles.Remove(id);
				else
					_profiles[id] = value;
			}
		}

		/// <summary>
		/// Takes the values of <paramref name="other"/>: those this set also has when <paramref name="overwrite"/>,
		/// those this set lacks when <paramref name="addMissing"/>.
		/// </summary>
		public void Combine(WSProfiles other, bool overwrite, bool addMissing)
		{
			if (other == null)
				return;
			foreach (WSProfile profile in other._profiles.Values)
			{
				bool has = _profiles.ContainsKey(profile.AttributeID);
				if ((has && overwrite) || (!has && addMissing))
					_profiles[profile.AttributeID] = new WSProfile(profile.AttributeID, profile.Value);
			}
		}

		/// <summary>
		/// Sets the values on the document (not saved: the caller checks in or updates it). Empty values are
		/// skipped when <paramref name="skipEmpty"/>; values the document already has are kept unless
		/// <paramref name="overwrite"/>.
		/// </summary>
		public void ApplyTo(IManDocument doc, bool skipEmpty, bool overwrite)
		{
			foreach (WSProfile profile in _profiles.Values)
			{
				if (skipEmpty && profile.IsEmpty)
					continue;
				if (!overwrite)
				{
					object current = null;
					try
					{
						current = doc.GetAttributeValueByID(profile.AttributeID);
					}
					catch
					{
					}
					WSProfile existing = new WSProfile(profile.AttributeID, current);
					if (!existing.IsEmpty && Equals(Convert.ToString(existing.StoredValue), Convert.ToString(profile.StoredValue)))
						continue;
				}
				doc.SetAttributeByID(profile.AttributeID, profile.StoredValue);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _profiles.Values.GetEnumerator();
		}

		/// <summary>
		/// SynchronizationErrors handler: tries the result's profile values again on its document; when they
		/// apply, the error counts as handled and the caller retries with them.
		/// </summary>
		public static void ProfileErrorsHandler(object sender, SynchronizationResult e)
		{
			if (e == null || e.Document == null || e.Profiles == null)
				return;
			try
			{
				e.Profiles.ApplyTo(e.Document, true, true);
				e.Handled = true;
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				e.Handled = false;
			}
		}
	}

	/// <summary>
	/// What a synchronisation that failed on a document's profile hands its SynchronizationErrors subscribers:
	/// they correct Profiles (and may pick another Folder), then set Handled, or Canceled to stop.
	/// </summary>
	public class SynchronizationResult : EventArgs
	{
		public SynchronizationResult(IManDocument doc, IManDocumentFolder folder, WSProfiles profiles, imCheckinDisposition disposition)
		{
			Document = doc;
			Folder = folder;
			Profiles = profiles;
			Disposition = disposition;
		}

		public IManDocument Document { get; private set; }

		public IManFolder Folder { get; set; }

		public WSProfiles Profiles { get; set; }

		public imCheckinDisposition Disposition { get; private set; }

		public bool Handled { get; set; }

		public bool Canceled { get; set; }
	}
}
