/*
 * Wraps other login agents and obtains a refresh token by trying them in order: first the agent
 * that last succeeded, then Kerberos, then SAML or, when SAML is not supported, Explicit. Each new
 * agent comes from WLoginAgentFactory.CreateAgent, is given this wrapper's host, timeout and
 * silent flag, and becomes InnerAgent once it succeeds. While an inner agent is set, error state,
 * the cancel flag, settings and app-token calls go to it; otherwise the wrapper's own base values
 * are used.
 */
using IW = weldaVo.Work;
using IWL = weldaVo.Work.Logger;

using System;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Auto login agent wrapper
    /// </summary>
    internal class WAutoLoginAgent : WLoginAgentBase
    {
        /// <summary>
        /// The agent that last produced a refresh token, or the one passed to the constructor; null
        /// after a failed retry and for the parameterless constructor.
        /// </summary>
        protected WLoginAgentBase InnerAgent { get; set; }

        /// <summary>
        /// Reads the inner agent's code while there is one; after a failed fallback InnerAgent is
        /// null, so the code copied from the last agent tried is returned.
        /// </summary>
        protected internal override int LastErrorCode
        {
            get
            {
                return InnerAgent != null ? InnerAgent.LastErrorCode : base.LastErrorCode;
            }

            protected set
            {
                base.LastErrorCode = value;
            }
        }

        protected internal override string LastError
        {
            get
            {
                return InnerAgent != null ? InnerAgent.LastError : base.LastError;
            }

            protected set
            {
                base.LastError = value;
            }
        }

        protected internal override bool LoginCancelled
        {
            get
            {
                return InnerAgent != null ? InnerAgent.LoginCancelled : base.LoginCancelled;
            }

            protected set
            {
                base.LoginCancelled = value;
            }
        }

        /// <summary>
        /// Settings are stored on the wrapper as well as forwarded, so InitAgent can pass them on
        /// to an agent created later.
        /// </summary>
        protected internal override void SetHostUri(string v)
        {
            base.SetHostUri(v);
            if (InnerAgent != null)
            {
                InnerAgent.SetHostUri(v);
            }
        }

        protected internal override void SetTimeOut(long v)
        {
            base.SetTimeOut(v);
            if (InnerAgent != null)
            {
                InnerAgent.SetTimeOut(v);
            }
        }

        protected internal override void SetSilentLogin(bool v)
        {
            base.SetSilentLogin(v);
            if (InnerAgent != null)
            {
                InnerAgent.SetSilentLogin(v);
            }
        }

        internal WAutoLoginAgent()
        {
            _loginType = CommonLoginTypes.Auto;
        }

        /// <summary>
        /// Takes the wrapped agent's login type, so LoginType reports that type and not Auto until
        /// a retry fails.
        /// </summary>
        internal WAutoLoginAgent(WLoginAgentBase innerAgent)
        {
            if (innerAgent == null)
                throw new ArgumentNullException("innerAgent");

            _loginType = innerAgent.LoginType;
            InnerAgent = innerAgent;
        }

        /// <summary>
        /// retrieve user refresh token, try auto login, kerberos, saml 
        /// </summary>
        /// <returns></returns>
        protected override bool GetRefreshToken(RefreshToken rtoken)
        {
            // try previous success agent
            if (InnerAgent != null)
            {
                // The remembered agent is tried again first; if it fails, it is dropped and the
                // type goes back to Auto before the fallbacks run.
                if (InnerAgent.GetRefreshToken())
                {
                    return true;
                }

                // clear
                InnerAgent = null;
                _loginType = CommonLoginTypes.Auto;
            }

            // Kerberos runs first when it is supported. On failure its error code, message and
            // cancel flag are copied to the wrapper, and a later attempt overwrites them.
            if (IsLoginTypeSupported(CommonLoginTypes.Kerberos))
            {  // attempt to login using "kerberos" silently

                var agent = WLoginAgentFactory.CreateAgent(CommonLoginTypes.Kerberos);

                InitAgent(agent);

                if (agent.GetRefreshToken())
                {
                    InnerAgent = agent;
                    _loginType = agent.LoginType;
                    return true;
                }

                // pass to last error
                this.LastErrorCode = agent.LastErrorCode;
                this.LastError = agent.LastError;
                this.LoginCancelled = agent.LoginCancelled;
            }

            // no kerberos login, still try silent saml login
            if (IsLoginTypeSupported(CommonLoginTypes.Saml))
            {
                // When SAML is supported it is the last agent tried, and Explicit is skipped even
                // if SAML fails.
                var agent = WLoginAgentFactory.CreateAgent(CommonLoginTypes.Saml);

                InitAgent(agent);

                if (agent.GetRefreshToken())
                {
                    InnerAgent = agent;
                    _loginType = agent.LoginType;
                    return true;
                }

                // pass to last error
                this.LastErrorCode = agent.LastErrorCode;
                this.LastError = agent.LastError;
                this.LoginCancelled = agent.LoginCancelled;
            }
            else
            { // try with "explicit" mode silently

                // Explicit is used only when SAML is not supported, whether or not Kerberos was
                // tried first.
                var agent = WLoginAgentFactory.CreateAgent(CommonLoginTypes.Explicit);
                InitAgent(agent);

                if (agent.GetRefreshToken())
                {
                    InnerAgent = agent;
                    _loginType = agent.LoginType;
                    return true;
                }

                // pass to last error
                this.LastErrorCode = agent.LastErrorCode;
                this.LastError = agent.LastError;
                this.LoginCancelled = agent.LoginCancelled;
            }

            // The wrapper now reports the error of the last agent that ran; if no type was
            // supported, no agent ran and the error state is left unchanged.
            return false;   // all failed
        }

        /// <summary>
        /// Without an inner agent, this returns null with tokenExpiry DateTime.MinValue and revoked
        /// false; otherwise the inner agent fills in the out values.
        /// </summary>
        internal override string GetAppToken(string appName, out DateTime tokenExpiry, out bool revoked)
        {
            tokenExpiry = DateTime.MinValue;
            revoked = false;

            return InnerAgent != null ? InnerAgent.GetAppToken(appName, out tokenExpiry, out revoked) : null;
        }

        /// <summary>
        /// Copies settings through the properties, not the Set methods; the new agent is not inner
        /// yet, so the values are not forwarded again.
        /// </summary>
        protected virtual void InitAgent(WLoginAgentBase agent)
        {
            agent.HostUri = this.HostUri;
            agent.TimeOut = this.TimeOut;
            agent.SilentLogin = this.SilentLogin;
        }

        internal override void ResetStatus()
        {
            base.ResetStatus();

            if (InnerAgent != null)
                InnerAgent.ResetStatus();
        }

        /// <summary>
        /// Does nothing when no agent has succeeded or been wrapped.
        /// </summary>
        internal override void LogoutApp(string appToken)
        {
            if (InnerAgent != null)
                InnerAgent.LogoutApp(appToken);


        }
    }

}
