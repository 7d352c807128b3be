// Stand-in for the system's COM activation (ole32's CoCreateInstance). Under Mono, `new X()` of a
// [ComImport] class calls CoCreateInstance in ole32.dll; Install() maps that library to the
// libole32.so built from native/ole32.c and gives it a factory that creates the managed stand-in
// registered for the class's CLSID.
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

        /// <summary>Makes `new` of the [ComImport] class comClass create what create returns.</summary>
        public static void Register(Type comClass, Func<object> create)
        {
            lock (s_classes)
                s_classes[comClass.GUID] = create;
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
