using System.Collections.Generic;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// With simulate_login_failure on in iwlogin.config, the first application login to each host
    /// is answered as if the refresh token had been revoked, so the re-login path can be tried.
    /// </summary>
    internal class LoginFailureSimulation
    {
        private static readonly HashSet<string> _simulatedHosts = new HashSet<string>();

        public bool SimulateTokenRevoked(string hostUri, ref int errorCode, ref string lastError)
        {
            lock (_simulatedHosts)
            {
                if (!_simulatedHosts.Add((hostUri ?? string.Empty).TrimEnd('/').ToLowerInvariant()))
                {
                    return false;
                }
            }

            errorCode = 401;
            lastError = "simulated login failure: refresh token revoked";
            Logger.LogMessage(lastError + ", host: " + hostUri);
            return true;
        }
    }
}
