// The SAML token ADFSLoginAuthenticator keeps between logins, in a file of
// the user's local application data, encrypted for the user.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace ADFSLoginMessenger
{
	public class SamlToken
	{
		private readonly string m_file;

		public SamlToken(string name)
		{
			m_file = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Jaldenex", "Worksite", "ADFS"), name + ".dat");
		}

		/// <summary>The kept token, or an empty string when there is none.</summary>
		public string GetToken()
		{
			try
			{
				if (!File.Exists(m_file))
					return string.Empty;
				byte[] data = ProtectedData.Unprotect(File.ReadAllBytes(m_file), null, DataProtectionScope.CurrentUser);
				return Encoding.UTF8.GetString(data);
			}
			catch (Exception ex)
			{
				Logger.LogMessage("cannot read token: " + ex.Message);
				return string.Empty;
			}
		}

		/// <summary>
		/// True when there is no token, or its assertion is no longer valid <paramref name="marginMinutes"/> minutes
		/// from now (the NotOnOrAfter of its conditions); a token without that time counts as expired.
		/// </summary>
		public bool IsExpired(int marginMinutes)
		{
			string token = GetToken();
			if (string.IsNullOrEmpty(token))
				return true;
			DateTime? notOnOrAfter = GetNotOnOrAfter(token);
			if (notOnOrAfter == null)
				return true;
			return DateTime.UtcNow.AddMinutes(marginMinutes) >= notOnOrAfter.Value;
		}

		public bool Save(string saml)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(m_file));
				byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(saml), null, DataProtectionScope.CurrentUser);
				File.WriteAllBytes(m_file, data);
				return true;
			}
			catch (Exception ex)
			{
				Logger.LogMessage("cannot save token: " + ex.Message);
				return false;
			}
		}

		private static DateTime? GetNotOnOrAfter(string saml)
		{
			try
			{
				XmlDocument doc = new XmlDocument { XmlResolver = null };
				doc.LoadXml(saml);
				foreach (XmlElement conditions in doc.GetElementsByTagName("*"))
				{
					if (conditions.LocalName != "Conditions")
						continue;
					string value = conditions.GetAttribute("NotOnOrAfter");
					if (value.Length > 0)
						return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Utc);
				}
			}
			catch (XmlException)
			{
			}
			catch (FormatException)
			{
			}
			return null;
		}
	}
}
