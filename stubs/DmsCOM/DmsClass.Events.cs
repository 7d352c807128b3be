// Stand-in for the DMS server's sync API (DmsClass): change-event queues. A queue keeps the state of the store
// the client last acknowledged; GetChangeEvents reports what changed since then (documents added, edited,
// deleted, checked out or in; folders added, moved, deleted; documents filed in or taken out of folders; the
// user's worklist and sync items), SetChangeEventQueueLatestID acknowledges it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.WorkSite.DmsCOM
{
    public partial class DmsClass
    {
        /// <summary>Returned when the named change-event queue does not exist.</summary>
        public const int ErrorQueueNotFound = unchecked((int)0x800400CA);

        StoreQueue Queue(string database, string name, bool create)
        {
            var data = Data(database);
            var q = data.Queues.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (q == null && create) { q = new StoreQueue { Name = name }; data.Queues.Add(q); }
            if (q == null) throw new COMException("No change-event queue " + name + ".", ErrorQueueNotFound);
            return q;
        }

        /// <summary>One line per fact the events are made from.</summary>
        List<string> Snapshot(string database)
        {
            var store = Store(database);
            var data = Data(database);
            var lines = new List<string>();
            foreach (var d in data.Docs)
            {
                string path = store.ContentPath(d);
                string stamp = string.Join(";", d.Attrs.OrderBy(a => a.Id).Select(a => a.Id + "=" + a.Value)) + "|" + d.ContentFile + "|" +
                               (path != null && File.Exists(path) ? File.GetLastWriteTimeUtc(path).Ticks.ToString(CultureInfo.InvariantCulture) : "");
                lines.Add("D\t" + d.Number + "\t" + d.Version + "\t" + stamp.GetHashCode().ToString(CultureInfo.InvariantCulture) + "\t" + (d.CheckedOutBy ?? ""));
                if (d.History.Any(h => string.Equals(h.User, m_User, StringComparison.OrdinalIgnoreCase))) lines.Add("W\t" + d.Number + "\t" + d.Version);
            }
            foreach (var f in data.Folders)
            {
                lines.Add("F\t" + f.Id + "\t" + f.ParentId + "\t" + TreeId(data, f) + "\t" + (f.Name + "|" + f.Description + "|" + f.Hidden).GetHashCode().ToString(CultureInfo.InvariantCulture));
                foreach (string r in f.DocRefs) lines.Add("R\t" + f.Id + "\t" + r.Replace(',', '\t') + "\t" + TreeId(data, f));
            }
            var u = data.Users.FirstOrDefault(x => string.Equals(x.Id, m_User, StringComparison.OrdinalIgnoreCase));
            if (u != null) foreach (var s in u.SyncItems) lines.Add("S\t" + s.Type + "\t" + s.ItemId + "\t" + s.Version);
            return lines;
        }

        static int I(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }

        List<NRChangeEvent> Diff(string database, List<string> before, List<string> after)
        {
            var events = new List<NRChangeEvent>();
            Func<List<string>, string, Dictionary<string, string[]>> index = (lines, kind) => lines.Where(l => l.StartsWith(kind + "\t")).Select(l => l.Split('\t'))
                .GroupBy(p => kind == "R" ? p[1] + "\t" + p[2] + "\t" + p[3] : p[1] + "\t" + p[2]).ToDictionary(g => g.Key, g => g.First());
            Action<NRChangeEventObjectType, NRChangeEventActionType, int, int, int, int, int> add = (o, a, id, ver, rel, relVer, tree) =>
                events.Add(new NRChangeEventImpl { objectType = o, ActionType = a, objectId = id, ObjectVersion = ver, RelatedObjectID = rel, RelatedObjectVersion = relVer, RelatedObjectDb = rel != 0 ? database.ToUpperInvariant() : "", TreeID = tree });

            var d0 = index(before, "D"); var d1 = index(after, "D");
            foreach (var k in d1.Keys.Except(d0.Keys)) add(NRChangeEventObjectType.NR_CE_DOCUMENT, NRChangeEventActionType.NR_CEA_ADD, I(d1[k][1]), I(d1[k][2]), 0, 0, 0);
            foreach (var k in d0.Keys.Except(d1.Keys)) add(NRChangeEventObjectType.NR_CE_DOCUMENT, NRChangeEventActionType.NR_CEA_DELETE, I(d0[k][1]), I(d0[k][2]), 0, 0, 0);
            foreach (var k in d1.Keys.Intersect(d0.Keys))
            {
                if (d1[k][3] != d0[k][3]) add(NRChangeEventObjectType.NR_CE_DOCUMENT, NRChangeEventActionType.NR_CEA_SYNCCHANGE, I(d1[k][1]), I(d1[k][2]), 0, 0, 0);
                if (d1[k][4] != d0[k][4]) add(NRChangeEventObjectType.NR_CE_DOCUMENTCHECKOUTLIST, NRChangeEventActionType.NR_CEA_SYNCCHANGE, I(d1[k][1]), I(d1[k][2]), 0, 0, 0);
            }

            var f0 = before.Where(l => l.StartsWith("F\t")).Select(l => l.Split('\t')).ToDictionary(p => p[1]);
            var f1 = after.Where(l => l.StartsWith("F\t")).Select(l => l.Split('\t')).ToDictionary(p => p[1]);
            foreach (var k in f1.Keys.Except(f0.Keys)) add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_ADD, I(k), 0, I(f1[k][2]), 0, I(f1[k][3]));
            foreach (var k in f0.Keys.Except(f1.Keys)) add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_DELETE, I(k), 0, I(f0[k][2]), 0, I(f0[k][3]));
            foreach (var k in f1.Keys.Intersect(f0.Keys))
            {
                if (f1[k][2] != f0[k][2]) add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_MOVE, I(k), 0, I(f1[k][2]), 0, I(f1[k][3]));
                else if (f1[k][4] != f0[k][4]) add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_SYNCCHANGE, I(k), 0, 0, 0, I(f1[k][3]));
            }

            var r0 = index(before, "R"); var r1 = index(after, "R");
            foreach (var k in r1.Keys.Except(r0.Keys)) add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_SYNCCHANGE, I(r1[k][1]), 0, I(r1[k][2]), I(r1[k][3]), I(r1[k][4]));
            foreach (var k in r0.Keys.Except(r1.Keys)) add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_CUT, I(r0[k][1]), 0, I(r0[k][2]), I(r0[k][3]), I(r0[k][4]));

            if (!new HashSet<string>(before.Where(l => l.StartsWith("W\t"))).SetEquals(after.Where(l => l.StartsWith("W\t"))))
                add(NRChangeEventObjectType.NR_CE_DOCUMENTWORKLIST, NRChangeEventActionType.NR_CEA_SYNCCHANGE, 0, 0, 0, 0, 0);
            if (!new HashSet<string>(before.Where(l => l.StartsWith("S\t"))).SetEquals(after.Where(l => l.StartsWith("S\t"))))
                add(NRChangeEventObjectType.NR_CE_SYNCPREFERENCES, NRChangeEventActionType.NR_CEA_SYNCCHANGE, UserNum(database), 0, 0, 0, 0);
            return events;
        }

        static bool InMask(int mask, int value) { return mask == 0 || (mask & value) != 0; }

        IEnumerable<NRChangeEvent> Pending(string database, StoreQueue q, int objectMask, int actionMask)
        {
            return Diff(database, q.Snapshot, Snapshot(database))
                .Where(e => InMask(objectMask, (int)e.objectType) && InMask(actionMask, (int)e.ActionType))
                .Where(e => q.TreeFilter.Count == 0 || e.objectType != NRChangeEventObjectType.NR_CE_PROJECT || q.TreeFilter.Contains(e.TreeID));
        }

        public void CreateChangeEventQueue(string database, string queueName, out string latestEventId)
        {
            var q = Queue(database, queueName, true);
            q.Snapshot = Snapshot(database);
            q.Pending = new List<string>();
            q.LatestId = q.LatestId + 1;
            q.PendingId = 0;
            Store(database).Save();
            latestEventId = q.LatestId.ToString(CultureInfo.InvariantCulture);
        }

        public void DeleteChangeEventQueue(string database, string queueName)
        {
            var data = Data(database);
            if (data.Queues.RemoveAll(x => string.Equals(x.Name, queueName, StringComparison.OrdinalIgnoreCase)) == 0)
                throw new COMException("No change-event queue " + queueName + ".", ErrorQueueNotFound);
            Store(database).Save();
        }

        public int GetChangeEventQueueLatestID(string database, string queueName, out string latestEventId)
        {
            latestEventId = Queue(database, queueName, false).LatestId.ToString(CultureInfo.InvariantCulture);
            return 0;
        }

        /// <summary>Acknowledges the events handed out under this id: the queue's state moves on to them.</summary>
        public void SetChangeEventQueueLatestID(string database, string queueName, string latestEventId)
        {
            var q = Queue(database, queueName, false);
            long id = long.Parse(latestEventId, CultureInfo.InvariantCulture);
            if (q.PendingId != 0 && id == q.PendingId) { q.Snapshot = q.Pending; q.Pending = new List<string>(); }
            q.LatestId = id;
            q.PendingId = 0;
            Store(database).Save();
        }

        /// <summary>Keeps folder events to the folder trees named in the filter's folder options.</summary>
        public int SetChangeEventQueueFilter(string database, string queueName, NRChangeEventFilter filter)
        {
            var q = Queue(database, queueName, false);
            q.TreeFilter = filter == null || filter.OptionList == null ? new List<int>() :
                filter.OptionList.Where(o => o.Type == NRChangeEventFilterOptionType.NR_CEF_FOLDER && o.ValueList != null)
                      .SelectMany(o => o.ValueList.Select(v => int.Parse(v.Value, CultureInfo.InvariantCulture))).Distinct().ToList();
            Store(database).Save();
            return 0;
        }

        public int GetChangeEventQueueSize(string database, int objectMask, int actionMask, string queueName, out int size)
        {
            size = Pending(database, Queue(database, queueName, false), objectMask, actionMask).Count();
            return 0;
        }

        /// <summary>The changes since the queue's acknowledged state; acknowledge them with SetChangeEventQueueLatestID(newLatestEventId).</summary>
        public int GetChangeEvents(string database, string fromEventId, int objectMask, int actionMask, string queueName, out NRChangeEventList events, out string newLatestEventId, out bool more)
        {
            var q = Queue(database, queueName, false);
            var now = Snapshot(database);
            events = new NRChangeEventListImpl(Pending(database, q, objectMask, actionMask).ToList());
            q.Pending = now;
            q.PendingId = q.LatestId + 1;
            Store(database).Save();
            newLatestEventId = q.PendingId.ToString(CultureInfo.InvariantCulture);
            more = false;
            return 0;
        }
    }
}
