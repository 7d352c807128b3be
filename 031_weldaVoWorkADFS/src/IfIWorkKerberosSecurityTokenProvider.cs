using System;
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// .NET Framework KerberosSecurityTokenProvider API Wrapper
    /// </summary>
    public interface IfIWorkKerberosSecurityTokenProvider
    {
        /// <summary>
        /// .NET Framework KerberosSecurityTokenProvider API Object
        /// </summary>
        KerberosSecurityTokenProvider Object { get; }

        /// <summary>
        /// .NET Framework KerberosSecurityTokenProvider API GetToken
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        SecurityToken GetToken(TimeSpan timeout);
    }
}
