/*
 * Models an email profile whose attributes live in one Hashtable keyed by WSProfileAttributeID,
 * filled either from a JSON document or through typed properties. The JSON constructor copies
 * fields from the "data" object into that table through SetAttributeByID, which turns date
 * attributes into DateTime values as they are stored. Each typed getter reads the table with
 * GetAttributeValueByID and converts the value with Convert.ChangeType. When the key is absent it
 * falls back to an empty string, zero, false or tick zero. ID, IWL, Subject and the conversation
 * fields bypass the table, and setting IWL derives ServerName from the same pattern that
 * InternalID parses.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace weldaVo.iwObjects
{
	[ComVisible(true)]
	[Guid("F095A71F-3A6B-4884-BBB0-AFC68D4037A7")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("weldaVo.iwObjects.WEmail")]
	public class WEmail : IWEmail
	{
		/// <summary>
		/// Attribute store: each key is a WSProfileAttributeID and each value is whatever was
		/// passed in. That is a JSON token when filled by the constructor, or a DateTime for date
		/// attributes.
		/// </summary>
		private Hashtable m_Fields;

		private string _internalID;

		/// <summary>
		/// Defaults are read rights and the email workspace type, with no server, workspace, IWL or
		/// server name until one is set.
		/// </summary>
		public WEmail()
		{
			m_Fields = new Hashtable();
			EffectiveRights = WSAccessRights.RightRead;
			WSType = WSTypes.WSEmail;
			_server = null;
			_ws = null;
			_iwl = null;
			_serverName = null;
		}

		public WEmail(string json)
		{
			Log.TraceEnter(0);
			m_Fields = new Hashtable();
			EffectiveRights = WSAccessRights.RightRead;
			WSType = WSTypes.WSEmail;
			_server = null;
			_ws = null;
			_iwl = null;
			_serverName = null;

			// Null or empty input keeps the defaults assigned above and loads nothing.
			if (string.IsNullOrEmpty(json))
				return;

			JObject jObj = null;
			// Malformed JSON is logged as a warning instead of being thrown. jObj stays null, so
			// the constructor returns with defaults.
			try
			{
				jObj = JObject.Parse(json);
			}
			catch
			{
				Log.Warn(string.Format("Not valid json file: {0}", json));
			}
			if (null == jObj)
				return;
			// Fields are read from the "data" object when present. Otherwise an empty-path
			// selection on the parsed object is used, and if that is null nothing is loaded.
			var doc = jObj.SelectToken("data");
			if (null == doc)
			{
				doc = jObj.SelectToken("");
				if (null == doc)
					return;
			}

			// Indexing by a missing property yields null, and SetAttributeByID still stores that
			// null, so the matching getter later returns its fallback value.
			SetAttributeByID(WSProfileAttributeID.WSAttrAuthor, doc["author"]);
			if (doc["conversation_count"] != null)
				ConversationCount = (Int64)Convert.ChangeType(doc["conversation_count"], typeof(Int64));
			SetAttributeByID(WSProfileAttributeID.WSAttrClass, doc["class"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrCreateDate, doc["create_date"]);
			// The loop relies on Custom1 through Custom30 being consecutive enum values. cIdx
			// advances in step with id, so Custom1 reads "custom1" and Custom30 reads "custom30".
			int cIdx = 1;
			for (WSProfileAttributeID id = WSProfileAttributeID.WSAttrCustom1; id <= WSProfileAttributeID.WSAttrCustom30; id++)
			{
				string jsonAttr = string.Format("custom{0}", cIdx++);
				SetAttributeByID(id, doc[jsonAttr]);
			}
			SetAttributeByID(WSProfileAttributeID.WSAttrDatabase, doc["database"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrDefaultSecurity, doc["default_security"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrDocNumber, doc["document_number"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrEditDate, doc.SelectToken("edit_date"));
			SetAttributeByID(WSProfileAttributeID.WSAttrExtension, doc["extension"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrHasAttachment, doc["has_attachment"]);
			// ID, IWL, subject and the conversation fields go to plain properties rather than the
			// attribute table. They are assigned only when present in the JSON.
			if (doc["id"] != null)
				ID = doc["id"].ToString();
			SetAttributeByID(WSProfileAttributeID.WSAttrInUse, doc["in_use"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrInUseBy, doc["in_use_by"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrIsCheckOut, doc["is_checked_out"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrIsHipaa, doc["is_hipaa"]);
			// Assigning IWL runs its setter, which may also set ServerName from the link.
			if (doc["iwl"] != null)
				IWL = doc["iwl"].ToString();
			SetAttributeByID(WSProfileAttributeID.WSAttrLastUser, doc["last_user"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrName, doc["name"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrOperator, doc["operator"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrType, doc["type"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrSize, doc["size"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrVersion, doc["version"]);

			// EMAIL attributes -----
			SetAttributeByID(WSProfileAttributeID.WSAttrEmailCC, doc["cc"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrEmailTo, doc["to"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrEmailFrom, doc["from"]);
			if (doc["subject"] != null)
				Subject = doc["subject"].ToString();
			if (doc["conversation_id"] != null)
				ConversationID = doc["conversation_id"].ToString();
			if (doc["conversation_name"] != null)
				ConversationName = doc["conversation_name"].ToString();
			// Received and sent dates pass through the date handling in SetAttributeByID, so they
			// are stored as DateTime.
			SetAttributeByID(WSProfileAttributeID.WSAttrEmailReceivedDate, doc["received_date"]);
			SetAttributeByID(WSProfileAttributeID.WSAttrEmailSentDate, doc["sent_date"]);
			Log.TraceExit(0);
		}

		public string ObjectID => ID;
		public WSTypes ObjectType => WSType;
		public WSAccessRights EffectiveRights { get; set; }
		/// <summary>
		/// Like the other string getters, this returns string.Empty when the attribute is missing
		/// or stored as null. A stored JSON scalar is converted to its string form.
		/// </summary>
		public string Author
		{
			get
			{
				var tmp = GetAttributeValueByID(WSProfileAttributeID.WSAttrAuthor);
				if (null != tmp)
				{
					var v = Convert.ChangeType(tmp, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrAuthor, value);
		}
		public Int64 ConversationCount { get; set; }

		/// <summary>
		/// A value stored as a JSON array or object is not IConvertible, so Convert.ChangeType
		/// throws here instead of returning a string.
		/// </summary>
		public string CC
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrEmailCC);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrEmailCC, value);
		}
		public string Class
		{
			get
			{
				var tmp = GetAttributeValueByID(WSProfileAttributeID.WSAttrClass);
				if (null != tmp)
				{
					var v = Convert.ChangeType(tmp, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrClass, value);
		}
		public string ConversationID { get; set; }
		public string ConversationName { get; set; }
		/// <summary>
		/// Date attributes were already converted to DateTime when stored, so the first conversion
		/// normally returns them directly. Any exception in the try block is swallowed and the
		/// getter returns DateTime(0), tick zero.
		/// </summary>
		public DateTime CreateDate
		{
			get
			{
				var dtValue = GetAttributeValueByID(WSProfileAttributeID.WSAttrCreateDate);
				if (null == dtValue)
					return new DateTime(0);
				DateTime result;
				try
				{
					if (null != (result = (DateTime)Convert.ChangeType(dtValue, typeof(DateTime))))
						return result;
					Int64 d = (Int64)Convert.ChangeType(dtValue, typeof(Int64));
					if (0 == d) return new DateTime(0);
					return MiscUtility.FromUnixTime(d);
				}
				catch
				{

				}
				return new DateTime(0);
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrCreateDate, value);
		}
		/// <summary>
		/// Uses the same fallback rules as CreateDate.
		/// </summary>
		public DateTime EditDate
		{
			get
			{
				var dtValue = GetAttributeValueByID(WSProfileAttributeID.WSAttrEditDate);
				if (null == dtValue)
					return new DateTime(0);
				DateTime result;
				try
				{
					if (null != (result = (DateTime)Convert.ChangeType(dtValue, typeof(DateTime))))
						return result;
					Int64 d = (Int64)Convert.ChangeType(dtValue, typeof(Int64));
					if (0 == d) return new DateTime(0);
					return MiscUtility.FromUnixTime(d);
				}
				catch
				{

				}
				return new DateTime(0);
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrEditDate, value);
		}
		/// <summary>
		/// Custom1 and Custom2 are the only custom attributes with typed properties here. The
		/// others are reachable through GetAttributeValueByID.
		/// </summary>
		public string Custom1
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrCustom1);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrCustom1, value);
		}
		public string Custom2
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrCustom2);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrCustom2, value);
		}
		public string Database
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrDatabase);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v)
						return (string)v;
				}
				return string.Empty;
			}
			// Besides storing the attribute, this creates a WWorkspace on first use and copies the
			// database name into it. The JSON constructor stores the database through
			// SetAttributeByID, so it creates no workspace.
			set
			{
				SetAttributeByID(WSProfileAttributeID.WSAttrDatabase, value);
				if (null == _ws) _ws = new WWorkspace();
				_ws.Database = value;
			}
		}
		public string DefaultSecurity
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrDefaultSecurity);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v)
						return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrDefaultSecurity, value);
		}
		/// <summary>
		/// Plain property, kept separate from the Type attribute further down.
		/// </summary>
		public string DocType { get; set; }
		/// <summary>
		/// The value is converted to Int64. A stored value that is not numeric makes
		/// Convert.ChangeType throw, and this getter does not catch the exception.
		/// </summary>
		public long DocNum
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrDocNumber);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(Int64));
					if (null != v)
						return (Int64)v;
				}
				return 0;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrDocNumber, value);
		}
		public string DocExtension
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrExtension);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrExtension, value);
		}
		public string From
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrEmailFrom);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrEmailFrom, value);
		}
		/// <summary>
		/// Boolean getters convert with Convert.ChangeType, so a JSON true/false or a string such
		/// as "True" both work. A missing attribute reads false.
		/// </summary>
		public bool HasAttachment
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrHasAttachment);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(bool));
					if (null != v) return (bool)v;
				}
				return false;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrHasAttachment, value);
		}

		private string _id;
		/// <summary>
		/// Backing value for ObjectID and HasSameID, kept outside the attribute table.
		/// </summary>
		public string ID
		{
			get => _id;
			set => _id = value;
		}
		public bool InUse
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrInUse);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(bool));
					if (null != v) return (bool)v;
				}
				return false;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrInUse, value);
		}
		public bool IsCheckedOut
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrIsCheckOut);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(bool));
					if (null != v) return (bool)v;
				}
				return false;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrIsCheckOut, value);
		}
		public bool IsHiPaa
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrIsHipaa);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(bool));
					if (null != v) return (bool)v;
				}
				return false;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrIsHipaa, value);
		}

		private string _iwl;
		public string IWL
		{
			get => _iwl;
			set
			{
				_iwl = value;
				if (!string.IsNullOrEmpty(_iwl))
				{
					// The lazy capture takes everything after ":dms=" up to the first "&". For
					// "x:dms=srv1&y", ServerName becomes "srv1", and without a match ServerName
					// keeps its previous value.
					Match match = Regex.Match(_iwl, @":dms=(.+?)\&");

					if (match.Success)
						ServerName = match.Groups[1].Value;
				}
			}
		}
		public string LastUser
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrLastUser);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrLastUser, value);
		}
		/// <summary>
		/// Maps to the name attribute, which the constructor reads from the JSON "name" field.
		/// </summary>
		public string Description
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrName);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrName, value);
		}
		public string Operator
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrOperator);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrOperator, value);
		}
		public DateTime ReceiveDate
		{
			get
			{
				var dtValue = GetAttributeValueByID(WSProfileAttributeID.WSAttrEmailReceivedDate);
				if (null == dtValue)
					return new DateTime(0);
				DateTime result;
				try
				{
					if (null != (result = (DateTime)Convert.ChangeType(dtValue, typeof(DateTime))))
						return result;
					Int64 d = (Int64)Convert.ChangeType(dtValue, typeof(Int64));
					if (0 == d) return new DateTime(0);
					return MiscUtility.FromUnixTime(d);
				}
				catch
				{

				}
				return new DateTime(0);
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrEmailReceivedDate, value);
		}
		public DateTime SentDate
		{
			get
			{
				var dtValue = GetAttributeValueByID(WSProfileAttributeID.WSAttrEmailSentDate);
				if (null == dtValue)
					return new DateTime(0);
				DateTime result;
				try
				{
					if (null != (result = (DateTime)Convert.ChangeType(dtValue, typeof(DateTime))))
						return result;
					Int64 d = (Int64)Convert.ChangeType(dtValue, typeof(Int64));
					if (0 == d) return new DateTime(0);
					return MiscUtility.FromUnixTime(d);
				}
				catch
				{

				}
				return new DateTime(0);
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrEmailSentDate, value);
		}
		/// <summary>
		/// Converted to Int64 in the same way as DocNum, with the same exception on non-numeric
		/// values.
		/// </summary>
		public Int64 Size
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrSize);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(Int64));
					if (null != v) return (Int64)v;
				}
				return 0;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrSize, value);
		}
		public string Subject { get; set; }
		public string To
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrEmailTo);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrEmailTo, value);
		}
		public string Type
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrType);
				if (null != o)
				{
					var v = Convert.ChangeType(o, typeof(string));
					if (null != v) return (string)v;
				}
				return string.Empty;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrType, value);
		}
		public Int64 VersionNumber
		{
			get
			{
				var o = GetAttributeValueByID(WSProfileAttributeID.WSAttrVersion);
				if (null == o)
					return 0;
				var v = Convert.ChangeType(o, typeof(Int64));
				if (null != v) return (Int64)v;
				return 0;
			}
			set => SetAttributeByID(WSProfileAttributeID.WSAttrVersion, value);
		}
		public WSTypes WSType { get; set; }
		public string InternalID
		{
			get
			{
				// An explicitly assigned value always takes precedence.
				if (!string.IsNullOrEmpty(_internalID))
					return _internalID;

				// Otherwise the getter builds server:database!docnum.version, using the server
				// captured from IWL. Server srv1, database DB, DocNum 42 and version 3 give
				// "srv1:DB!42.3". If ID or IWL is empty or the pattern does not match, ID itself
				// is returned.
				if (!string.IsNullOrEmpty(ID) && !string.IsNullOrEmpty(IWL))
				{
					string id = string.Empty;
					Match match = Regex.Match(IWL, @":dms=(.+?)\&");
					if (match.Success)
						id = match.Groups[1].Value;
					if (!string.IsNullOrEmpty(id))
						return $"{id}:{Database}!{DocNum}.{VersionNumber}";
				}

				return ID;
			}
			set => _internalID = value;
		}

		private IWWeldaVoServer _server;
		/// <summary>
		/// The server is looked up through WServerMgr on first read and cached. A null result is
		/// not cached, so the next read asks again.
		/// </summary>
		public IWWeldaVoServer Server
		{
			get
			{
				if (null == _server)
					_server = WServerMgr.Instance.GetServer(this as IWDocument);

				return _server;
			}
		}

		private string _serverName;
		public string ServerName
		{
			// Once a server has been resolved, its display name overrides any name set here or
			// derived from IWL. Reading ServerName never triggers the lookup itself.
			get
			{
				if (null != _server)
					return _server.Display_name;
				return _serverName;
			}
			set => _serverName = value;
		}

		private IWWorkspace _ws;
		public IWWorkspace Workspace
		{
			get => _ws;
			set => _ws = value;
		}

		/// <summary>
		/// Stores a value under an attribute, replacing any earlier value for that key.
		/// </summary>
		public void SetAttributeByID(WSProfileAttributeID Attribute, object pVal)
		{
			bool bDate = false;

			// Only these attribute IDs are treated as dates and get the DateTime conversion below.
			if (Attribute == WSProfileAttributeID.WSAttrExpireTime ||
				Attribute == WSProfileAttributeID.WSAttrCreateDate ||
				Attribute == WSProfileAttributeID.WSAttrEditDate ||
				Attribute == WSProfileAttributeID.WSAttrWSDMCategoryCreateDate ||
				Attribute == WSProfileAttributeID.WSAttrExpirationDate ||
				Attribute == WSProfileAttributeID.WSAttrWSDMTimeLastSync ||
				Attribute == WSProfileAttributeID.WSAttrOSYNC_TimeLastSync ||
				Attribute == WSProfileAttributeID.WSAttrWSReservationExpiration ||
				Attribute == WSProfileAttributeID.WSAttrLastMatterAccessSync ||
				Attribute == WSProfileAttributeID.WSAttrEmailSentDate ||
				Attribute == WSProfileAttributeID.WSAttrEmailSubmitDate ||
				Attribute == WSProfileAttributeID.WSAttrEmailReceivedDate ||
				Attribute == WSProfileAttributeID.WSAttrEmailAddedDate)
			{
				bDate = true;
			}

			// A null date is stored as null without conversion, so the date getters later return
			// tick zero.
			if (bDate && pVal != null)
			{
				DateTime dt;
				try
				{
					// The conversion tries DateTime first. If that fails, the value is read as
					// Int64 and passed to MiscUtility.FromUnixTime, and if both fail
					// DateTime.MinValue is stored. A number cannot convert to DateTime, so it
					// takes the Unix-time path.
					dt = (DateTime)Convert.ChangeType(pVal, typeof(DateTime));
				}
				catch
				{
					try
					{
						dt = MiscUtility.FromUnixTime((Int64)Convert.ChangeType(pVal, typeof(Int64)));
					}
					catch
					{
						dt = DateTime.MinValue;
					}
				}

				if (m_Fields.ContainsKey(Attribute))
					m_Fields[Attribute] = dt;
				else
					m_Fields.Add(Attribute, dt);
				return;
			}

			if (m_Fields.ContainsKey(Attribute))
				m_Fields[Attribute] = pVal;
			else
				m_Fields.Add(Attribute, pVal);
		}

		public object GetAttributeValueByID(WSProfileAttributeID Attribute)
		{
			// Absent keys and keys stored with null both return null, so callers cannot tell the
			// two cases apart.
			if (m_Fields.ContainsKey(Attribute))
				return m_Fields[Attribute];
			return null;
		}

		/// <summary>
		/// Follows the same fallback order as SetAttributeByID: DateTime conversion, then Unix time
		/// through Int64. It returns DateTime(0) if the attribute is missing or both conversions
		/// fail.
		/// </summary>
		private DateTime GetDataTimeValueByAttribute(WSProfileAttributeID attribute)
		{
			var obj = GetAttributeValueByID(attribute);
			if (null == obj)
				return new DateTime(0);

			try
			{
				return (DateTime)Convert.ChangeType(obj, typeof(DateTime));
			}
			catch
			{
				try
				{
					return MiscUtility.FromUnixTime((Int64)Convert.ChangeType(obj, typeof(Int64)));
				}
				catch
				{

				}
			}

			return new DateTime(0);
		}

		/// <summary>
		/// IDs are compared case-insensitively. string.Compare treats two nulls as equal, so an
		/// email without an ID matches a null wObject or any object whose ObjectID is null.
		/// </summary>
		public bool HasSameID(IWObject wObject)
		{
			if (0 != string.Compare(ID, wObject?.ObjectID, true))
			{
				return false;
			}

			return true;
		}
	}
}
