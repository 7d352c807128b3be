using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WESClient.Tests
{
    /// <summary>
    /// A client of the tray program's pipe \\.\pipe\WESPipe\&lt;user&gt;, as another program on this machine talks to it:
    /// under Mono the pipe stand-in (stubs/Kernel32Pipe) keeps it as the Unix-domain socket pipe.WESPipe.&lt;user&gt; in
    /// XDG_RUNTIME_DIR (/tmp when unset; each test's tray sets a folder of its own).
    /// The server writes "ServerReady" when a client connects and after each message it has handled.
    /// </summary>
    internal sealed class PipeClient : IDisposable
    {
        public const string Ready = "ServerReady";
        public const string Stop = "ServerStop";
        public static string Path
        {
            get { return (Environment.GetEnvironmentVariable("XDG_RUNTIME_DIR") ?? "/tmp") + "/pipe.WESPipe." + Environment.UserName; }
        }
        private readonly Socket socket = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);

        /// <summary>Connects (the server makes its pipe on its own thread once the program has loaded).</summary>
        public PipeClient()
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (true)
            {
                try
                {
                    socket.Connect(new UnixEndPoint(Path));
                    return;
                }
                catch (SocketException)
                {
                    if (DateTime.Now > end)
                        throw;
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// What the server writes up to its next "ServerReady" (without it) or up to "ServerStop" (with it, the server
        /// then stops); null when it closes first.
        /// </summary>
        public Task<string> Receive()
        {
            return Task.Run(() =>
            {
                var text = new StringBuilder();
                var buffer = new byte[4096];
                while (!text.ToString().EndsWith(Ready) && !text.ToString().EndsWith(Stop))
                {
                    int n = socket.Receive(buffer);
                    if (n == 0)
                        return text.Length == 0 ? null : text.ToString();
                    text.Append(Encoding.ASCII.GetString(buffer, 0, n));
                }
                return text.ToString().EndsWith(Ready) ? text.ToString(0, text.Length - Ready.Length) : text.ToString();
            });
        }

        /// <summary>Sends a message; the task gives the server's answer to it (empty when it answers nothing).</summary>
        public Task<string> Send(string message)
        {
            socket.Send(Encoding.ASCII.GetBytes(message));
            return Receive();
        }

        public void Dispose()
        {
            socket.Close();
        }

        /// <summary>The address of a Unix-domain socket (sockaddr_un: family, then the path).</summary>
        private sealed class UnixEndPoint : EndPoint
        {
            private readonly string path;

            public UnixEndPoint(string path)
            {
                this.path = path;
            }

            public override AddressFamily AddressFamily
            {
                get { return AddressFamily.Unix; }
            }

            public override SocketAddress Serialize()
            {
                byte[] bytes = Encoding.UTF8.GetBytes(path);
                var address = new SocketAddress(AddressFamily.Unix, 2 + bytes.Length + 1);
                for (int i = 0; i < bytes.Length; i++)
                    address[2 + i] = bytes[i];
                return address;
            }

            public override EndPoint Create(SocketAddress address)
            {
                return this;
            }
        }
    }
}
