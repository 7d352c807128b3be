// Stand-in for COM connection points on the host application objects: add-ins that advise a sink object on the
// application's event interface receive the host's events as calls to the sink's methods of the same name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;

namespace OfficeStandIn
{
    public class SinkList : IConnectionPointContainer
    {
        readonly Dictionary<Guid, Point> points = new Dictionary<Guid, Point>();

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (!points.TryGetValue(riid, out var p)) points[riid] = p = new Point(this, riid);
            ppCP = p;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();

        /// <summary>
        /// A sink's handler failed. As with COM events, the host goes on with what it was doing (the failure comes back
        /// to the host as an error code it ignores); whoever runs the host can watch for these.
        /// </summary>
        public static event Action<string, Exception> SinkFailed;

        /// <summary>Calls the method of that name on every advised sink; returns the arguments as the sinks left them (ref parameters).</summary>
        public object[] Fire(string name, params object[] args)
        {
            foreach (var p in points.Values.ToList())
                foreach (var sink in p.Sinks.Values.ToList())
                {
                    MethodInfo m = sink.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                        .FirstOrDefault(x => (x.Name == name || x.Name.EndsWith("." + name)) && x.GetParameters().Length == args.Length);
                    if (m == null) continue;
                    try { m.Invoke(sink, args); }
                    catch (TargetInvocationException e)
                    {
                        if (SinkFailed == null) throw e.InnerException;
                        SinkFailed(name, e.InnerException);
                    }
                }
            return args;
        }

        class Point : IConnectionPoint
        {
            readonly SinkList owner;
            readonly Guid iid;
            int next = 1;
            public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
            public Point(SinkList owner, Guid iid) { this.owner = owner; this.iid = iid; }
            public void GetConnectionInterface(out Guid pIID) => pIID = iid;
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = owner;
            public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = next++; Sinks[pdwCookie] = pUnkSink; }
            public void Unadvise(int dwCookie) => Sinks.Remove(dwCookie);
            public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();
        }
    }
}
