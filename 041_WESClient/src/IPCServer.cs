/*
 * Runs a Windows named-pipe server for the main form. A background listener thread creates one
 * pipe instance at a time, waits for a client to connect, records the client and starts a reader
 * thread for it. Each reader sends "ServerReady", blocks for a reply and passes the text to the
 * form on its UI thread. SendMessage writes one string to every recorded client. The client list
 * is shared by these threads and guarded by locks, and clientHandle holds the instance still
 * waiting for a connection so Stop can disconnect it; PipeName and MainForm must be set before
 * Start.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace WESClient
{
    class IPCServer
    {
        /// <summary>
        /// Pairs a connected pipe instance with the FileStream that Read opens over it; stream
        /// stays null until that reader thread runs, and both fields are nulled when the client
        /// leaves.
        /// </summary>
        public class Client
        {
            public SafeFileHandle handle;
            public FileStream stream;
        }

        public delegate void MessageReceivedHandler(Client client, string message);
        public event MessageReceivedHandler MessageReceived;

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern SafeFileHandle CreateNamedPipe(String pipeName, uint dwOpenMode,
                  uint dwPipeMode, uint nMaxInstances, uint nOutBufferSize, uint nInBufferSize,
                  uint nDefaultTimeOut, IntPtr lpSecurityAttributes);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int ConnectNamedPipe(SafeFileHandle hNamedPipe, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool DisconnectNamedPipe(SafeFileHandle hNamedPipe);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool GetOverlappedResult(SafeFileHandle hFile, IntPtr lpOverlapped, out uint lpNumberOfBytesTransferred, bool bWait);

        private string pipeName;
        public string PipeName
        {
            get { return pipeName; }
            set { pipeName = value; }
        }

        /// <summary>
        /// Win32 values: DUPLEX allows reading and writing on one instance, and
        /// FILE_FLAG_OVERLAPPED makes ConnectNamedPipe return at once instead of blocking.
        /// </summary>
        public const uint DUPLEX = 0x00000003;
        public const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        /// <summary>
        /// 535 means a client connected between CreateNamedPipe and ConnectNamedPipe; 997 means the
        /// connect is still in progress.
        /// </summary>
        public const int ERROR_PIPE_CONNECTED = 535;
        public const int ERROR_IO_PENDING = 997;

        /// <summary>
        /// Used for both pipe buffers and the read buffer, so a reply longer than 4096 bytes
        /// reaches the form in several pieces.
        /// </summary>
        public const int BUFFER_SIZE = 4096;

        private bool running;

        private Thread listenThread;

        public bool Running
        {
            get { return running; }
        }

        private List<Client> clients;
        public WESMainForm form;

        public WESMainForm MainForm
        {
            get { return form; }
            set { form = value; }
        }

        /// <summary>
        /// The instance currently waiting for a client; it is handed to a Client once connected and
        /// replaced on the next loop pass.
        /// </summary>
        private SafeFileHandle clientHandle;

        public IPCServer()
        {
            clients = new List<Client>();
        }

        public void Start()
        {
            listenThread = new Thread(ListenForClients);
            listenThread.IsBackground = true;
            listenThread.Start();
            running = true;
        }

        private void ListenForClients()
        {
            while (true)
            {
                //Create pipe
                clientHandle = CreateNamedPipe(pipeName, DUPLEX | FILE_FLAG_OVERLAPPED, 0, 255, BUFFER_SIZE, BUFFER_SIZE, 0, IntPtr.Zero);
                // An invalid handle, for example from a bad pipe name, ends the listener thread,
                // and no further clients are accepted.
                if (clientHandle != null && clientHandle.IsInvalid)
                {
                    clientHandle = null;
                    return;
                }

                // Starting at 0 means an exception inside the try is treated like a failed
                // connect.
                int result = 0;
                try
                {
                    // The instance is overlapped, so the connect takes an OVERLAPPED whose event is set when it completes.
                    ManualResetEvent connected = new ManualResetEvent(false);
                    NativeOverlapped native = new NativeOverlapped();
                    native.EventHandle = connected.SafeWaitHandle.DangerousGetHandle();
                    IntPtr overlapped = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeOverlapped)));
                    Marshal.StructureToPtr(native, overlapped, false);
                    result = ConnectNamedPipe(clientHandle, overlapped);
                    if (result == 0)
                    {
                        int error = Marshal.GetLastWin32Error();
                        uint bytes;
                        // Two success paths: the client was already connected, or the connect is
                        // pending, in which case the event is awaited and GetOverlappedResult
                        // confirms it; any other error leaves result at 0.
                        if (error == ERROR_PIPE_CONNECTED
                            || (error == ERROR_IO_PENDING && connected.WaitOne() && GetOverlappedResult(clientHandle, overlapped, out bytes, false)))
                            result = 1;
                    }
                    // Freed only once the connect has completed: when Stop aborts this thread in the wait, its
                    // DisconnectNamedPipe still writes the OVERLAPPED and sets the event, so those are left then.
                    Marshal.FreeHGlobal(overlapped);
                    connected.Close();
                }
                catch
                {
                }

                // result is 0 when the connect failed; the listener then closes this instance
                // and stops accepting.
                if (result == 0)
                {
                    clientHandle.Close();
                    clientHandle = null;
                    return;
                }

                // The loop then creates a fresh instance, so new clients can connect while this
                // one is served.
                Client client = new Client();
                client.handle = clientHandle;

                lock (clients)
                {
                    clients.Add(client);
                }
                Thread thread = new Thread(Read);
                thread.Start(client);
            }
        }

        delegate void FromCommand(string command);

        /// <summary>
        /// Runs once per client until the pipe reads zero bytes or a read or write throws, then
        /// closes the stream and removes the client from the shared list.
        /// </summary>
        private void Read(Object clientObj)
        {
            Client client = (Client)clientObj;
            if (client.stream != null) client.stream.Close();
            // isAsync is true to match the overlapped flag the instance was created with.
            client.stream = new FileStream(client.handle, FileAccess.ReadWrite, BUFFER_SIZE, true);

            byte[] buffer = new byte[BUFFER_SIZE];
            ASCIIEncoding encoder = new ASCIIEncoding();

            while (true)
            {
                int bytesRead = 0;

                try
                {
                    // Every read is preceded by a "ServerReady" write, so the client gets one such
                    // prompt per message it is expected to send.
                    WriteMessage(client, encoder, "ServerReady");
                    bytesRead = client.stream.Read(buffer, 0, BUFFER_SIZE);
                }
                catch
                {
                    break;
                }

                // Zero bytes means the client closed its end of the pipe.
                if (bytesRead == 0)
                {
                    break;
                }

                //invoke the command coming back from WES
                if (form.InvokeRequired)
                {
                    // ASCII decoding turns bytes above 0x7F into '?'.
                    object[] parameters = new object[] { encoder.GetString(buffer, 0, bytesRead) };
                    form.Invoke(new FromCommand(MessageFromCommand), parameters);
                }
                else
                {
                    MessageFromCommand(encoder.GetString(buffer, 0, bytesRead));
                }
            }

            if (client.stream != null) client.stream.Close();
            if (client.handle != null && client.handle.IsInvalid)
            {
                client.handle.Close();
            }
            client.stream  = null;
            client.handle = null;

            // Removal takes the same lock as SendMessage, so the list is not changed during a
            // broadcast.
            lock (clients)
            {
                clients.Remove(client);
            }
        }

        public void MessageFromCommand(string message)
        {
            if (form != null)
            {
                form.MessageFromCommand(message);
            }
        }

        /// <summary>
        /// Holding the lock for the whole loop keeps clients from being added or removed
        /// mid-broadcast; an exception from one write leaves the method and skips the remaining
        /// clients.
        /// </summary>
        public void SendMessage(string message)
        {
            lock (clients)
            {
                ASCIIEncoding encoder = new ASCIIEncoding();
                foreach (Client client in clients)
                {
                    WriteMessage(client, encoder, message);
                }
            }
        }

        /// <summary>
        /// The bytes are written as-is, with no length prefix or terminator; Flush pushes them out
        /// at once.
        /// </summary>
        private void WriteMessage(Client client, ASCIIEncoding encoder, string message)
        {
            byte[] buff = encoder.GetBytes(message);
            client.stream.Write(buff, 0, buff.Length);
            client.stream.Flush();
        }

        /// <summary>
        /// The listener is aborted first so it creates no more instances, then the waiting instance
        /// is disconnected, and then every client stream is closed and the list emptied.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (listenThread != null)
                        listenThread.Abort();
                try
                {
                    if (clientHandle != null && !clientHandle.IsInvalid)
                        DisconnectNamedPipe(clientHandle);
                }
                catch { }
                lock (clients)
                {
                    foreach (Client client in clients)
                    {
                        if (client.stream != null) client.stream.Close();
                        if (client.handle != null && client.handle.IsInvalid) client.handle.Close();
                    }
                    clients.Clear();
                }
            }
            catch
            {
                // Any exception from these steps is shown in a message box instead of being
                // rethrown to the caller.
                MessageBox.Show("Failed to stop server", "Error");
            }
        }
    }
}
