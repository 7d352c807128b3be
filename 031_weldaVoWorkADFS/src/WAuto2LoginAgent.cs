/*
 * Login agent that chooses between OAuth2 and the base automatic login, handing work to an inner
 * agent when it has one. GetRefreshToken keeps an existing inner agent only while its type is
 * still allowed and preferred. Otherwise it drops that agent and, if OAuth2 is supported, creates
 * an OAuth2 agent with the registered IDs; failing that, it falls back to the base login.
 * IsLoginTypeSupported checks the stored preference first and then the versions and capabilities
 * reported by the server's pre-login API.
 */
using System;
using System.Windows.Forms;

namespace weldaVo.Work.ADFS
{
	internal class WAuto2LoginAgent : WAutoLoginAgent, IWRegisteredAgent
	{
		protected string RegisteredClientID { get; set; }
		protected string RegisteredExtensionID { get; set; }

		internal WAuto2LoginAgent(string clientID, string extensionID) : base()
		{
			_loginType = CommonLoginTypes.Auto2;
			RegisteredClientID = clientID;
			RegisteredExtensionID = extensionID;
		}

		internal WAuto2LoginAgent(string clientID, string extensionID, WLoginAgentBase innerAgent) : base(innerAgent)
		{
			RegisteredClientID = clientID;
			RegisteredExtensionID = extensionID;
		}

		/// <summary>
		/// If no client is registered yet, both IDs are adopted. For the same client, only the
		/// extension ID changes. A different client is ignored here but is still forwarded to the
		/// inner agent.
		/// </summary>
		public void UpdateRegisteredIDs(string client, string extension)
		{
			if (string.IsNullOrEmpty(RegisteredClientID))
			{
				RegisteredClientID = client;
				RegisteredExtensionID = extension;
			}
			else if (client == RegisteredClientID)
			{
				RegisteredExtensionID = extension;
			}

			(InnerAgent as IWRegisteredAgent)?.UpdateRegisteredIDs(client, extension);
		}

		/// <summary>
		/// Expects exactly [clientID, extensionID]. Any other length, or a client that differs from
		/// the registered one, returns without changing anything or forwarding to the inner agent.
		/// </summary>
		internal override void UpdateReusedAgent(params object[] agentParams)
		{
			if(agentParams == null || agentParams.Length != 2)
			{
				return;
			}
			if(string.IsNullOrEmpty(RegisteredClientID))
			{
				RegisteredClientID = (string)agentParams[0];
			}
			else if (RegisteredClientID != (string)agentParams[0])
			{
				return;
			}

			RegisteredExtensionID = (string)agentParams[1];
			InnerAgent?.UpdateReusedAgent(agentParams);
		}

		protected override bool GetRefreshToken(RefreshToken rtoken)
		{
			// Three states: -1 means not yet checked, 1 means OAuth2 is preferred, 0 means it is
			// not. It is filled at most once per call, so the support check runs only once.
			int preferOauth = -1;

			if (InnerAgent != null)
			{
				bool thisAgentSupportsAuth = true;

				// A non-OAuth2 inner agent is dropped once OAuth2 is supported. An OAuth2 inner
				// agent is dropped when the options no longer allow OAuth2.
				if (InnerAgent.LoginType != CommonLoginTypes.OAuth2)
				{
					preferOauth = IsLoginTypeSupported(CommonLoginTypes.OAuth2) ? 1 : 0;
					if (1 == preferOauth)
					{
						thisAgentSupportsAuth = false;
					}
				}
				else if (!WLoginOptions.OAuth2Allowed)
				{
					thisAgentSupportsAuth = false;
				}

				if (thisAgentSupportsAuth)
				{
					if (InnerAgent.GetRefreshToken())
					{
						return true;
					}
					else
					{
						// On failure, the inner agent's error and cancel state are copied up and
						// no other login type is tried.
						LastErrorCode = InnerAgent.LastErrorCode;
						LastError = InnerAgent.LastError;
						LoginCancelled = InnerAgent.LoginCancelled;
						return false;
					}
				}

				InnerAgent = null;
				_loginType = CommonLoginTypes.Auto2;
			}

			if (preferOauth == -1)
			{
				preferOauth = IsLoginTypeSupported(CommonLoginTypes.OAuth2) ? 1 : 0;
			}

			if (1 == preferOauth)
			{
				WLoginAgentBase oauth2Agent = WLoginAgentFactory.CreateAgentWithIDs(CommonLoginTypes.OAuth2, RegisteredClientID, RegisteredExtensionID);
				InitAgent(oauth2Agent);
				if (oauth2Agent.GetRefreshToken())
				{
					InnerAgent = oauth2Agent;
					_loginType = oauth2Agent.LoginType;
					return true;
				}
				else
				{
					LastErrorCode = oauth2Agent.LastErrorCode;
					LastError = oauth2Agent.LastError;
					LoginCancelled = oauth2Agent.LoginCancelled;
					return false;
				}
			}

			// The base login is skipped when a support check has already recorded
			// Auth_NotSupported, for example after a failed pre-login call.
			if ((LastErrorCode != (int)ApiReturnCode.Auth_NotSupported) && base.GetRefreshToken(rtoken))
			{
				return true;
			}

			_loginType = CommonLoginTypes.Auto2;
			return false;
		}

		/// <summary>
		/// A stored preference of 1 or 0 is returned without contacting the server. Any other value
		/// leads to a pre-login query.
		/// </summary>
		protected override bool IsLoginTypeSupported(CommonLoginTypes t)
		{
			if (t == CommonLoginTypes.OAuth2 && !WLoginOptions.OAuth2Allowed)
			{
				return false;
			}

			int userPreferSupported = GetLoginTypePreference(t);
			if (userPreferSupported == 1)
			{
				return true;
			}
			if (userPreferSupported == 0)
			{
				return false;
			}

			WRestLogin.JsonApiOutput apiOutput;
			if (WRestLogin.PreLoginApi(HostUri, out apiOutput) != (int)ApiReturnCode.HttpStatus_OK ||
				apiOutput?.Data.Versions == null)
			{
				LastErrorCode = (int)ApiReturnCode.Auth_NotSupported;
				return false;
			}

			// check if the server supports any Oauth2 or App Integration REST API versions
			// also make sure server supports Auto1 login API or Auto2 login is specified
			bool auto1Login = false, oauth2Login = false;
			// Only versions with a non-empty URL count. Names are compared ignoring case, so "V2"
			// marks OAuth2 and "V1" marks Auto1.
			foreach (WRestLogin.JsonApiVersion ver in apiOutput.Data.Versions)
			{
				if (!string.IsNullOrEmpty(ver.Url))
				{
					if (string.Compare(ver.Name, "v2", true) == 0)
					{
						oauth2Login = true;
					}
					else if (string.Compare(ver.Name, "v1", true) == 0)
					{
						auto1Login = true;
					}
				}
			}

			// Fails when the server lacks v2, or lacks v1 and no client ID is registered. For
			// example, a server listing only v2 with an empty client ID yields Auth_NotSupported.
			if (!oauth2Login || (!auto1Login && string.IsNullOrEmpty(RegisteredClientID)))
			{
				LastErrorCode = (int)ApiReturnCode.Auth_NotSupported;
				return false;
			}

			// When both versions are present, non-OAuth2 types go to the base check. OAuth2 also
			// needs the "oauth" capability and a registered client ID.
			if (auto1Login && oauth2Login)
			{
				if (t != CommonLoginTypes.OAuth2)
				{
					return base.IsLoginTypeSupported(t);
				}
			}

			// support OAUTH2 login or oauth login capability exists
			if (apiOutput.Data.Capabilities == null ||
					Array.IndexOf(apiOutput.Data.Capabilities, "oauth") == -1 ||
					string.IsNullOrEmpty(RegisteredClientID))
			{
				return false;
			}

			return true;
		}
	}
}
