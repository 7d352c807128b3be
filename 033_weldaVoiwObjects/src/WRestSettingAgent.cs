/*
 * Reads application extensions and localized profile field captions from the server over the REST
 * connector. Each method builds a request, binds it to the connector, runs Get, and passes the
 * request to PostRequest before reading the response. When the response has no items,
 * GetAppExtensions returns null and GetProfileCaption returns an empty string, rather than either
 * one throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using weldaVo.IWInterfaces;
using weldaVo.Utilities;

using weldaVo.Work.RestServices;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// This class will be provided for common configurations API.
    /// </summary>
    public class WRestSettingAgent : WRestAgentBase, IWRestSettingAgent, IDisposable
    {
        private bool disposedValue;

        public static Func<IWRestConnector, IWRestSettingAgent> CreateInstance = (c) => { return new WRestSettingAgent(c); };

        public WRestSettingAgent(IWRestConnector c) : base(c)
        {}

        #region IWRestSettingAgent interface
        public IWAppExtension[] GetAppExtensions()
        {
            Log.TraceEnter(0);

            List<IWAppExtension> wAppExtensions = null;
            var request = new WRestAppExtensions() { Connector = RestConnector };
            var rsp = request.Get();
            PostRequest(request);

            // Returns null, not an empty array, when the response is missing or has no items.
            if (rsp != null && rsp.Items != null && rsp.Items.Any())
            {
                wAppExtensions = new List<IWAppExtension>();
                foreach (var item in rsp.Items)
                {
                    wAppExtensions.Add(new WAppExtension(item));
                }
            }

            Log.TraceExit($"{wAppExtensions?.Count}");
            return wAppExtensions?.ToArray();
        }

        public string GetProfileCaption(WSProfileAttributeID profileID, string library)
        {
            Log.TraceEnter(0);
            
            string rtn = string.Empty;
            // The captions request always targets the login user's preferred database; the library
            // argument only filters the returned rows.
            var request = new WRestDatabaseCaptions(RestConnector.LoginUser.preferred_database) { Connector = RestConnector };
            // Asks for the caption of one attribute alias in the current UI culture, sent as its
            // numeric LCID, for example 1033 for en-US.
            request.Query
            .Add("alias", profileID.From())
            .Add("locale", System.Threading.Thread.CurrentThread.CurrentUICulture.LCID);
            var rsp = request.Get();
            PostRequest(request);

            if (rsp?.Items != null && rsp.Items.Any())
            {
                foreach (var item in rsp.Items)
                {
                    // Matches the database name case-insensitively; the first matching item's
                    // label wins, and no match leaves the empty string.
                    if (string.Compare(item.Database, library, true) == 0)
                    {
                        rtn = item.Label;
                        break;
                    }
                }
            }

            Log.TraceExit(rtn ?? "");
            return rtn;
        }
        #endregion

        #region IDisposable Support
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
        #endregion IDisposable Support
    }
}
