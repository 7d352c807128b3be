// Stand-in support shared by the Office and Outlook host stand-ins: an object whose properties keep the values
// the host or the add-in set, collections of host objects, and a proxy that answers casts by interface GUID the way
// COM's QueryInterface does (so code holding its own embedded copy of an interop interface reaches the stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace OfficeStandIn
{
    /// <summary>Base of every stand-in host object: property values are kept in memory.</summary>
    public class StandInObject
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public T Get<T>(string name) => values.TryGetValue(name, out var v) && v is T t ? t : default(T);

        public void Set(string name, object value) => values[name] = value;

        public bool Has(string name) => values.ContainsKey(name);
    }

    /// <summary>An ordered collection of host objects, 1-based like the host's collections.</summary>
    public class StandInList<T> : StandInObject, IEnumerable where T : class
    {
        protected readonly List<T> items = new List<T>();
        readonly Func<T, string> nameOf;

        public StandInList(Func<T, string> nameOf = null) { this.nameOf = nameOf; }

        public int Count => items.Count;

        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();

        public void AddItem(T item) { if (!items.Contains(item)) items.Add(item); }

        public bool RemoveItem(T item) => items.Remove(item);

        public IList<T> List => items;

        /// <summary>Index by 1-based number or by name; throws like the host when nothing matches.</summary>
        public T ItemAt(object index)
        {
            if (index is int || index is short || index is long || index is double)
            {
                int i = Convert.ToInt32(index);
                if (i < 1 || i > items.Count) throw new COMException("The requested member of the collection does not exist.", unchecked((int)0x800A16BC));
                return items[i - 1];
            }
            string key = Convert.ToString(index);
            var found = nameOf == null ? null : items.FirstOrDefault(x => string.Equals(nameOf(x), key, StringComparison.OrdinalIgnoreCase));
            if (found == null) throw new COMException("The requested member of the collection does not exist: " + key, unchecked((int)0x800A16BC));
            return found;
        }
    }

    /// <summary>
    /// Hands a stand-in object out so that a cast to any interface with the same [Guid] as one the object implements
    /// succeeds (what QueryInterface gives COM callers); calls are passed on by member name.
    /// </summary>
    public class GuidProxy : RealProxy, IRemotingTypeInfo
    {
        readonly object target;

        GuidProxy(object target, Type type) : base(type) { this.target = target; }

        public static T Wrap<T>(object target) where T : class
        {
            if (target == null || RemotingServices.IsTransparentProxy(target)) return (T)target;
            return (T)new GuidProxy(target, typeof(T)).GetTransparentProxy();
        }

        public string TypeName { get => target.GetType().FullName; set { } }

        public bool CanCastTo(Type fromType, object o)
        {
            if (fromType.IsInstanceOfType(target)) return true;
            if (!fromType.IsInterface) return false;
            var g = fromType.GetCustomAttribute<GuidAttribute>();
            if (g == null) return false;
            return target.GetType().GetInterfaces().Any(i => string.Equals(i.GetCustomAttribute<GuidAttribute>()?.Value, g.Value, StringComparison.OrdinalIgnoreCase))
                || (fromType.Name == "IEnumerable" && target is IEnumerable);
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var wanted = (MethodInfo)call.MethodBase;
            MethodInfo method = wanted.DeclaringType.IsInstanceOfType(target) ? wanted : FindMethod(wanted, call.ArgCount);
            if (method == null)
                return new ReturnMessage(new MissingMethodException(target.GetType().FullName, wanted.Name), call);
            try
            {
                object[] args = call.Args;
                object result = method.Invoke(target, args);
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }

        MethodInfo FindMethod(MethodInfo wanted, int argCount)
        {
            var candidates = target.GetType().GetInterfaces().SelectMany(i => i.GetMethods())
                .Concat(target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance));
            return candidates.FirstOrDefault(m => m.Name == wanted.Name && m.GetParameters().Length == argCount)
                ?? candidates.FirstOrDefault(m => m.Name.EndsWith("." + wanted.Name) && m.GetParameters().Length == argCount);
        }
    }
}

namespace OfficeStandIn
{
    /// <summary>
    /// The file behind an open host document: its bytes are read on open and written on save. The host reports a saved
    /// file's name as Windows does, with '\' between the folders ("\tmp\docs\memo.docx" for /tmp/docs/memo.docx), which
    /// is what the add-ins look for; names handed in may have either separator.
    /// </summary>
    public class StandInFile
    {
        static int untitled;
        string local;

        /// <summary>A file name as the host reports it (Windows separators).</summary>
        public static string ToHost(string path) => path?.Replace('/', '\\');

        /// <summary>A file name as this machine's file system takes it.</summary>
        public static string ToLocal(string path) => System.IO.Path.DirectorySeparatorChar == '/' ? path?.Replace('\\', '/') : path;

        /// <summary>The host's full name of a file name handed in (made absolute).</summary>
        public static string FullHostName(string path) => ToHost(System.IO.Path.GetFullPath(ToLocal(path)));

        /// <summary>The last part of a host file name.</summary>
        public static string NameOf(string fullName) => fullName == null ? null : fullName.Substring(fullName.LastIndexOf('\\') + 1);

        /// <summary>The folder of a host file name ("" for an unsaved document's name).</summary>
        public static string FolderOf(string fullName) => fullName == null || fullName.LastIndexOf('\\') < 0 ? "" : fullName.Substring(0, Math.Max(fullName.LastIndexOf('\\'), 1));

        public string FullName => local == null ? null : (System.IO.Path.IsPathRooted(local) ? ToHost(local) : local);
        public byte[] Content { get; set; }
        public bool Saved { get; set; } = true;

        public StandInFile(string path, string untitledPrefix)
        {
            if (path == null) { local = untitledPrefix + (++untitled); Content = new byte[0]; return; }
            local = System.IO.Path.GetFullPath(ToLocal(path));
            if (!System.IO.File.Exists(local)) throw new COMException("Sorry, we couldn't find your file: " + FullName, unchecked((int)0x800A03EC));
            Content = System.IO.File.ReadAllBytes(local);
        }

        public string Name => NameOf(FullName);
        public string Path => System.IO.Path.IsPathRooted(local) ? FolderOf(FullName) : "";

        public void Save()
        {
            if (Path == "") throw new COMException("The document has never been saved; use SaveAs.", unchecked((int)0x800A03EC));
            System.IO.File.WriteAllBytes(local, Content);
            Saved = true;
        }

        public void SaveAs(object fileName)
        {
            string path = fileName is string s && s.Length > 0 ? System.IO.Path.GetFullPath(ToLocal(s)) : local;
            System.IO.File.WriteAllBytes(path, Content);
            local = path;
            Saved = true;
        }

        /// <summary>Writes a one-page PDF holding a file's text (its bytes read as UTF-8) to a file name handed in; the stand-in
        /// does no layout.</summary>
        public static void WritePdf(string outputFileName, byte[] content)
        {
            string text = System.Text.Encoding.UTF8.GetString(content ?? new byte[0]);
            var sb = new System.Text.StringBuilder();
            foreach (char c in text) sb.Append(c == '(' || c == ')' || c == '\\' ? "\\" + c : c < ' ' || c > '~' ? " " : c.ToString());
            string stream = "BT /F1 12 Tf 72 720 Td (" + sb + ") Tj ET";
            string[] objs = {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + stream.Length + " >>\nstream\n" + stream + "\nendstream" };
            var pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            var offsets = new int[objs.Length];
            for (int i = 0; i < objs.Length; i++) { offsets[i] = pdf.Length; pdf.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n"); }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objs.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objs.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            System.IO.File.WriteAllText(ToLocal(outputFileName), pdf.ToString(), System.Text.Encoding.ASCII);
        }

        public static bool IsTrue(object value) => value is bool b ? b : value is int i ? i != 0 : value != null && value != Type.Missing && !(value is System.Reflection.Missing) && Convert.ToInt32(value) != 0;
    }
}
