using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using weldaVo.Work.RestServices;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Agent for user calls: looks users up (GET users?query) and reads one user
    /// (GET users/{id}, or libraries/{db}/users/{id} when a database is given).
    /// </summary>
    public class WRestUserAgent : WRestAgentBase, IWRestUserAgent, IDisposable
    {
        public static Func<IWRestConnector, IWRestUserAgent> CreateInstance = (c) => { return new WRestUserAgent(c); };

        public WRestUserAgent(IWRestConnector c) : base(c)
        {}

        public IWUser[] LookupUsers(IWRestQuery query)
        {
            Log.TraceEnter(0);

            var request = new UserRequest<UsersData>("users") { Connector = RestConnector };
            request.Query.Add(query);
            var rsp = request.Get();
            PostRequest(request);

            List<IWUser> users = null;
            if (rsp?.Items != null)
            {
                users = new List<IWUser>();
                foreach (var item in rsp.Items)
                    users.Add(item.ToWUser());
            }

            Log.TraceExit($"{users?.Count}");
            return users?.ToArray();
        }

        public IWUser GetUser(string userId, string database = null)
        {
            Log.TraceEnter(0);

            var operation = string.IsNullOrEmpty(database)
                ? string.Format("users/{0}", userId)
                : string.Format("libraries/{0}/users/{1}", database, userId);
            var request = new UserRequest<UserData>(operation) { Connector = RestConnector };
            var rsp = request.Get();
            PostRequest(request);

            var user = (rsp?.Data).ToWUser();
            Log.TraceExit(user?.user_id ?? "");
            return user;
        }

        public void Dispose()
        {
        }

        private class UserRequest<T> : WRestApiBase
        {
            private readonly string _operation;

            public UserRequest(string operation)
            {
                _operation = operation;
            }

            public T Get()
            {
                return Get<T>(_operation, Query);
            }
        }

        [DataContract]
        private class UserData
        {
            [DataMember(Name = "data")]
            public WRestResponseContracts.UserDetails Data { get; set; }
        }

        [DataContract]
        private class UsersData
        {
            [DataMember(Name = "data")]
            public WRestResponseContracts.UserDetails[] Items { get; set; }
        }
    }
}
