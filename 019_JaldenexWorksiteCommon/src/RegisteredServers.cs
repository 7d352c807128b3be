using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Jaldenex.Worksite.Common
{
	/// <summary>
	/// A DMS server registered with the client (a key below Common\Login\RegisteredServers).
	/// </summary>
	public class RegisteredServer
	{
		private readonly string _serverName;

		public RegisteredServer(string serverName)
		{
			_serverName = serverName;
		}

		public string ServerName
		{
			get { return _serverName; }
		}
	}

	/// <summary>
	/// The servers registered for the current user.
	/// </summary>
	public class RegisteredServers : IEnumerable
	{
		private readonly List<RegisteredServer> _servers = new List<RegisteredServer>();

		/// <summary>
		/// Reads the registered servers; with bAutoLoginOnly, only those set to log in
		/// automatically (AutoLogin "Y").
		/// </summary>
		public void Initialize(bool bAutoLoginOnly)
		{
			_servers.Clear();
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(iKey.KEY_LOGIN80_PATH + iKey.KEY_REG_SERVERS, false))
			{
				if (key == null)
					return;
				foreach (string name in key.GetSubKeyNames())
				{
					using (RegistryKey server = key.OpenSubKey(name, false))
					{
						string autoLogin = server == null ? null : server.GetValue("AutoLogin") as string;
						if (!bAutoLoginOnly || string.Equals(autoLogin, "Y", StringComparison.OrdinalIgnoreCase))
							_servers.Add(new RegisteredServer(name));
					}
				}
			}
		}

		public int Count
		{
			get { return _servers.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return _servers.GetEnumerator();
		}
	}
}
