using System;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices.AccountManagement;

namespace weldaVo.Work.ADFS
{/// <summary>
 /// .NET Framework UserPrincipal API Wrapper
 /// </summary>
    public interface IfIWorkUserPrincipal
    {
        /// <summary>
        /// .NET Framework UserPrincipal API Object
        /// </summary>
        UserPrincipal Object { get; }

        /// <summary>
        /// UserPrincipal API .NET Framework Object Email Address
        /// </summary>
        string EmailAddress { get; }
    }
}
