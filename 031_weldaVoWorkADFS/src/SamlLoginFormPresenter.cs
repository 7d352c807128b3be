/*
 * Captures a SAML response from the data that the embedded browser is about to post, stores the
 * parsed result in SAML, and ends the login flow through OnFinish. The posted body is searched for
 * a samlresponse field whether it arrives as parsed form pairs, as a raw string or as bytes, and
 * the value is URL-unescaped before parsing. When loading finishes, the presenter finishes if the
 * login is cancelled, has a navigation error or already has a token; otherwise it shows the view
 * for main-frame pages other than the ADFS WIA page.
 */
using System;
using System.Linq;
using System.Text;
using IW = weldaVo.Work;
using IWL = weldaVo.Work.Logger;
using System.Security.AccessControl;
using DotNetBrowser;
using System.Diagnostics.CodeAnalysis;
using DotNetBrowser.Net;
using System.Security.Cryptography.X509Certificates;
using weldaVo.Utilities;

namespace weldaVo.Work.ADFS
{
    public class SamlLoginFormPresenter : WLoginFormPresenterBase, IDisposable
    {
        /// <summary>
        /// Holds the last ParseSamlResponse result; it is read and written only under m_samlLock,
        /// through SAML.
        /// </summary>
        protected string m_saml;
        protected object m_samlLock = new object();

        public SamlLoginFormPresenter(IViewLoginForm v) : base(v)
        {

        }

        public string SAML
        {
            get
            {
                lock (m_samlLock)
                {
                    return m_saml;
                }
            }
            set
            {
                lock (m_samlLock)
                {
                    m_saml = value;
                }
            }
        }

        /// <summary>
        /// Bodies with no post data return at once. For each of the three content types, a
        /// successful parse calls OnFinish; a failed one falls through without finishing.
        /// </summary>
        protected override void OnBeforeNavigate(object sender, WDataPostingEventArgs e)
        {
            if (e.Post == null) return;

            var postType = e.Post.ContentType;
            if (postType == PostDataContentType.FormData)
            {
                var formdata = (FormData)e.Post;

                foreach (var name in formdata.GetPairKeys())
                {
                    Logger.Debug(string.Format("PostData<FormData>_key: {0}", name));

                    // Keys are compared case-insensitively, so SAMLResponse matches. A key with
                    // exactly one value is parsed; a key with several values is only logged.
                    if ( string.Compare(name, "samlresponse", true) == 0)
                    {
                        var values = formdata.GetPairValues(name);
                        if (values.Count == 1)
                        {
                            Logger.Debug(string.Format("PostData<FormData>_value: length {0}", values[0] == null ? 0 : values[0].Length));

                            if (!ProcessSamlResponse(Uri.UnescapeDataString(values[0])))
                            {
                                // A value that fails to parse stops the key scan entirely, so no
                                // later samlresponse key is tried.
                                break;
                            }

                            OnFinish();
                            return;
                        }
                        else
                        {
                            Logger.Debug(string.Format("PostData<FormData>_value: multi-values, count: {0}", values.Count));
                        }
                    }
                }
            }
            else if (postType == PostDataContentType.RawData)
            {
                var rawdata = (RawData)e.Post;

                Logger.Debug(string.Format("PostData<RawData>: length {0}", rawdata.Data == null ? 0 : rawdata.Data.Length));

                var data = rawdata.Data;

                var pos = data == null ? -1 : data.IndexOf("samlresponse=", StringComparison.OrdinalIgnoreCase);

                if (pos < 0)
                {
                    Logger.Debug("not found");
                    return;
                }

                // Keeps only the text after the key and cuts it at the next '&'. Example:
                // "RelayState=x&SAMLResponse=abc%2B%3D&y=1" gives "abc%2B%3D&y=1", then
                // "abc%2B%3D", which unescapes to "abc+=". Uri.UnescapeDataString leaves '+' as
                // '+', so base64 plus signs survive.
                data = data.Substring(pos + "samlresponse=".Length);

                if ((pos = data.IndexOf('&')) >= 0)
                {
                    data = data.Substring(0, pos);

                    Logger.Debug("removed other name-value pairs");
                }

                if (ProcessSamlResponse(Uri.UnescapeDataString(data)))
                {
                    OnFinish();
                    return;
                }
            }
            else if (postType == PostDataContentType.ContentTypeBytes)
            {
                var bytesdata = (BytesData)e.Post;

                var bytes = bytesdata.Data;

                // A null or empty byte array returns before decoding.
                if (bytes == null || bytes.Any() == false)
                {
                    return;
                }

                // Trailing zero bytes are dropped before UTF-8 decoding, e.g. 10 bytes whose last
                // 3 are zero decode as 7 bytes; an all-zero array returns here.
                int count = bytes.Length;

                while (count > 0 && bytes[count - 1] == 0) count--;

                if (count == 0)
                {
                    Logger.Debug("PostData<BytesData>: empty or empty after trimming ending zeros");
                    return;
                }

                var data = System.Text.Encoding.UTF8.GetString(bytes, 0, count);

                Logger.Debug(string.Format("PostData<BytesData>: length {0}", data.Length));

                var pos = data.IndexOf("samlresponse=", StringComparison.OrdinalIgnoreCase);

                if (pos < 0)
                {
                    Logger.Debug("not found");
                    return;
                }

                data = data.Substring(pos + "samlresponse=".Length);

                if ((pos = data.IndexOf('&')) >= 0)
                {
                    data = data.Substring(0, pos);

                    Logger.Debug("removed other name-value pairs");
                }

                if (ProcessSamlResponse(Uri.UnescapeDataString(data)))
                {
                    OnFinish();
                }
            }
        }

        /// <summary>
        /// Overwrites SAML even when parsing gives null or empty, so a failed parse clears any
        /// earlier value; returns true only for a non-empty result.
        /// </summary>
        private bool ProcessSamlResponse(string base64saml)
        {
            SAML = SamlToken.ParseSamlResponse(base64saml, Host);

            return !string.IsNullOrEmpty(SAML);
        }

        /// <summary>
        /// Finishing comes before the frame check, so a cancelled login, a navigation error or a
        /// captured token ends the flow even when a subframe finishes loading.
        /// </summary>
        protected override void OnDocumentCompleted(object sender, DotNetBrowser.Events.FinishLoadingEventArgs e)
        {
            if (AuthCancelled || NavErrorOccurred || !string.IsNullOrEmpty(SAML))
            {
                OnFinish();
                return;
            }

            if (!e.IsMainFrame)
            {
                Logger.LogMessage("ignore non mainframe");
                return;
            }

            // capture "wia" page, skip
            if ( e.ValidatedURL.IndexOf("/adfs/ls/wia", 0, StringComparison.InvariantCultureIgnoreCase) > -1 )
            {
                Logger.LogMessage("ignore wia login page");
                return;
            }

            // Reached only for main-frame pages whose URL lacks "/adfs/ls/wia" (case-insensitive);
            // those pages make the view visible.
            ShowFormView();
        }

        public void Dispose()
        {
            Dispose(true);
            IWorkGC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true the base browser is disposed; a finalizer call (false) does nothing
        /// here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeWebBrowser();
            }
        }
    }
}
