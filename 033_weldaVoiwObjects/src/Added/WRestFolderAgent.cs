using System;
using System.Runtime.Serialization;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using weldaVo.Work.RestServices;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Agent for folder calls: reads a folder's profile (GET libraries/{db}/folders/{id}).
    /// </summary>
    public class WRestFolderAgent : WRestAgentBase, IWRestFolderAgent, IDisposable
    {
        public static Func<IWRestConnector, IWRestFolderAgent> CreateInstance = (c) => { return new WRestFolderAgent(c); };

        public WRestFolderAgent(IWRestConnector c) : base(c)
        {}

        public IWFolder GetFolder(string database, string id)
        {
            Log.TraceEnter(0);

            var request = new FolderRequest(database, id) { Connector = RestConnector };
            var rsp = request.Get();
            PostRequest(request);

            var wFolder = (rsp?.Data).ToWFolder();
            Log.TraceExit(wFolder?.ID ?? "");
            return wFolder;
        }

        public void Dispose()
        {
        }

        private class FolderRequest : WRestApiBase
        {
            private readonly string _operation;

            public FolderRequest(string database, string id)
            {
                _operation = string.Format("libraries/{0}/folders/{1}", database, id);
            }

            public GetData Get()
            {
                return Get<GetData>(_operation, Query);
            }
        }

        [DataContract]
        private class GetData
        {
            [DataMember(Name = "data")]
            public WRestResponseContracts.FolderNode Data { get; set; }
        }
    }
}
