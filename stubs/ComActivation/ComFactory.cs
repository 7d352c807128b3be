// Stand-in for the system's COM activation (ole32's CoCreateInstance) and its class registry. Under Mono,
// `new X()` of a [ComImport] class calls CoCreateInstance in ole32.dll; Install() maps that library to the
// libole32.so built from native/ole32.c and gives it a factory that creates the managed stand-in
// registered for the class's CLSID. The registry's ProgIDs, the running object table and the one rule for
// what stands for a COM object are kept here too; ComRuntime answers the runtime's questions from them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace ComActivation
{
    public static class ComFactory
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        private delegate int FactoryFn(ref Guid clsid, ref Guid iid, out IntPtr ppv);

        private static readonly Dictionary<Guid, Func<object>> s_classes = new Dictionary<Guid, Func<object>>();
        // The class registry: the type each registered CLSID activates (HKCR\CLSID) and the CLSID of each ProgID
        // (HKCR\<ProgID>\CLSID); the running object table by ProgID; the classes whose objects stand for COM objects.
        private static readonly Dictionary<Guid, Type> s_types = new Dictionary<Guid, Type>();
        private static readonly Dictionary<string, Guid> s_progIds = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, object> s_running = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<Type> s_comTypes = new HashSet<Type>();
        private static FactoryFn s_factory;

        private const int RTLD_NOW = 0x2, RTLD_GLOBAL = 0x100;


        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string file, int mode);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlerror();

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr handle, string symbol);

        [DllImport("__Internal")]
        private static extern void mono_dllmap_insert(IntPtr assembly, string dll, string func, string tdll, string tfunc);

        private delegate void SetFactoryFn(FactoryFn factory);

        /// <summary>Makes `new` of the [ComImport] class comClass create what create returns; the class is also
        /// registered under its CLSID and the given ProgIDs.</summary>
        public static void Register(Type comClass, Func<object> create, params string[] progIds)
        {
            lock (s_classes)
                s_classes[comClass.GUID] = create;
            RegisterClass(comClass.GUID, comClass, progIds);
        }

        /// <summary>Registers the class that activating clsid (or one of the ProgIDs) gives: a [ComImport] class
        /// (created through CoCreateInstance) or a stand-in class created directly, whose objects stand for COM objects.</summary>
        public static void RegisterClass(Guid clsid, Type type, params string[] progIds)
        {
            lock (s_classes)
            {
                s_types[clsid] = type;
                foreach (string progId in progIds)
                    s_progIds[progId] = clsid;
                if (!type.IsImport)
                    s_comTypes.Add(type);
            }
        }

        /// <summary>Puts a running application in the running object table under its ProgID (as Office does at start).</summary>
        public static void SetActiveObject(string progId, object running)
        {
            lock (s_classes)
                s_running[progId] = running;
        }

        /// <summary>The type registered for a CLSID, or null.</summary>
        internal static Type TypeOf(Guid clsid)
        {
            Type type;
            lock (s_classes)
                return s_types.TryGetValue(clsid, out type) ? type : null;
        }

        /// <summary>The type registered for a ProgID, or null.</summary>
        internal static Type TypeOf(string progId)
        {
            Guid clsid;
            lock (s_classes)
            {
                if (progId == null || !s_progIds.TryGetValue(progId, out clsid))
                    return null;
            }
            return TypeOf(clsid);
        }

        /// <summary>The running object registered under a ProgID, or null.</summary>
        internal static object ActiveObject(string progId)
        {
            object running;
            lock (s_classes)
                return progId != null && s_running.TryGetValue(progId, out running) ? running : null;
        }

        /// <summary>
        /// The one rule for what stands for a COM object: an object of a stand-in of a COM type library (an assembly
        /// marked, as type-library imports are, with ImportedFromTypeLib), of this assembly's stand-ins of the client's
        /// COM servers, or of a class registered here or created by the factory.
        /// </summary>
        public static bool StandsForComObject(object o)
        {
            if (o == null)
                return false;
            Type type = o.GetType();
            lock (s_classes)
            {
                if (s_comTypes.Contains(type))
                    return true;
            }
            return type.Assembly == typeof(ComFactory).Assembly
                || type.Assembly.IsDefined(typeof(ImportedFromTypeLibAttribute), false);
        }

        /// <summary>Routes CoCreateInstance to the registered stand-ins (once per process).</summary>
        public static void Install()
        {
            lock (s_classes)
            {
                if (s_factory != null)
                    return;
                string library = FindLibrary();
                IntPtr handle = dlopen(library, RTLD_NOW | RTLD_GLOBAL);
                if (handle == IntPtr.Zero)
                    throw new DllNotFoundException(library + ": " + Marshal.PtrToStringAnsi(dlerror()));
                var setFactory = (SetFactoryFn)Marshal.GetDelegateForFunctionPointer(dlsym(handle, "ComActivation_SetFactory"), typeof(SetFactoryFn));
                // The runtime's own CoCreateInstance (DllImport "ole32.dll") goes to this library.
                mono_dllmap_insert(IntPtr.Zero, "ole32.dll", null, library, null);
                FactoryFn factory = Create;
                setFactory(factory);
                s_factory = factory;
                ComRuntime.Install();
            }
        }

        /// <summary>libole32.so beside this assembly (its original place when test runners shadow-copy it).</summary>
        private static string FindLibrary()
        {
            var dirs = new List<string> { Path.GetDirectoryName(typeof(ComFactory).Assembly.Location) };
            string codeBase = typeof(ComFactory).Assembly.CodeBase;
            if (!string.IsNullOrEmpty(codeBase))
                dirs.Add(Path.GetDirectoryName(new Uri(codeBase).LocalPath));
            dirs.Add(AppDomain.CurrentDomain.BaseDirectory);
            foreach (string dir in dirs)
            {
                string path = Path.Combine(dir, "libole32.so");
                if (File.Exists(path))
                    return path;
            }
            throw new FileNotFoundException("libole32.so is not beside ComActivation.dll", "libole32.so");
        }

        private static int Create(ref Guid clsid, ref Guid iid, out IntPtr ppv)
        {
            ppv = IntPtr.Zero;
            Func<object> create;
            lock (s_classes)
            {
                if (!s_classes.TryGetValue(clsid, out create))
                    return REGDB_E_CLASSNOTREG;
            }
            object instance;
            try
            {
                instance = create();
                lock (s_classes)
                    s_comTypes.Add(instance.GetType());
            }
            catch (Exception ex)
            {
                return Marshal.GetHRForException(ex);
            }
            IntPtr unknown = Marshal.GetIUnknownForObject(instance);
            try
            {
                return Marshal.QueryInterface(unknown, ref iid, out ppv);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }
    }

    /// <summary>Settings the host gives its built-in commands and dialogs (the answers a user would give).</summary>
    public static class HostSettings
    {
        public static readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Where the host's dialogs write what they would show.</summary>
        public static TextWriter Output = Console.Out;

        public static string Get(string name)
        {
            string value;
            return Values.TryGetValue(name, out value) ? value : null;
        }
    }
}
