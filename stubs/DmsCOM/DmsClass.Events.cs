// Stand-in for the DMS server's sync API (DmsClass): change-event queues. A queue keeps the state of the store
// the client last acknowledged (one line per fact: documents, folders, documents filed in folders, the user's
// worklist, sync items and sync filter, group memberships, document types in use); GetChangeEvents reports what
// changed since then and SetChangeEventQueueLatestID acknowledges it. No hook in the store is needed: the
// store's own records (and the content files' modification times) are compared.
// Events as the sync client reads them:
//   document added (a new number or version)           NR_CE_DOCUMENT ADD      objectId = number, ObjectVersion = version
//   document deleted                                   NR_CE_DOCUMENT DELETE
//   document content, profile or security rewritten    NR_CE_DOCUMENT COPY
//   document checked out / in                          NR_CE_DOCUMENTCHECKOUTLIST, RelatedObjectID/Version = the document;
//                                                      plus one with objectId = user number when the user's own list changed
//   folder added                                       NR_CE_PROJECT ADD, then COPY (the client reads the parent again)
//   folder deleted                                     NR_CE_PROJECT DELETE
//   folder moved, renamed or otherwise changed         NR_CE_PROJECT MOVE      RelatedObjectID = parent
//   document filed in a folder                         NR_CE_PROJECT SYNCCHANGE objectId = folder, RelatedObjectID/Version = document
//   document taken out of a folder                     NR_CE_PROJECT ISOLATE
//   the user's worklist, sync items / sync filter, groups: NR_CE_DOCUMENTWORKLIST, NR_CE_SYNCPREFERENCES, NR_CE_USER
//                                                      (objectId = the user's number)
//   document types or extensions in use changed        NR_CE_APPLICATIONTABLES
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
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

        /// <summary>A short stable digest of a text (kept in the store between runs).</summary>
        static string Digest(string s)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s ?? "")).Take(8).Select(b => b.ToString("x2")));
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
                               (path != null && File.Exists(path) ? File.GetLastWriteTimeUtc(path).Ticks.ToString(CultureInfo.InvariantCulture) : "") + "|" +
                               d.DefaultSecurity + "|" + string.Join(";", d.Acls.Select(a => (a.IsGroup ? "G:" : "U:") + a.Name + "=" + a.Right));
                lines.Add("D\t" + d.Number + "\t" + d.Version + "\t" + Digest(stamp) + "\t" + (d.CheckedOutBy ?? ""));
                if (d.History.Any(h => string.Equals(h.User, m_User, StringComparison.OrdinalIgnoreCase))) lines.Add("W\t" + d.Number + "\t" + d.Version);
            }
            foreach (var f in data.Folders)
            {
                int tree = TreeId(data, f);
                lines.Add("F\t" + f.Id + "\t" + f.ParentId + "\t" + tree + "\t" + Digest(FolderStamp(f)));
                foreach (string r in f.DocRefs.Distinct()) lines.Add("R\t" + f.Id + "\t" + r.Replace(',', '\t') + "\t" + tree);
            }
            var u = data.Users.FirstOrDefault(x => string.Equals(x.Id, m_User, StringComparison.OrdinalIgnoreCase));
            if (u != null)
            {
                foreach (var s in u.SyncItems) lines.Add("S\t" + s.Type + "\t" + s.ItemId + "\t" + s.Version);
                lines.Add("S\tfilter\t" + Digest(string.Join(";", u.SyncFilter.Select(a => a.Id + "=" + a.Value)) + "|" + u.SyncFilterEmail));
                lines.Add("U\t" + Digest(string.Join(";", u.Groups.Select(g => g.ToUpperInvariant()).OrderBy(g => g))));
            }
            lines.Add("A\t" + Digest(string.Join(";", data.Docs.Select(d => Attr(d, imProfileAttributeID.imProfileType) + "." + Path.GetExtension(d.ContentFile ?? "").ToUpperInvariant()).Distinct().OrderBy(x => x))));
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
            int me = UserNum(database);

            // documents
            var d0 = index(before, "D"); var d1 = index(after, "D");
            bool myCheckouts = false;
            foreach (var k in d1.Keys.Except(d0.Keys)) add(NRChangeEventObjectType.NR_CE_DOCUMENT, NRChangeEventActionType.NR_CEA_ADD, I(d1[k][1]), I(d1[k][2]), 0, 0, 0);
            foreach (var k in d0.Keys.Except(d1.Keys))
            {
                add(NRChangeEventObjectType.NR_CE_DOCUMENT, NRChangeEventActionType.NR_CEA_DELETE, I(d0[k][1]), I(d0[k][2]), 0, 0, 0);
                if (string.Equals(d0[k][4], m_User, StringComparison.OrdinalIgnoreCase)) myCheckouts = true;
            }
            foreach (var k in d1.Keys.Intersect(d0.Keys))
            {
                if (d1[k][3] != d0[k][3]) add(NRChangeEventObjectType.NR_CE_DOCUMENT, NRChangeEventActionType.NR_CEA_COPY, I(d1[k][1]), I(d1[k][2]), 0, 0, 0);
                if (d1[k][4] != d0[k][4])
                {
                    add(NRChangeEventObjectType.NR_CE_DOCUMENTCHECKOUTLIST, NRChangeEventActionType.NR_CEA_SYNCCHANGE, 0, 0, I(d1[k][1]), I(d1[k][2]), 0);
                    if (string.Equals(d0[k][4], m_User, StringComparison.OrdinalIgnoreCase) || string.Equals(d1[k][4], m_User, StringComparison.OrdinalIgnoreCase)) myCheckouts = true;
                }
            }
            foreach (var k in d1.Keys.Except(d0.Keys)) if (string.Equals(d1[k][4], m_User, StringComparison.OrdinalIgnoreCase)) myCheckouts = true;
            if (myCheckouts) add(NRChangeEventObjectType.NR_CE_DOCUMENTCHECKOUTLIST, NRChangeEventActionType.NR_CEA_SYNCCHANGE, me, 0, 0, 0, 0);

            // folders
            var f0 = before.Where(l => l.StartsWith("F\t")).Select(l => l.Split('\t')).GroupBy(p => p[1]).ToDictionary(g => g.Key, g => g.First());
            var f1 = after.Where(l => l.StartsWith("F\t")).Select(l => l.Split('\t')).GroupBy(p => p[1]).ToDictionary(g => g.Key, g => g.First());
            foreach (var k in f1.Keys.Except(f0.Keys))
            {
                add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_ADD, I(k), 0, I(f1[k][2]), 0, I(f1[k][3]));
                add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_COPY, I(k), 0, I(f1[k][2]), 0, I(f1[k][3]));
            }
            foreach (var k in f0.Keys.Except(f1.Keys)) add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_DELETE, I(k), 0, I(f0[k][2]), 0, I(f0[k][3]));
            foreach (var k in f1.Keys.Intersect(f0.Keys))
                if (f1[k][2] != f0[k][2] || f1[k][4] != f0[k][4]) add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_MOVE, I(k), 0, I(f1[k][2]), 0, I(f1[k][3]));

            // documents filed in folders
            var r0 = index(before, "R"); var r1 = index(after, "R");
            foreach (var k in r1.Keys.Except(r0.Keys)) add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_SYNCCHANGE, I(r1[k][1]), 0, I(r1[k][2]), I(r1[k][3]), I(r1[k][4]));
            foreach (var k in r0.Keys.Except(r1.Keys)) add(NRChangeEventObjectType.NR_CE_PROJECT, NRChangeEventActionType.NR_CEA_ISOLATE, I(r0[k][1]), 0, I(r0[k][2]), I(r0[k][3]), I(r0[k][4]));

            // the user's lists and settings
            Func<string, bool> changed = kind => !new HashSet<string>(before.Where(l => l.StartsWith(kind + "\t"))).SetEquals(after.Where(l => l.StartsWith(kind + "\t")));
            if (changed("W")) add(NRChangeEventObjectType.NR_CE_DOCUMENTWORKLIST, NRChangeEventActionType.NR_CEA_SYNCCHANGE, me, 0, 0, 0, 0);
            if (changed("S")) add(NRChangeEventObjectType.NR_CE_SYNCPREFERENCES, NRChangeEventActionType.NR_CEA_SYNCCHANGE, me, 0, 0, 0, 0);
            if (changed("U") && before.Any(l => l.StartsWith("U\t"))) add(NRChangeEventObjectType.NR_CE_USER, NRChangeEventActionType.NR_CEA_SYNCCHANGE, me, 0, 0, 0, 0);
            if (changed("A")) add(NRChangeEventObjectType.NR_CE_APPLICATIONTABLES, NRChangeEventActionType.NR_CEA_SYNCCHANGE, 0, 0, 0, 0, 0);
            return events;
        }

        static bool InMask(int mask, int value) { return mask == 0 || (mask & value) != 0; }

        IEnumerable<NRChangeEvent> Pending(string database, StoreQueue q, List<string> now, int objectMask, int actionMask)
        {
            return Diff(database, q.Snapshot, now)
                .Where(e => InMask(objectMask, (int)e.objectType) && InMask(actionMask, (int)e.ActionType))
                .Where(e => q.TreeFilter.Count == 0 || e.objectType != NRChangeEventObjectType.NR_CE_PROJECT || q.TreeFilter.Contains(e.TreeID));
        }

        /// <summary>Makes (or starts again) the queue: its state is the store as it is now.</summary>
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

        /// <summary>Removes the queue; a queue that does not exist is already gone.</summary>
        public void DeleteChangeEventQueue(string database, string queueName)
        {
            var data = Data(database);
            if (data.Queues.RemoveAll(x => string.Equals(x.Name, queueName, StringComparison.OrdinalIgnoreCase)) > 0)
                Store(database).Save();
        }

        /// <summary>The id last acknowledged; a queue that does not exist gives ErrorQueueNotFound.</summary>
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
            size = Pending(database, Queue(database, queueName, false), Snapshot(database), objectMask, actionMask).Count();
            return 0;
        }

        /// <summary>Returned by GetChangeEvents when the position asked for is not the queue's (the queue was made again since).</summary>
        public const int ErrorQueuePositionExpired = unchecked((int)0x80040155);

        /// <summary>The changes since the queue's acknowledged state (fromEventId must be that state's id, or empty); acknowledge
        /// them with SetChangeEventQueueLatestID(newLatestEventId). Changes outside the masks and the filter are passed over with them.</summary>
        public int GetChangeEvents(string database, string fromEventId, int objectMask, int actionMask, string queueName, out NRChangeEventList events, out string newLatestEventId, out bool more)
        {
            var q = Queue(database, queueName, false);
            long from;
            if (!string.IsNullOrEmpty(fromEventId) && long.TryParse(fromEventId, NumberStyles.Integer, CultureInfo.InvariantCulture, out from) && from != q.LatestId)
            {
                events = null; newLatestEventId = fromEventId; more = false;
                return ErrorQueuePositionExpired;
            }
            var now = Snapshot(database);
            events = new NRChangeEventListImpl(Pending(database, q, now, objectMask, actionMask).ToList());
            q.Pending = now;
            q.PendingId = q.LatestId + 1;
            Store(database).Save();
            newLatestEventId = q.PendingId.ToString(CultureInfo.InvariantCulture);
            more = false;
            return 0;
        }
    }
}
