/*
 * Converts a document, given as a file path or .NET stream, into XML written to a file or stream
 * by calling a native export library through its exported functions and a function table it fills
 * in. Most operations first run InitExportSession, which lazily creates one native context kept in
 * m_exportCtx until Dispose shuts it down. Each conversion marshals the template, option and TOC
 * settings into unmanaged memory, pushes the style sheet, style mappings and queued config options
 * to the context, then frees everything in finally blocks. An optional out-of-process session
 * receives input and settings up front, and INI loading, summary metadata, format detection and
 * extraction reuse the same context.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Globalization;

namespace Lorrono.API.Export {
    /// <summary>
    /// Holds one native context per instance, and a finalizer backs up Dispose so that context is
    /// shut down even when Dispose is never called; all m_ fields are per-instance state shared by
    /// the methods below, so one instance works on one input at a time.
    /// </summary>
    public class XmlExport : Export, IDisposable {
        /// <summary>
        /// Config type codes passed as nType to KVXMLConfig through SetConfigFlag;
        /// ValidateConfigOpType and ApplyConfigOptions also switch on these codes, so a new code
        /// has to be added in all three places before it can be used.
        /// </summary>
        public const int KVCFG_SUPPRESSIMAGES = 2;
        public const int KVCFG_ENABLEPOSITIONINFO = 4;
        public const int KVCFG_DISABLEZONE = 0x000020;

        /// <summary>
        /// Function table filled by KVXMLGetInterface. With sequential layout, each field receives
        /// one native function pointer in declaration order and is turned into the delegate type,
        /// so the field order must match the table the library writes. It is a class so that the
        /// [Out] parameter lets the marshaler copy the filled fields back into this instance.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class KVXMLInterface {
            /// <summary>
            /// Creates the native context; InitExportSession calls it once per context and keeps
            /// the returned pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpInit fpInit; 
            /// <summary>
            /// Used only by Dispose, which calls it when a context exists.
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpShutDown fpShutDown;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpConvertStream fpConvertStream;
            /// <summary>
            /// Used by GetConvertFileList; returns an array of string pointers and writes its count
            /// separately.
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpGetConvertFileList fpGetConvertFileList;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpGetStreamInfo fpGetStreamInfo;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpGetAnchor fpGetAnchor;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpFileToInputStreamCreate fpFileToInputStreamCreate;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpFileToInputStreamFree fpFileToInputStreamFree;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpFileToOutputStreamCreate fpFileToOutputStreamCreate;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpFileToOutputStreamFree fpFileToOutputStreamFree;
            /// <summary>
            /// Used by GetSummaryInfo both to obtain the summary and, with bFree set, to release it
            /// again.
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpGetSummaryInfo fpGetSummaryInfo;
            /// <summary>
            /// Called before every conversion by PrepareStyleMappings, either with a real mapping
            /// or with an empty one.
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_fpSetStyleMapping fpSetStyleMapping;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public del_void fpValidateTemplate;
            public KVXMLInterface() {
            }
        }

        /// <summary>
        /// Block passed as pCallbacks: four function pointers, built fresh for each conversion; a
        /// slot stays IntPtr.Zero when the matching callback property is not set.
        /// </summary>
        private struct KVXMLCallbacks {
            internal IntPtr fpContinue;
            internal IntPtr fpGetAnchor;
            internal IntPtr fpGetAuxOutput;
            internal IntPtr fpUserCB;
        }

        /// <summary>
        /// Signatures of the function table entries, all StdCall; string arguments go through the
        /// custom UTF8StringMarshaler. fpInit returns the new context pointer and writes a 32-bit
        /// error code into the buffer at pError.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr del_fpInit(
            IntPtr pMemAllocator,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8StringMarshaler))]
            String pszKeyViewDir,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8StringMarshaler))]
            String pszDataFile,
            IntPtr pError,
            UInt32 dWord);
        /// <summary>
        /// Takes a HandleRef, which keeps this wrapper reachable for the duration of the native
        /// call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void del_fpShutDown(
            HandleRef pContext);
        /// <summary>
        /// Returns false on failure; callers then read the 32-bit error code from pError and only
        /// throw when that code differs from KVERR_Success.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpConvertStream(
            HandleRef pContext,
            IntPtr pCallingContext,
            IntPtr pInput,
            IntPtr pOutput,
            IntPtr pTemplates,
            IntPtr pOptions,
            IntPtr pTOCCreateOptions,
            IntPtr pCallbacks,
            bool bIndex,
            IntPtr pError);
        /// <summary>
        /// Returns a pointer to an array of string pointers and writes the element count as a
        /// 32-bit value into the buffer at pnSize.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr del_fpGetConvertFileList(
            HandleRef pContext,
            IntPtr pnSize);
        /// <summary>
        /// The [Out] class parameter lets the native call fill the AutoDetectInfo instance that the
        /// caller created and passed in.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpGetStreamInfo(
            HandleRef pContext,
            IntPtr pInput,
            [Out]
            AutoDetectInfo pStreamInfo);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpFileToInputStreamCreate(
            HandleRef pContext,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8StringMarshaler))]
            String pszFileName,
            IntPtr pInput);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpFileToInputStreamFree(
            HandleRef pContext,
            IntPtr pInput);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpFileToOutputStreamCreate(
            HandleRef pContext,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8StringMarshaler))]
            String pszFileName,
            IntPtr pOutput);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpFileToOutputStreamFree(
            HandleRef pContext,
            IntPtr pOutput);
        /// <summary>
        /// Called twice for one summary: first with bFree false to fill pSummary, then with bFree
        /// true and a zero input pointer to release what the first call allocated.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpGetSummaryInfo(
            HandleRef pContext,
            IntPtr pInput,
            [Out]
            KVSummaryInfoEx pSummary,
            bool bFree);
        /// <summary>
        /// Takes a contiguous array of iStyles KVStyle structs; PrepareStyleMappings passes a zero
        /// pointer and a count of 0 when no mapping is set.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpSetStyleMapping(
            HandleRef pContext,
            IntPtr pStyles,
            int iStyles,
            bool bCopy);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void del_void();

        /// <summary>
        /// Native context pointer; IntPtr.Zero means none was created yet or Dispose ran, and
        /// InitExportSession tests exactly that to decide whether to create one. The HandleRef
        /// keeps this object alive across every native call that receives it.
        /// </summary>
        private HandleRef m_exportCtx;

        /// <summary>
        /// Settings objects marshaled to native structs at each conversion or at StartOOPSession; a
        /// null object means the matching pointer argument is passed as IntPtr.Zero.
        /// </summary>
        private XmlTemplateInfo m_templateInfo;
        private XmlOptionInfo m_optionInfo;
        private XmlTOCOptionInfo m_tocOptionInfo;

        /// <summary>
        /// True between a successful StartOOPSession and a successful EndOOPSession; both ConvertTo
        /// overloads read it to choose the out-of-process path.
        /// </summary>
        private bool m_startedOOPSession;
        /// <summary>
        /// Input wrapper and its unmanaged copy for a stream-based out-of-process session; they
        /// must outlive StartOOPSession and are released by EndOOPSession.
        /// </summary>
        private KVInputStream m_kvInStreamOOP;
        private IntPtr m_pKvInStreamOOP;
      
        /// <summary>
        /// Extraction helper bound to the current context; InitExtractAPI creates it and Dispose
        /// drops it so the next context gets a new one.
        /// </summary>
        Extract m_extractAPI;

        /// <summary>
        /// Creates no native resources; the context and the function table are created by the first
        /// call that needs them.
        /// </summary>
        public XmlExport() {
            m_exportCtx = new HandleRef(this, IntPtr.Zero);
            m_startedOOPSession = false;
            m_kvInStreamOOP = null;
            m_pKvInStreamOOP = IntPtr.Zero;
        }

        /// <summary>
        /// Shuts the native context down only if one exists, so repeated calls and a call on an
        /// unused instance do nothing native. Resetting the handle to zero makes a later operation
        /// create a new context through InitExportSession rather than use the closed one.
        /// </summary>
        public void Dispose() {
            if (m_exportCtx.Handle != IntPtr.Zero) {
                m_KVXMLInterface.fpShutDown(m_exportCtx);
                m_exportCtx = new HandleRef(this, IntPtr.Zero);
                m_extractAPI = null;
            }
            // Called whether or not a context existed, so after the first Dispose the finalizer no
            // longer runs.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when Dispose was never called and uses the same shutdown path.
        /// </summary>
        ~XmlExport() {
            Dispose();
        }

        /// <summary>
        /// Entry points of the kvxml library called directly rather than through the function
        /// table: fetching the table, out-of-process session control, file-to-file conversion,
        /// style sheet registration and configuration.
        /// </summary>
        [DllImport("kvxml", EntryPoint="KVXMLGetInterface")]
        static extern private void KVXMLGetInterface(
            [Out] KVXMLInterface pInterface);
        [DllImport("kvxml", EntryPoint = "KVXMLStartOOPSession")]
        static extern private bool KVXMLStartOOPSession(HandleRef pContext, IntPtr pInputStream,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8StringMarshaler))]
            string pFileName,
            IntPtr pTemplates,
            IntPtr pOptions, IntPtr pTOCCreateOptions, IntPtr pPID, IntPtr pError,
            int dwOptions, IntPtr pReserved1, IntPtr pReserved2);
        [DllImport("kvxml", EntryPoint = "KVXMLEndOOPSession")]
        static extern private bool KVXMLEndOOPSession(HandleRef pContext, bool bKeepServantAlive, IntPtr pError,
            int dwOptions, IntPtr pReserved1, IntPtr pReserved2);
        [DllImport("kvxml", EntryPoint = "KVXMLConvertFile")]
        static extern private bool KVXMLConvertFile(HandleRef pContext, IntPtr pCallingContext,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8StringMarshaler))]
            string pInFileName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8StringMarshaler))]
            string pOutFileName,
            IntPtr pTemplates,
            IntPtr pOptions, IntPtr pTOCCreateOptions, IntPtr pCallbacks, bool bIndex, IntPtr pError);
        [DllImport("kvxml", EntryPoint="KVXMLSetStyleSheet")]
        static extern private bool KVXMLSetStyleSheet(HandleRef pContext,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8StringMarshaler))]
            String pszStyleSheetName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8StringMarshaler))]
            String pszRef);

        /// <summary>
        /// Generic setter: nType selects the setting, nValue carries integer settings and p points
        /// to data for string or struct settings; SetConfigFlag passes IntPtr.Zero for p, while
        /// TempDirectory, Password and XMLConfigInfo pass a buffer and 0.
        /// </summary>
        [DllImport("kvxml", EntryPoint = "KVXMLConfig")]
        static private extern ErrorCode KVXMLConfig(HandleRef pContext, int nType, int nValue, IntPtr p);

        /// <summary>
        /// Filled by the first InitExportSession and null before it, so every method that uses it
        /// must have run InitExportSession first.
        /// </summary>
        private XmlExport.KVXMLInterface m_KVXMLInterface;

        /// <summary>
        /// Starts an out-of-process session for the current input and returns the process ID the
        /// library reports. Templates, options and TOC options are handed over here once, which is
        /// why ConvertInputToXMLOOP later passes zero pointers for them.
        /// </summary>
        public override long StartOOPSession()
        {
            AssertInput();
            InitExportSession();
            long serverPID = 0;
            IntPtr pPid = IntPtr.Zero;
            IntPtr pError = IntPtr.Zero;
            IntPtr pTemplates = IntPtr.Zero;
            IntPtr pOptions = IntPtr.Zero;
            IntPtr pTOCOptions = IntPtr.Zero;
            KVXMLTOCOptions tocOptions = null;

            try {
                // Four bytes each for the 32-bit process ID and error code that the native call
                // writes.
                pPid = Marshal.AllocHGlobal(4);
                pError = Marshal.AllocHGlobal(4);
                KVXMLTemplate temp;
                // Each settings object is marshaled only if it is set; otherwise its pointer stays
                // IntPtr.Zero and the finally block skips it.
                if (m_templateInfo != null) {
                    temp = m_templateInfo.ToKVXMLTemplate();
                    pTemplates = Marshal.AllocHGlobal(Marshal.SizeOf(temp));
                    Marshal.StructureToPtr(temp, pTemplates, false);
                }
                KVXMLOptions opt;
                if (m_optionInfo != null) {
                    opt = m_optionInfo.ToKVXMLOptions();
                    pOptions = Marshal.AllocHGlobal(Marshal.SizeOf(opt));
                    Marshal.StructureToPtr(opt, pOptions, false);
                }
                if (m_tocOptionInfo != null) {
                    // The managed TOC struct is kept in a local so the finally block can pass it
                    // to FreeKVXMLTOCOptions, which is used for TOC options instead of
                    // DestroyStructure.
                    tocOptions = m_tocOptionInfo.ToKVXMLTOCOptions();
                    pTOCOptions = Marshal.AllocHGlobal(Marshal.SizeOf(tocOptions));
                    Marshal.StructureToPtr(tocOptions, pTOCOptions, false);
                }
                bool ok = false;
                // File input passes the path and no stream; stream input passes a wrapper and a
                // null path. If m_inputMethod is neither mode, ok stays false and the method
                // throws.
                if (m_inputMethod == KVExportMode.FILE) {
                    ok = KVXMLStartOOPSession(m_exportCtx, IntPtr.Zero,
                            m_inputFile, pTemplates, pOptions, pTOCOptions, pPid, pError,
                            0, IntPtr.Zero, IntPtr.Zero);
                } else if (m_inputMethod == KVExportMode.STREAM) {
                    // Stored in fields rather than locals because the finally block below does not
                    // free them; EndOOPSession releases both after the session is over.
                    m_kvInStreamOOP = m_streamIO.KVInputStreamCreate(m_inputStream);
                    m_pKvInStreamOOP = Marshal.AllocHGlobal(Marshal.SizeOf(m_kvInStreamOOP));
                    Marshal.StructureToPtr(m_kvInStreamOOP, m_pKvInStreamOOP, false);
                    ok = KVXMLStartOOPSession(m_exportCtx, m_pKvInStreamOOP, null, pTemplates, pOptions, pTOCOptions, pPid, pError, 0, IntPtr.Zero, IntPtr.Zero);
                }
                if (!ok) {
                    // The error code is read only when the call failed; on success the buffer is
                    // ignored.
                    ErrorCode nError = (ErrorCode)Marshal.ReadInt32(pError);
                    throw new ExportException("Export Error: Start OOP Session Failed. " + nError, nError);
                }
                // The process ID is read as 32 bits and widened to the long return value.
                serverPID = Marshal.ReadInt32(pPid);
            } finally {
                // Runs on success and on failure; each buffer is freed only if it was allocated,
                // so an exception at any step releases everything except the OOP stream fields.
                if (pPid != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pPid);
                }
                if (pError != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pError);
                }
                if (pTemplates != IntPtr.Zero) {
                    // DestroyStructure frees memory the marshaler allocated for the struct's
                    // reference fields before the block itself is freed.
                    Marshal.DestroyStructure(pTemplates, typeof(KVXMLTemplate));
                    Marshal.FreeHGlobal(pTemplates);
                }
                if (pOptions != IntPtr.Zero) {
                    Marshal.DestroyStructure(pOptions, typeof(KVXMLOptions));
                    Marshal.FreeHGlobal(pOptions);
                }
                if (pTOCOptions != IntPtr.Zero) {
                    XmlTOCOptionInfo.FreeKVXMLTOCOptions(tocOptions);
                    Marshal.FreeHGlobal(pTOCOptions);
                }
            }
            // Set only after the native start succeeded; an exception above leaves the flag false,
            // so conversions keep using the in-process path.
            m_startedOOPSession = true;
            return serverPID;
        }
        /// <summary>
        /// Ends the session and forwards bKeepServantAlive unchanged. On native failure it throws
        /// before releasing the stream fields and leaves m_startedOOPSession true.
        /// </summary>
        public override void EndOOPSession(bool bKeepServantAlive)
        {
            IntPtr pError = IntPtr.Zero;
            try {
                pError = Marshal.AllocHGlobal(4);
                if (!KVXMLEndOOPSession(m_exportCtx, bKeepServantAlive, pError, 0, IntPtr.Zero, IntPtr.Zero)) {
                    ErrorCode nError = (ErrorCode)Marshal.ReadInt32(pError);
                    throw new ExportException("Export Error: Stop OOP Session Failed. " + nError, nError);
                }
                // Each field is released and reset on its own, so ending a file-based session,
                // where both are unset, frees nothing here.
                if (m_kvInStreamOOP != null) {
                    m_streamIO.KVInputStreamFree(m_kvInStreamOOP);
                    m_kvInStreamOOP = null;
                }
                if (m_pKvInStreamOOP != IntPtr.Zero) {
                    Marshal.FreeHGlobal(m_pKvInStreamOOP);
                    m_pKvInStreamOOP = IntPtr.Zero;
                }
            } finally {
                if (pError != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pError);
                }
            }
            // Cleared only after success, so later conversions go back to the in-process path.
            m_startedOOPSession = false;
        }

        /// <summary>
        /// Has the same effect as Dispose, including suppressing the finalizer.
        /// </summary>
        public override void ShutdownExport() {
            Dispose();
        }
        /// <summary>
        /// Writes the XML for the current input to outStream. AssertInput runs first and the
        /// context is then ensured, and the out-of-process path is taken whenever a session was
        /// started.
        /// </summary>
        public override void ConvertTo(Stream outStream)
        {
            AssertInput();
            InitExportSession();
            
            if (m_startedOOPSession) {
                ConvertInputToXMLOOP(m_inputMethod, KVExportMode.STREAM, null, outStream);
            } else {
                ConvertInputToXML(m_inputMethod, KVExportMode.STREAM, null, outStream);
            }

        }
        /// <summary>
        /// Same as the stream overload but targets outFile; a null or empty name is rejected by the
        /// conversion helpers before anything is allocated.
        /// </summary>
        public override void ConvertTo(String outFile)
        {
            AssertInput();
            InitExportSession();

            if (m_startedOOPSession) {
                ConvertInputToXMLOOP(m_inputMethod, KVExportMode.FILE, outFile, null);
            } else {
                ConvertInputToXML(m_inputMethod, KVExportMode.FILE, outFile, null);
            }

        }
        /// <summary>
        /// Each Convert overload replaces the current input through SetInputSource and then calls
        /// the matching ConvertTo, so the new input stays set after the call returns.
        /// </summary>
        public override void Convert(String inFile, String outFile)
        {
            SetInputSource(inFile);
            ConvertTo(outFile);
        }
        public override void Convert(String inFile, Stream outStream)
        {
            SetInputSource(inFile);
            ConvertTo(outStream);
        }
        public override void Convert(Stream inStream, String outFile)
        {
            SetInputSource(inStream);
            ConvertTo(outFile);
        }
        public override void Convert(Stream inStream, Stream outStream)
        {
            SetInputSource(inStream);
            ConvertTo(outStream);
        }

        /// <summary>
        /// Returns the strings the library lists, decoded as ANSI; when the library returns a null
        /// array pointer the result is an empty list, never null.
        /// </summary>
        public override List<String> GetConvertFileList()
        {
            InitExportSession();

            List<String> list = null;
            IntPtr pnSize = IntPtr.Zero;
            try {
                pnSize = Marshal.AllocHGlobal(4);
                // The count is only read when the array pointer is non-zero, since the size buffer
                // is otherwise not consulted.
                IntPtr pFileList = m_KVXMLInterface.fpGetConvertFileList(m_exportCtx, pnSize);
                if (pFileList != IntPtr.Zero) {
                    int nSize = Marshal.ReadInt32(pnSize);
                    list = new List<String>(nSize);
                    for (int i = 0; i < nSize; i++) {
                        // Entries are packed pointers, so entry i is read at i * IntPtr.Size
                        // bytes; in a 64-bit process entry 2 is read at offset 16.
                        IntPtr sPtr = Marshal.ReadIntPtr(pFileList, i * IntPtr.Size);
                        String tmp = Marshal.PtrToStringAnsi(sPtr);
                        list.Add(tmp);
                    }
                }
            } finally {
                if (pnSize != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pnSize);
                }
            }
            if (list == null) {
                list = new List<String>(0);
            }
            return list;
        }

        /// <summary>
        /// Asks the library to identify the input's format. Both modes wrap the input in a
        /// KVInputStream: a file input is opened read-only just for this call and closed
        /// afterwards, while a caller's stream is wrapped but left open.
        /// </summary>
        public override AutoDetectInfo GetAutoDetectInfo() {
            AssertInput();
            InitExportSession();

            KVInputStream kvIS = null;
            IntPtr pInStream = IntPtr.Zero;
            // Filled in place by the native call and replaced by null when that call returns
            // false, so callers must check the result for null.
            AutoDetectInfo detInfo = new AutoDetectInfo();
            FileStream fsIn = null;
            try {
                if (m_inputMethod == KVExportMode.FILE) {
                    fsIn = new FileStream(m_inputFile, FileMode.Open, FileAccess.Read);
                    kvIS = m_streamIO.KVInputStreamCreate(fsIn);
                    pInStream = Marshal.AllocHGlobal(Marshal.SizeOf(kvIS));
                    Marshal.StructureToPtr(kvIS, pInStream, false);
                } else if (m_inputMethod == KVExportMode.STREAM) {
                    // For stream input fsIn stays null, so the finally block closes nothing
                    // belonging to the caller.
                    kvIS = m_streamIO.KVInputStreamCreate(m_inputStream);
                    pInStream = Marshal.AllocHGlobal(Marshal.SizeOf(kvIS));
                    Marshal.StructureToPtr(kvIS, pInStream, false);
                }

                // If m_inputMethod is neither mode, pInStream is still IntPtr.Zero when it is
                // passed here.
                if (!m_KVXMLInterface.fpGetStreamInfo(m_exportCtx, pInStream, detInfo)) {
                    detInfo = null;
                }
            } finally {
                // The wrapper is freed before its unmanaged copy and both before the file they
                // read, the reverse of the order of creation.
                if (kvIS != null) {
                    m_streamIO.KVInputStreamFree(kvIS);
                }
                if (pInStream != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pInStream);
                }
                if (fsIn != null) {
                    fsIn.Close();
                }
            }
            return detInfo; 
        }

        /// <summary>
        /// Reads the document's summary metadata into a list of SummaryInfoElement. The native call
        /// fills a KVSummaryInfoEx holding an array of elements; each valid element is copied into
        /// a managed object according to its type, and the native memory is released afterwards by
        /// a second call with bFree true.
        /// </summary>
        public override List<SummaryInfoElement> GetSummaryInfo()
        {
            AssertInput();
            InitExportSession();

            KVInputStream kvIS = null;
            IntPtr pInStream = IntPtr.Zero;
            FileStream fsIn = null;
            KVSummaryInfoEx summary = new KVSummaryInfoEx();
            try {
                if (m_inputMethod == KVExportMode.FILE) {
                    fsIn = new FileStream(m_inputFile, FileMode.Open, FileAccess.Read);
                    kvIS = m_streamIO.KVInputStreamCreate(fsIn);
                    pInStream = Marshal.AllocHGlobal(Marshal.SizeOf(kvIS));
                    Marshal.StructureToPtr(kvIS, pInStream, false);
                } else if (m_inputMethod == KVExportMode.STREAM) {
                    kvIS = m_streamIO.KVInputStreamCreate(m_inputStream);
                    pInStream = Marshal.AllocHGlobal(Marshal.SizeOf(kvIS));
                    Marshal.StructureToPtr(kvIS, pInStream, false);
                }
                // A false return means no summary: the method then returns an empty list and skips
                // the release call, because summary is null.
                if (!m_KVXMLInterface.fpGetSummaryInfo(m_exportCtx, pInStream, summary, false)) {
                    summary = null;
                }
            }
            finally {
                if (kvIS != null) {
                    m_streamIO.KVInputStreamFree(kvIS);
                }
                if (pInStream != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pInStream);
                }
                if (fsIn != null) {
                    fsIn.Close();
                }
            }

            List<SummaryInfoElement> list = new List<SummaryInfoElement>();
            if (summary != null) {
                try {
                    // Elements lie contiguously from pElem, so element i starts i *
                    // Marshal.SizeOf(element) bytes in; element 3 starts three struct sizes after
                    // pElem.
                    for (int i = 0; i < summary.nElem; i++) {
                        KVSumInfoElemEx element = new KVSumInfoElemEx();
                        IntPtr elemPtr = new IntPtr(((IntPtr)(summary.pElem)).ToInt64() + (i * Marshal.SizeOf(element)));
                        element = (KVSumInfoElemEx)Marshal.PtrToStructure(elemPtr, typeof(KVSumInfoElemEx));
                        // Invalid entries are skipped entirely, so the list can be shorter than
                        // nElem, list positions may differ from native positions, and IsValid is
                        // true on every added element.
                        if (element.isValid == 0) {
                            continue;
                        }
                        SummaryInfoElement sumInfoElem = new SummaryInfoElement();
                        sumInfoElem.IsValid = !(element.isValid == 0);
                        sumInfoElem.SumInfoType = (SummaryInfoType)element.type;
                        // The name is copied from pcType for every type, including those without a
                        // case below.
                        sumInfoElem.ElementName = element.pcType;
                        MemoryStream memStream;
                        byte bData;
                        int j;
                        long tmp;
                        // For KV_Int4 and KV_Bool the pointer value itself holds the value; the
                        // other handled types point to the value in memory. A type without a case
                        // still yields an element with only its name and type set.
                        switch ((SummaryInfoType)element.type) {
                            case SummaryInfoType.KV_String:
                                // Copies bytes up to the first zero byte, so DataByteArray
                                // excludes the terminator: for 0x48, 0x69, 0x00 the array has two
                                // bytes. Data decodes the same memory with PtrToStringAnsi.
                                memStream = new MemoryStream(32);
                                bData = Marshal.ReadByte(element.data);
                                j = 1;
                                while (bData != 0) {
                                    memStream.WriteByte(bData);
                                    bData = Marshal.ReadByte(element.data, j++);
                                }
                                sumInfoElem.DataByteArray = memStream.ToArray();
                                sumInfoElem.Data = Marshal.PtrToStringAnsi(element.data);
                                break;
                            case SummaryInfoType.KV_Int4:
                                // The pointer value is truncated to its low 32 bits; a data field
                                // of 0x100000005 gives 5.
                                tmp = element.data.ToInt64();
                                sumInfoElem.DataInt4 = (Int32)tmp;
                                break;
                            case SummaryInfoType.KV_DateTime:
                                // Reads 8 bytes as a Windows FILETIME count of 100-nanosecond
                                // ticks; the raw bytes are kept in DataByteArray and FromFileTime
                                // turns the count into local time.
                                tmp = Marshal.ReadInt64(element.data);
                                sumInfoElem.DataByteArray = BitConverter.GetBytes(tmp);
                                DateTime dt = DateTime.FromFileTime(tmp);
                                sumInfoElem.DataDateTime = dt;

                                // Only the element at native position 9, counted before invalid
                                // entries are skipped, is reported as a duration: 600,000,000
                                // ticks of 100 ns make one minute, so 18,000,000,000 becomes "30
                                // Minutes", also stored in DataIEEE8. Integer division drops
                                // leftover seconds.
                                if(i == 9) {
                                    tmp /= (600 * 1000000);
                                    sumInfoElem.Data = tmp + " Minutes";
                                    sumInfoElem.DataIEEE8 = (double)tmp;
                                }
                                else {
                                    // Other date elements get text with en-US day and month names
                                    // whatever the current culture: three-letter weekday and
                                    // month, two-digit day, 24-hour time and four-digit year.
                                    sumInfoElem.Data = dt.ToString("ddd MMM dd HH:mm:ss yyyy", CultureInfo.CreateSpecificCulture("en-US"));
                                }
                                break;
                            case SummaryInfoType.KV_ClipBoard:
                                sumInfoElem.Data = "";
                                break;
                            case SummaryInfoType.KV_Bool:
                                // Any non-zero pointer value counts as true.
                                bool boolValue = element.data != IntPtr.Zero;
                                sumInfoElem.DataBool = boolValue;
                                break;
                            case SummaryInfoType.KV_Unicode:
                                // Copies two-byte units until a unit whose two bytes are both
                                // zero, so a single zero byte inside a character does not end the
                                // text: 0x41, 0x00, 0x00, 0x00 gives a two-byte array. Data
                                // decodes the same memory with PtrToStringUni.
                                memStream = new MemoryStream(32);
                                bData = Marshal.ReadByte(element.data);
                                byte bDataNext = Marshal.ReadByte(element.data, 1);
                                j = 2;
                                while (bData != 0 || bDataNext != 0) {
                                    memStream.WriteByte(bData);
                                    memStream.WriteByte(bDataNext);
                                    bData = Marshal.ReadByte(element.data, j);
                                    bDataNext = Marshal.ReadByte(element.data, j + 1);
                                    j += 2;
                                }
                                sumInfoElem.DataByteArray = memStream.ToArray();
                                sumInfoElem.Data = Marshal.PtrToStringUni(element.data);
                                break;
                            case SummaryInfoType.KV_IEEE8:
                                // The 8 bytes are reinterpreted bit for bit as a double, with no
                                // numeric conversion.
                                tmp = Marshal.ReadInt64(element.data);
                                sumInfoElem.DataIEEE8 = BitConverter.Int64BitsToDouble(tmp);
                                break;
                            case SummaryInfoType.KV_Other:
                                sumInfoElem.Data = "";
                                break;
                        }
                        list.Add(sumInfoElem);
                    }
                }
                catch (Exception e)
                {
                    // A failure while decoding ends the loop; the exception is written to the
                    // console and the elements added before it are still returned.
                    Console.WriteLine(e.Message + "\n" + e.StackTrace);
                }
                finally {
                    // Runs even after a decoding error, so the summary obtained by the first call
                    // is released whenever it was obtained; the list holds managed copies and
                    // stays valid afterwards.
                    m_KVXMLInterface.fpGetSummaryInfo(m_exportCtx, IntPtr.Zero, summary, true);
                }
            }
            return list;
        }

        /// <summary>
        /// Plain accessors; a change takes effect at the next conversion or StartOOPSession, when
        /// these objects are marshaled. ProcessIniFile also creates and fills them.
        /// </summary>
        public XmlTemplateInfo TemplateInfo {
            get { return m_templateInfo; }
            set { m_templateInfo = value; }
        }

        public XmlOptionInfo OptionInfo {
            get { return m_optionInfo; }
            set { m_optionInfo = value; }
        }

        public XmlTOCOptionInfo TOCOptionInfo {
            get { return m_tocOptionInfo; }
            set { m_tocOptionInfo = value; }
        }

        /// <summary>
        /// Write-only settings are sent to the native context at once through SetConfigFlag, which
        /// creates the context if needed; a non-success result throws. Nothing is kept on the
        /// managed side, which is why there are no getters.
        /// </summary>
        public bool SuppressImages {
            set {
                if (!SetConfigFlag(KVCFG_SUPPRESSIMAGES, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_SUPPRESSIMAGES.");
                }
            }
        }
        public bool EnablePositionInfo {
            set {
                if (!SetConfigFlag(KVCFG_ENABLEPOSITIONINFO, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_ENABLEPOSITIONINFO.");
                }
            }
        }
        public bool DisableZone {
            set {
                if (!SetConfigFlag(KVCFG_DISABLEZONE, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_DISABLEZONE.");
                }
            }
        }
        public bool SuppressTOCPrintImage {
            set {
                if (!SetConfigFlag(KVCFG_SUPPRESSTOCPRINTIMAGE, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_SUPPRESSTOCPRINTIMAGE.");
                }
            }
        }

        /// <summary>
        /// Passes the path as a NUL-terminated UTF-8 buffer: for "tmp" three bytes are copied into
        /// a four-byte block and byte 3 is set to zero, and each character needing more UTF-8 bytes
        /// makes the block longer. A null value is ignored, though the context has already been
        /// created.
        /// </summary>
        public string TempDirectory {
            set {
                InitExportSession();
                if (m_exportCtx.Handle != IntPtr.Zero && value != null) {
                    IntPtr pValue = IntPtr.Zero;
                    try {
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
                        pValue = Marshal.AllocHGlobal(bytes.Length + 1);
                        Marshal.Copy(bytes, 0, pValue, bytes.Length);
                        Marshal.WriteByte(pValue, bytes.Length, 0);
                        if (KVXMLConfig(m_exportCtx, KVCFG_SETTEMPDIRECTORY, 0, pValue) != ErrorCode.KVERR_Success) {
                            throw new ExportException("Failed to set flag KVCFG_SETTEMPDIRECTORY.");
                        }
                    } finally {
                        // Freed whether the native call succeeded or the setter threw.
                        if (pValue != IntPtr.Zero) {
                            Marshal.FreeHGlobal(pValue);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends each XMLConfigSet in its own KVXMLConfig call, marshaling it to a temporary block
        /// that is destroyed and freed right after that call. If one entry fails, the exception
        /// stops the loop and the entries already sent stay applied.
        /// </summary>
        public XMLConfigSet[] XMLConfigInfo {
            set {
                InitExportSession();
                if (m_exportCtx.Handle != IntPtr.Zero && value != null) {
                    XMLConfigSet configSet;
                    IntPtr pXMLConfigSet;
                    foreach (XMLConfigSet tmp in value)
                    {
                        configSet = tmp;
                        pXMLConfigSet = IntPtr.Zero;
                        try {
                            pXMLConfigSet = Marshal.AllocHGlobal(Marshal.SizeOf(configSet));
                            Marshal.StructureToPtr(configSet, pXMLConfigSet, false);
                            if (KVXMLConfig(m_exportCtx, KVCFG_SETXMLCONFIGINFO, 0, pXMLConfigSet) != ErrorCode.KVERR_Success) {
                                throw new ExportException("Failed to set flag KVCFG_SETXMLCONFIGINFO.");
                            }
                        } finally {
                            if (pXMLConfigSet != IntPtr.Zero) {
                                // DestroyStructure releases memory the marshaler allocated inside
                                // the struct before the block itself is freed.
                                Marshal.DestroyStructure(pXMLConfigSet, typeof(XMLConfigSet));
                                Marshal.FreeHGlobal(pXMLConfigSet);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Accepts only 0 to 3; any other value, such as 4, throws before SetConfigFlag runs, so it
        /// neither reaches KVXMLConfig nor creates a context.
        /// </summary>
        public int PDFLogicalOrder {
            set {
                if (!(value == 0 || value == 1 || value == 2 || value == 3)) {
                    throw new ExportException("Invalid order flag.");
                }
                if (!SetConfigFlag(KVCFG_LOGICALPDF, value)) {
                    throw new ExportException("Failed to set flag KVCFG_LOGICALPDF.");
                }
            }
        }
        public bool DeleteSoftHyphen {
            set {
                if (!SetConfigFlag(KVCFG_DELSOFTHYPHEN, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_DELSOFTHYPHEN.");
                }
            }
        }
        /// <summary>
        /// Sends KVCFG_INCLREVISIONMARK; IncludeRevisionMark and ExcludeRevisonMark below are
        /// shorthands that set it to true and false.
        /// </summary>
        public bool ShowDeletedText {
            set {
                if (!SetConfigFlag(KVCFG_INCLREVISIONMARK, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_INCLREVISIONMARK.");
                }
            }
        }
        public void IncludeRevisionMark() {
            ShowDeletedText = true;
        }
        public void ExcludeRevisonMark() {
            ShowDeletedText = false;
        }
        /// <summary>
        /// The WP, SS and PG setters below follow the same pattern as SuppressImages with one
        /// config code each, and ApplyConfigOptions maps each code back to its setter.
        /// </summary>
        public bool WPNoComments {
            set {
                if (!SetConfigFlag(KVCFG_WP_NOCOMMENTS, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_WP_NOCOMMENTS.");
                }
            }
        }
        public bool WPShowHiddenText {
            set {
                if (!SetConfigFlag(KVCFG_WP_SHOWHIDDENTEXT, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_WP_SHOWHIDDENTEXT.");
                }
            }
        }
        public bool WPShowDateFieldCode {
            set {
                if (!SetConfigFlag(KVCFG_WP_SHOWDATEFIELDCODE, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_WP_SHOWDATEFIELDCODE.");
                }
            }
        }
        public bool WPShowFileNameFieldCode {
            set {
                if (!SetConfigFlag(KVCFG_WP_SHOWFILENAMEFIELDCODE, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_WP_SHOWFILENAMEFIELDCODE.");
                }
            }
        }
        public bool SSShowHiddenInfo {
            set {
                if (!SetConfigFlag(KVCFG_SS_SHOWHIDDENINFOR, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_SS_SHOWHIDDENINFOR.");
                }
            }
        }
        public bool SSShowComments {
            set {
                if (!SetConfigFlag(KVCFG_SS_SHOWCOMMENTS, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_SS_SHOWCOMMENTS.");
                }
            }
        }
        public bool SSShowFormula {
            set {
                if (!SetConfigFlag(KVCFG_SS_SHOWFORMULA, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_SS_SHOWFORMULA.");
                }
            }
        }
        public bool PGHideHiddenSlide {
            set {
                if (!SetConfigFlag(KVCFG_PG_HIDEHIDDENSLIDE, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_PG_HIDEHIDDENSLIDE.");
                }
            }
        }
        public bool PGHideComment {
            set {
                if (!SetConfigFlag(KVCFG_PG_HIDECOMMENT, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_PG_HIDECOMMENT.");
                }
            }
        }
        public bool PGShowCommentsSlide {
            set {
                if (!SetConfigFlag(KVCFG_PG_SHOWCOMMENTSSLIDE, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_PG_SHOWCOMMENTSSLIDE.");
                }
            }
        }
        public bool PGShowSlideNotes {
            set {
                if (!SetConfigFlag(KVCFG_PG_SHOWSLIDENOTES, value ? 1 : 0)) {
                    throw new ExportException("Failed to set flag KVCFG_PG_SHOWSLIDENOTES.");
                }
            }
        }
        /// <summary>
        /// Same NUL-terminated UTF-8 transfer as TempDirectory but with KVCFG_SETPASSWORD; a null
        /// value is ignored after the context has been created.
        /// </summary>
        public string Password {
            set {
                InitExportSession();
                if (m_exportCtx.Handle != IntPtr.Zero && value != null) {
                    IntPtr pValue = IntPtr.Zero;
                    try {
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
                        pValue = Marshal.AllocHGlobal(bytes.Length + 1);
                        Marshal.Copy(bytes, 0, pValue, bytes.Length);
                        Marshal.WriteByte(pValue, bytes.Length, 0);
                        if (KVXMLConfig(m_exportCtx, KVCFG_SETPASSWORD, 0, pValue) != ErrorCode.KVERR_Success) {
                            throw new ExportException("Failed to set flag CFG_SETPASSWORD.");
                        }
                    } finally {
                        if (pValue != IntPtr.Zero) {
                            Marshal.FreeHGlobal(pValue);
                        }
                    }
                }
            }
        }

        /**********************
         * Extract API
         **********************/
        private void InitExtractAPI() {
            // Created once per context, with the context that exists at that moment; every caller
            // runs InitExportSession first, so that context is not zero.
            if (m_extractAPI == null) {
                m_extractAPI = new Extract(this, this.m_exportCtx, this.m_streamIO);
            }
        }
        /// <summary>
        /// Each extraction method ensures the context and the helper exist and then forwards its
        /// arguments unchanged; the docContextID returned here is the value the other extraction
        /// calls take.
        /// </summary>
        public override long ExtractOpenDocument(String inFile, ExtractOpenDocConfig odconfig = null) {
            InitExportSession();
            InitExtractAPI();
            return m_extractAPI.ExtractOpenDocument(inFile, odconfig);
        }
        public override long ExtractOpenDocument(Stream inStream, ExtractOpenDocConfig odconfig = null) {
            InitExportSession();
            InitExtractAPI();
            return m_extractAPI.ExtractOpenDocument(inStream, odconfig);
        }
        public override void ExtractCloseDocument(long docContextID) {
            InitExportSession();
            InitExtractAPI();
            m_extractAPI.ExtractCloseDocument(docContextID);
        }
        public override ExtractMainFileInfo ExtractGetMainFileInfo(long docContextID) {
            InitExportSession();
            InitExtractAPI();
            return m_extractAPI.ExtractGetMainFileInfo(docContextID);
        }
        /// <summary>
        /// nSubFileIndex is forwarded as given; this class does no range check on it.
        /// </summary>
        public override ExtractSubFileInfo ExtractGetSubFileInfo(long docContextID, int nSubFileIndex) {
            InitExportSession();
            InitExtractAPI();
            return m_extractAPI.ExtractGetSubFileInfo(docContextID, nSubFileIndex);
        }
        public override ExtractSubFileExtractInfo ExtractSubFile(long docContextID, int nSubFileIndex, ExtractSubFileExtractConfig extConfig) {
            InitExportSession();
            InitExtractAPI();
            return m_extractAPI.ExtractSubFile(docContextID, nSubFileIndex, extConfig);
        }
        public override ExtractSubFileMetadata ExtractGetSubFileMetadata(long docContextID, int nSubFileIndex, ExtractSubFileMetaConfig config) {
            InitExportSession();
            InitExtractAPI();
            return m_extractAPI.ExtractGetSubFileMetadata(docContextID, nSubFileIndex, config);
        }
        /// <summary>
        /// The int[] and string[] overloads differ only in the type of the name array they forward.
        /// </summary>
        public override ExtractSubFileMetadata ExtractGetSubFileMetadata(long docContextID, int nSubFileIndex, int[] metaNameArray, ExtractSubFileMetaConfig config) {
            InitExportSession();
            InitExtractAPI();
            return m_extractAPI.ExtractGetSubFileMetadata(docContextID, nSubFileIndex, metaNameArray, config);
        }
        public override ExtractSubFileMetadata ExtractGetSubFileMetadata(long docContextID, int nSubFileIndex, string[] metaNameArray, ExtractSubFileMetaConfig config) {
            InitExportSession();
            InitExtractAPI();
            return m_extractAPI.ExtractGetSubFileMetadata(docContextID, nSubFileIndex, metaNameArray, config);
        }

        //*********************************************
        // Private Helper Functions
        //*********************************************

        private void InitExportSession()
        {
            // retCode stays KVERR_General unless a context is being created, so when fpInit fails
            // the exception below carries the library's own code.
            ErrorCode retCode = ErrorCode.KVERR_General;
            if (m_exportCtx.Handle == IntPtr.Zero) {
                // The function table is fetched again each time a context is created, replacing
                // the previous instance.
                m_KVXMLInterface = new KVXMLInterface();
                KVXMLGetInterface(m_KVXMLInterface);
                IntPtr pError = IntPtr.Zero;
                IntPtr pCtx = IntPtr.Zero;
                try {
                    pError = Marshal.AllocHGlobal(4);
                    // The allocator argument is IntPtr.Zero and the data file argument is null, so
                    // ExportDirectory is the only path passed; the returned pointer becomes the
                    // context.
                    pCtx = m_KVXMLInterface.fpInit(IntPtr.Zero, ExportDirectory, null, pError, 0);
                    retCode = (ErrorCode)Marshal.ReadInt32(pError);
                } finally {
                    if (pError != IntPtr.Zero) {
                        Marshal.FreeHGlobal(pError);
                    }
                }
                // Assigned after the finally so the error buffer is freed first; a zero pointer is
                // stored as well, the check below turns it into an exception, and the next call
                // tries again.
                m_exportCtx = new HandleRef(this, pCtx);
            }
            if (m_exportCtx.Handle == IntPtr.Zero) {
                throw new ExportException("Error initializing export session.", retCode);
            }
        }

        /// <summary>
        /// Returns true only if KVXMLConfig reports KVERR_Success; callers turn false into an
        /// ExportException naming the flag. After InitExportSession the context exists, since that
        /// method throws otherwise.
        /// </summary>
        private bool SetConfigFlag(int flag, int value) {
            InitExportSession();
            bool bSuccess = false;
            if (m_exportCtx.Handle != IntPtr.Zero)
            {
                if (KVXMLConfig(m_exportCtx, flag, value, IntPtr.Zero) == ErrorCode.KVERR_Success) {
                    bSuccess = true;
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// In-process conversion: inMode decides where the input comes from and outMode where the
        /// output goes. File-to-file uses KVXMLConvertFile with the two paths; every other
        /// combination wraps .NET streams and goes through fpConvertStream. The finally block
        /// releases every buffer and every file this method opened.
        /// </summary>
        private void ConvertInputToXML(KVExportMode inMode, KVExportMode outMode, String outFile, Stream outStream)
        {
            // Rejects an output mode left at its default value, FILE with a null or empty name, or
            // STREAM with no stream, before any resource is allocated.
            if (outMode == default(KVExportMode) || (outMode == KVExportMode.FILE && String.IsNullOrEmpty(outFile)) || (outMode == KVExportMode.STREAM && outStream == null))
            {
                throw new ExportException("Export Error: Invalid output file or stream specified.", ErrorCode.KVERR_badOutputType);
            }

            KVInputStream kvIS = null;
            IntPtr pInStream = IntPtr.Zero;
            KVOutputStream kvOS = null;
            IntPtr pOutStream = IntPtr.Zero;
            FileStream fsIn = null, fsOut = null;
            IntPtr pError = IntPtr.Zero, pTemplates = IntPtr.Zero, pOptions = IntPtr.Zero, pTOCOptions = IntPtr.Zero, pCallbacks = IntPtr.Zero;
            KVXMLTOCOptions tocOpts = null;
            bool indexOnly = false;
            KVStyle[] kvStyles = null;
            IntPtr pStyles = IntPtr.Zero;
            try {
                // A file input is opened as a stream only when the output is a stream; for
                // file-to-file the path goes straight to KVXMLConvertFile. A stream input is
                // always wrapped.
                if (inMode == KVExportMode.FILE && outMode == KVExportMode.STREAM) {
                    fsIn = new FileStream(m_inputFile, FileMode.Open, FileAccess.Read);
                    kvIS = m_streamIO.KVInputStreamCreate(fsIn);
                    pInStream = Marshal.AllocHGlobal(Marshal.SizeOf(kvIS));
                    Marshal.StructureToPtr(kvIS, pInStream, false);
                } else if (inMode == KVExportMode.STREAM) {
                    kvIS = m_streamIO.KVInputStreamCreate(m_inputStream);
                    pInStream = Marshal.AllocHGlobal(Marshal.SizeOf(kvIS));
                    Marshal.StructureToPtr(kvIS, pInStream, false);
                }

                if (inMode == KVExportMode.STREAM && outMode == KVExportMode.FILE) {
                    // FileMode.Create truncates an existing file of that name. With a file input
                    // and file output neither branch runs, since KVXMLConvertFile writes the
                    // output itself.
                    fsOut = new FileStream(outFile, FileMode.Create, FileAccess.Write);
                    kvOS = m_streamIO.KVOutputStreamCreate(fsOut);
                    pOutStream = Marshal.AllocHGlobal(Marshal.SizeOf(kvOS));
                    Marshal.StructureToPtr(kvOS, pOutStream, false);
                } else if (outMode == KVExportMode.STREAM) {
                    kvOS = m_streamIO.KVOutputStreamCreate(outStream);
                    pOutStream = Marshal.AllocHGlobal(Marshal.SizeOf(kvOS));
                    Marshal.StructureToPtr(kvOS, pOutStream, false);
                }

                pError = Marshal.AllocHGlobal(4);
                if (m_templateInfo != null)
                {
                    KVXMLTemplate temp = m_templateInfo.ToKVXMLTemplate();
                    pTemplates = Marshal.AllocHGlobal(Marshal.SizeOf(temp));
                    Marshal.StructureToPtr(temp, pTemplates, false);
                }

                if (m_optionInfo != null)
                {
                    KVXMLOptions opt = m_optionInfo.ToKVXMLOptions();
                    pOptions = Marshal.AllocHGlobal(Marshal.SizeOf(opt));
                    Marshal.StructureToPtr(opt, pOptions, false);
                    // indexOnly is passed as the separate bIndex argument, so it stays false when
                    // no options object is set.
                    indexOnly = m_optionInfo.IndexOnly;
                }
                if (m_tocOptionInfo != null)
                {
                    tocOpts = m_tocOptionInfo.ToKVXMLTOCOptions();
                    pTOCOptions = Marshal.AllocHGlobal(Marshal.SizeOf(tocOpts));
                    Marshal.StructureToPtr(tocOpts, pTOCOptions, false);
                }
                // The callback block is built only if at least one callback is set, otherwise
                // pCallbacks stays IntPtr.Zero. The pointers come from the m_fp...Delegate fields;
                // the callback properties only decide which slots are filled.
                if (ContinueCallback != null || GetAnchorCallback != null || GetAuxOutputCallback != null || UserCBCallback != null)
                {
                    XmlExport.KVXMLCallbacks callbacksStr = new XmlExport.KVXMLCallbacks();
                    if (ContinueCallback != null)
                        callbacksStr.fpContinue = Marshal.GetFunctionPointerForDelegate(m_fpContinueDelegate);
                    if (GetAnchorCallback != null)
                        callbacksStr.fpGetAnchor = Marshal.GetFunctionPointerForDelegate(m_fpGetAnchorDelegate);
                    if (GetAuxOutputCallback != null)
                        callbacksStr.fpGetAuxOutput = Marshal.GetFunctionPointerForDelegate(m_fpGetAuxOutputDelegate);
                    if (UserCBCallback != null)
                        callbacksStr.fpUserCB = Marshal.GetFunctionPointerForDelegate(m_fpUserCBDelegate);
                    pCallbacks = Marshal.AllocHGlobal(Marshal.SizeOf(callbacksStr));
                    Marshal.StructureToPtr(callbacksStr, pCallbacks, false);
                }
                // Pushes the style sheet, style mappings and queued config options into the
                // context on every conversion, so settings changed between conversions are picked
                // up; without a StyleMapping an empty mapping is registered.
                ApplyExternalStyleSheet(ExternalStyleFile);
                PrepareStyleMappings(ref kvStyles, ref pStyles);
                ApplyConfigOptions();
                if (inMode == KVExportMode.FILE && outMode == KVExportMode.FILE)
                {
                    // Gets both paths; the zero stream pointers are not used on this branch. A
                    // false return together with an error code of KVERR_Success is not treated as
                    // an error.
                    if (!KVXMLConvertFile(m_exportCtx, IntPtr.Zero, m_inputFile, outFile,
                        pTemplates, pOptions, pTOCOptions, pCallbacks, indexOnly, pError))
                    {
                        ErrorCode nError = (ErrorCode)Marshal.ReadInt32(pError);
                        if (nError != ErrorCode.KVERR_Success) {
                            throw new ExportException("Export Error: XML Conversion returns Error code = " + (int)nError + ". KVXMLConvertFile failed. " + nError, nError);
                        }
                    }
                }
                else if (!m_KVXMLInterface.fpConvertStream(m_exportCtx,
                                IntPtr.Zero, pInStream, pOutStream, pTemplates, pOptions, pTOCOptions,
                                pCallbacks, indexOnly, pError))
                {
                    ErrorCode nError = (ErrorCode)Marshal.ReadInt32(pError);
                    if (nError != ErrorCode.KVERR_Success)
                    {
                        throw new ExportException("Export Error: XML Conversion returns Error code = " + (int)nError + ". fpConvertStream failed. " + nError, nError);
                    }
                }
            }
            finally
            {
                // Frees settings buffers, callbacks and styles first, then each stream wrapper
                // before its unmanaged copy, and only then closes the files those wrappers read or
                // write. A stream supplied by the caller is never closed here.
                if (pError != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pError);
                }
                if (pTemplates != IntPtr.Zero) {
                    Marshal.DestroyStructure(pTemplates, typeof(KVXMLTemplate));
                    Marshal.FreeHGlobal(pTemplates);
                }
                if (pOptions != IntPtr.Zero) {
                    Marshal.DestroyStructure(pOptions, typeof(KVXMLOptions));
                    Marshal.FreeHGlobal(pOptions);
                }
                if (pTOCOptions != IntPtr.Zero) {
                    // The TOC struct is released with FreeKVXMLTOCOptions, as in StartOOPSession.
                    XmlTOCOptionInfo.FreeKVXMLTOCOptions(tocOpts);
                    Marshal.FreeHGlobal(pTOCOptions);
                }
                if (pCallbacks != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pCallbacks);
                }
                FreeStyleMappings(ref kvStyles, ref pStyles);
                if (kvIS != null) {
                    m_streamIO.KVInputStreamFree(kvIS);
                }
                if (pInStream != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pInStream);
                }
                if (kvOS != null) {
                    m_streamIO.KVOutputStreamFree(kvOS);
                }
                if (pOutStream != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pOutStream);
                }
                if (fsIn != null) {
                    fsIn.Close();
                }
                if (fsOut != null) {
                    fsOut.Close();
                }
            }
        }

        /// <summary>
        /// Conversion inside a started out-of-process session: the input, templates, options and
        /// TOC options were given to StartOOPSession, so only the output, callbacks, index flag and
        /// per-conversion settings are supplied here, and the input and settings pointers are
        /// IntPtr.Zero.
        /// </summary>
        private void ConvertInputToXMLOOP(KVExportMode inMode, KVExportMode outMode, String outFile, Stream outStream)
        {
            if (outMode == default(KVExportMode) || (outMode == KVExportMode.FILE && String.IsNullOrEmpty(outFile)) || (outMode == KVExportMode.STREAM && outStream == null))
            {
                throw new ExportException("Export Error: Invalid output file or stream specified.", ErrorCode.KVERR_badOutputType);
            }

            KVOutputStream kvOS = null;
            IntPtr pOutStream = IntPtr.Zero;
            FileStream fsOut = null;
            IntPtr pError = IntPtr.Zero, pCallbacks = IntPtr.Zero;
            bool indexOnly = false;
            KVStyle[] kvStyles = null;
            IntPtr pStyles = IntPtr.Zero;
            try {

                // With file input and file output no output stream is made and KVXMLConvertFile
                // gets the path; stream input with file output creates the file here, truncating
                // any existing one.
                if (inMode == KVExportMode.STREAM && outMode == KVExportMode.FILE) {
                    fsOut = new FileStream(outFile, FileMode.Create, FileAccess.Write);
                    kvOS = m_streamIO.KVOutputStreamCreate(fsOut);
                    pOutStream = Marshal.AllocHGlobal(Marshal.SizeOf(kvOS));
                    Marshal.StructureToPtr(kvOS, pOutStream, false);
                } else if (outMode == KVExportMode.STREAM) {
                    kvOS = m_streamIO.KVOutputStreamCreate(outStream);
                    pOutStream = Marshal.AllocHGlobal(Marshal.SizeOf(kvOS));
                    Marshal.StructureToPtr(kvOS, pOutStream, false);
                }

                pError = Marshal.AllocHGlobal(4);

                // indexOnly still comes from the current m_optionInfo, although the rest of the
                // options were fixed when the session started.
                if (m_optionInfo != null)
                {
                    indexOnly = m_optionInfo.IndexOnly;
                }
                if (ContinueCallback != null || GetAnchorCallback != null || GetAuxOutputCallback != null || UserCBCallback != null)
                {
                    XmlExport.KVXMLCallbacks callbacksStr = new XmlExport.KVXMLCallbacks();
                    if (ContinueCallback != null)
                        callbacksStr.fpContinue = Marshal.GetFunctionPointerForDelegate(m_fpContinueDelegate);
                    if (GetAnchorCallback != null)
                        callbacksStr.fpGetAnchor = Marshal.GetFunctionPointerForDelegate(m_fpGetAnchorDelegate);
                    if (GetAuxOutputCallback != null)
                        callbacksStr.fpGetAuxOutput = Marshal.GetFunctionPointerForDelegate(m_fpGetAuxOutputDelegate);
                    if (UserCBCallback != null)
                        callbacksStr.fpUserCB = Marshal.GetFunctionPointerForDelegate(m_fpUserCBDelegate);
                    pCallbacks = Marshal.AllocHGlobal(Marshal.SizeOf(callbacksStr));
                    Marshal.StructureToPtr(callbacksStr, pCallbacks, false);
                }
                ApplyExternalStyleSheet(ExternalStyleFile);
                PrepareStyleMappings(ref kvStyles, ref pStyles);
                ApplyConfigOptions();
                if (inMode == KVExportMode.FILE && outMode == KVExportMode.FILE)
                {
                    // The input path is null because the session already holds the input.
                    if (!KVXMLConvertFile(m_exportCtx, IntPtr.Zero, null, outFile,
                        IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, pCallbacks, indexOnly, pError))
                    {
                        ErrorCode nError = (ErrorCode)Marshal.ReadInt32(pError);
                        if (nError != ErrorCode.KVERR_Success) {
                            throw new ExportException("Export Error: XML Conversion returns Error code = " + (int)nError + ". KVXMLConvertFile failed. " + nError, nError);
                        }
                    }
                }
                else if (!m_KVXMLInterface.fpConvertStream(m_exportCtx,
                                IntPtr.Zero, IntPtr.Zero, pOutStream, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero,
                                pCallbacks, indexOnly, pError))
                {
                    ErrorCode nError = (ErrorCode)Marshal.ReadInt32(pError);
                    if (nError != ErrorCode.KVERR_Success)
                    {
                        throw new ExportException("Export Error: XML Conversion returns Error code = " + (int)nError + ". fpConvertStream failed. " + nError, nError);
                    }
                }
            }
            finally
            {
                if (pError != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pError);
                }
                if (pCallbacks != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pCallbacks);
                }
                FreeStyleMappings(ref kvStyles, ref pStyles);
                if (kvOS != null) {
                    m_streamIO.KVOutputStreamFree(kvOS);
                }
                if (pOutStream != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pOutStream);
                }
                if (fsOut != null) {
                    fsOut.Close();
                }
            }
        }

        /// <summary>
        /// Turns StyleMapping into a contiguous block of KVStyle structs and registers it with
        /// fpSetStyleMapping. Both arrays come back through ref parameters, assigned as soon as
        /// each is allocated, so the caller's FreeStyleMappings can release them even if this
        /// method throws partway.
        /// </summary>
        private void PrepareStyleMappings(ref KVStyle[] kvStyles, ref IntPtr pStyles) {
            if (StyleMapping != null) {
                // Determine encoding type
                Encoding enc = null;
                // An encoding is picked only when the options force an output charset other than
                // KVCS_UNKNOWN; otherwise ToKVStyle receives null.
                if (m_optionInfo != null) {
                    if (m_optionInfo.ForceOutputCharSet && m_optionInfo.OutputCharSet != Charset.KVCS_UNKNOWN) {
                        enc = ExportUtil.KeyviewToDotNetEncoding(m_optionInfo.OutputCharSet);
                    }
                }

                kvStyles = new KVStyle[StyleMapping.Length];
                for (int i = 0; i < StyleMapping.Length; i++) {
                    kvStyles[i] = StyleMapping[i].ToKVStyle(enc);
                }

                // One block holds all structs, and struct i is written at i times the struct size,
                // so the third starts at 2 * SizeOf(KVStyle). An empty StyleMapping gives a
                // zero-size block and a count of 0.
                pStyles = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(KVStyle))*kvStyles.Length);
                for (int i = 0; i < kvStyles.Length; i++) {
                    IntPtr ptrTmp = new IntPtr(pStyles.ToInt64() + i * Marshal.SizeOf(kvStyles[i]));
                    Marshal.StructureToPtr(kvStyles[i], ptrTmp, false);
                }

                // Passes false as the copy flag; the block is freed by FreeStyleMappings only
                // after the conversion call has returned.
                if (!m_KVXMLInterface.fpSetStyleMapping(m_exportCtx, pStyles, kvStyles.Length, false)) {
                    throw new ExportException("Export Error: Error setting style mapping, fpSetStyleMapping failed.");
                }
            } else {
                // Registers a zero pointer with a count of 0 on each conversion that has no
                // mapping; the result of this call is not checked.
                m_KVXMLInterface.fpSetStyleMapping(m_exportCtx, IntPtr.Zero, 0, false);
            }
        }

        /// <summary>
        /// Frees each KVStyle's own allocations through StyleMapping.FreeKVStyle, then the block,
        /// and resets both refs so a second call does nothing.
        /// </summary>
        private void FreeStyleMappings(ref KVStyle[] kvStyles, ref IntPtr pStyles) {
            if (kvStyles != null) {
                foreach (KVStyle tmp in kvStyles)
                {
                    KVStyle ks = tmp;
                    Lorrono.API.Export.StyleMapping.FreeKVStyle(ks);
                }
                kvStyles = null;
            }
            if (pStyles != IntPtr.Zero) {
                Marshal.FreeHGlobal(pStyles);
                pStyles = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Registers the path together with a reference name taken from its last segment: a
        /// backslash is searched first and a slash only if none is found, so "a\b/c.xsl" gives
        /// "b/c.xsl" and "dir/c.xsl" gives "c.xsl". A name without separators is used whole, a null
        /// path does nothing, and the native result is ignored.
        /// </summary>
        private void ApplyExternalStyleSheet(string styleFile) {
            if (styleFile != null) {
                String ss = null;
                int idx = styleFile.LastIndexOf('\\');
                if (idx == -1) {
                    idx = styleFile.LastIndexOf('/');
                }
                if (idx != -1) {
                    try {
                        ss = styleFile.Substring(idx + 1);
                    } catch {
                        //nothing
                    }
                } else {
                    ss = styleFile;
                }
                KVXMLSetStyleSheet(m_exportCtx, styleFile, ss);
            }
        }

        /// <summary>
        /// Lists the config codes this exporter accepts; each listed code also has a case in
        /// ApplyConfigOptions, so the two lists must change together.
        /// </summary>
        protected override bool ValidateConfigOpType(int opType)
        {
            if (opType == KVCFG_SUPPRESSIMAGES
                || opType == KVCFG_ENABLEPOSITIONINFO
                || opType == KVCFG_DISABLEZONE
                || opType == KVCFG_SUPPRESSTOCPRINTIMAGE
                || opType == KVCFG_SETTEMPDIRECTORY
                || opType == KVCFG_SETXMLCONFIGINFO
                || opType == KVCFG_LOGICALPDF
                || opType == KVCFG_DELSOFTHYPHEN
                || opType == KVCFG_INCLREVISIONMARK
                || opType == KVCFG_WP_NOCOMMENTS
                || opType == KVCFG_WP_SHOWHIDDENTEXT
                || opType == KVCFG_WP_SHOWDATEFIELDCODE
                || opType == KVCFG_WP_SHOWFILENAMEFIELDCODE
                || opType == KVCFG_SS_SHOWHIDDENINFOR
                || opType == KVCFG_SS_SHOWCOMMENTS
                || opType == KVCFG_SS_SHOWFORMULA
                || opType == KVCFG_PG_HIDEHIDDENSLIDE
                || opType == KVCFG_PG_HIDECOMMENT
                || opType == KVCFG_PG_SHOWCOMMENTSSLIDE
                || opType == KVCFG_PG_SHOWSLIDENOTES
                || opType == KVCFG_SETPASSWORD
            ) {
                return true;
            } else {
                return false;
            }
        }
        /// <summary>
        /// Replays the options from GetConfigOption through the matching setters just before
        /// conversion. Integer values become booleans with zero false and anything else true;
        /// PDFLogicalOrder takes the integer, and the string and array settings come from
        /// ConfigOptionData. Unknown codes are skipped, and the first failing setter throws and
        /// stops the rest.
        /// </summary>
        private void ApplyConfigOptions()
        {
            ConfigOption[] opts = GetConfigOption();
            if (opts != null)
            {
                foreach (ConfigOption opt in opts)
                {
                    switch (opt.ConfigOptionType)
                    {
                        case KVCFG_SUPPRESSIMAGES:
                            SuppressImages = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_ENABLEPOSITIONINFO:
                            EnablePositionInfo = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_DISABLEZONE:
                            DisableZone = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_SUPPRESSTOCPRINTIMAGE:
                            SuppressTOCPrintImage = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_SETTEMPDIRECTORY:
                            // These casts throw InvalidCastException when ConfigOptionData holds
                            // another type.
                            TempDirectory = (string)opt.ConfigOptionData;
                            break;
                        case KVCFG_SETXMLCONFIGINFO:
                            XMLConfigInfo = (XMLConfigSet[])opt.ConfigOptionData;
                            break;
                        case KVCFG_LOGICALPDF:
                            PDFLogicalOrder = opt.ConfigOptionValue;
                            break;
                        case KVCFG_DELSOFTHYPHEN:
                            DeleteSoftHyphen = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_INCLREVISIONMARK:
                            ShowDeletedText = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_WP_NOCOMMENTS:
                            WPNoComments = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_WP_SHOWHIDDENTEXT:
                            WPShowHiddenText = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_WP_SHOWDATEFIELDCODE:
                            WPShowDateFieldCode = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_WP_SHOWFILENAMEFIELDCODE:
                            WPShowFileNameFieldCode = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_SS_SHOWHIDDENINFOR:
                            SSShowHiddenInfo = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_SS_SHOWCOMMENTS:
                            SSShowComments = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_SS_SHOWFORMULA:
                            SSShowFormula = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_PG_HIDEHIDDENSLIDE:
                            PGHideHiddenSlide = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_PG_HIDECOMMENT:
                            PGHideComment = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_PG_SHOWCOMMENTSSLIDE:
                            PGShowCommentsSlide = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_PG_SHOWSLIDENOTES:
                            PGShowSlideNotes = (opt.ConfigOptionValue == 0 ? false : true);
                            break;
                        case KVCFG_SETPASSWORD:
                            Password = (string)opt.ConfigOptionData;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Loads settings from an INI-style text file named by IniFileName. Lines without "=" are
        /// section headers that choose which object the following key lines fill; key lines split
        /// at the first "=". Keys and section names compare ignoring case, and unknown keys or keys
        /// before any known section are ignored.
        /// </summary>
        protected override void ProcessIniFile(string iniFileName) {
            // File.OpenText reads the file as UTF-8 text.
            StreamReader sr = File.OpenText(IniFileName);
            String line;
            String keyvalue;
            String value;
            int pos;
            // Current section: 0 none, 1 template, 2 options, 3 heading info, 4 TOC options, 5
            // styles.
            int location = 0;
            int loc1 = 0, locLast=0;
            int nb = 0;
            // styleIndex is the StyleMapping entry the next style keys write to; it advances after
            // each non-empty Flags line.
            int styleIndex = 0, styleCount = 0;
            try {
                StringComparison ic = StringComparison.CurrentCultureIgnoreCase;
                while ((line = sr.ReadLine()) != null) {
                    pos = line.IndexOf("=");
                    // A header that matches no known section leaves location unchanged, so its key
                    // lines land in the previous section.
                    if (pos == -1) {
                        if (line.Equals("[KVXMLTemplate]", ic)) {
                            location = 1;
                            if (m_templateInfo == null) {
                                m_templateInfo = new XmlTemplateInfo();
                            }
                        } else if (line.Equals("[KVXMLOptions]", ic)) {
                            location = 2;
                            if (m_optionInfo == null) {
                                m_optionInfo = new XmlOptionInfo();
                            }
                        } else if (line.Equals("[KVXMLHeadingInfo]", ic)) {
                            // Heading-info and TOC-options sections both fill the same
                            // m_tocOptionInfo object.
                            location = 3;
                            if (m_tocOptionInfo == null) {
                                m_tocOptionInfo = new XmlTOCOptionInfo();
                            }
                        } else if (line.Equals("[KVXMLTOCOptions]", ic)) {
                            location = 4;
                            if (m_tocOptionInfo == null) {
                                m_tocOptionInfo = new XmlTOCOptionInfo();
                            }
                        } else if (line.Equals("[KVStyle]", ic)) {
                            location = 5;
                        }
                    } else {
                        // Only the first "=" splits, so "szMainTop=<a b=c>" gives key szMainTop
                        // and value "<a b=c>"; a line ending in "=" gives an empty value, and
                        // spaces around key and value are kept.
                        keyvalue = line.Substring(0, pos);
                        try {
                            value = line.Substring(pos + 1);
                        } catch {
                            value = "";
                        }
                        switch (location) {
                            case 1:
                                // Template keys copy the value text unchanged; a key not listed
                                // here has no effect.
                                if (keyvalue.Equals("szMainTop", ic)) {
                                    m_templateInfo.MainTop = value;
                                } else if (keyvalue.Equals("szMainBottom", ic)) {
                                    m_templateInfo.MainBottom = value;
                                } else if (keyvalue.Equals("szFirstH1Start", ic)) {
                                    m_templateInfo.FirstH1Start = value;
                                } else if (keyvalue.Equals("szFirstH1End", ic)) {
                                    m_templateInfo.FirstH1End = value;
                                } else if (keyvalue.Equals("szMiddleH1Start", ic)) {
                                    m_templateInfo.MiddleH1Start = value;
                                } else if (keyvalue.Equals("szMiddleH1End", ic)) {
                                    m_templateInfo.MiddleH1End = value;
                                } else if (keyvalue.Equals("szLastH1Start", ic)) {
                                    m_templateInfo.LastH1Start = value;
                                } else if (keyvalue.Equals("szLastH1End", ic)) {
                                    m_templateInfo.LastH1End = value;
                                } else if (keyvalue.Equals("szH2XML", ic)) {
                                    m_templateInfo.H2XML = value;
                                } else if (keyvalue.Equals("szH3XML", ic)) {
                                    m_templateInfo.H3XML = value;
                                } else if (keyvalue.Equals("szH4XML", ic)) {
                                    m_templateInfo.H4XML = value;
                                } else if (keyvalue.Equals("szH5XML", ic)) {
                                    m_templateInfo.H5XML = value;
                                } else if (keyvalue.Equals("szH6XML", ic)) {
                                    m_templateInfo.H6XML = value;
                                } else if (keyvalue.Equals("szTOCH1Start", ic)) {
                                    m_templateInfo.TOCH1Start = value;
                                } else if (keyvalue.Equals("szTOCH2Start", ic)) {
                                    m_templateInfo.TOCH2Start = value;
                                } else if (keyvalue.Equals("szTOCH3Start", ic)) {
                                    m_templateInfo.TOCH3Start = value;
                                } else if (keyvalue.Equals("szTOCH4Start", ic)) {
                                    m_templateInfo.TOCH4Start = value;
                                } else if (keyvalue.Equals("szTOCH5Start", ic)) {
                                    m_templateInfo.TOCH5Start = value;
                                } else if (keyvalue.Equals("szTOCH6Start", ic)) {
                                    m_templateInfo.TOCH6Start = value;
                                } else if (keyvalue.Equals("szTOC_H1", ic)) {
                                    m_templateInfo.TOCH1 = value;
                                } else if (keyvalue.Equals("szTOC_H2", ic)) {
                                    m_templateInfo.TOCH2 = value;
                                } else if (keyvalue.Equals("szTOC_H3", ic)) {
                                    m_templateInfo.TOCH3 = value;
                                } else if (keyvalue.Equals("szTOC_H4", ic)) {
                                    m_templateInfo.TOCH4 = value;
                                } else if (keyvalue.Equals("szTOC_H5", ic)) {
                                    m_templateInfo.TOCH5 = value;
                                } else if (keyvalue.Equals("szTOC_H6", ic)) {
                                    m_templateInfo.TOCH6 = value;
                                } else if (keyvalue.Equals("szTOCH1End", ic)) {
                                    m_templateInfo.TOCH1End = value;
                                } else if (keyvalue.Equals("szTOCH2End", ic)) {
                                    m_templateInfo.TOCH2End = value;
                                } else if (keyvalue.Equals("szTOCH3End", ic)) {
                                    m_templateInfo.TOCH3End = value;
                                } else if (keyvalue.Equals("szTOCH4End", ic)) {
                                    m_templateInfo.TOCH4End = value;
                                } else if (keyvalue.Equals("szTOCH5End", ic)) {
                                    m_templateInfo.TOCH5End = value;
                                } else if (keyvalue.Equals("szTOCH6End", ic)) {
                                    m_templateInfo.TOCH6End = value;
                                } else if (keyvalue.Equals("szXFile", ic)) {
                                    m_templateInfo.XFile = value;
                                } else if (keyvalue.Equals("szStartBlock", ic)) {
                                    m_templateInfo.StartBlock = value;
                                } else if (keyvalue.Equals("szEndBlock", ic)) {
                                    m_templateInfo.EndBlock = value;
                                } else if (keyvalue.Equals("bPutBlocksInSeparateFiles", ic)) {
                                    // Boolean keys are true only for the text TRUE in any case;
                                    // any other text, including 1 or yes, sets false.
                                    if (value.Equals("TRUE", ic))
                                    {
                                        m_templateInfo.PutBlocksInSeparateFiles = true;
                                    }
                                    else
                                    {
                                        m_templateInfo.PutBlocksInSeparateFiles = false;
                                    }
                                } else if (keyvalue.Equals("bHardPageMakesNewBlock", ic)) {
                                    if (value.Equals("TRUE", ic))
                                    {
                                        m_templateInfo.HardPageMakesNewBlock = true;
                                    }
                                    else
                                    {
                                        m_templateInfo.HardPageMakesNewBlock = false;
                                    }
                                } else if (keyvalue.Equals("lcbBlockSize", ic)) {
                                    // TryParse leaves nb at 0 on failure, so a non-numeric block
                                    // size stores 0.
                                    Int32.TryParse(value, out nb);
                                    m_templateInfo.BlockSize = nb;
                                } else if (keyvalue.Equals("szChunkTemplate", ic)) {
                                    m_templateInfo.ChunkTemplate = value;
                                } else if (keyvalue.Equals("szUserSummary", ic)) {
                                    m_templateInfo.UserSummary = value;
                                } else if (keyvalue.Equals("szXStartBlock", ic)) {
                                    m_templateInfo.XStartBlock = value;
                                } else if (keyvalue.Equals("szXEndBlock", ic)) {
                                    m_templateInfo.XEndBlock = value;
                                } else if (keyvalue.Equals("szTOCH1LeafNode", ic)) {
                                    m_templateInfo.TOCH1LeafNode = value;
                                } else if (keyvalue.Equals("szTOCH2LeafNode", ic)) {
                                    m_templateInfo.TOCH2LeafNode = value;
                                } else if (keyvalue.Equals("szTOCH3LeafNode", ic)) {
                                    m_templateInfo.TOCH3LeafNode = value;
                                } else if (keyvalue.Equals("szTOCH4LeafNode", ic)) {
                                    m_templateInfo.TOCH4LeafNode = value;
                                } else if (keyvalue.Equals("szTOCH5LeafNode", ic)) {
                                    m_templateInfo.TOCH5LeafNode = value;
                                } else if (keyvalue.Equals("szTOCH6LeafNode", ic)) {
                                    m_templateInfo.TOCH6LeafNode = value;
                                }
                                break;
                            case 2:
                                    // Enum.Parse matches names case-sensitively and also accepts
                                    // numeric strings; an unparseable value falls back to
                                    // KVCS_UNKNOWN rather than ending the load.
                                    if (keyvalue.Equals("eOutputCharSet", ic))
                                    {
                                        try
                                        {
                                            m_optionInfo.OutputCharSet = (Charset)Enum.Parse(typeof(Charset), value);
                                        }
                                        catch
                                        {
                                            m_optionInfo.OutputCharSet = Charset.KVCS_UNKNOWN;
                                        }
                                    } else if (keyvalue.Equals("bUseDocumentColors", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.UseDocumentColors = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.UseDocumentColors = false;
                                        }
                                    } else if (keyvalue.Equals("bUseDocumentFontInfo", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.UseDocumentFontInfo = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.UseDocumentFontInfo = false;
                                        }
                                    } else if (keyvalue.Equals("bNbspEmptyCells", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.NbspEmptyCells = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.NbspEmptyCells = false;
                                        }
                                    } else if (keyvalue.Equals("SATableBorder", ic) && value.Length > 0)
                                    {
                                        try
                                        {
                                            m_optionInfo.TableBorder = (TableBorder)System.Enum.Parse(typeof(TableBorder), value);
                                        }
                                        catch
                                        {
                                            m_optionInfo.TableBorder = TableBorder.SA_BaseOnDocument;
                                        }
                                    } else if (keyvalue.Equals("nTableBorderWidth", ic) && value.Length > 0)
                                    {
                                        Int32.TryParse(value, out nb);
                                        m_optionInfo.TableBorderWidth = nb;
                                    } else if (keyvalue.Equals("szBaseURL", ic))
                                    {
                                        m_optionInfo.BaseURL = value;
                                    } else if (keyvalue.Equals("szMainURL", ic))
                                    {
                                        m_optionInfo.MainURL = value;
                                    } else if (keyvalue.Equals("szDefaultOutputDirectory", ic))
                                    {
                                        m_optionInfo.DefaultOutputDirectory = value;
                                    } else if (keyvalue.Equals("szPicPath", ic))
                                    {
                                        m_optionInfo.PicturePath = value;
                                    } else if (keyvalue.Equals("szPicURL", ic))
                                    {
                                        m_optionInfo.PictureURL = value;
                                    } else if (keyvalue.Equals("szJavaURL", ic))
                                    {
                                        m_optionInfo.JavaURL = value;
                                    } else if (keyvalue.Equals("bRemoveFileNameSpaces", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.RemoveFileNameSpaces = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.RemoveFileNameSpaces = false;
                                        }
                                    } else if (keyvalue.Equals("bRasterizeFiles", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.RasterizeFiles = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.RasterizeFiles = false;
                                        }
                                    } else if (keyvalue.Equals("eOutputRasterGraphicType", ic))
                                    {
                                        try
                                        {
                                            m_optionInfo.OutputRasterGraphicType = (XMLGraphicType)System.Enum.Parse(typeof(XMLGraphicType), value);
                                        }
                                        catch
                                        {
                                            m_optionInfo.OutputRasterGraphicType = XMLGraphicType.KVGFX_JPEG;
                                        }
                                    } else if (keyvalue.Equals("eOutputVectorGraphicType", ic))
                                    {
                                        try
                                        {
                                            m_optionInfo.OutputVectorGraphicType = (XMLGraphicType)System.Enum.Parse(typeof(XMLGraphicType), value);
                                        }
                                        catch
                                        {
                                            m_optionInfo.OutputVectorGraphicType = XMLGraphicType.KVGFX_JPEG;
                                        }
                                    } else if (keyvalue.Equals("cxVectorToRasterXRes", ic) && value.Length > 0)
                                    {
                                        Int32.TryParse(value, out nb);
                                        m_optionInfo.VectorToRasterXRes = nb;
                                    } else if (keyvalue.Equals("cyVectorToRasterYRes", ic) && value.Length > 0)
                                    {
                                        Int32.TryParse(value, out nb);
                                        m_optionInfo.VectorToRasterYRes = nb;
                                    } else if (keyvalue.Equals("bGenerateURLs", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.GenerateURLs = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.GenerateURLs = false;
                                        }
                                    } else if (keyvalue.Equals("lcbMaxMemUsage", ic))
                                    {
                                        // The text LONG_MAX is stored as 0; any other text is
                                        // parsed as an integer, with 0 on failure.
                                        if (value.Equals("LONG_MAX", ic))
                                        {
                                            m_optionInfo.MaximumMemoryUsage = 0;
                                        }
                                        else
                                        {
                                            Int32.TryParse(value, out nb);
                                            m_optionInfo.MaximumMemoryUsage = nb;
                                        }
                                    } else if (keyvalue.Equals("bSupportColumnHeadings", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.SupportColumnHeadings = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.SupportColumnHeadings = false;
                                        }
                                    } else if (keyvalue.Equals("bSupportRowHeadings", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.SupportRowHeadings = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.SupportRowHeadings = false;
                                        }
                                    } else if (keyvalue.Equals("bSupportCellSpan", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.SupportCellSpan = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.SupportCellSpan = false;
                                        }
                                    } else if (keyvalue.Equals("bSupportRowSpan", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.SupportRowSpan = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.SupportRowSpan = false;
                                        }
                                    } else if (keyvalue.Equals("bSupportColumnWidth", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.SupportColumnWidth = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.SupportColumnWidth = false;
                                        }
                                    } else if (keyvalue.Equals("bRemoveEmptyColumns", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.RemoveEmptyColumns = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.RemoveEmptyColumns = false;
                                        }
                                    } else if (keyvalue.Equals("nRowsBeforeSplit", ic))
                                    {
                                        Int32.TryParse(value, out nb);
                                        m_optionInfo.RowsBeforeSplit = nb;
                                    } else if (keyvalue.Equals("eOutputLanguageID", ic) && value.Length > 0)
                                    {
                                        try
                                        {
                                            m_optionInfo.OutputLanguageID = (LanguageID)System.Enum.Parse(typeof(LanguageID), value);
                                        }
                                        catch
                                        {
                                            m_optionInfo.OutputLanguageID = LanguageID.Language_UNKNOWN;
                                        }
                                    } else if (keyvalue.Equals("eStyleSheetType", ic) && value.Length > 0)
                                    {
                                        try
                                        {
                                            m_optionInfo.StyleSheetType = (XMLStyleSheetType)System.Enum.Parse(typeof(XMLStyleSheetType), value);
                                        }
                                        catch
                                        {
                                            m_optionInfo.StyleSheetType = XMLStyleSheetType.STYLESHEET_DISABLED;
                                        }
                                    } else if (keyvalue.Equals("bForceOutputCharSet", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.ForceOutputCharSet = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.ForceOutputCharSet = false;
                                        }
                                    } else if (keyvalue.Equals("bEnableEmptyRows", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.EnableEmptyRows = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.EnableEmptyRows = false;
                                        }
                                    } else if (keyvalue.Equals("cReplaceChar", ic))
                                    {
                                        // Only the first byte of the value in the system default
                                        // encoding is kept, so a character taking two bytes there
                                        // keeps just its first byte; an empty value stores 0.
                                        if (value.Length == 0)
                                        {
                                            m_optionInfo.ReplaceCharacter = 0;
                                        }
                                        else
                                        {
                                            byte[] bytes = Encoding.Default.GetBytes(value);
                                            m_optionInfo.ReplaceCharacter = bytes[0];
                                        }
                                    } else if (keyvalue.Equals("cRedact", ic))
                                    {
                                        if (value.Length == 0)
                                        {
                                            m_optionInfo.Redact = 0;
                                        }
                                        else
                                        {
                                            byte[] bytes = Encoding.Default.GetBytes(value);
                                            m_optionInfo.Redact = bytes[0];
                                        }
                                    } else if (keyvalue.Equals("eSrcCharSet", ic))
                                    {
                                        try
                                        {
                                            m_optionInfo.SourceCharSet = (Charset)Enum.Parse(typeof(Charset), value);
                                        }
                                        catch
                                        {
                                            m_optionInfo.SourceCharSet = Charset.KVCS_UNKNOWN;
                                        }
                                    } else if (keyvalue.Equals("bForceSrcCharSet", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.ForceSourceCharSet = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.ForceSourceCharSet = false;
                                        }
                                    } else if (keyvalue.Equals("nCompressionQuality", ic))
                                    {
                                        Int32.TryParse(value, out loc1);
                                        m_optionInfo.CompressionQuality = loc1;
                                    } else if (keyvalue.Equals("bRemoveEmptyRows", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.RemoveEmptyRows = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.RemoveEmptyRows = false;
                                        }
                                    } else if (keyvalue.Equals("bUseVerityDTD", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.UseVerityDTD = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.UseVerityDTD = false;
                                        }
                                    } else if (keyvalue.Equals("szVerityDTDPath", ic))
                                    {
                                        m_optionInfo.VerityDTDPath = value;
                                    } else if (keyvalue.Equals("bUseExistingStyleSheet", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.UseExistingStyleSheet = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.UseExistingStyleSheet = false;
                                        }
                                    } else if (keyvalue.Equals("szStylesheet", ic))
                                    {
                                        m_optionInfo.StyleSheet = value;
                                    } else if (keyvalue.Equals("bIndexOnly", ic))
                                    {
                                        if (value.Equals("TRUE", ic))
                                        {
                                            m_optionInfo.IndexOnly = true;
                                        }
                                        else
                                        {
                                            m_optionInfo.IndexOnly = false;
                                        }
                                    } else if (keyvalue.Equals("eEmptyParaType", ic) && value.Length > 0)
                                    {
                                        try
                                        {
                                            m_optionInfo.EmptyParaType = (XMLEmptyParaType)System.Enum.Parse(typeof(XMLEmptyParaType), value);
                                        }
                                        catch
                                        {
                                            m_optionInfo.EmptyParaType = XMLEmptyParaType.KVEPT_SUPPRESS;
                                        }
                                    } else if (keyvalue.Equals("eHardPageBreakType", ic) && value.Length > 0)
                                    {
                                        try
                                        {
                                            m_optionInfo.HardPageBreakType = (XMLHardPageBreakType)System.Enum.Parse(typeof(XMLHardPageBreakType), value);
                                        }
                                        catch
                                        {
                                            m_optionInfo.HardPageBreakType = XMLHardPageBreakType.KVHPBT_SUPPRESS;
                                        }
                                    }
                                break;
                            case 3:
                                // Heading keys take up to six comma-separated values, one per
                                // heading level index 0 to 5. For "10,20" level 0 gets 10 and
                                // level 1 gets 20, the loop stops at i = 1, and levels 2 to 5 are
                                // then set to null.
                                if (keyvalue.Equals("minParaLen", ic) && value.Length > 0) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        // Reusing the stored entry lets several keys each set one
                                        // field of the same level.
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            Int32.TryParse(kv1, out nb);
                                            info.MinParaLen = nb;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            Int32.TryParse(tmpValue, out nb);
                                            info.MinParaLen = nb;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            // The loop leaves here at the last value; with seven
                                            // or more values it ends after six and the rest of the
                                            // text is ignored.
                                            break;
                                        }
                                    }
                                    // Clearing removes the whole entry of each higher level, so a
                                    // shorter list also drops fields that earlier keys stored for
                                    // those levels.
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("maxParaLen", ic) && value.Length > 0) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            Int32.TryParse(kv1, out loc1);
                                            info.MaxParaLen = loc1;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            Int32.TryParse(tmpValue, out loc1);
                                            info.MaxParaLen = loc1;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("fontSizeMin", ic) && value.Length > 0) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            Int32.TryParse(kv1, out locLast);
                                            info.FontSizeMin = locLast;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            Int32.TryParse(tmpValue, out locLast);
                                            info.FontSizeMin = locLast;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("fontSizeMax", ic) && value.Length > 0) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            Int32.TryParse(kv1, out loc1);
                                            info.FontSizeMax = loc1;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            Int32.TryParse(tmpValue, out loc1);
                                            info.FontSizeMax = loc1;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("bMustBeBold", ic)) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            if (kv1.Equals("TRUE", ic)) {
                                                info.MustBeBold = true;
                                            } else {
                                                info.MustBeBold = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            if (tmpValue.Equals("TRUE", ic)) {
                                                info.MustBeBold = true;
                                            } else {
                                                info.MustBeBold = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("bMustBeItalic", ic)) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            if (kv1.Equals("TRUE", ic)) {
                                                info.MustBeItalic = true;
                                            } else {
                                                info.MustBeItalic = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            if (tmpValue.Equals("TRUE", ic)) {
                                                info.MustBeItalic = true;
                                            } else {
                                                info.MustBeItalic = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("bMustBeUnderlined", ic)) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            if (kv1.Equals("TRUE", ic)) {
                                                info.MustBeUnderlined = true;
                                            } else {
                                                info.MustBeUnderlined = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            if (tmpValue.Equals("TRUE", ic)) {
                                                info.MustBeUnderlined = true;
                                            } else {
                                                info.MustBeUnderlined = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("bNonZeroIndent", ic)) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            if (kv1.Equals("TRUE", ic)) {
                                                info.NonZeroIndent = true;
                                            } else {
                                                info.NonZeroIndent = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            if (tmpValue.Equals("TRUE", ic)) {
                                                info.NonZeroIndent = true;
                                            } else {
                                                info.NonZeroIndent = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("bNoTabs", ic)) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            if (kv1.Equals("TRUE", ic)) {
                                                info.NoTabs = true;
                                            } else {
                                                info.NoTabs = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            if (tmpValue.Equals("TRUE", ic)) {
                                                info.NoTabs = true;
                                            } else {
                                                info.NoTabs = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("bNoMultiSpaces", ic)) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            if (kv1.Equals("TRUE", ic)) {
                                                info.NoMultiSpaces = true;
                                            } else {
                                                info.NoMultiSpaces = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            if (tmpValue.Equals("TRUE", ic)) {
                                                info.NoMultiSpaces = true;
                                            } else {
                                                info.NoMultiSpaces = false;
                                            }
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("nSpaceBefore", ic) && value.Length > 0) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            Int32.TryParse(kv1, out loc1);
                                            info.SpaceBefore = loc1;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            Int32.TryParse(tmpValue, out loc1);
                                            info.SpaceBefore = loc1;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                } else if (keyvalue.Equals("nSpaceAfter", ic) && value.Length > 0) {
                                    String tmpValue = value;
                                    int idx = -1;
                                    int i;
                                    for (i = 0; i < 6; i++) {
                                        idx = tmpValue.IndexOf(",");
                                        XmlHeadingInfo info = m_tocOptionInfo.GetXmlHeadingInfo(i);
                                        if (info == null)
                                            info = new XmlHeadingInfo();
                                        if (idx != -1) {
                                            String kv1 = tmpValue.Substring(0, idx);
                                            tmpValue = tmpValue.Substring(idx + 1);
                                            Int32.TryParse(kv1, out loc1);
                                            info.SpaceAfter = loc1;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                        } else {
                                            Int32.TryParse(tmpValue, out loc1);
                                            info.SpaceAfter = loc1;
                                            m_tocOptionInfo.SetXmlHeadingInfo(info, i);
                                            break;
                                        }
                                    }
                                    for (int i1 = i + 1; i1 < 6; i1++) {
                                        m_tocOptionInfo.SetXmlHeadingInfo(null, i1);
                                    }
                                }
                                break;
                            case 4:
                                if (keyvalue.Equals("bAllowHeadingsInTables", ic)) {
                                    if (value.Equals("TRUE", ic)) {
                                        m_tocOptionInfo.AllowHeadingsInTables = true;
                                    } else {
                                        m_tocOptionInfo.AllowHeadingsInTables = false;
                                    }
                                } else if (keyvalue.Equals("headingCreateType", ic)) {
                                    try {
                                        // Falls back to KVHC_DocHeadingsOnly when the value is not
                                        // a valid HeadingCreateOptions name or number.
                                        m_tocOptionInfo.HeadingCreateType = (HeadingCreateOptions)Enum.Parse(typeof(HeadingCreateOptions), value);
                                    } catch {
                                        m_tocOptionInfo.HeadingCreateType = HeadingCreateOptions.KVHC_DocHeadingsOnly;
                                    }
                                }
                                break;
                            case 5:
                                // Replaces StyleMapping with that many empty entries; a zero,
                                // negative or non-numeric count leaves the existing mapping.
                                // styleIndex is not reset, so a second NumStyles line continues at
                                // the old index.
                                if (keyvalue.Equals("NumStyles", ic)) {
                                    if (value.Length > 0) {
                                        Int32.TryParse(value, out styleCount);
                                        if (styleCount > 0)
                                        {
                                            StyleMapping[] sms = new StyleMapping[styleCount];
                                            for (int i = 0; i < styleCount; i++)
                                                sms[i] = new StyleMapping();
                                            StyleMapping = sms;
                                        }
                                    }
                                } else if (keyvalue.Equals("StyleName", ic)) {
                                    // StyleName, MarkUpStart and MarkUpEnd write into the current
                                    // entry; a style block beyond the NumStyles count indexes
                                    // outside the array, which ends the load through the outer
                                    // catch.
                                    StyleMapping[styleIndex].StyleName = value;
                                } else if (keyvalue.Equals("MarkUpStart", ic)) {
                                    StyleMapping[styleIndex].MarkupStart = value;
                                } else if (keyvalue.Equals("MarkUpEnd", ic)) {
                                    StyleMapping[styleIndex].MarkupEnd = value;
                                } else if (keyvalue.Equals("Flags", ic) && value.Length > 0) {
                                    // Names are matched case-sensitively by the switch, and a name
                                    // starting with K that is not listed gives 0; text not
                                    // starting with K is parsed as a number.
                                    if (value.StartsWith("K")) {
                                        switch ( value ) {
                                            case "KVSTYLE_PRE" :
                                                StyleMapping[styleIndex].ProcessFlag = 1;
                                                break;
                                            case "KVSTYLE_HEADING1" :
                                                StyleMapping[styleIndex].ProcessFlag = 2;
                                                break;
                                            case "KVSTYLE_HEADING2": 
                                                StyleMapping[styleIndex].ProcessFlag = 4;
                                                break;
                                            case "KVSTYLE_HEADING3": 
                                                StyleMapping[styleIndex].ProcessFlag = 8;
                                                break;
                                            case "KVSTYLE_HEADING4": 
                                                StyleMapping[styleIndex].ProcessFlag = 16;
                                                break;
                                            case "KVSTYLE_HEADING5":
                                                StyleMapping[styleIndex].ProcessFlag = 32;
                                                break;
                                            case "KVSTYLE_HEADING6": 
                                                StyleMapping[styleIndex].ProcessFlag = 64;
                                                break;
                                            case "KVSTYLE_ORDERLIST":         
                                                StyleMapping[styleIndex].ProcessFlag = 128;
                                                break;
                                            case "KVSTYLE_UNORDEREDLIST":   
                                                StyleMapping[styleIndex].ProcessFlag = 256;
                                                break;
                                            case "KVSTYLE_DELETECONTENT": 
                                                StyleMapping[styleIndex].ProcessFlag = 512;
                                                break;
                                            case "KVSTYLE_ONCONSECUTIVEPARAGRAPHS":
                                                StyleMapping[styleIndex].ProcessFlag = 1024;
                                                break;  
                                            case "KVSTYLE_REDACT":
                                                StyleMapping[styleIndex].ProcessFlag = 2048;
                                                break;
                                        case "KVSTYLE_DEFAULT":
                                        default:
                                            StyleMapping[styleIndex].ProcessFlag = 0;
                                            break;
                                        }
                                    } else {
                                        Int32.TryParse(value, out locLast);
                                        // The numeric form accepts only the single values listed;
                                        // a combination such as 6 (2 plus 4) or unparseable text
                                        // becomes 0.
                                        switch(locLast) {
                                            case 1:
                                                StyleMapping[styleIndex].ProcessFlag = 1;
                                                break;
                                            case 2:
                                                StyleMapping[styleIndex].ProcessFlag = 2;
                                                break;
                                            case 4:
                                                StyleMapping[styleIndex].ProcessFlag = 4;
                                                break;
                                            case 8:
                                                StyleMapping[styleIndex].ProcessFlag = 8;
                                                break;
                                            case 16:
                                                StyleMapping[styleIndex].ProcessFlag = 16;
                                                break;
                                            case 32:
                                                StyleMapping[styleIndex].ProcessFlag = 32;
                                                break;
                                            case 64 :
                                                StyleMapping[styleIndex].ProcessFlag = 64;
                                                break;
                                            case 128 :
                                                StyleMapping[styleIndex].ProcessFlag = 128;
                                                break;
                                            case 256 :
                                                StyleMapping[styleIndex].ProcessFlag = 256;
                                                break;
                                            case 512 :
                                                StyleMapping[styleIndex].ProcessFlag = 512;
                                                break;
                                            case 1024: 
                                                StyleMapping[styleIndex].ProcessFlag = 1024;
                                                break;
                                            case 2048:
                                                StyleMapping[styleIndex].ProcessFlag = 2048;
                                                break;
                                            default :
                                                StyleMapping[styleIndex].ProcessFlag = 0;
                                                break;
                                        }
                                    }
                                    // Advancing here makes Flags the line that closes a style
                                    // block, so each block needs a non-empty Flags line or the
                                    // next block overwrites this entry.
                                    styleIndex++;
                                }
                                break;
                        }
                    }
                }
                // Reached only when every line was read without an exception; any exception ends
                // the load through the empty catch below, and settings applied from earlier lines
                // stay in place.
                sr.Close();
            } catch {
            }
        }
    }
}
