// Own type of Lorrono.API.Export, written from its callers (Export, HtmlExport, XmlExport, Extract).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>
    /// Lends managed streams to the engine. Each stream gets an id that travels in the private-data
    /// slot of its KVInputStream/KVOutputStream record; the record's entry points look the stream up
    /// by that id. The delegates are fields of this object, which lives as long as its Export, so
    /// the function pointers stay valid while the engine holds them.
    /// </summary>
    internal class StreamIO
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpOpen(IntPtr pStream);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint del_fpRead(IntPtr pStream, IntPtr pBuffer, uint cbBuffer);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint del_fpWrite(IntPtr pStream, IntPtr pBuffer, uint cbBuffer);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpSeek(IntPtr pStream, long lOffset, int nOrigin);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate long del_fpTell(IntPtr pStream);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpClose(IntPtr pStream);

        private class Entry
        {
            internal Stream stream;
            internal bool ownsStream;
        }

        private readonly Dictionary<int, Entry> m_streams = new Dictionary<int, Entry>();
        private int m_lastID;

        private readonly del_fpOpen m_open;
        private readonly del_fpRead m_read;
        private readonly del_fpWrite m_write;
        private readonly del_fpSeek m_seek;
        private readonly del_fpTell m_tell;
        private readonly del_fpClose m_closeInput;
        private readonly del_fpClose m_closeOutput;

        internal StreamIO()
        {
            m_open = new del_fpOpen(Open);
            m_read = new del_fpRead(Read);
            m_write = new del_fpWrite(Write);
            m_seek = new del_fpSeek(Seek);
            m_tell = new del_fpTell(Tell);
            m_closeInput = new del_fpClose(CloseInput);
            m_closeOutput = new del_fpClose(CloseOutput);
        }

        internal KVInputStream KVInputStreamCreate(Stream s)
        {
            int id;
            return KVInputStreamCreate(s, out id);
        }

        internal KVInputStream KVInputStreamCreate(Stream s, out int streamID)
        {
            streamID = Register(s, false);
            KVInputStream kvs = new KVInputStream();
            kvs.pInputStreamPrivateData = new IntPtr(streamID);
            kvs.fpOpen = Marshal.GetFunctionPointerForDelegate(m_open);
            kvs.fpRead = Marshal.GetFunctionPointerForDelegate(m_read);
            kvs.fpSeek = Marshal.GetFunctionPointerForDelegate(m_seek);
            kvs.fpTell = Marshal.GetFunctionPointerForDelegate(m_tell);
            kvs.fpClose = Marshal.GetFunctionPointerForDelegate(m_closeInput);
            return kvs;
        }

        internal void KVInputStreamFree(KVInputStream kvs)
        {
            if (kvs != null)
            {
                KVStreamFree((int)kvs.pInputStreamPrivateData.ToInt64());
            }
        }

        internal KVOutputStream KVOutputStreamCreate(Stream s)
        {
            return KVOutputStreamCreate(s, false);
        }

        /// <summary>
        /// ownsStream: the stream was opened for the engine (an auxiliary output) and is closed when
        /// the engine closes the record.
        /// </summary>
        internal KVOutputStream KVOutputStreamCreate(Stream s, bool ownsStream)
        {
            return CreateOutput(Register(s, ownsStream));
        }

        internal KVOutputStream KVOutputStreamCreate(Stream s, out int streamID)
        {
            streamID = Register(s, false);
            return CreateOutput(streamID);
        }

        internal void KVOutputStreamFree(KVOutputStream kvs)
        {
            if (kvs != null)
            {
                KVStreamFree((int)kvs.pOutputStreamPrivateData.ToInt64());
            }
        }

        /// <summary>Forgets a stream id; an unknown id (0 for file input) is ignored.</summary>
        internal void KVStreamFree(int streamID)
        {
            Entry e = null;
            lock (m_streams)
            {
                if (m_streams.TryGetValue(streamID, out e))
                {
                    m_streams.Remove(streamID);
                }
            }
            if (e != null)
            {
                if (e.ownsStream)
                {
                    e.stream.Close();
                }
                else if (e.stream.CanWrite)
                {
                    e.stream.Flush();
                }
            }
        }

        internal Stream GetStream(int streamID)
        {
            lock (m_streams)
            {
                Entry e;
                return m_streams.TryGetValue(streamID, out e) ? e.stream : null;
            }
        }

        private KVOutputStream CreateOutput(int streamID)
        {
            KVOutputStream kvs = new KVOutputStream();
            kvs.pOutputStreamPrivateData = new IntPtr(streamID);
            kvs.fpOpen = Marshal.GetFunctionPointerForDelegate(m_open);
            kvs.fpWrite = Marshal.GetFunctionPointerForDelegate(m_write);
            kvs.fpSeek = Marshal.GetFunctionPointerForDelegate(m_seek);
            kvs.fpTell = Marshal.GetFunctionPointerForDelegate(m_tell);
            kvs.fpClose = Marshal.GetFunctionPointerForDelegate(m_closeOutput);
            return kvs;
        }

        private int Register(Stream s, bool ownsStream)
        {
            if (s == null)
            {
                throw new ExportException("Export Error: Invalid stream.", ErrorCode.KVERR_badInputStream);
            }
            lock (m_streams)
            {
                int id = ++m_lastID;
                Entry e = new Entry();
                e.stream = s;
                e.ownsStream = ownsStream;
                m_streams[id] = e;
                return id;
            }
        }

        /// <summary>The stream behind a record: the id is the first field of both record kinds.</summary>
        private Stream StreamOf(IntPtr pStream)
        {
            if (pStream == IntPtr.Zero)
            {
                return null;
            }
            return GetStream((int)Marshal.ReadIntPtr(pStream).ToInt64());
        }

        private bool Open(IntPtr pStream)
        {
            return StreamOf(pStream) != null;
        }

        private uint Read(IntPtr pStream, IntPtr pBuffer, uint cbBuffer)
        {
            try
            {
                Stream s = StreamOf(pStream);
                if (s == null || pBuffer == IntPtr.Zero)
                {
                    return 0;
                }
                byte[] buf = new byte[cbBuffer];
                int n = s.Read(buf, 0, buf.Length);
                Marshal.Copy(buf, 0, pBuffer, n);
                return (uint)n;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "\n" + e.StackTrace);
                return 0;
            }
        }

        private uint Write(IntPtr pStream, IntPtr pBuffer, uint cbBuffer)
        {
            try
            {
                Stream s = StreamOf(pStream);
                if (s == null || pBuffer == IntPtr.Zero)
                {
                    return 0;
                }
                byte[] buf = new byte[cbBuffer];
                Marshal.Copy(pBuffer, buf, 0, buf.Length);
                s.Write(buf, 0, buf.Length);
                return cbBuffer;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "\n" + e.StackTrace);
                return 0;
            }
        }

        private bool Seek(IntPtr pStream, long lOffset, int nOrigin)
        {
            try
            {
                Stream s = StreamOf(pStream);
                if (s == null || !s.CanSeek)
                {
                    return false;
                }
                s.Seek(lOffset, (SeekOrigin)nOrigin);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "\n" + e.StackTrace);
                return false;
            }
        }

        private long Tell(IntPtr pStream)
        {
            try
            {
                Stream s = StreamOf(pStream);
                return (s == null || !s.CanSeek) ? -1 : s.Position;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "\n" + e.StackTrace);
                return -1;
            }
        }

        private bool CloseInput(IntPtr pStream)
        {
            return StreamOf(pStream) != null;
        }

        /// <summary>
        /// The engine is done with an output: flush it, and for an auxiliary output that StreamIO
        /// owns, close the file and forget the id.
        /// </summary>
        private bool CloseOutput(IntPtr pStream)
        {
            try
            {
                if (pStream == IntPtr.Zero)
                {
                    return false;
                }
                int id = (int)Marshal.ReadIntPtr(pStream).ToInt64();
                Entry e;
                lock (m_streams)
                {
                    if (!m_streams.TryGetValue(id, out e))
                    {
                        return false;
                    }
                }
                if (e.ownsStream)
                {
                    KVStreamFree(id);
                }
                else
                {
                    e.stream.Flush();
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
        }
    }
}
