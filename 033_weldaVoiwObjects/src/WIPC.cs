/*
 * Gives subclasses an abstract pipe-name hook, a helper that builds a per-user pipe name, and a
 * minimal dispose pattern that only records that disposal has happened.
 */
using Microsoft.Win32;
using System;

namespace weldaVo.iwObjects
{
    using weldaVo.Utilities;
    using System.IO.Pipes;
    using System.Security.AccessControl;
    using System.Security.Principal;

    public abstract class WIPC : IDisposable
    {
        private bool disposedValue;

        protected abstract string FormulatePipeName(string id);

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected string GetUniquePipeNamePerUser(string id)
        {
            // Example: user name "u1" and id "svc" give "u1\svc", so two users on one machine get
            // distinct names for the same id.
            return string.Format("{0}\\{1}", Environment.UserName, id);
        }
    }
}
