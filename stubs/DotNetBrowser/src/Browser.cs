// Stand-in for DotNetBrowser's Browser, BrowserFactory, BrowserContext(Params), BrowserPreferences,
// LoggerProvider, LoadURLParams, CookieStorage and StorageType: a browser engine that loads a URL
// over HTTP(S) or file and raises the frame-loading events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using DotNetBrowser.Events;
using DotNetBrowser.Net;

namespace DotNetBrowser
{
    public enum StorageType
    {
        DISK,
        MEMORY
    }

    public static class BrowserPreferences
    {
        internal static string ChromiumDir;
        internal static string[] ChromiumSwitches = new string[0];

        public static void SetChromiumDir(string dir) { ChromiumDir = dir; }

        public static void SetChromiumSwitches(params string[] switches) { ChromiumSwitches = switches ?? new string[0]; }

        public static string GetDefaultDataDir()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DotNetBrowser");
        }
    }

    public class LoggerProvider
    {
        private static readonly LoggerProvider _instance = new LoggerProvider();

        public static LoggerProvider Instance { get { return _instance; } }

        public bool LoggingEnabled { get; set; }
        public bool FileLoggingEnabled { get; set; }
        public string OutputFile { get; set; }

        internal void Log(string message)
        {
            if (!LoggingEnabled || !FileLoggingEnabled || string.IsNullOrEmpty(OutputFile)) return;
            try { lock (this) File.AppendAllText(OutputFile, DateTime.Now.ToString("s") + " " + message + Environment.NewLine); }
            catch (IOException) { }
        }
    }

    public class BrowserContextParams
    {
        public BrowserContextParams(string dataDir)
        {
            DataDir = dataDir;
            StorageType = StorageType.DISK;
        }

        public string DataDir { get; private set; }
        public StorageType StorageType { get; set; }
    }

    public class BrowserContext : IDisposable
    {
        public BrowserContext(BrowserContextParams parameters)
        {
            Params = parameters;
            NetworkService = new NetworkService();
            CookieStorage = new CookieStorage(parameters.StorageType == StorageType.DISK ? Path.Combine(parameters.DataDir, "Cookies") : null);
        }

        public BrowserContextParams Params { get; private set; }
        public NetworkService NetworkService { get; private set; }
        internal CookieStorage CookieStorage { get; private set; }

        public void Dispose() { }
    }

    public class CookieStorage
    {
        private readonly string _file;
        private readonly List<Cookie> _cookies = new List<Cookie>();

        internal CookieStorage(string file)
        {
            _file = file;
            Container = new CookieContainer();
            if (_file != null && File.Exists(_file))
            {
                foreach (string line in File.ReadAllLines(_file))
                {
                    string[] f = line.Split('\t');
                    if (f.Length == 4) Add(new Cookie(f[0], f[1], f[2], f[3]));
                }
            }
        }

        internal CookieContainer Container { get; private set; }

        internal void Add(Cookie cookie)
        {
            lock (_cookies)
            {
                _cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain && c.Path == cookie.Path);
                _cookies.Add(cookie);
                Container.Add(cookie);
            }
        }

        /// <summary>Writes the cookies to the context's data folder (disk storage only).</summary>
        public void Save()
        {
            if (_file == null) return;
            var lines = new List<string>();
            lock (_cookies)
                foreach (Cookie c in _cookies)
                    if (!c.Expired) lines.Add(string.Join("\t", c.Name, c.Value, c.Path, c.Domain));
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllLines(_file, lines);
        }
    }

    public class LoadURLParams
    {
        public LoadURLParams(string url) : this(url, null, null) { }

        public LoadURLParams(string url, string postData, string extraHeaders)
        {
            URL = url;
            PostData = postData;
            ExtraHeaders = extraHeaders;
        }

        public string URL { get; private set; }
        public string PostData { get; private set; }
        public string ExtraHeaders { get; private set; }
    }

    public static class BrowserFactory
    {
        public static Browser Create(BrowserContext context)
        {
            return new Browser(context);
        }
    }

    public class Browser : IDisposable
    {
        private int _generation;

        public Browser(BrowserContext context)
        {
            Context = context;
        }

        public BrowserContext Context { get; private set; }
        public CookieStorage CookieStorage { get { return Context.CookieStorage; } }
        public string Title { get; private set; }
        public string URL { get; private set; }
        public string HTML { get; private set; }

        public event StartLoadingFrameHandler StartLoadingFrameEvent;
        public event ProvisionalLoadingFrameHandler ProvisionalLoadingFrameEvent;
        public event FinishLoadingFrameHandler FinishLoadingFrameEvent;
        public event FailLoadingFrameHandler FailLoadingFrameEvent;

        /// <summary>Raised on the loading thread after a page's HTML arrived.</summary>
        internal event EventHandler DocumentLoaded;

        public void LoadURL(string url)
        {
            LoadURL(new LoadURLParams(url));
        }

        /// <summary>Starts loading in the background, as the engine does; events come from that thread.</summary>
        public void LoadURL(LoadURLParams p)
        {
            int generation = Interlocked.Increment(ref _generation);
            var thread = new Thread(() => Load(p, generation)) { IsBackground = true, Name = "DotNetBrowser load" };
            thread.Start();
        }

        public void Stop()
        {
            Interlocked.Increment(ref _generation);
        }

        private bool Current(int generation) { return generation == _generation; }

        private void Load(LoadURLParams p, int generation)
        {
            string url = p.URL;
            LoggerProvider.Instance.Log("load " + url);
            StartLoadingFrameEvent?.Invoke(this, new StartLoadingArgs(this, url));
            try
            {
                var request = new NetworkRequest(Context.NetworkService, CookieStorage, url, p.PostData, p.ExtraHeaders);
                if (!request.Run())
                {
                    if (Current(generation))
                        FailLoadingFrameEvent?.Invoke(this, new FailLoadingEventArgs(this, url, -3, "ABORTED"));
                    return;
                }
                if (!Current(generation)) return;
                url = request.ResponseUrl;
                ProvisionalLoadingFrameEvent?.Invoke(this, new ProvisionalLoadingArgs(this, url));
                URL = url;
                HTML = request.ResponseText;
                Match m = Regex.Match(HTML ?? "", "<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                Title = m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value.Trim()) : url;
                DocumentLoaded?.Invoke(this, EventArgs.Empty);
                FinishLoadingFrameEvent?.Invoke(this, new FinishLoadingEventArgs(this, url));
            }
            catch (Exception ex) when (ex is WebException || ex is IOException || ex is UriFormatException || ex is NotSupportedException || ex is UnauthorizedAccessException)
            {
                LoggerProvider.Instance.Log("failed " + url + ": " + ex.Message);
                var we = ex as WebException;
                int code = we?.Response is HttpWebResponse hr ? -(int)hr.StatusCode : -2;
                if (Current(generation))
                    FailLoadingEventInvoke(url, code, ex.Message);
            }
        }

        private void FailLoadingEventInvoke(string url, int code, string text)
        {
            FailLoadingFrameEvent?.Invoke(this, new FailLoadingEventArgs(this, url, code, text));
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
