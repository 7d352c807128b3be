/*
 * Bundles REST agents for documents, folders, workspaces, users, settings, email, files and drives
 * over one connector built from the client object. Each agent is created on first read through its
 * type's CreateInstance and then cached, so all agents share Connector. AutoRetry is the inverse
 * of the connector's ReloginDisallowed flag. Dispose releases and clears each agent that was
 * created, and does so only once.
 */
using weldaVo.IWInterfaces;
using weldaVo.Work.RestServices;
using System;

namespace weldaVo.iwObjects
{
    public class WRestAgency : IWRestAgency, IDisposable
    {
        /// <summary>
        /// Each field stays null until its property is first read; Dispose touches only the
        /// non-null ones.
        /// </summary>
        protected IWRestDocumentAgent _documentAgent = null;
        protected IWRestFolderAgent _folderAgent = null;
        protected IWRestWorkspaceAgent _workspaceAgent = null;
        protected IWRestUserAgent _userAgent = null;
        protected IWRestSettingAgent _settingAgent = null;
        protected IWRestEmailAgent _emailAgent = null;
        protected IWRestFileAgent _fileAgent = null;
        protected IWRestDriveAgent _driveAgent = null;
        /// <summary>
        /// Set by the first Dispose so that later calls do nothing.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Shared by every agent created here; the Dispose shown here leaves it alone.
        /// </summary>
        protected IWRestConnector Connector { get; set; }

        /// <summary>
        /// The connector comes from a factory call on the given client object; no agents are
        /// created yet.
        /// </summary>
        public WRestAgency(IiClientV2 o)
        {
            Connector = WRestV2ClientConnector.CreateInstance(o);
        }

        /// <summary>
        /// True means relogin is allowed; assigning false sets ReloginDisallowed to true.
        /// </summary>
        public bool AutoRetry
        {
            get
            {
                return !Connector.ReloginDisallowed;
            }
            set
            {
                Connector.ReloginDisallowed = !value;
            }
        }

        /// <summary>
        /// A public, assignable factory field: replacing it changes what callers of CreateInstance
        /// receive, and by default it constructs a WRestAgency.
        /// </summary>
        public static Func<IiClientV2, IWRestAgency> CreateInstance = (o) =>
        {
            return new WRestAgency(o);
        };

        /// <summary>
        /// The first read builds the agent on Connector and stores it; every later read returns
        /// that same instance.
        /// </summary>
        public IWRestDocumentAgent DocumentAgent
        {
            get
            {
                if (_documentAgent != null)
                    return _documentAgent;

                // Assigning inside the return caches and returns the new agent in one step.
                return _documentAgent = WRestDocumentAgent.CreateInstance(Connector);
            }
        }

        public IWRestFolderAgent FolderAgent
        {
            get
            {
                if (_folderAgent != null)
                    return _folderAgent;

                return _folderAgent = WRestFolderAgent.CreateInstance(Connector);
            }
        }

        public IWRestWorkspaceAgent WorkspaceAgent
        {
            get
            {
                if (_workspaceAgent != null)
                    return _workspaceAgent;

                return _workspaceAgent = WRestWorkspaceAgent.CreateInstance(Connector);
            }
        }

        public IWRestUserAgent UserAgent
        {
            get
            {
                if (_userAgent != null)
                    return _userAgent;

                return _userAgent = WRestUserAgent.CreateInstance(Connector);
            }
        }

        public IWRestSettingAgent SettingAgent
        {
            get
            {
                if (_settingAgent != null)
                    return _settingAgent;

                return _settingAgent = WRestSettingAgent.CreateInstance(Connector);
            }
        }

        public IWRestEmailAgent EmailAgent
        {
            get
            {
                if (_emailAgent != null)
                    return _emailAgent;

                return _emailAgent = WRestEmailAgent.CreateInstance(Connector);
            }
        }

        public IWRestFileAgent FileAgent
        {
            get
            {
                if (_fileAgent != null)
                    return _fileAgent;

                return _fileAgent = WRestFileAgent.CreateInstance(Connector);
            }
        }

        public IWRestDriveAgent DriveAgent
        {
            get
            {
                if (_driveAgent != null)
                    return _driveAgent;

                return _driveAgent = WRestDriveAgent.CreateInstance(Connector);
            }
        }
        /// <summary>
        /// With disposing false, agents are left alone but the object is still marked as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Each agent is disposed and then nulled, so reading its property after
                    // Dispose builds a fresh agent on the same connector.
                    if (_documentAgent != null)
                    {
                        _documentAgent.Dispose();
                        _documentAgent = null;
                    }
                    if (_folderAgent != null)
                    {
                        _folderAgent.Dispose();
                        _folderAgent = null;
                    }
                    if (_workspaceAgent != null)
                    {
                        _workspaceAgent.Dispose();
                        _workspaceAgent = null;
                    }
                    if (_userAgent != null)
                    {
                        _userAgent.Dispose();
                        _userAgent = null;
                    }
                    if (_settingAgent != null)
                    {
                        _settingAgent.Dispose();
                        _settingAgent = null;
                    }
                    if (_emailAgent != null)
                    {
                        _emailAgent.Dispose();
                        _emailAgent = null;
                    }
                    if (_fileAgent != null)
                    {
                        _fileAgent.Dispose();
                        _fileAgent = null;
                    }
                    if (_driveAgent != null)
                    {
                        _driveAgent.Dispose();
                        _driveAgent = null;
                    }
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Runs the managed cleanup path; a second call finds disposedValue set and returns at
        /// once.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}
