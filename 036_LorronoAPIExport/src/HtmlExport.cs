/*
 * Drives a native HTML conversion library through the Export base class. InitExportSession lazily
 * fetches the library's function table and creates a context held in m_exportCtx, and conversions,
 * queries, option setters and extract calls all go through that handle. Each conversion copies
 * template, option, TOC, callback and style data into unmanaged memory, calls KVHTMLConvertFile or
 * the table's stream converter, and frees everything in finally blocks. StartOOPSession hands
 * input and options to the native side once and sets m_startedOOPSession, which sends ConvertTo
 * down a lighter path until EndOOPSession. ProcessIniFile fills the same objects from an INI-style
 * file, and Dispose shuts the context down, which the next call re-creates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Lorrono.API.Export
{
    public partial class HtmlExport : Export, IDisposable
    {
        #region Interface Struct Definition
        /// <summary>
        /// Native function table that KVHTMLGetInterfaceEx fills in place. Sequential layout maps
        /// each delegate field to a native slot by position, so the order and number of fields here
        /// must match the native table exactly; inserting or reordering a field shifts every later
        /// entry. Because it is a class, the [Out] import writes straight into the instance held in
        /// m_KVHTMLInterfaceEx, and every later call through the table goes through these
        /// delegates.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class KVHTMLInterfaceEx
        {
            /// <summary>
            /// Creates the native context; InitExportSession stores its return value as m_exportCtx
            /// and treats zero as failure.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpInit fpInit;

            /// <summary>
            /// Ends the context. Dispose calls it only when the handle is non-zero and zeroes the
            /// handle right after, so it runs once per context.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpShutDown fpShutDown;

            /// <summary>
            /// Stream converter used by both conversion paths whenever input and output are not
            /// both files.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpConvertStream fpConvertStream;

            /// <summary>
            /// Queried by GetConvertFileList, which reads a count and an array of string pointers
            /// from it.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpGetConvertFileList fpGetConvertFileList;

            /// <summary>
            /// Used by GetAutoDetectInfo with an unmanaged copy of a KVInputStream built for the
            /// current input.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpGetStreamInfo fpGetStreamInfo;

            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpGetAnchor fpGetAnchor;

            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpFileToInputStreamCreate fpFileToInputStreamCreate;

            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpFileToInputStreamFree fpFileToInputStreamFree;

            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpFileToOutputStreamCreate fpFileToOutputStreamCreate;

            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpFileToOutputStreamFree fpFileToOutputStreamFree;

            /// <summary>
            /// GetSummaryInfo calls this twice on the same structure: first with bFree false to
            /// fill it, then with bFree true to release what the fill produced.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpGetSummaryInfo fpGetSummaryInfo;

            /// <summary>
            /// Given the packed style block before every conversion, or zero and a count of 0 when
            /// no StyleMapping is set.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_fpSetStyleMapping fpSetStyleMapping;

            [MarshalAsAttribute(UnmanagedType.FunctionPtr)]
            public del_void fpValidateTemplate;
        }

        /// <summary>
        /// Four raw function pointers handed to the converters through an unmanaged copy; the
        /// default sequential layout keeps them in declaration order. A slot stays IntPtr.Zero when
        /// the matching callback property is null, and when all four properties are null no copy is
        /// made at all and the converters receive a zero pointer instead of the table.
        /// </summary>
        private struct KVHTMLCallbacksEx
        {
            internal IntPtr fpContinue;
            internal IntPtr fpGetAnchor;
            internal IntPtr fpGetAuxOutput;
            internal IntPtr fpUserCB;
        }

        #endregion

        #region Interface Delegate Definitions

        /// <summary>
        /// Declared with StdCall to match the native table. A bool return marshals as a 4-byte
        /// Win32 BOOL; pError points at a 4-byte slot that the caller allocates and reads only
        /// after a false return. The bIndex position receives the no-pictures flag from both
        /// conversion methods.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpConvertStream(
                HandleRef pContext,
                IntPtr pCallingContext,
                IntPtr pInput,
                IntPtr pOutput,
                IntPtr pTemplatesEx,
                IntPtr pOptionsEx,
                IntPtr pCallbacksEx,
                IntPtr pTOCCreateOptions,
                bool bIndex,
                IntPtr pError);

        /// <summary>
        /// The file name crosses as UTF-8 through the custom marshaler named in the attribute; that
        /// type name is resolved at runtime, so renaming the marshaler class breaks every call that
        /// uses it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpFileToInputStreamCreate(
                HandleRef pContext,
                [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Lorrono.API.Export.UTF8StringMarshaler")] string pszFileName,
                IntPtr pInput);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpFileToInputStreamFree(HandleRef pContext, IntPtr pOutput);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpFileToOutputStreamCreate(
                HandleRef pContext,
                [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Lorrono.API.Export.UTF8StringMarshaler")] string pszFileName,
                IntPtr pOutput);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpFileToOutputStreamFree(HandleRef pContext, IntPtr pOutput);

        /// <summary>
        /// Returns a pointer to an array of string pointers, zero when there is nothing, and writes
        /// the element count as a 32-bit int to the slot pnSize points at.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr del_fpGetConvertFileList(HandleRef pContext, IntPtr pnSize);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpGetStreamInfo(HandleRef pContext, IntPtr pInput, [Out] AutoDetectInfo pStreamInfo);

        /// <summary>
        /// The same summary object is used for filling (bFree false) and releasing (bFree true);
        /// between the two calls its element pointers refer to native memory.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpGetSummaryInfo(HandleRef pContext, IntPtr pInput, [Out] KVSummaryInfoEx pSummary, bool bFree);

        /// <summary>
        /// Returns the new context or zero, and writes an error code to the 4-byte pError slot,
        /// which InitExportSession reads whether or not a context came back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr del_fpInit(
                IntPtr pMemAllocator,
                [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Lorrono.API.Export.UTF8StringMarshaler")] string pszKeyViewDir,
                [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Lorrono.API.Export.UTF8StringMarshaler")] string pszDataFile,
                IntPtr pError,
                uint dWord);

        /// <summary>
        /// pStyles points at iStyles KVStyle records packed back to back. PrepareStyleMappings
        /// passes bCopy false and keeps the block allocated until after the conversion call
        /// returns.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool del_fpSetStyleMapping(HandleRef pContext, IntPtr pStyles, int iStyles, bool bCopy);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void del_fpShutDown(HandleRef pContext);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void del_void();

        #endregion

        #region kvexport_html KVHTMLSetHighlight Const Definition
        /// <summary>
        /// Config type codes sent as nType to KVHTMLConfig by the matching properties through
        /// SetConfigFlag; ValidateConfigOpType accepts each of them.
        /// </summary>
        public const int KVCFG_SETHIFIPDF = 0x0001;
        public const int KVCFG_SETTEXTROTATE = 0x0010;
        public const int KVCFG_BLANKPICTURE = 0x0800;
        #endregion

        #region KVHTML Export Specific Config Option Constants

        /// <summary>
        /// Used to sandwich invisible text over pictures in PDF conversion.
        /// </summary>
        public const int KVCFG_PDFINVISTEXTTOGGLE = 0x01000000;

        /// <summary>
        /// The transparency percent when invisible text is overlaid over images
        /// pictures in PDF conversion.
        /// </summary>
        public const int KVCFG_SETPDFINVISTEXTOPACITY = 0x02000000;

        /// <summary>
        /// When navigating table cells, hide extra table cells for all but the current row/column.
        /// </summary>
        public const int KVCFG_TABNAVIGATION = 0x20000000;

        /// <summary>
        /// Produces specific output geared more towards displaying SpreadSheets (not saving/managing/printing like other 'kind' of
        /// output).  Specify this option for an output directed towards a web-browser viewer-pane layout.
        /// </summary>
        public const int KVCFG_SS_PREVIEW = 0x40000000;

        #endregion

        #region Private Members
        /// <summary>
        /// Filled by KVHTMLGetInterfaceEx whenever InitExportSession builds a new context, so its
        /// delegates are the ones fetched alongside the current context.
        /// </summary>
        private KVHTMLInterfaceEx m_KVHTMLInterfaceEx;
        /// <summary>
        /// Wraps the native context pointer; a zero Handle means no context exists yet or Dispose
        /// has shut it down. Passing a HandleRef keeps this object reachable until each native call
        /// that receives it returns.
        /// </summary>
        private HandleRef m_exportCtx;
        /// <summary>
        /// Null means conversions and StartOOPSession pass IntPtr.Zero for templates. The object is
        /// converted to its native form at each call, so edits made to its fields after assignment
        /// still take effect at the next conversion.
        /// </summary>
        private HtmlTemplateInfo m_templateInfo;
        /// <summary>
        /// Also supplies the no-pictures flag read by both conversion paths and the charset used
        /// for style strings; null means no options structure and no-pictures false.
        /// </summary>
        private HtmlOptionInfo m_optionInfo;
        /// <summary>
        /// Shared by the [KVHTMLHeadingInfo] and [KVHTMLTOCOptions] INI sections; null means zero
        /// is passed for TOC creation options.
        /// </summary>
        private HtmlTOCOptionInfo m_tocOptionInfo;

        //
        // fields needed for StartOOPSession/EndOOPSession
        //
        private bool m_startedOOPSession;
        /// <summary>
        /// KVInputStream built by StartOOPSession in stream mode; it and its unmanaged copy in
        /// m_pKvInStreamOOP stay allocated across conversions until EndOOPSession frees both.
        /// </summary>
        private KVInputStream m_kvInStreamOOP;
        /// <summary>
        /// Unmanaged copy of m_kvInStreamOOP whose address was given to KVHTMLStartOOPSession; zero
        /// in file mode or when no session was started in stream mode.
        /// </summary>
        private IntPtr m_pKvInStreamOOP;
        #endregion

        #region Export DLL functions definition
        /// <summary>
        /// Fills the caller's KVHTMLInterfaceEx with the native entry points; InitExportSession
        /// calls it before any delegate in the table is used.
        /// </summary>
        [DllImport("kvhtml", EntryPoint = "KVHTMLGetInterfaceEx")]
        private static extern void KVHTMLGetInterfaceEx([Out] KVHTMLInterfaceEx pInterface);

        /// <summary>
        /// One of pInputStream and pFileName carries the input: file mode passes zero and
        /// m_inputFile, stream mode a marshalled KVInputStream and null. pPID and pError are 4-byte
        /// out slots; this class passes 0 for dwOptions and zero for both reserved pointers.
        /// </summary>
        [DllImport("kvhtml", EntryPoint = "KVHTMLStartOOPSession")]
        private static extern bool KVHTMLStartOOPSession(
                HandleRef pContext, 
                IntPtr pInputStream, 
                [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Lorrono.API.Export.UTF8StringMarshaler")] string pFileName, 
                IntPtr pTemplatesEx,
                IntPtr pOptionsEx, 
                IntPtr pTOCCreateOptions,
                IntPtr pPID, 
                IntPtr pError, 
                int dwOptions, 
                IntPtr pReserved1, 
                IntPtr pReserved2);

        /// <summary>
        /// Ends the session opened by KVHTMLStartOOPSession on the same context; bKeepServantAlive
        /// is forwarded unchanged from EndOOPSession.
        /// </summary>
        [DllImport("kvhtml", EntryPoint = "KVHTMLEndOOPSession")]
        private static extern bool KVHTMLEndOOPSession(
                HandleRef pContext,
                bool bKeepServantAlive, 
                IntPtr pError, 
                int dwOptions, 
                IntPtr pReserved1, 
                IntPtr pReserved2);

        /// <summary>
        /// Converts by file names, both sent as UTF-8. Used only when input and output are both
        /// files; inside an OOP session the input name is null and the template, option and TOC
        /// pointers are zero.
        /// </summary>
        [DllImport("kvhtml", EntryPoint = "KVHTMLConvertFile")]
        private static extern bool KVHTMLConvertFile(
                HandleRef pContext,
                IntPtr pCallingContext,
                [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Lorrono.API.Export.UTF8StringMarshaler")] string pInFileName,
                [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Lorrono.API.Export.UTF8StringMarshaler")] string pOutFileName,
                IntPtr pTemplatesEx,
                IntPtr pOptionsEx,
                IntPtr pCallbacksEx,
                IntPtr pTOCCreateOptions,
                bool bIndex,
                IntPtr pError);

        /// <summary>
        /// Takes the style sheet path and the reference name that ApplyExternalStyleSheet derives
        /// from it.
        /// </summary>
        [DllImport("kvhtml", EntryPoint = "KVHTMLSetStyleSheet")]
        private static extern bool KVHTMLSetStyleSheet(
                HandleRef pContext,
                [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Lorrono.API.Export.UTF8StringMarshaler")] string pszStyleSheetName,
                [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Lorrono.API.Export.UTF8StringMarshaler")] string pszRef);

        /// <summary>
        /// Reports its result as an ErrorCode return value rather than a bool plus an error slot;
        /// anything but KVERR_Success makes the Highlight setter throw.
        /// </summary>
        [DllImport("kvhtml", EntryPoint = "KVHTMLSetHighlight")]
        private static extern ErrorCode KVHTMLSetHighlight(
                HandleRef pContext,
                IntPtr pHLConfig, 
                IntPtr pReserved1, 
                IntPtr pReserved2);

        
        /// <summary>
        /// Single entry point for every option this class sets. Numeric and flag options carry
        /// their value in nValue with p zero; string and structure options pass 0 and a pointer to
        /// unmanaged data, which each caller frees as soon as the call returns.
        /// </summary>
        [DllImport("kvhtml", EntryPoint = "KVHTMLConfig")]
        private static extern ErrorCode KVHTMLConfig(
                HandleRef pContext,
                int nType, 
                int nValue, 
                IntPtr p);

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public HtmlExport()
        {
            // The constructor does no native work; the zero handle makes the first call that needs
            // a context run InitExportSession.
            m_exportCtx = new HandleRef(this, IntPtr.Zero);
            m_startedOOPSession = false;
            m_kvInStreamOOP = null;
            m_pKvInStreamOOP = IntPtr.Zero;
        }

        /// <summary>
        /// Dispose function
        /// </summary>
        public void Dispose()
        {
            // Only a live context is shut down, so repeated Dispose calls, and the finalizer after
            // an explicit Dispose, make no native call.
            if (m_exportCtx.Handle != IntPtr.Zero)
            {
                // Uses the table fetched by the same InitExportSession run that created this
                // context.
                m_KVHTMLInterfaceEx.fpShutDown(m_exportCtx);
                // Zeroing the handle lets the next call that runs InitExportSession build a fresh
                // context, so a disposed instance can still be used afterwards.
                m_exportCtx = new HandleRef(this, IntPtr.Zero);
                // The Extract helper was built with the old handle value, so it is dropped and
                // InitExtractAPI creates a new one against the next context.
                m_extractAPI = null;
            }
            // Suppressing finalization means the finalizer only runs for instances that were never
            // disposed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~HtmlExport()
        {
            // Calls the same Dispose, so an undisposed instance with a live context has it shut
            // down during finalization.
            Dispose();
        }

        /// <summary>
        /// Starts a conversion out-of-process session.
        /// </summary>
        /// <returns>Returns process id for the out-of-process conversion process</returns>
        public override long StartOOPSession()
        {                      
            // verify that input type is set
            AssertInput();

            // Initialize export session object if it is NULL
            InitExportSession();
            
            // Every unmanaged pointer starts at zero so the finally block frees only what was
            // allocated before an exception.
            IntPtr processIDPtr = IntPtr.Zero;
            IntPtr errorPtr = IntPtr.Zero;
            IntPtr templateInfoPtr = IntPtr.Zero;
            IntPtr optionInfoPtr = IntPtr.Zero;
            IntPtr tocOptionInfo = IntPtr.Zero;
            IntPtr pKvInStreamOOP = IntPtr.Zero;
            // Declared outside the try so finally can hand the managed TOC struct to
            // FreeKVHTMLTOCOptions.
            KVHTMLTOCOptions kvTOCCreateOptions = null;
            // Stays 0 unless the native call succeeds; a failure throws instead of returning 0.
            long returnProcessId = 0;

            // no-pic doe not apply to StartOOPSession (only use) 
            
            bool noPictures = false;

            //
            // The API code must be in a 'finally' block to make sure that allocated 
            // memory is freed in case a previous statement throws an exception.
            // 
            try
            {
                // Allocate unmanaged memory for ref parameters
                processIDPtr = Marshal.AllocHGlobal(4);             // pPID [out param]
                // Both out slots are 4 bytes because each is read back with ReadInt32.
                errorPtr = Marshal.AllocHGlobal(4);                 // pError [out param]

                // prepare params for KVHMTL that need to be in unmanaged memory
                if (m_templateInfo != null)
                {
                    // ToKVHTMLTemplateEx runs at this moment, so the template object's current
                    // fields are what the session receives. StructureToPtr with fDeleteOld false
                    // copies into fresh memory, allocating any marshalled strings, which
                    // DestroyStructure releases in finally.
                    KVHTMLTemplateEx kvTemplateInfo = m_templateInfo.ToKVHTMLTemplateEx();
                    templateInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(kvTemplateInfo));
                    Marshal.StructureToPtr(kvTemplateInfo, templateInfoPtr, false);
                }

                if (m_optionInfo != null)
                {
                    // Options are marshalled the same way; DestroyStructure with KVHTMLOptionsEx
                    // undoes the copy in finally.
                    KVHTMLOptionsEx kvOptionInfo = m_optionInfo.ToKVHTMLOptionsEx();
                    optionInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(kvOptionInfo));
                    Marshal.StructureToPtr(kvOptionInfo, optionInfoPtr, false);
                    noPictures = m_optionInfo.NoPictures;
                }

                if (m_tocOptionInfo != null)
                {
                    // The TOC struct is released differently from the other two:
                    // FreeKVHTMLTOCOptions on this managed copy, then FreeHGlobal on the block,
                    // rather than DestroyStructure.
                    kvTOCCreateOptions = m_tocOptionInfo.ToKVHTMLTOCOptions();
                    tocOptionInfo = Marshal.AllocHGlobal(Marshal.SizeOf(kvTOCCreateOptions));
                    Marshal.StructureToPtr(kvTOCCreateOptions, tocOptionInfo, false);
                }

                bool success = false;

                // The input mode decides whether the session receives a file name or a stream;
                // with any other mode no native call is made and success stays false, which leads
                // to the failure branch.
                if (m_inputMethod == KVExportMode.FILE)
                {
                    success = KVHTMLStartOOPSession(m_exportCtx,
                                IntPtr.Zero,
                                m_inputFile,
                                templateInfoPtr,
                                optionInfoPtr,
                                tocOptionInfo,
                                processIDPtr,
                                errorPtr,
                                0,
                                IntPtr.Zero,
                                IntPtr.Zero);

                }
                else if (m_inputMethod == KVExportMode.STREAM)
                {
                    // This wrapper is stored in a field instead of being freed in finally;
                    // EndOOPSession releases it and its unmanaged copy.
                    m_kvInStreamOOP = m_streamIO.KVInputStreamCreate(m_inputStream);
               
                    pKvInStreamOOP = Marshal.AllocHGlobal(Marshal.SizeOf(m_kvInStreamOOP));
                    Marshal.StructureToPtr(m_kvInStreamOOP, pKvInStreamOOP, false);

                    // The stream copy is passed and the file name is null, the reverse of file
                    // mode.
                    success = KVHTMLStartOOPSession(m_exportCtx,
                                pKvInStreamOOP,
                                null,
                                templateInfoPtr,
                                optionInfoPtr,
                                tocOptionInfo,
                                processIDPtr,
                                errorPtr,
                                0,
                                IntPtr.Zero,
                                IntPtr.Zero);

                    // The unmanaged copy is recorded in the field only after the native call
                    // returns.
                    m_pKvInStreamOOP = pKvInStreamOOP;
                }

                if (!success)
                {
                    // The error slot is read only on failure and thrown as an ExportException
                    // carrying the same code in its message and its code property.
                    ErrorCode errorCode = (ErrorCode)Marshal.ReadInt32(errorPtr);
                    throw new ExportException("Export Error: Start OOP Session Failed. " + errorCode, errorCode);
                }

                // The 32-bit process id is widened to long for the return value.
                returnProcessId = Marshal.ReadInt32(processIDPtr);
            }
            finally
            {
                // Finalize and Free up the memory
                if (processIDPtr != IntPtr.Zero) Marshal.FreeHGlobal(processIDPtr);
                // finally runs on success and on failure, so template, option and TOC memory is
                // released whether or not the session started; only the stream wrapper is kept for
                // the session.
                if (errorPtr != IntPtr.Zero) Marshal.FreeHGlobal(errorPtr);

                if (templateInfoPtr != IntPtr.Zero)
                {
                    // DestroyStructure releases memory held by the struct's marshalled fields
                    // before FreeHGlobal frees the block itself; the reverse order would read a
                    // freed block.
                    Marshal.DestroyStructure(templateInfoPtr, typeof(KVHTMLTemplateEx));
                    Marshal.FreeHGlobal(templateInfoPtr);
                }

                if (optionInfoPtr != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(optionInfoPtr, typeof(KVHTMLOptionsEx));
                    Marshal.FreeHGlobal(optionInfoPtr);
                }
                if (tocOptionInfo != IntPtr.Zero)
                {
                    // The managed copy built above is what gets freed here, matching the
                    // conversion that allocated it.
                    HtmlTOCOptionInfo.FreeKVHTMLTOCOptions(kvTOCCreateOptions);
                    Marshal.FreeHGlobal(tocOptionInfo);
                }
            }

            // Set only when nothing threw, so a failed start leaves ConvertTo on the in-process
            // path.
            m_startedOOPSession = true;

            return returnProcessId;
        }

        /// <summary>
        /// Stops an out-of-process session.
        /// </summary>
        public override void EndOOPSession(bool bKeepServantAlive)
        {
            // Only the error slot is allocated here; it is freed in finally whether or not the
            // call succeeds.
            IntPtr errorPtr = IntPtr.Zero;

            //
            // The API code must be in a 'finally' block to make sure that allocated 
            // memory is freed up in case a statement throws an exception.
            // 
            try
            {
                // Allocate unmanaged memory for ref parameters
                errorPtr = Marshal.AllocHGlobal(4);                  // dwWord [out param]

                // Extra options and both reserved pointers are passed as 0 and zero.
                if (!KVHTMLEndOOPSession(m_exportCtx, bKeepServantAlive, errorPtr, 0, IntPtr.Zero, IntPtr.Zero))
                {
                    // The code from the slot goes into both the message and the exception.
                    ErrorCode errorCode = (ErrorCode)Marshal.ReadInt32(errorPtr);
                    throw new ExportException("Export Error: Stop OOP Session Failed. " + errorCode, errorCode);
                }

                // The stream wrapper is freed only after the native session has ended
                // successfully; a failure throws first and leaves both fields and the session flag
                // unchanged.
                if (m_kvInStreamOOP != null)
                { 
                    m_streamIO.KVInputStreamFree(m_kvInStreamOOP);
                    m_kvInStreamOOP = null;
                }
                if (m_pKvInStreamOOP != IntPtr.Zero)
                {
                    // Zeroing the field makes a second EndOOPSession skip this release.
                    Marshal.FreeHGlobal(m_pKvInStreamOOP);
                    m_pKvInStreamOOP = IntPtr.Zero;
                }
            }

            finally
            {
                if (errorPtr != IntPtr.Zero) Marshal.FreeHGlobal(errorPtr);
            }

            // Cleared only on success, so after a failed end ConvertTo keeps using the OOP path.
            m_startedOOPSession = false;
        }

        /// <summary>
        /// Shuts down the Export session and releases all allocated resources.
        /// </summary>
        public override void ShutdownExport()
        {
            // Same as Dispose, including that a later call recreates the context.
            Dispose();
        }

        /// <summary>
        /// Convert input to output filter to stream (input file/stream to output stream)
        /// </summary>
        public override void ConvertTo(System.IO.Stream outStream)
        {
            // verify that input type is set
            AssertInput();
            InitExportSession();

            // After StartOOPSession, m_startedOOPSession sends the call to ConvertInputToHTMLOOP,
            // which passes no input, template, option or TOC data; otherwise the full in-process
            // path prepares everything per call. The input mode goes along unchanged, the output
            // mode is STREAM and outFile is null.
            if (m_startedOOPSession)
            {
                ConvertInputToHTMLOOP(m_inputMethod, KVExportMode.STREAM, null, outStream);
            }
            else
            {
                ConvertInputToHTML(m_inputMethod, KVExportMode.STREAM, null, outStream);
            }
        }

        /// <summary>
        /// Convert input to output filter to file (input file/stream to output file)
        /// </summary>
        public override void ConvertTo(string outFile)
        {
            // verify that input type is set
            AssertInput();
            InitExportSession();

            if (m_startedOOPSession)
            {
                // Same choice for file output; outStream is null, and either target method rejects
                // a null or empty outFile with KVERR_badOutputType.
                ConvertInputToHTMLOOP(m_inputMethod, KVExportMode.FILE, outFile, null);
            }
            else
            {
                ConvertInputToHTML(m_inputMethod, KVExportMode.FILE, outFile, null);
            }
        }

        /// <summary>
        /// Convert to prtFmt from input file to output file 
        /// </summary>
        public override void Convert(string inFile, string outFile)
        {
            // Each Convert overload sets the input and then runs the matching ConvertTo, so the
            // input check, session start and OOP routing there all apply.
            SetInputSource(inFile);
            ConvertTo(outFile);
        }

        /// <summary>
        /// Convert to format from input file to output stream  
        /// </summary>
        public override void Convert(string inFile, System.IO.Stream outStream)
        {
            SetInputSource(inFile);
            ConvertTo(outStream);
        }

        /// <summary>
        /// Convert to format from input stream to output file   
        /// </summary>
        public override void Convert(System.IO.Stream inStream, string outFile)
        {
            // Stream input to file output; in-process this is the pair for which
            // ConvertInputToHTML opens the output itself with FileMode.Create.
            SetInputSource(inStream);
            ConvertTo(outFile);
        }

        /// <summary>
        /// Convert to format from input stream to output stream
        /// </summary>
        public override void Convert(System.IO.Stream inStream, System.IO.Stream outStream)
        {
            SetInputSource(inStream);
            ConvertTo(outStream);
        }

        /// <summary>
        /// Convert to format and return the list of genenrated files
        /// </summary>
        public override List<string> GetConvertFileList()
        {
            // Initialize export session object if it is NULL
            InitExportSession();

            // Stays null when the native side returns no array; it is replaced by an empty list
            // below, so callers always get a list.
            List<string> convFileList = null;

            IntPtr nSizePtr = IntPtr.Zero;

            try
            {
                // 4-byte slot for the count written by the native call.
                nSizePtr = Marshal.AllocHGlobal(4);       // *nSize
                // Takes only the context, so no input check is made before it.
                IntPtr returnFileNameArray = m_KVHTMLInterfaceEx.fpGetConvertFileList(m_exportCtx, nSizePtr);
                if (returnFileNameArray != IntPtr.Zero)
                {
                    // Get the number of strings returned first
                    int retNumOfStrings = Marshal.ReadInt32(nSizePtr);
                    // The list is pre-sized to the reported count; a zero count yields an empty
                    // list.
                    convFileList = new List<string>(retNumOfStrings);
                    Int32 i;
                    // Each element is a pointer-sized slot, so on a 64-bit process the third
                    // name's pointer is read at offset 2 * 8 = 16. Names are decoded as ANSI text
                    // up to the first zero byte, not as UTF-8.
                    for (i = 0; i < retNumOfStrings; i++)
                    {
                        // get the element pointer
                        IntPtr returnFile = Marshal.ReadIntPtr(returnFileNameArray, (IntPtr.Size * i));
                        // convert to a C# string
                        string convertedFile = Marshal.PtrToStringAnsi(returnFile);
                        convFileList.Add(convertedFile);
                    }
                }
            }
            finally
            {
                // The count slot is freed in every case; the returned array itself is not freed by
                // this method.
                if (nSizePtr != IntPtr.Zero) Marshal.FreeHGlobal(nSizePtr);
            }

            // Null here means the native side returned no array, which the caller sees as an empty
            // list.
            if (convFileList == null)
            {
                convFileList = new List<string>(0);
            }

            return convFileList;
        }

        /// <summary>
        /// Gets auto-detect information.
        /// </summary>
        public override AutoDetectInfo GetAutoDetectInfo()
        {
            // The input check and context setup come first, as in ConvertTo.
            AssertInput();
            InitExportSession();

            KVInputStream kvInput = null;
            IntPtr pKvInput = IntPtr.Zero;
            // Only file mode opens a FileStream, closed in finally; in stream mode m_inputStream
            // is wrapped but not closed here.
            FileStream pSrcStream = null;

            // Created before the call and returned as filled, or replaced by null when the native
            // side reports failure.
            AutoDetectInfo autoDetectInfo = new AutoDetectInfo();

            try
            {
                // With a mode other than FILE or STREAM no wrapper is built and pKvInput stays
                // zero when passed to fpGetStreamInfo.
                if (m_inputMethod == KVExportMode.FILE)
                {
                    //Open the source file
                    pSrcStream = new FileStream(m_inputFile, FileMode.Open, FileAccess.Read);

                    // The native call receives the unmanaged copy of this wrapper, not the managed
                    // object.
                    kvInput = m_streamIO.KVInputStreamCreate(pSrcStream);
                    pKvInput = Marshal.AllocHGlobal(Marshal.SizeOf(kvInput));
                    Marshal.StructureToPtr(kvInput, pKvInput, false);
                }
                else if (m_inputMethod == KVExportMode.STREAM)
                {
                    kvInput = m_streamIO.KVInputStreamCreate(m_inputStream);
                    pKvInput = Marshal.AllocHGlobal(Marshal.SizeOf(kvInput));
                    Marshal.StructureToPtr(kvInput, pKvInput, false);
                }

                // Failure becomes a null result rather than an exception, so callers must check
                // for null.
                if (!m_KVHTMLInterfaceEx.fpGetStreamInfo(m_exportCtx, pKvInput, autoDetectInfo))
                {
                    autoDetectInfo = null;
                }

            }
            finally
            {
                // Release order is wrapper, its unmanaged copy, then the file, each guarded so an
                // early exception frees only what exists.
                if (kvInput != null) m_streamIO.KVInputStreamFree(kvInput);
                if (pKvInput != IntPtr.Zero) Marshal.FreeHGlobal(pKvInput);
                if (pSrcStream != null) pSrcStream.Close();
            }

            return autoDetectInfo;
        }

        /// <summary>
        /// Gets the input summary information.
        /// </summary>
        public override List<SummaryInfoElement> GetSummaryInfo()
        {
            // Same input and context preparation as GetAutoDetectInfo.
            AssertInput();
            InitExportSession();

            KVInputStream kvInput = null;
            IntPtr pKvInput = IntPtr.Zero;
            FileStream pSrcStream = null;

            // Filled by fpGetSummaryInfo: nElem counts the records and pElem points at them in
            // native memory, packed back to back.
            KVSummaryInfoEx summaryInfoEx = new KVSummaryInfoEx();

            try
            {
                if (m_inputMethod == KVExportMode.FILE)
                {
                    //Open the source file
                    pSrcStream = new FileStream(m_inputFile, FileMode.Open, FileAccess.Read);

                    kvInput = m_streamIO.KVInputStreamCreate(pSrcStream);
                    pKvInput = Marshal.AllocHGlobal(Marshal.SizeOf(kvInput));
                    Marshal.StructureToPtr(kvInput, pKvInput, false);
                }
                else if (m_inputMethod == KVExportMode.STREAM)
                {
                    kvInput = m_streamIO.KVInputStreamCreate(m_inputStream);
                    pKvInput = Marshal.AllocHGlobal(Marshal.SizeOf(kvInput));
                    Marshal.StructureToPtr(kvInput, pKvInput, false);
                }

                // bFree false asks for the fill; the matching release with bFree true happens
                // after parsing.
                if (!m_KVHTMLInterfaceEx.fpGetSummaryInfo(m_exportCtx, pKvInput, summaryInfoEx, false))
                {
                    // With a null structure no parsing or release happens and an empty list is
                    // returned.
                    summaryInfoEx = null;
                }

            }
            finally
            {
                // Input resources are released before parsing begins; parsing reads only the
                // native summary memory.
                if (kvInput != null) m_streamIO.KVInputStreamFree(kvInput);
                if (pKvInput != IntPtr.Zero) Marshal.FreeHGlobal(pKvInput);
                if (pSrcStream != null) pSrcStream.Close();
            }

            // Always returned, empty when the native call fails.
            List<SummaryInfoElement> summaryInfo = new List<SummaryInfoElement>();
         
            if (summaryInfoEx != null)
            {
                // Parsing is wrapped so that finally hands the structure back with bFree true even
                // if an element throws.
                try
                {
                    // Now go through
                    for (int i = 0; i < summaryInfoEx.nElem; i++)
                    {
                        KVSumInfoElemEx sum = new KVSumInfoElemEx();
                        // Records are stepped by the marshalled size of KVSumInfoElemEx: with a
                        // 24-byte record, record 2 starts 48 bytes after pElem. ToInt64 keeps the
                        // address arithmetic in 64 bits on any platform.
                        IntPtr sumPtr = new System.IntPtr(summaryInfoEx.pElem.ToInt64() + (i * Marshal.SizeOf(sum)));
                        sum = (KVSumInfoElemEx)Marshal.PtrToStructure(sumPtr, typeof(KVSumInfoElemEx));
                        
                        // Invalid records are skipped, so every element in the result has IsValid
                        // true and the result can be shorter than nElem.
                        if ( sum.isValid == 0 )
                        {
                            continue;
                        }

                        SummaryInfoElement sumInfoElement = new SummaryInfoElement();

                        sumInfoElement.IsValid = (sum.isValid == 0) ? false : true;
                        // type is cast without a range check; a value that matches no case below
                        // still yields an element with only IsValid, type and name set.
                        sumInfoElement.SumInfoType = (SummaryInfoType)sum.type;
                        sumInfoElement.ElementName = sum.pcType;

                        switch ((SummaryInfoType)sum.type)
                        {
                            case SummaryInfoType.KV_String:
                                {
                                    // Copies bytes one by one up to the first zero byte: for two
                                    // non-zero bytes followed by zero, both are written and the
                                    // loop stops when j reaches 3. The 32 is only the initial
                                    // capacity, not a limit.
                                    MemoryStream ms = new MemoryStream(32);
                                    byte data1 = Marshal.ReadByte(sum.data);
                                    for (int j = 1; data1 != 0; j++)
                                    {
                                        ms.WriteByte(data1);
                                        data1 = Marshal.ReadByte(sum.data, j);
                                    }
                                    sumInfoElement.DataByteArray = ms.ToArray();
                                    // Data decodes the same zero-terminated bytes as ANSI text, so
                                    // Data and DataByteArray describe the same string.
                                    sumInfoElement.Data = Marshal.PtrToStringAnsi(sum.data);
                                }
                                break;
                            case SummaryInfoType.KV_Int4:
                                // Here the data field itself carries the number instead of
                                // pointing at it; the cast narrows it to 32 bits.
                                sumInfoElement.DataInt4 = (Int32)(sum.data).ToInt64();
                                break;
                            // Eight bytes are read from the data pointer. BitConverter stores them
                            // in machine byte order, and DateTime.FromFileTime converts to local
                            // time and throws for values outside the FILETIME range, which the
                            // catch below turns into an early end of parsing.
                            case SummaryInfoType.KV_DateTime:
                                {
                                    // Really, we get the date time as Windows FILETIME format (long 100-nanosecond units)
                                    // However, there is one exception to this:  the 'Software time' metadata is simply and int
                                    // where the value is the time taken to create the document in nanoseconds.
                                    Int64 val64 = Marshal.ReadInt64(sum.data);
                                    // Fill up the bytearr in that case
                                    sumInfoElement.DataByteArray = BitConverter.GetBytes(val64);
                                    // Now convert to a DateTime object
                                    DateTime dt = DateTime.FromFileTime(val64);
                                    sumInfoElement.DataDateTime = dt;

                                    // Now if this is 'software time' we need to fix-up the string representation 
                                    if (i == 9)
                                    {
                                        // i is the native record index, counting skipped records,
                                        // so the minutes form is chosen by position, not by name.
                                        // Division by 10 * 1000 * 1000 * 60 = 600,000,000
                                        // truncates: a stored 1,500,000,000 becomes 2, shown as '2
                                        // Minutes'. The DataDateTime set above is kept for this
                                        // entry too.
                                        val64 /= (10 * 1000 * 1000 * 60); 	// mins
                                        sumInfoElement.Data = val64 + " Minutes";
                                        // DataIEEE8 receives the same truncated count, 2 in that
                                        // example.
                                        sumInfoElement.DataIEEE8 = val64;
                                    }
                                    else
                                    {
                                        // The fixed pattern and en-US culture keep day and month
                                        // names in English whatever the machine's culture is.
                                        sumInfoElement.Data = dt.ToString("ddd MMM dd HH:mm:ss yyyy", CultureInfo.CreateSpecificCulture("en-US"));
                                    }
                                }
                                break;
                            // Clipboard data is not read; the element is added with empty Data.
                            case SummaryInfoType.KV_ClipBoard:
                                // Ignore
                                sumInfoElement.Data = "";
                                break;
                            case SummaryInfoType.KV_Bool:
                                {
                                    // A non-zero data field means true; here too the field holds
                                    // the value rather than an address.
                                    bool val = ((sum.data != IntPtr.Zero) ? true : false);
                                    sumInfoElement.DataBool = val;
                                }
                                break;
                            case SummaryInfoType.KV_Unicode:
                                {
                                    // For Unicode we need to read 2-bytes at a time to check for the value because therer
                                    // is a chance we can have 00 00 later in whatever the display text maybe.
                                    MemoryStream ms = new MemoryStream(32);
                                    // Byte pairs are read until an aligned 00 00 pair, so a zero
                                    // high byte inside a UTF-16 character does not end the string:
                                    // bytes 41 00 42 00 00 00 yield a 4-byte DataByteArray.
                                    byte data1 = Marshal.ReadByte(sum.data);
                                    byte data2 = Marshal.ReadByte(sum.data, 1);
                                    for (int i1 = 2; data1 != 0 || data2 != 0; i1 += 2)
                                    {
                                        ms.WriteByte(data1);
                                        ms.WriteByte(data2);
                                        data1 = Marshal.ReadByte(sum.data, i1);
                                        data2 = Marshal.ReadByte(sum.data, i1 + 1);
                                    }
                                    sumInfoElement.DataByteArray = ms.ToArray();
                                    // PtrToStringUni stops at the same 16-bit zero, so Data holds
                                    // exactly the characters of those bytes.
                                    sumInfoElement.Data = Marshal.PtrToStringUni(sum.data);
                                }
                                break;
                            case SummaryInfoType.KV_IEEE8:
                                {
                                    // The eight bytes are the bit pattern of a double and are
                                    // reinterpreted as one, not converted as an integer.
                                    Int64 val64 = Marshal.ReadInt64(sum.data);
                                    sumInfoElement.DataIEEE8 = BitConverter.Int64BitsToDouble(val64);
                                }
                                break;
                            // Other types are added with empty Data, like clipboard entries.
                            case SummaryInfoType.KV_Other:
                                // Ignore
                                sumInfoElement.Data = "";
                                break;
                        }

                        // Every record that passed the validity check is added, including those
                        // whose type matched no case.
                        summaryInfo.Add(sumInfoElement);
                    }        

                }
                catch (Exception e)
                {
                    // Any exception while parsing, such as a date out of range or a bad pointer
                    // read, ends the loop; elements already added are still returned, and the
                    // message goes to the console rather than to the caller.
                    Console.WriteLine(e.Message + "\n" + e.StackTrace);
                }
                finally
                {
                    // The input argument is zero because only the summary is released; this runs
                    // even when parsing threw, and pElem must not be read after it.
                    m_KVHTMLInterfaceEx.fpGetSummaryInfo(m_exportCtx, IntPtr.Zero, summaryInfoEx, true);
                }
            }

            return summaryInfo;
        }

        #region HTML-Specific Config Option Properties

        /// <summary>
        /// HTML Template Information (Get/Set).
        /// </summary>
        public HtmlTemplateInfo TemplateInfo
        {
            // The setter only stores the object; nothing reaches the native side until a
            // conversion or StartOOPSession converts it.
            set
            {
                m_templateInfo = value;
            }
            get
            {
                return m_templateInfo;
            }
        }

        /// <summary>
        /// HTML Output Information (Get/Set).
        /// </summary>
        public HtmlOptionInfo OptionInfo
        {
            set
            {
                // NoPictures and the output charset used for style encoding are read from this
                // object at conversion time.
                m_optionInfo = value;
            }
            get
            {
                return m_optionInfo;
            }
        }

        /// <summary>
        /// HTML TOC Options Information (Get/Set).
        /// </summary>
        public HtmlTOCOptionInfo TOCOptionInfo
        {
            set
            {
                // One object serves both heading and TOC settings; ProcessIniFile may also create
                // it.
                m_tocOptionInfo = value;
            }
            get
            {
                return m_tocOptionInfo;
            }
        }

        /// <summary>
        /// Sets HTML output highlight information.
        /// </summary>
        public HtmlHighlight Highlight
        {
            // Unlike the stored option objects, a highlight is sent to the context at once, so the
            // context is created first; there is no getter, and null only ensures the context
            // exists.
            set
            {
                // Initialize export session object if it is NULL
                InitExportSession();

                if ( value != null )
                {
                    IntPtr highlightPtr = IntPtr.Zero;
                    KVHTMLHighlight kvHighlight = null;                   

                    try
                    {
                        // The managed struct is built, copied to unmanaged memory and sent; both
                        // forms are released in finally, FreeKVHTMLHighlight on the managed struct
                        // and DestroyStructure plus FreeHGlobal on the copy.
                        kvHighlight = value.ToKVHTMLHighlight();
                        highlightPtr = Marshal.AllocHGlobal(Marshal.SizeOf(kvHighlight));
                        Marshal.StructureToPtr(kvHighlight, highlightPtr, false);

                        ErrorCode retErr = KVHTMLSetHighlight(m_exportCtx, highlightPtr, IntPtr.Zero, IntPtr.Zero);

                        // The error is reported both as its number and its name.
                        if (retErr != ErrorCode.KVERR_Success)
                        {
                            throw new ExportException("Export Error: KVHTMLSetHighlight returned error code = " 
                                + (int)retErr + " " + retErr, retErr);
                        }
                        
                    }
                    finally
                    {
                        // Each release is guarded, so a throw inside ToKVHTMLHighlight or during
                        // marshalling frees only what exists.
                        if (kvHighlight != null) HtmlHighlight.FreeKVHTMLHighlight(kvHighlight);
                        if (highlightPtr != IntPtr.Zero)
                        {
                            Marshal.DestroyStructure(highlightPtr, typeof(KVHTMLHighlight));
                            Marshal.FreeHGlobal(highlightPtr);
                        }
                    }
                }
            }
        }

        // Config Property

        /// <summary>
        /// Sets a flag to render the PDF output in high quality.
        /// </summary>
        public bool PDFHifi
        {
            // Write-only: the value goes straight to the native context as 1 or 0 and is not kept
            // on this object. SetConfigFlag creates the context if needed and reports failure as
            // false, which becomes this exception.
            set
            {
                if (!SetConfigFlag(KVCFG_SETHIFIPDF, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_SETHIFIPDF.");
                }
            }
        }

        /// <summary>
        /// Suppresses print image for TOC header (<DIV> is printed instead HTML print image in front of the TOC
        /// header text).
        /// </summary>
        public bool SuppressTOCPrintImage
        {
            set
            {
                // Same write-only flag pattern as PDFHifi, with its own option code.
                if (!SetConfigFlag(KVCFG_SUPPRESSTOCPRINTIMAGE, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_SUPPRESSTOCPRINTIMAGE.");
                }
            }
        }

        /// <summary>
        /// Sets a flag to render the PDF rotated text.
        /// </summary>
        public bool TextRotate
        {
            set
            {
                // Same pattern; nothing is stored, so reading the setting back is not possible.
                if (!SetConfigFlag(KVCFG_SETTEXTROTATE, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_SETTEXTROTATE.");
                }
            }
        }

        /// <summary>
        /// Sets a Temp directory for temporary files.
        /// </summary>
        public string TempDirectory
        {
            set
            {
                // Initialize export session object if it is NULL
                InitExportSession();

                // InitExportSession throws if it cannot make a context, so the handle check always
                // passes here; a null value is ignored without a native call.
                if (m_exportCtx.Handle != IntPtr.Zero && value != null)
                {
                    IntPtr tempDirPtr = IntPtr.Zero;
                    try
                    {
                        // The buffer is sized from the UTF-8 byte count plus one terminator:
                        // 'C:\temp' is 7 bytes, so 8 are allocated and byte 7 is set to zero. A
                        // character such as 'é' takes 2 bytes, which is why the string length
                        // cannot size the buffer.
                        byte[] tempDirAry = Encoding.UTF8.GetBytes(value);
                        tempDirPtr = Marshal.AllocHGlobal(tempDirAry.Length + 1);
                        Marshal.Copy(tempDirAry, 0, tempDirPtr, tempDirAry.Length);
                        Marshal.WriteByte(tempDirPtr, tempDirAry.Length, 0);    // Make it NULL
                        // String options travel in p with nValue 0.
                        ErrorCode retCode = KVHTMLConfig(m_exportCtx, KVCFG_SETTEMPDIRECTORY, 0, tempDirPtr);
                        if (retCode != ErrorCode.KVERR_Success)
                        {
                            throw new ExportException("Failed to set flag CFG_SETTEMPDIRECTORY.");
                        }
                    }
                    finally
                    {
                        // The buffer is freed as soon as KVHTMLConfig returns, on success or
                        // failure.
                        if (tempDirPtr != IntPtr.Zero) Marshal.FreeHGlobal(tempDirPtr);
                    }
                }
            }
        }

        /// <summary>
        /// Sets xml config info. Info contains an array of xml config 
        /// element/tag/param name/param numeric value KVP structures
        /// </summary>
        public XMLConfigSet[] XMLConfigInfo
        {
            set
            {
                // Initialize export session object if it is NULL
                InitExportSession();

                // Each array element is marshalled and sent in its own KVHTMLConfig call; a
                // failure throws in the middle of the loop, and elements already sent stay
                // applied. An empty array sends nothing.
                if (m_exportCtx.Handle != IntPtr.Zero && value != null)
                {
                    foreach (XMLConfigSet cfgSet in value)
                    {
                        IntPtr xmlCfgSetPtr = IntPtr.Zero;  
                        try
                        {
                            // Marshal.SizeOf and StructureToPtr need XMLConfigSet to have a
                            // marshalable layout; each copy is destroyed and freed before the next
                            // element is handled.
                            xmlCfgSetPtr = Marshal.AllocHGlobal(Marshal.SizeOf(cfgSet));
                            Marshal.StructureToPtr(cfgSet, xmlCfgSetPtr, false);
                            ErrorCode retCode = KVHTMLConfig(m_exportCtx, KVCFG_SETXMLCONFIGINFO, 0, xmlCfgSetPtr);
                            if (retCode != ErrorCode.KVERR_Success)
                            {
                                throw new ExportException("Failed to set flag CFG_SETXMLCONFIGINFO.");
                            }
                        }
                        finally
                        {
                            if (xmlCfgSetPtr != IntPtr.Zero)
                            {
                                Marshal.DestroyStructure(xmlCfgSetPtr, typeof(XMLConfigSet));
                                Marshal.FreeHGlobal(xmlCfgSetPtr);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the order in which a PDF document is parsed (0 to 3).
        /// </summary>
        public int PDFLogicalOrder
        {
            set
            {
                // Values 0 to 3 are accepted; -1 or 4 throw before any native call.
                if (value < 0 || value > 3)
                {
                    throw new ExportException("Invalid order flag.");
                }
                // The order number itself goes in nValue, not a 1 or 0.
                if (!SetConfigFlag(KVCFG_LOGICALPDF, value))
                {
                    throw new ExportException("Failed to set flag CFG_LOGICALPDF.");
                }
            }
        }

        /// <summary>
        /// Sets a flag for handling DOCX soft hyphen character code 0x1F.
        /// </summary>
        public bool DeleteSoftHyphen
        {
            set
            {
                // Same write-only pattern; the value becomes 1 or 0.
                if (!SetConfigFlag(KVCFG_DELSOFTHYPHEN, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_DELSOFTHYPHEN.");
                }
            }
        }

        /// <summary>
        /// Sets a flag for showing deleted text as revision mark in the output.
        /// </summary>
        public bool ShowDeletedText
        {
            set
            {
                // This option is also driven by IncludeRevisionMark and ExcludeRevisonMark below.
                if (!SetConfigFlag(KVCFG_INCLREVISIONMARK, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_INCLREVISIONMARK.");
                }
            }
        }

        /// <summary>
        /// Sets a flag to include revision mark in the output.
        /// </summary>
        public void IncludeRevisionMark()
        {
            // IncludeRevisionMark and ExcludeRevisonMark are shorthands for setting
            // ShowDeletedText to true and false, and throw the same exception on failure.
            ShowDeletedText = true;
        }

        /// <summary>
        /// Sets a flag to exclude revision mark in the output.
        /// </summary>
        public void ExcludeRevisonMark()
        {
            ShowDeletedText = false;
        }

        /// <summary>
        /// Replaces all pictures/images in the output with blank pictures/images.
        /// </summary>
        public bool BlankPicture
        {
            set
            {
                // Sent as 1 or 0 with the code KVCFG_BLANKPICTURE declared in this class.
                if (!SetConfigFlag(KVCFG_BLANKPICTURE, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_BLANKPICTURE.");
                }
            }
        }

        /// <summary>
        /// Ignores comments in WP files.
        /// </summary>
        public bool WPNoComments
        {
            set
            {
                // The WP options share one pattern: one native call each, value 1 or 0, nothing
                // stored on the object.
                if (!SetConfigFlag(KVCFG_WP_NOCOMMENTS, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_WP_NOCOMMENTS.");
                }
            }
        }

        /// <summary>
        /// Shows invisible text in WP files.
        /// </summary>
        public bool WPShowHiddenText
        {
            set
            {
                if (!SetConfigFlag(KVCFG_WP_SHOWHIDDENTEXT, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_WP_SHOWHIDDENTEXT.");
                }
            }
        }

        /// <summary>
        /// Renders date stamp as a field code in WP files.
        /// </summary>
        public bool WPShowDateFieldCode
        {
            set
            {
                // Same pattern; the exception text names the option that failed.
                if (!SetConfigFlag(KVCFG_WP_SHOWDATEFIELDCODE, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_WP_SHOWDATEFIELDCODE.");
                }
            }
        }

        /// <summary>
        /// Renders file name stamp in a field code in WP files.
        /// </summary>
        public bool WPShowFileNameFieldCode
        {
            set
            {
                if (!SetConfigFlag(KVCFG_WP_SHOWFILENAMEFIELDCODE, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_WP_SHOWFILENAMEFIELDCODE.");
                }
            }
        }

        /// <summary>
        /// Sets the all the info in the Spreadsheet as hidden data (beween html comments
        /// that is <!--beg--><!--end-->.
        /// </summary>
        public bool SSShowHiddenInfo
        {
            set
            {
                // The SS options likewise go one by one to KVHTMLConfig as 1 or 0.
                if (!SetConfigFlag(KVCFG_SS_SHOWHIDDENINFOR, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_SS_SHOWHIDDENINFOR.");
                }
            }
        }


        /// <summary>
        /// Gets all user comments in the Spreadsheet.
        /// </summary>
        public bool SSShowComments
        {
            set
            {
                if (!SetConfigFlag(KVCFG_SS_SHOWCOMMENTS, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_SS_SHOWCOMMENTS.");
                }
            }
        }

        /// <summary>
        /// Gives the underlying formula of each calculated cell in the Spreadsheet.
        /// </summary>
        public bool SSShowFormula
        {
            set
            {
                if (!SetConfigFlag(KVCFG_SS_SHOWFORMULA, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_SS_SHOWFORMULA.");
                }
            }
        }
        
        /// <summary>
        /// Hides hidden slides in Presentation.
        /// </summary>
        public bool PGHideHiddenSlide
        {
            set
            {
                // The PG options follow the same pattern; each assignment is one native call.
                if (!SetConfigFlag(KVCFG_PG_HIDEHIDDENSLIDE, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_PG_HIDEHIDDENSLIDE.");
                }
            }
        }

        /// <summary>
        /// Hides Comments un Presentation.
        /// </summary>
        public bool PGHideComment
        {
            set
            {
                if (!SetConfigFlag(KVCFG_PG_HIDECOMMENT, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_PG_HIDECOMMENT.");
                }
            }
        }

        /// <summary>
        /// Gets all the Comments for each/all Slides in the Presentation.
        /// Comments are shown instead of the content of each slide.
        /// </summary>
        public bool PGShowCommentsSlide
        {
            set
            {
                if (!SetConfigFlag(KVCFG_PG_SHOWCOMMENTSSLIDE, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_PG_SHOWCOMMENTSSLIDE.");
                }
            }
        }

        /// <summary>
        /// Gets all the Notes for each/all Slides in the Presentation.  Notes are always in a
        /// hidden comment, i.e. between "<!--beg--><!--end-->" html comments.
        /// </summary>
        public bool PGShowSlideNotes
        {
            set
            {
                if (!SetConfigFlag(KVCFG_PG_SHOWSLIDENOTES, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_PG_SHOWSLIDENOTES.");
                }
            }
        }


        /// <summary>
        /// Sets the password for password protected files.
        /// </summary>
        public string Password
        {
            set
            {
                // Initialize export session object if it is NULL
                InitExportSession();

                // Same UTF-8, zero-terminated encoding as TempDirectory; a null password is
                // ignored and sends nothing.
                if (m_exportCtx.Handle != IntPtr.Zero && value != null)
                {
                    IntPtr pwPtr = IntPtr.Zero;
                    try
                    {
                        byte[] pwAry = Encoding.UTF8.GetBytes(value);
                        pwPtr = Marshal.AllocHGlobal(pwAry.Length + 1);
                        Marshal.Copy(pwAry, 0, pwPtr, pwAry.Length);
                        Marshal.WriteByte(pwPtr, pwAry.Length, 0);    // Make it NULL
                        // Sent with KVCFG_SETPASSWORD in nType and the string in p.
                        ErrorCode retCode = KVHTMLConfig(m_exportCtx, KVCFG_SETPASSWORD, 0, pwPtr);
                        if (retCode != ErrorCode.KVERR_Success)
                        {
                            throw new ExportException("Failed to set flag CFG_SETPASSWORD.");
                        }
                    }
                    finally
                    {
                        if (pwPtr != IntPtr.Zero) Marshal.FreeHGlobal(pwPtr);
                    }
                }
            }
        }

        /// <summary>
        /// Sets 'sandwich mode' flag for invisible text over images.
        /// </summary>
        public string PDFInvisTextToggle
        {
            set
            {
                // Initialize export session object if it is NULL
                InitExportSession();

                // Although KVCFG_PDFINVISTEXTTOGGLE is a numeric code, this option is sent as a
                // zero-terminated UTF-8 string in p rather than through SetConfigFlag.
                if (m_exportCtx.Handle != IntPtr.Zero && value != null)
                {
                    IntPtr flagPtr = IntPtr.Zero;
                    try
                    {
                        byte[] flagAry = Encoding.UTF8.GetBytes(value);
                        flagPtr = Marshal.AllocHGlobal(flagAry.Length + 1);
                        Marshal.Copy(flagAry, 0, flagPtr, flagAry.Length);
                        Marshal.WriteByte(flagPtr, flagAry.Length, 0);    // Make it NULL
                        ErrorCode retCode = KVHTMLConfig(m_exportCtx, KVCFG_PDFINVISTEXTTOGGLE, 0, flagPtr);
                        if (retCode != ErrorCode.KVERR_Success)
                        {
                            throw new ExportException("Failed to set flag CFG_PDFINVISTEXTTOGGLE.");
                        }
                    }
                    finally
                    {
                        if (flagPtr != IntPtr.Zero) Marshal.FreeHGlobal(flagPtr);
                    }
                }
            }
        }


        /// <summary>
        /// Sets the transparency percent (0-100) when invisible text is overlaid over images in 
        /// PDF conversion.
        /// </summary>
        public int PDFInvisTextOpacity
        {
            set
            {
                // The number is passed to KVHTMLConfig in nValue as given.
                if (!SetConfigFlag(KVCFG_SETPDFINVISTEXTOPACITY, value))
                {
                    throw new ExportException("Failed to set flag CFG_SETPDFINVISTEXTOPACITY.");
                }
            }
        }

        /// <summary>
        /// Sets flag to hide table cells based on selection.
        /// </summary>
        public bool TabNavigation
        {
            set
            {
                // Sent as 1 or 0 with KVCFG_TABNAVIGATION.
                if (!SetConfigFlag(KVCFG_TABNAVIGATION, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_TABNAVIGATION.");
                }
            }
        }

        /// <summary>
        /// Sets CFG_SS_PREVIEW XML tag used for online SpreadSheet previews
        /// </summary>
        public bool SSPreview
        {
            set
            {
                // Sent as 1 or 0 with KVCFG_SS_PREVIEW.
                if (!SetConfigFlag(KVCFG_SS_PREVIEW, value ? 1 : 0))
                {
                    throw new ExportException("Failed to set flag CFG_SS_PREVIEW.");
                }
            }
        }

        #endregion

        #region Extract API


        /// <summary>
        /// Created on the first Extract call and set back to null by Dispose, so a new one is built
        /// after the context is re-created.
        /// </summary>
        private Extract m_extractAPI;

        /// <summary>
        /// Shared by all Extract overloads; receives this object, the current context and
        /// m_streamIO.
        /// </summary>
        private void InitExtractAPI()
        {
            if (m_extractAPI == null)
            {
                // The Extract helper is built once per context and receives the context handle as
                // it is at that moment. Every Extract entry point calls InitExportSession first, so the
                // handle the helper receives is never zero.
                m_extractAPI = new Extract(this, this.m_exportCtx, m_streamIO);
            }
        }

        /// <summary>
        /// Every Extract overload runs the same two steps, context first and then helper, and
        /// forwards its arguments unchanged to the helper method of the same name.
        /// </summary>
        public override long ExtractOpenDocument(string inFile, ExtractOpenDocConfig odconfig)
        {
            // Initialize export session object if it is NULL
            InitExportSession();

            // initialize extract object if it is NULL
            InitExtractAPI();

            return m_extractAPI.ExtractOpenDocument(inFile, odconfig);
        }

        /// <summary>
        /// Stream form of ExtractOpenDocument; the stream goes to the helper as given.
        /// </summary>
        public override long ExtractOpenDocument(System.IO.Stream inStream, ExtractOpenDocConfig odconfig)
        {
            // Initialize export session object if it is NULL
            InitExportSession();

            // Initialize extract object if it is NULL        
            InitExtractAPI();

            return m_extractAPI.ExtractOpenDocument(inStream, odconfig);
        }

        /// <summary>
        /// Even closing ensures a context and helper exist, so calling it on a fresh or disposed
        /// instance builds both first.
        /// </summary>
        public override void ExtractCloseDocument(long docContextID)
        {
            // Initialize export session object if it is NULL
            InitExportSession();

            // Initialize extract object if it is NULL      
            InitExtractAPI();

            m_extractAPI.ExtractCloseDocument(docContextID);
        }



        /// <summary>
        /// Int64 and long are the same type, so this ID is interchangeable with the other
        /// overloads' docContextID.
        /// </summary>
        public override ExtractMainFileInfo ExtractGetMainFileInfo(Int64 docContextID)
        {
            // Initialize export session object if it is NULL
            InitExportSession();

            // Initialize extract object if it is NULL        
            InitExtractAPI();

            return m_extractAPI.ExtractGetMainFileInfo(docContextID);
        }

        /// <summary>
        /// nSubFileIndex is forwarded without a range check here.
        /// </summary>
        public override ExtractSubFileInfo ExtractGetSubFileInfo(long docContextID, int nSubFileIndex)
        {
            // Initialize export session object if it is NULL
            InitExportSession();

            // Initialize extract object if it is NULL        
            InitExtractAPI();

            return m_extractAPI.ExtractGetSubFileInfo(docContextID, nSubFileIndex);
        }

        /// <summary>
        /// The extraction configuration travels in extConfig unchanged.
        /// </summary>
        public override ExtractSubFileExtractInfo ExtractSubFile(long docContextID, int nSubFileIndex, ExtractSubFileExtractConfig extConfig)
        {
            // Initialize export session object if it is NULL
            InitExportSession();

            // Initialize extract object if it is NULL     
            InitExtractAPI();

            return m_extractAPI.ExtractSubFile(docContextID, nSubFileIndex, extConfig);
        }

        /// <summary>
        /// The three metadata overloads differ only in how the wanted names are given: through
        /// config alone, an int array or a string array.
        /// </summary>
        public override ExtractSubFileMetadata ExtractGetSubFileMetadata(long docContextID, int nSubFileIndex, ExtractSubFileMetaConfig config)
        {
            // Initialize export session object if it is NULL
            InitExportSession();

            // Initialize extract object if it is NULL        
            InitExtractAPI();

            return m_extractAPI.ExtractGetSubFileMetadata(docContextID, nSubFileIndex, config);
        }


        public override ExtractSubFileMetadata   ExtractGetSubFileMetadata(
                    long                        docContextID,
                    int                         nSubFileIndex,
                    int[]                       metaNameArray,
                    ExtractSubFileMetaConfig    config
                )
        {
            // Initialize export session object if it is NULL
            InitExportSession();

            // Initialize extract object if it is NULL        
            InitExtractAPI();

            return m_extractAPI.ExtractGetSubFileMetadata(docContextID, nSubFileIndex, metaNameArray, config);
        }


        public override ExtractSubFileMetadata ExtractGetSubFileMetadata(
                    long                        docContextID,
                    int                         nSubFileIndex,
                    string[]                    metaNameArray,
                    ExtractSubFileMetaConfig    config                
                )
        {
            // Initialize export session object if it is NULL
            InitExportSession();

            // Initialize extract object if it is NULL        
            InitExtractAPI();

            return m_extractAPI.ExtractGetSubFileMetadata(docContextID, nSubFileIndex, metaNameArray, config);
        }


        #endregion


        #region Private methods

        /// <summary>
        /// Creates the native context once and reuses it. Methods that need the context call this
        /// first; on return the handle is non-zero, otherwise an ExportException has been thrown.
        /// </summary>
        private void InitExportSession()
        {
            // Overwritten with the native code when the init branch runs; the value only matters
            // for the exception below.
            ErrorCode retErr = ErrorCode.KVERR_General;

            // Initialize only if it is NULL
            if (m_exportCtx.Handle == IntPtr.Zero)
            {
                // First initialize the client-side of the export session
                m_KVHTMLInterfaceEx = new KVHTMLInterfaceEx();
                // A fresh table object is fetched each time a context is built, for example after
                // Dispose, before fpInit is called through it.
                KVHTMLGetInterfaceEx(m_KVHTMLInterfaceEx);

                // Now initialize the server-side of the exort session
                IntPtr errorPtr = IntPtr.Zero;
                IntPtr exportCtxPtr = IntPtr.Zero;
                try
                {
                    errorPtr = Marshal.AllocHGlobal(4);
                    // fpInit gets no allocator, the ExportDirectory path, no data file and zero
                    // flags; the code written to the error slot is kept for the exception below.
                    exportCtxPtr = m_KVHTMLInterfaceEx.fpInit(IntPtr.Zero, ExportDirectory, null, errorPtr, 0);
                    retErr = (ErrorCode)Marshal.ReadInt32(errorPtr);
                }
                finally
                {
                    // The slot is freed even if fpInit throws.
                    if (errorPtr != IntPtr.Zero) Marshal.FreeHGlobal(errorPtr);
                }

                // The result is wrapped even when zero; the check below then throws and the handle
                // stays zero, so the next call tries again.
                m_exportCtx = new HandleRef(this, exportCtxPtr);

            }

            if (m_exportCtx.Handle == IntPtr.Zero)
            {
                // The exception carries the native error code from fpInit.
                throw new ExportException("Error initializing export session.", retErr);
            }
        }

        /// <summary>
        /// Sends one numeric option with p zero and turns the ErrorCode into a bool: true only for
        /// KVERR_Success. Callers throw their own ExportException naming the option.
        /// </summary>
        private bool SetConfigFlag(int flag, int value)
        {
            InitExportSession();

            bool success = false;
            // Cannot be zero after InitExportSession returns, so false comes only from a
            // non-success code.
            if (m_exportCtx.Handle != IntPtr.Zero)
            {
                if (KVHTMLConfig(m_exportCtx, flag, value, IntPtr.Zero) == ErrorCode.KVERR_Success)
                {
                    success = true;
                }
            }

            return success;
        }



        /// <summary>
        /// A generic method for the various Conversion API calls 
        /// (Convert(fileName, fileName), Convert(fileName, stream), convert(stream, fileName),
        /// Convert(stream, stream) , ConvertTo(fileName,..), ConvertTo(stream,...)
        /// </summary>
        /// <param name="inMode">Input file or input stream</param>
        /// <param name="outMode">Output file or output stream</param>
        /// <param name="outFile">Output file name; should be null if outMode is stream</param>
        /// <param name="outStream">Output stream; shoudl be null if inMode is file</param>
        private void ConvertInputToHTML(KVExportMode inMode, 
                                        KVExportMode outMode, 
                                        string outFile, 
                                        Stream outStream)
        {
            // Verify our requirements
            if ( (outMode != KVExportMode.FILE || string.IsNullOrEmpty(outFile) == true) &&
                 (outMode != KVExportMode.STREAM || outStream == null) )
            {
                // We did not verify everything that is needed go back and eat some Wheaties
                throw new ExportException("Export Error: Invalid output file or stream specified.",
                                          ErrorCode.KVERR_badOutputType);
            }


            // The output check just above throws KVERR_badOutputType unless outMode is FILE with a
            // non-empty outFile or STREAM with a non-null outStream; FILE with an empty name,
            // STREAM with null, or any other mode all stop there before anything is allocated.
            KVInputStream kvInput = null;
            IntPtr pKvInput = IntPtr.Zero;
            KVOutputStream kvOutput = null;
            IntPtr pKvOutput = IntPtr.Zero;
            FileStream pSrcStream = null;
            FileStream pDestStream = null;
            IntPtr errorPtr = IntPtr.Zero;
            IntPtr templateInfoPtr = IntPtr.Zero;
            IntPtr optionInfoPtr = IntPtr.Zero;
            IntPtr tocOptionInfo = IntPtr.Zero;
            IntPtr callbacksPtr = IntPtr.Zero;
            // Declared outside the try so finally can hand the managed TOC struct to
            // FreeKVHTMLTOCOptions.
            KVHTMLTOCOptions kvTOCCreateOptions = null;
            
            // Taken from the options and passed in the bIndex position of whichever native
            // converter runs.
            bool noPictures = false;

            // by now we have transformed our options so they should never be null,
            // we need to pass the decoding information that the user specified
            // to ConvertStream so that the string gets decoded properly now that
            // it is no longer native to the process.
            KVStyle[]   kvStyles = null;
            // Style records and their packed unmanaged block are tracked here so FreeStyleMappings
            // in finally can release them, even when PrepareStyleMappings throws halfway.
            IntPtr      pStyles = IntPtr.Zero;
                        

            //
            // The API code must be in a 'finally' block to make sure that allocated 
            // memory is freed in case a previous statement throws an exception.
            // 
            try
            {
                // File input needs a managed stream only when the output is a stream; file to file
                // hands both names to KVHTMLConvertFile and builds no input wrapper.
                if (inMode == KVExportMode.FILE && outMode == KVExportMode.STREAM)
                {
                    //Open the source file
                    pSrcStream = new FileStream(m_inputFile, FileMode.Open, FileAccess.Read);

                    kvInput = m_streamIO.KVInputStreamCreate(pSrcStream);
                    pKvInput = Marshal.AllocHGlobal(Marshal.SizeOf(kvInput));
                    Marshal.StructureToPtr(kvInput, pKvInput, false);
                } 
                else if (inMode == KVExportMode.STREAM)
                {
                    // Stream input is wrapped whatever the output mode.
                    kvInput = m_streamIO.KVInputStreamCreate(m_inputStream);
                    pKvInput = Marshal.AllocHGlobal(Marshal.SizeOf(kvInput));
                    Marshal.StructureToPtr(kvInput, pKvInput, false);
                }

                // A FileStream is opened only for stream input going to a file. FileMode.Create
                // truncates an existing file, so its old contents are lost even if the conversion
                // then fails.
                if (inMode == KVExportMode.STREAM && outMode == KVExportMode.FILE)
                {
                    // if the outfile does not exist, one will be created
                    pDestStream = new FileStream(outFile, FileMode.Create, FileAccess.Write);

                    kvOutput = m_streamIO.KVOutputStreamCreate(pDestStream);
                    pKvOutput = Marshal.AllocHGlobal(Marshal.SizeOf(kvOutput));
                    Marshal.StructureToPtr(kvOutput, pKvOutput, false);
                }
                else if (outMode == KVExportMode.STREAM)
                {
                    // A caller-supplied output stream is wrapped but not closed by this method.
                    kvOutput = m_streamIO.KVOutputStreamCreate(outStream);
                    pKvOutput = Marshal.AllocHGlobal(Marshal.SizeOf(kvOutput));
                    Marshal.StructureToPtr(kvOutput, pKvOutput, false);
                }

                // The error slot is allocated after the streams, and finally frees it along with
                // everything else.
                errorPtr = Marshal.AllocHGlobal(4); // dwWord [out param]

                // prepare params for KVHMTL that need to be in unmanaged memory

                if (m_templateInfo != null)
                {
                    // Templates, options and TOC settings are converted at each call, so the
                    // conversion uses the objects' current field values.
                    KVHTMLTemplateEx kvTemplateInfo = m_templateInfo.ToKVHTMLTemplateEx();
                    templateInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(kvTemplateInfo));
                    Marshal.StructureToPtr(kvTemplateInfo, templateInfoPtr, false);
                }

                if (m_optionInfo != null)
                {
                    KVHTMLOptionsEx kvOptionInfo = m_optionInfo.ToKVHTMLOptionsEx();
                    optionInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(kvOptionInfo));
                    Marshal.StructureToPtr(kvOptionInfo, optionInfoPtr, false);
                    // Read together with the options so the flag and the options structure always
                    // come from the same object.
                    noPictures = m_optionInfo.NoPictures;
                }

                if (m_tocOptionInfo != null)
                {
                    kvTOCCreateOptions = m_tocOptionInfo.ToKVHTMLTOCOptions();
                    tocOptionInfo = Marshal.AllocHGlobal(Marshal.SizeOf(kvTOCCreateOptions));
                    Marshal.StructureToPtr(kvTOCCreateOptions, tocOptionInfo, false);
                }

                // Assign callbacks
                if (this.ContinueCallback != null || this.GetAnchorCallback != null ||
                    this.GetAuxOutputCallback != null || this.UserCBCallback != null)
                {
                    // The callback table is built only when at least one callback property is set;
                    // otherwise callbacksPtr stays zero. Each pointer comes from the matching
                    // m_fp...Delegate, not from the property, and GetFunctionPointerForDelegate
                    // does not keep a delegate alive, so that delegate must stay reachable while
                    // the native converter can call it.
                    KVHTMLCallbacksEx kvHTMLCallbacksEx = new KVHTMLCallbacksEx();

                    if (this.ContinueCallback != null)
                    {
                        kvHTMLCallbacksEx.fpContinue = Marshal.GetFunctionPointerForDelegate(m_fpContinueDelegate);
                    }

                    if (this.GetAnchorCallback != null)
                    {
                        kvHTMLCallbacksEx.fpGetAnchor = Marshal.GetFunctionPointerForDelegate(m_fpGetAnchorDelegate);
                    }

                    if (this.GetAuxOutputCallback != null)
                    {
                        kvHTMLCallbacksEx.fpGetAuxOutput = Marshal.GetFunctionPointerForDelegate(m_fpGetAuxOutputDelegate);
                    }

                    if (this.UserCBCallback != null)
                    {
                        kvHTMLCallbacksEx.fpUserCB = Marshal.GetFunctionPointerForDelegate(m_fpUserCBDelegate);
                    }

                    // The struct holds only pointers, so FreeHGlobal alone releases its copy in
                    // finally.
                    callbacksPtr = Marshal.AllocHGlobal(Marshal.SizeOf(kvHTMLCallbacksEx));
                    Marshal.StructureToPtr(kvHTMLCallbacksEx, callbacksPtr, false);
                }

                // Style sheet, style mappings and stored config options are pushed to the context
                // on every conversion, just before the native convert call, in this order.
                ApplyExternalStyleSheet(this.ExternalStyleFile);

                // The packed style block must remain allocated while the converter runs;
                // FreeStyleMappings runs only in finally, after the native call returns.
                PrepareStyleMappings(ref kvStyles, ref pStyles);

                // Replays stored options through the property setters; a failing setter throws
                // here and finally still releases everything.
                ApplyConfigOptions();

                // Only the file-to-file case uses KVHTMLConvertFile; the other combinations go
                // through fpConvertStream with the wrappers built above.
                if (inMode == KVExportMode.FILE && outMode == KVExportMode.FILE)
                {
                    if (!KVHTMLConvertFile(m_exportCtx, IntPtr.Zero, m_inputFile, outFile, templateInfoPtr, optionInfoPtr,
                        callbacksPtr, tocOptionInfo, noPictures, errorPtr))
                    {
                        // A false return whose error slot holds KVERR_Success is not treated as a
                        // failure, and the method returns normally.
                        ErrorCode errorCode = (ErrorCode)Marshal.ReadInt32(errorPtr);
                        if (errorCode != ErrorCode.KVERR_Success)
                        {
                            throw new ExportException("Export Error: HTML Conversion returns Error code = "
                                + (int)errorCode +". KVHTMLConvertFile failed. " + errorCode, errorCode);
                        }
                    }
                }
                else
                {
                    // For file to stream, stream to file and stream to stream, both pKvInput and
                    // pKvOutput were set by the branches above.
                    if (!m_KVHTMLInterfaceEx.fpConvertStream(m_exportCtx, IntPtr.Zero, pKvInput, pKvOutput, templateInfoPtr, 
                        optionInfoPtr, callbacksPtr,tocOptionInfo,noPictures,errorPtr))
                    {
                        ErrorCode errorCode = (ErrorCode)Marshal.ReadInt32(errorPtr);  
                        if (errorCode != ErrorCode.KVERR_Success)
                        {
                            throw new ExportException("Export Error: HTML Conversion returns Error code = "
                                + (int)errorCode + ". fpConvertStream failed. " + errorCode, errorCode);
                        } 
                    }
                }
            }
            finally
            {
                // Free up the memory
                if (errorPtr != IntPtr.Zero) Marshal.FreeHGlobal(errorPtr);
                // Each release is guarded by its own check, so any mix of allocations made before
                // an exception is undone.
                if (templateInfoPtr != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(templateInfoPtr, typeof(KVHTMLTemplateEx));
                    Marshal.FreeHGlobal(templateInfoPtr);
                }

                if (optionInfoPtr != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(optionInfoPtr, typeof(KVHTMLOptionsEx));
                    Marshal.FreeHGlobal(optionInfoPtr);
                }

                if (tocOptionInfo != IntPtr.Zero)
                {
                    HtmlTOCOptionInfo.FreeKVHTMLTOCOptions(kvTOCCreateOptions);
                    Marshal.FreeHGlobal(tocOptionInfo);
                }

                if (callbacksPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(callbacksPtr);
                }

                // Style memory is released after the templates and callbacks and before the stream
                // wrappers.
                FreeStyleMappings(ref kvStyles, ref pStyles);

                // Wrappers and their unmanaged copies are freed before the FileStreams are closed;
                // only FileStreams opened by this method are closed.
                if (kvInput != null) m_streamIO.KVInputStreamFree(kvInput);    
                if (pKvInput != IntPtr.Zero) Marshal.FreeHGlobal(pKvInput);
                if (kvOutput != null) m_streamIO.KVOutputStreamFree(kvOutput);    
                if (pKvOutput != IntPtr.Zero) Marshal.FreeHGlobal(pKvOutput);
                if (pSrcStream != null) pSrcStream.Close();
                if (pDestStream != null) pDestStream.Close();
            }
        }

        /// <summary>
        /// Conversion path used while an out-of-process session is active. No input wrapper,
        /// template, option or TOC structure is built here; only the output, callbacks, style
        /// sheet, style mappings and stored config options are prepared per call, and inMode only
        /// decides between KVHTMLConvertFile and fpConvertStream.
        /// </summary>
        private void ConvertInputToHTMLOOP(
                            KVExportMode    inMode,
                            KVExportMode    outMode,
                            string          outFile,
                            Stream          outStream
            )
        {
            // Verify our requirements
            if ((outMode != KVExportMode.FILE || string.IsNullOrEmpty(outFile) == true) &&
                 (outMode != KVExportMode.STREAM || outStream == null))
            {
                // We did not verify everything that is needed go back and eat some Wheaties
                throw new ExportException("Export Error: Invalid output file or stream specified.",
                                          ErrorCode.KVERR_badOutputType);
            }

            // Only output-side resources are tracked, since the input belongs to the session.
            KVOutputStream kvOutput = null;
            IntPtr pKvOutput = IntPtr.Zero;
            FileStream pDestStream = null;
            IntPtr errorPtr = IntPtr.Zero;
            IntPtr callbacksPtr = IntPtr.Zero;
            // Read from the current m_optionInfo at each call, even though the options structure
            // itself is not sent again.
            bool noPictures = false;

            KVStyle[]   kvStyles = null;
            IntPtr      pStyles = IntPtr.Zero;
                        

            //
            // The API code must be in a 'finally' block to make sure that allocated 
            // memory is freed in case a previous statement throws an exception.
            // 
            try
            {
                // Only stream input to file output opens a FileStream; file to file sends outFile
                // by name, and file input to stream output takes the next branch.
                if (inMode == KVExportMode.STREAM && outMode == KVExportMode.FILE)
                {
                    // if the outfile does not exist, one will be created
                    pDestStream = new FileStream(outFile, FileMode.Create, FileAccess.Write);

                    kvOutput = m_streamIO.KVOutputStreamCreate(pDestStream);
                    pKvOutput = Marshal.AllocHGlobal(Marshal.SizeOf(kvOutput));
                    Marshal.StructureToPtr(kvOutput, pKvOutput, false);
                }
                else if (outMode == KVExportMode.STREAM)
                {
                    kvOutput = m_streamIO.KVOutputStreamCreate(outStream);
                    pKvOutput = Marshal.AllocHGlobal(Marshal.SizeOf(kvOutput));
                    Marshal.StructureToPtr(kvOutput, pKvOutput, false);
                }

                // Same 4-byte error slot as the in-process path.
                errorPtr = Marshal.AllocHGlobal(4); // dwWord [out param]

                if (m_optionInfo != null)
                {
                    noPictures = m_optionInfo.NoPictures;
                }

                // Callbacks are per conversion, not per session, so they are built and passed on
                // every OOP call as well.
                if (this.ContinueCallback != null || this.GetAnchorCallback != null ||
                    this.GetAuxOutputCallback != null || this.UserCBCallback != null)
                {
                    // Assign callbacks
                    KVHTMLCallbacksEx kvHTMLCallbacksEx = new KVHTMLCallbacksEx();

                    if (this.ContinueCallback != null)
                    {
                        kvHTMLCallbacksEx.fpContinue = Marshal.GetFunctionPointerForDelegate(m_fpContinueDelegate);
                    }

                    if (this.GetAnchorCallback != null)
                    {
                        kvHTMLCallbacksEx.fpGetAnchor = Marshal.GetFunctionPointerForDelegate(m_fpGetAnchorDelegate);
                    }

                    if (this.GetAuxOutputCallback != null)
                    {
                        kvHTMLCallbacksEx.fpGetAuxOutput = Marshal.GetFunctionPointerForDelegate(m_fpGetAuxOutputDelegate);
                    }

                    if (this.UserCBCallback != null)
                    {
                        kvHTMLCallbacksEx.fpUserCB = Marshal.GetFunctionPointerForDelegate(m_fpUserCBDelegate);
                    }

                    callbacksPtr = Marshal.AllocHGlobal(Marshal.SizeOf(kvHTMLCallbacksEx));
                    Marshal.StructureToPtr(kvHTMLCallbacksEx, callbacksPtr, false);
                }

                // Style sheet, style mappings and config options are also sent before each OOP
                // conversion.
                ApplyExternalStyleSheet(this.ExternalStyleFile);

                PrepareStyleMappings(ref kvStyles, ref pStyles);

                ApplyConfigOptions();

                // for OOP session we have to pass NULL/0 for input information, the
                // options have already passed from StartOOPSession
               
                if (inMode == KVExportMode.FILE && outMode == KVExportMode.FILE)
                {
                    // Input name null and zero template, option and TOC pointers; only outFile,
                    // callbacks and the no-pictures flag vary per call.
                    if (!KVHTMLConvertFile(m_exportCtx, IntPtr.Zero, null, outFile, IntPtr.Zero, IntPtr.Zero,
                        callbacksPtr, IntPtr.Zero, noPictures, errorPtr))
                    {
                        ErrorCode errorCode = (ErrorCode)Marshal.ReadInt32(errorPtr);
                        if (errorCode != ErrorCode.KVERR_Success)
                        {
                            throw new ExportException("Export Error: HTML Conversion returns Error code = "
                                + (int)errorCode + ". KVHTMLConvertFile failed. " + errorCode, errorCode);
                        }
                    }
                }
                else
                {
                    // Input pointer zero; the output wrapper is the only per-call stream.
                    if (!m_KVHTMLInterfaceEx.fpConvertStream(m_exportCtx, IntPtr.Zero, IntPtr.Zero, pKvOutput, IntPtr.Zero,
                        IntPtr.Zero, callbacksPtr, IntPtr.Zero, noPictures, errorPtr))
                    {
                        ErrorCode errorCode = (ErrorCode)Marshal.ReadInt32(errorPtr);
                        if (errorCode != ErrorCode.KVERR_Success)
                        {
                            throw new ExportException("Export Error: HTML Conversion returns Error code = "
                                + (int)errorCode + ". fpConvertStream failed. " + errorCode, errorCode);
                        }
                    }
                }
            }
            finally
            {
                // Free up the memory
                if (errorPtr != IntPtr.Zero) Marshal.FreeHGlobal(errorPtr);
                // Frees the same per-call resources as the in-process path; the session's input
                // wrapper is left to EndOOPSession.
                if (callbacksPtr != IntPtr.Zero) Marshal.FreeHGlobal(callbacksPtr);
                FreeStyleMappings(ref kvStyles, ref pStyles);


                if (kvOutput != null) m_streamIO.KVOutputStreamFree(kvOutput);
                if (pKvOutput != IntPtr.Zero) Marshal.FreeHGlobal(pKvOutput);
                // Only the FileStream opened by this method is closed; a caller's outStream stays
                // open.
                if (pDestStream != null) pDestStream.Close();

            }
        }

        /// <summary>
        /// Turns the StyleMapping into KVStyle[] and sets it on the current export
        /// object.
        /// </summary>
        /// <param name="kvStyles"></param>
        private void PrepareStyleMappings(ref KVStyle[] kvStyles, ref IntPtr pStyles)
        {
            // check to see if someone set the style mapping
            if (this.StyleMapping != null)
            {
                // Prepare our multi-byte KVStyle[] array (kludge, so we can alloc memory
                // the correct way in the future for the string marshaling) - so we know
                // we need to pass our KVStyle[] to the native side with it's strings
                // already marshalled.
                Encoding sourceEncoding = null;
                // sourceEncoding stays null unless options exist, ForceOutputCharSet is true and
                // OutputCharSet is not KVCS_UNKNOWN; ToKVStyle then receives null.
                if (m_optionInfo != null)
                {
                    // if the user specified an output char set to convert to, use that :
                    if ((m_optionInfo.ForceOutputCharSet == true) && (m_optionInfo.OutputCharSet != Charset.KVCS_UNKNOWN))
                    {
                        sourceEncoding = ExportUtil.KeyviewToDotNetEncoding(m_optionInfo.OutputCharSet, false);
                    }
                }

                // kvStyles is assigned through ref, so the caller's finally sees it and frees it
                // even if a later step here throws.
                kvStyles = new KVStyle[this.StyleMapping.Length];
                for (int i = 0; i < StyleMapping.Length; ++i)
                {
                    // Each mapping is converted with the same encoding, so all style strings share
                    // one charset.
                    kvStyles[i] = StyleMapping[i].ToKVStyle(sourceEncoding);
                }

                // alloc unmanaged memory and pin it so the KVStyle[] (because
                // we calling the native interop ourselves)
                pStyles = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(KVStyle)) * kvStyles.Length);

                // Records are packed back to back: with a 32-byte KVStyle, record 2 starts at
                // offset 64. The block was sized from the same marshalled size times the count, so
                // every offset stays inside it.
                for (int i = 0; i < kvStyles.Length; ++i)
                {
                    // this will copy our managed object over to the unmanaged memory block
                    // for us
                    IntPtr styleObj = new IntPtr(pStyles.ToInt64() + (i * System.Runtime.InteropServices.Marshal.SizeOf(kvStyles[i])));

                    // fDeleteOld is false because the block is freshly allocated.
                    Marshal.StructureToPtr(kvStyles[i], styleObj, false);
                }

                // bCopy false is passed, and the block stays allocated until FreeStyleMappings
                // runs after the conversion; a false return throws, and the caller still frees the
                // block.
                if (!m_KVHTMLInterfaceEx.fpSetStyleMapping(m_exportCtx, pStyles, kvStyles.Length, false))
                {
                    throw new ExportException("Export Error: Error setting style mapping, fpSetStyleMapping failed.");
                }
            }
            else
            {
                // we need to clear the KVStyle-map if it was previously set
                m_KVHTMLInterfaceEx.fpSetStyleMapping(m_exportCtx, IntPtr.Zero, 0, false);
            }
        }

        /// <summary>
        /// Undoes PrepareStyleMappings: FreeKVStyle on each record, then the unmanaged block, and
        /// nulls both refs so a second call does nothing. The two parts are checked separately, so
        /// the partial state left by a throw inside PrepareStyleMappings is handled too.
        /// </summary>
        private void FreeStyleMappings(ref KVStyle[] kvStyles, ref IntPtr pStyles)
        {
            if (kvStyles != null)
            {
                foreach (KVStyle s in kvStyles)
                {
                    // Records are freed through the managed array, not through the unmanaged
                    // block.
                    Lorrono.API.Export.StyleMapping.FreeKVStyle(s);
                }

                kvStyles = null;
            }

            if (pStyles != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pStyles);

                pStyles = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Sends the external style sheet path and its bare file name to the context; a null path
        /// sends nothing.
        /// </summary>
        private void ApplyExternalStyleSheet(string styleFile)
        {
            bool success = true;

            string styleName = null;

            if (styleFile != null)
            {
                // need to input just the file name portion of the what is in external style file e.g.
                // need to call KVHTMLSetStyleSheet(exportContext, "user-file.css", "user-file.css") instead
                // of KVHTMLSetStyleSheet(exportContext, "user-file.css", "/root/usr/user-file.css" )

                int index = styleFile.LastIndexOf('\\');
                // A backslash takes precedence: the last slash is used only when the path contains
                // no backslash. 'css/site.css' gives 'site.css', 'a/b\c.css' gives 'c.css', and
                // 'a\b/c.css' gives 'b/c.css'.
                if (index == -1)
                {
                    index = styleFile.LastIndexOf('/');
                }

                // Neither separator was found, this better be a relative file name
                if (index == -1)
                {
                    // With no separator the whole string is the name.
                    styleName = styleFile;
                }
                else
                {
                    // IndexOf returns the zero based index in the string so IndexOf+1
                    // is a substring from the first character after the directory
                    // separator!
                    try
                    {
                        styleName = styleFile.Substring(index + 1);
                    }
                    catch
                    {
                    }
                }

                // The full path is sent as pszStyleSheetName and the bare name as pszRef.
                success = KVHTMLSetStyleSheet(m_exportCtx, styleFile, styleName);
            }
        }

        /// <summary>
        /// Validate Config Operation Type
        /// </summary>
        /// <param name="opType"></param>
        /// <returns></returns>
        protected override bool ValidateConfigOpType(int opType)
        {
            // Accepts the 25 KVCFG_ codes listed here and returns false for any other value.
            return (opType == KVCFG_SETHIFIPDF ||
                    opType == KVCFG_SETTEXTROTATE ||
                    opType == KVCFG_BLANKPICTURE ||
                    opType == KVCFG_SUPPRESSTOCPRINTIMAGE ||
                    opType == KVCFG_SETTEMPDIRECTORY ||
                    opType == KVCFG_SETXMLCONFIGINFO ||
                    opType == KVCFG_LOGICALPDF ||
                    opType == KVCFG_DELSOFTHYPHEN ||
                    opType == KVCFG_INCLREVISIONMARK ||
                    opType == KVCFG_WP_NOCOMMENTS ||
                    opType == KVCFG_WP_SHOWHIDDENTEXT ||
                    opType == KVCFG_WP_SHOWDATEFIELDCODE ||
                    opType == KVCFG_WP_SHOWFILENAMEFIELDCODE ||
                    opType == KVCFG_SS_SHOWHIDDENINFOR ||
                    opType == KVCFG_SS_SHOWCOMMENTS ||
                    opType == KVCFG_SS_SHOWFORMULA ||
                    opType == KVCFG_PG_HIDEHIDDENSLIDE ||
                    opType == KVCFG_PG_HIDECOMMENT ||
                    opType == KVCFG_PG_SHOWCOMMENTSSLIDE ||
                    opType == KVCFG_PG_SHOWSLIDENOTES ||
                    opType == KVCFG_SETPASSWORD ||
                    opType == KVCFG_PDFINVISTEXTTOGGLE ||
                    opType == KVCFG_SETPDFINVISTEXTOPACITY ||
                    opType == KVCFG_TABNAVIGATION ||
                    opType == KVCFG_SS_PREVIEW);
        }

        /// <summary>
        /// Apply Config Option
        /// </summary>
        private void ApplyConfigOptions()
        {
            // Options stored on the object are replayed before every conversion; a null array
            // skips everything.
            ConfigOption[] cfgOption = this.GetConfigOption();
            if (cfgOption != null)
            {
                foreach (ConfigOption cfg in cfgOption)
                {
                    // Most labels are CFG_ names while the last four are the KVCFG_ constants of
                    // this class; unmatched types are ignored. Flag values become bool by non-zero
                    // is true, so a stored 2 switches an option on just like 1.
                    switch (cfg.ConfigOptionType)
                    {
                        case CFG_SETHIFIPDF:
                            this.PDFHifi = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_SETTEXTROTATE:
                            this.TextRotate = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_BLANKPICTURE:
                            this.BlankPicture = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_SUPPRESSTOCPRINTIMAGE:
                            this.SuppressTOCPrintImage = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_SETTEMPDIRECTORY:
                            // String and array options come from ConfigOptionData through a cast,
                            // so data of another type throws InvalidCastException and aborts the
                            // conversion.
                            this.TempDirectory = (string)cfg.ConfigOptionData;
                            break;
                        case CFG_SETXMLCONFIGINFO:
                            this.XMLConfigInfo = (XMLConfigSet[])cfg.ConfigOptionData;
                            break;
                        case CFG_LOGICALPDF:
                            // PDFLogicalOrder rejects values outside 0 to 3, so a stored 5 throws
                            // and stops the conversion.
                            this.PDFLogicalOrder = cfg.ConfigOptionValue;
                            break;
                        case CFG_DELSOFTHYPHEN:
                            this.DeleteSoftHyphen = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_INCLREVISIONMARK:
                            this.ShowDeletedText = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_WP_NOCOMMENTS:
                            this.WPNoComments = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_WP_SHOWHIDDENTEXT:
                            this.WPShowHiddenText = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_WP_SHOWDATEFIELDCODE:
                            this.WPShowDateFieldCode = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_WP_SHOWFILENAMEFIELDCODE:
                            this.WPShowFileNameFieldCode = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_SS_SHOWHIDDENINFOR:
                            this.SSShowHiddenInfo = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_SS_SHOWCOMMENTS:
                            this.SSShowComments = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_SS_SHOWFORMULA:
                            this.SSShowFormula = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_PG_HIDEHIDDENSLIDE:
                            this.PGHideHiddenSlide = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_PG_HIDECOMMENT:
                            this.PGHideComment = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_PG_SHOWCOMMENTSSLIDE:
                            this.PGShowCommentsSlide = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_PG_SHOWSLIDENOTES:
                            this.PGShowSlideNotes = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case CFG_SETPASSWORD:
                            // A null password in the data is ignored by the setter.
                            this.Password = (string)cfg.ConfigOptionData;
                            break;
                        case KVCFG_PDFINVISTEXTTOGGLE:
                            // Sent as a string, matching the PDFInvisTextToggle setter.
                            this.PDFInvisTextToggle = (string)cfg.ConfigOptionData;
                            break;
                        case KVCFG_SETPDFINVISTEXTOPACITY:
                            // The raw number is forwarded, as PDFInvisTextOpacity takes it.
                            this.PDFInvisTextOpacity = cfg.ConfigOptionValue;
                            break;
                        case KVCFG_TABNAVIGATION:
                            this.TabNavigation = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                        case KVCFG_SS_PREVIEW:
                            this.SSPreview = (cfg.ConfigOptionValue == 0) ? false : true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Parse the ini file
        /// </summary>
        /// <param name="iniFileName"></param>
        protected override void ProcessIniFile(string iniFileName)
        {
            // File.OpenText runs before the try, so a missing or unreadable file throws to the
            // caller; anything after it that throws is swallowed.
            StreamReader ini;
            ini = File.OpenText(IniFileName);
            string lineStr = null;
            string tag = null;
            string value = null;

            // fieldType holds the current section: 0 before any known header, so keys are ignored,
            // then 1 template, 2 options, 3 heading info, 4 TOC options and 5 styles.
            int equalPos = 0, fieldType = 0;

            // This structure is used to parse the style mappings
            int numStyles = 0;
            // styleIndex picks the style the next StyleName, MarkUpStart, MarkUpEnd and Flags keys
            // write to; only a non-empty Flags value advances it, and a later NumStyles does not
            // reset it.
            int styleIndex = 0;



            try
            {
                // Headers, keys and TRUE compare case-insensitively under the current culture,
                // while Enum.Parse below is case-sensitive about member names.
                StringComparison comp = StringComparison.CurrentCultureIgnoreCase;

                // Lines are not trimmed, so ' [KVStyle]' with a leading space, or 'szMainTop =x'
                // with a space before '=', matches nothing.
                while ((lineStr = ini.ReadLine()) != null)
                {
                    equalPos = lineStr.IndexOf("=");
                    // A line without '=' can only be a section header; an unrecognised one such as
                    // a blank line changes nothing, and the previous section stays in effect.
                    if (equalPos == -1)
                    {
                        if (lineStr.Equals("[KVHTMLTemplateEx]", comp))
                        {
                            fieldType = 1;

                            // if the option info was not created by the user 
                            // we need to create it for them
                            if (m_templateInfo == null)
                            {
                                // An object the caller already set is kept, and only keys present
                                // in the file overwrite its fields.
                                m_templateInfo = new HtmlTemplateInfo();
                            }
                        }
                        else if (lineStr.Equals("[KVHTMLOptionsEx]", comp))
                        {
                            fieldType = 2;
                            if (m_optionInfo == null)
                            {
                                m_optionInfo = new HtmlOptionInfo();
                            }
                        }
                        else if (lineStr.Equals("[KVHTMLHeadingInfo]", comp))
                        {
                            // The heading and TOC sections share m_tocOptionInfo; whichever comes
                            // first creates it.
                            fieldType = 3;

                            if (m_tocOptionInfo == null)
                            {
                                m_tocOptionInfo = new HtmlTOCOptionInfo();
                            }
                        }
                        else if (lineStr.Equals("[KVHTMLTOCOptions]", comp))
                        {
                            fieldType = 4;
                            if (m_tocOptionInfo == null)
                            {
                                m_tocOptionInfo = new HtmlTOCOptionInfo();
                            }
                        }
                        else if (lineStr.Equals("[KVStyle]", comp))
                        {
                            // No object is created here; a NumStyles key builds the style array.
                            fieldType = 5;
                        }
                        continue;
                    }

                    // Splits at the first '=' only: 'szMainTop=<p a=b>' gives tag 'szMainTop' and
                    // value '<p a=b>'. An empty tag or value is allowed.
                    tag = lineStr.Substring(0, equalPos);
                    try
                    {
                        value = lineStr.Substring(equalPos + 1);
                    }
                    catch 
                    {
                    }

                    // The section chosen by the last recognised header decides how the key is
                    // read; unknown keys in a section are ignored.
                    switch (fieldType)
                    {
                        // KVHTMLTemplateEx
                        case 1:
                            // Template strings are stored verbatim, including empty values.
                            if (tag.Equals("szMainTop", comp))
                            {
                                m_templateInfo.MainTop = value;
                            }
                            else if (tag.Equals("szMainBottom", comp))
                            {
                                m_templateInfo.MainBottom = value;
                            }
                            else if (tag.Equals("szFirstH1Start", comp))
                            {
                                m_templateInfo.FirstH1Start = value;
                            }
                            else if (tag.Equals("szFirstH1End", comp))
                            {
                                m_templateInfo.FirstH1End = value;
                            }
                            else if (tag.Equals("szMiddleH1Start", comp))
                            {
                                m_templateInfo.MiddleH1Start = value;
                            }
                            else if (tag.Equals("szMiddleH1End", comp))
                            {
                                m_templateInfo.MiddleH1End = value;
                            }
                            else if (tag.Equals("szLastH1Start", comp))
                            {
                                m_templateInfo.LastH1Start = value;
                            }
                            else if (tag.Equals("szLastH1End", comp))
                            {
                                m_templateInfo.LastH1End = value;
                            }
                            else if (tag.Equals("szH2HTML", comp))
                            {
                                m_templateInfo.H2HTML = value;
                            }
                            else if (tag.Equals("szH3HTML", comp))
                            {
                                m_templateInfo.H3HTML = value;
                            }
                            else if (tag.Equals("szH4HTML", comp))
                            {
                                m_templateInfo.H4HTML = value;
                            }
                            else if (tag.Equals("szH5HTML", comp))
                            {
                                m_templateInfo.H5HTML = value;
                            }
                            else if (tag.Equals("szH6HTML", comp))
                            {
                                m_templateInfo.H6HTML = value;
                            }
                            else if (tag.Equals("szTOCH1Start", comp))
                            {
                                m_templateInfo.TOCH1Start = value;
                            }
                            else if (tag.Equals("szTOCH2Start", comp))
                            {
                                m_templateInfo.TOCH2Start = value;
                            }
                            else if (tag.Equals("szTOCH3Start", comp))
                            {
                                m_templateInfo.TOCH3Start = value;
                            }
                            else if (tag.Equals("szTOCH4Start", comp))
                            {
                                m_templateInfo.TOCH4Start = value;
                            }
                            else if (tag.Equals("szTOCH5Start", comp))
                            {
                                m_templateInfo.TOCH5Start = value;
                            }
                            else if (tag.Equals("szTOCH6Start", comp))
                            {
                                m_templateInfo.TOCH6Start = value;
                            }
                            else if (tag.Equals("szTOC_H1", comp))
                            {
                                m_templateInfo.TOCH1 = value;
                            }
                            else if (tag.Equals("szTOC_H2", comp))
                            {
                                m_templateInfo.TOCH2 = value;
                            }
                            else if (tag.Equals("szTOC_H3", comp))
                            {
                                m_templateInfo.TOCH3 = value;
                            }
                            else if (tag.Equals("szTOC_H4", comp))
                            {
                                m_templateInfo.TOCH4 = value;
                            }
                            else if (tag.Equals("szTOC_H5", comp))
                            {
                                m_templateInfo.TOCH5 = value;
                            }
                            else if (tag.Equals("szTOC_H6", comp))
                            {
                                m_templateInfo.TOCH6 = value;
                            }
                            else if (tag.Equals("szTOCH1End", comp))
                            {
                                m_templateInfo.TOCH1End = value;
                            }
                            else if (tag.Equals("szTOCH2End", comp))
                            {
                                m_templateInfo.TOCH2End = value;
                            }
                            else if (tag.Equals("szTOCH3End", comp))
                            {
                                m_templateInfo.TOCH3End = value;
                            }
                            else if (tag.Equals("szTOCH4End", comp))
                            {
                                m_templateInfo.TOCH4End = value;
                            }
                            else if (tag.Equals("szTOCH5End", comp))
                            {
                                m_templateInfo.TOCH5End = value;
                            }
                            else if (tag.Equals("szTOCH6End", comp))
                            {
                                m_templateInfo.TOCH6End = value;
                            }
                            else if (tag.Equals("szXFile", comp))
                            {
                                m_templateInfo.XFile = value;
                            }
                            else if (tag.Equals("szStartBlock", comp))
                            {
                                m_templateInfo.StartBlock = value;
                            }
                            else if (tag.Equals("szEndBlock", comp))
                            {
                                m_templateInfo.EndBlock = value;
                            }
                            else if (tag.Equals("bPutBlocksInSeparateFiles", comp))
                            {
                                // Boolean keys follow one rule: only TRUE, in any case, sets true;
                                // 'yes', '1' or an empty value set false.
                                if (value.Equals("TRUE", comp))
                                    m_templateInfo.PutBlocksInSeparateFiles = true;
                                else
                                    m_templateInfo.PutBlocksInSeparateFiles = false;
                            }
                            else if (tag.Equals("bHardPageMakesNewBlock", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_templateInfo.HardPageMakesNewBlock = true;
                                else
                                    m_templateInfo.HardPageMakesNewBlock = false;
                            }
                            else if (tag.Equals("lcbBlockSize", comp))
                            {
                                int blockSize; 
                                int.TryParse(value, out blockSize);
                                // TryParse leaves 0 on failure, so 'lcbBlockSize=abc' stores 0.
                                m_templateInfo.BlockSize = blockSize;
                            }
                            else if (tag.Equals("szChunkTemplate", comp))
                            {
                                m_templateInfo.ChunkTemplate = value;
                            }
                            else if (tag.Equals("szTableHTML", comp))
                            {
                                m_templateInfo.TableHTML = value;
                            }
                            else if (tag.Equals("bTableHTMLForSpreadsheetOnly", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_templateInfo.TableHTMLForSpreadsheetOnly = true;
                                else
                                    m_templateInfo.TableHTMLForSpreadsheetOnly = false;
                            }
                            else if (tag.Equals("szUserSummary", comp))
                            {
                                m_templateInfo.UserSummary = value;
                            }
                            else if (tag.Equals("szXStartBlock", comp))
                            {
                                m_templateInfo.XStartBlock = value;
                            }
                            else if (tag.Equals("szXEndBlock", comp))
                            {
                                m_templateInfo.XEndBlock = value;
                            }
                            else if (tag.Equals("szTOCH1LeafNode", comp))
                            {
                                m_templateInfo.TOCH1LeafNode = value;
                            }
                            else if (tag.Equals("szTOCH2LeafNode", comp))
                            {
                                m_templateInfo.TOCH2LeafNode = value;
                            }
                            else if (tag.Equals("szTOCH3LeafNode", comp))
                            {
                                m_templateInfo.TOCH3LeafNode = value;
                            }
                            else if (tag.Equals("szTOCH4LeafNode", comp))
                            {
                                m_templateInfo.TOCH4LeafNode = value;
                            }
                            else if (tag.Equals("szTOCH5LeafNode", comp))
                            {
                                m_templateInfo.TOCH5LeafNode = value;
                            }
                            else if (tag.Equals("szTOCH6LeafNode", comp))
                            {
                                m_templateInfo.TOCH6LeafNode = value;
                            }
                            break;

                        // KVHTMLOptionsEx
                        case 2:
                            if (tag.Equals("OutputCharSet", comp))
                            {
                                try
                                {
                                    // Enum.Parse accepts a member name or a numeric string;
                                    // anything else, including an empty value, falls back to
                                    // KVCS_UNKNOWN.
                                    m_optionInfo.OutputCharSet = (Charset)Enum.Parse(typeof(Charset), value);
                                }
                                catch
                                {
                                    m_optionInfo.OutputCharSet = Charset.KVCS_UNKNOWN;
                                }
                            }
                            else if (tag.Equals("bUseDocumentColors", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.UseDocumentColors = true;
                                else
                                    m_optionInfo.UseDocumentColors = false;
                            }
                            else if (tag.Equals("bUseDocumentFontInfo", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.UseDocumentFontInfo = true;
                                else
                                    m_optionInfo.UseDocumentFontInfo = false;
                            }
                            else if (tag.Equals("bSupportFontFace", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.SupportFontFace = true;
                                else
                                    m_optionInfo.SupportFontFace = false;
                            }
                            else if (tag.Equals("bSupportUserFontSizeMapping", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.SupportUserFontSizeMapping = true;
                                else
                                    m_optionInfo.SupportUserFontSizeMapping = false;
                            }
                            else if (tag.Equals("FontSizeMap", comp))
                            {
                                if (value.Length != 0)
                                {
                                    // Starts from these seven defaults and overwrites from the
                                    // left: 'FontSizeMap=9,11' gives 9, 11, 12, 14, 18, 24, 36.
                                    int[] fontSizeVals = { 8, 10, 12, 14, 18, 24, 36 };  // array of 7 font sizes

                                    string restStr = value;
                                    int pos = -1;
                                    // At most seven values are read; with eight, the eighth
                                    // remains in restStr and is ignored.
                                    for (int i = 0; i < 7; ++i)
                                    {
                                        pos = restStr.IndexOf(",");
                                        if (pos != -1)
                                        {
                                            string subStr = restStr.Substring(0, pos);
                                            restStr = restStr.Substring(pos + 1);
                                            if (!Int32.TryParse(subStr, out fontSizeVals[i]))
                                            {
                                                // An entry that does not parse, such as the empty
                                                // one in '9,,12', becomes -1 instead of keeping its
                                                // default.
                                                fontSizeVals[i] = -1;
                                            }
                                        }
                                        else
                                        {
                                            if (!Int32.TryParse(restStr, out fontSizeVals[i]))
                                            {
                                                fontSizeVals[i] = -1;
                                            }
                                            break;
                                        }
                                    }
                                    // The array replaces the previous map as a whole.
                                    m_optionInfo.FontSizeMap = fontSizeVals;
                                }
                            }
                            else if (tag.Equals("bDisplayRelativeFontSize", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.DisplayRelativeFontSize = true;
                                else
                                    m_optionInfo.DisplayRelativeFontSize = false;
                            }
                            else if (tag.Equals("bSupportRFC1942_cols", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.SupportRFC1942cols = true;
                                else
                                    m_optionInfo.SupportRFC1942cols = false;
                            }
                            else if (tag.Equals("bNbspEmptyCells", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.NbspEmptyCells = true;
                                else
                                    m_optionInfo.NbspEmptyCells = false;
                            }
                            else if (tag.Equals("SATableBorder", comp))
                            {
                                if (value.Length != 0)
                                {
                                    try
                                    {
                                        // An empty value leaves TableBorder unchanged; an
                                        // unparsable one sets SA_BaseOnDocument.
                                        m_optionInfo.TableBorder = (TableBorder)Enum.Parse(typeof(TableBorder), value);
                                    }
                                    catch
                                    {
                                        m_optionInfo.TableBorder = TableBorder.SA_BaseOnDocument;
                                    }
                                }
                            }
                            else if (tag.Equals("nTableBorderWidth", comp))
                            {
                                if (value.Length != 0)
                                {
                                    int tableBorderWidth;
                                    // Empty leaves the width unchanged; unparsable text stores 0.
                                    Int32.TryParse(value, out tableBorderWidth);
                                    m_optionInfo.TableBorderWidth = tableBorderWidth;
                                }
                            }
                            else if (tag.Equals("szBaseURL", comp))
                            {
                                // URL and path keys are stored verbatim.
                                m_optionInfo.BaseURL = value;
                            }
                            else if (tag.Equals("szMainURL", comp))
                            {
                                m_optionInfo.MainURL = value;
                            }
                            else if (tag.Equals("szDefaultOutputDirectory", comp))
                            {
                                m_optionInfo.DefaultOutputDirectory = value;
                            }
                            else if (tag.Equals("szPicPath", comp))
                            {
                                m_optionInfo.PicturePath = value;
                            }
                            else if (tag.Equals("szPicURL", comp))
                            {
                                m_optionInfo.PictureURL = value;
                            }
                            else if (tag.Equals("szJavaArchive", comp))
                            {
                                m_optionInfo.JavaArchive = value;
                            }
                            else if (tag.Equals("szJavaURL", comp))
                            {
                                m_optionInfo.JavaURL = value;
                            }
                            else if (tag.Equals("bRemoveFileNameSpaces", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.RemoveFileNameSpaces = true;
                                else
                                    m_optionInfo.RemoveFileNameSpaces = false;
                            }
                            else if (tag.Equals("bRasterizeFiles", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.RasterizeFiles = true;
                                else
                                    m_optionInfo.RasterizeFiles = false;
                            }
                            else if (tag.Equals("OutputRasterGraphicType", comp))
                            {
                                try
                                {
                                    // Both graphic types fall back to KVGFX_JPEG when the value
                                    // does not parse.
                                    m_optionInfo.OutputRasterGraphicType = (HTMLGraphicType)Enum.Parse(typeof(HTMLGraphicType), value);
                                }
                                catch
                                {
                                    m_optionInfo.OutputRasterGraphicType = HTMLGraphicType.KVGFX_JPEG;
                                }
                            }
                            else if (tag.Equals("OutputVectorGraphicType", comp))
                            {
                                try
                                {
                                    m_optionInfo.OutputVectorGraphicType = (HTMLGraphicType)Enum.Parse(typeof(HTMLGraphicType), value);
                                }
                                catch
                                {
                                    m_optionInfo.OutputVectorGraphicType = HTMLGraphicType.KVGFX_JPEG;
                                }
                            }
                            else if (tag.Equals("cxVectorToRasterXRes", comp))
                            {
                                if (value.Length != 0)
                                {
                                    int vectorXRes;
                                    Int32.TryParse(value, out vectorXRes);
                                    m_optionInfo.VectorToRasterXRes = vectorXRes;
                                }
                            }
                            else if (tag.Equals("cyVectorToRasterYRes", comp))
                            {
                                if (value.Length != 0)
                                {
                                    int vectorYRes;
                                    Int32.TryParse(value, out vectorYRes);
                                    m_optionInfo.VectorToRasterYRes = vectorYRes;
                                }
                            }
                            else if (tag.Equals("bGenerateURLs", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.GenerateURLs = true;
                                else
                                    m_optionInfo.GenerateURLs = false;
                            }
                            else if (tag.Equals("lcbMaxMemUsage", comp))
                            {
                                // The word LONG_MAX is mapped to 0 rather than parsed; other text
                                // goes through TryParse.
                                if (value.Equals("LONG_MAX", comp))
                                {
                                    m_optionInfo.MaximumMemoryUsage = 0;
                                }
                                else
                                {
                                    int maxMem;
                                    Int32.TryParse(value, out maxMem);
                                    m_optionInfo.MaximumMemoryUsage = maxMem;
                                }
                            }
                            else if (tag.Equals("bSupportColumnHeadings", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.SupportColumnHeadings = true;
                                else
                                    m_optionInfo.SupportColumnHeadings = false;
                            }
                            else if (tag.Equals("bSupportRowHeadings", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.SupportRowHeadings = true;
                                else
                                    m_optionInfo.SupportRowHeadings = false;
                            }
                            else if (tag.Equals("bSupportCellSpan", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.SupportCellSpan = true;
                                else
                                    m_optionInfo.SupportCellSpan = false;
                            }
                            else if (tag.Equals("bSupportRowSpan", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.SupportRowSpan = true;
                                else
                                    m_optionInfo.SupportRowSpan = false;
                            }
                            else if (tag.Equals("bSupportColumnWidth", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.SupportColumnWidth = true;
                                else
                                    m_optionInfo.SupportColumnWidth = false;
                            }
                            else if (tag.Equals("bRemoveEmptyColumns", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.RemoveEmptyColumns = true;
                                else
                                    m_optionInfo.RemoveEmptyColumns = false;
                            }
                            else if (tag.Equals("nRowsBeforeSplit", comp))
                            {
                                int rowsBeforeSplit;
                                Int32.TryParse(value, out rowsBeforeSplit);
                                // Unparsable text stores 0 rows.
                                m_optionInfo.RowsBeforeSplit = rowsBeforeSplit;
                            }
                            else if (tag.Equals("OutputLanguageID", comp))
                            {
                                if (value.Length != 0)
                                {
                                    try
                                    {
                                        // Empty leaves the language unchanged; a bad value sets
                                        // Language_UNKNOWN.
                                        m_optionInfo.OutputLanguageID = (LanguageID)Enum.Parse(typeof(LanguageID), value);
                                    }
                                    catch
                                    {
                                        m_optionInfo.OutputLanguageID = LanguageID.Language_UNKNOWN;
                                    }
                                }
                            }
                            else if (tag.Equals("eStyleSheetType", comp))
                            {
                                if (value.Length != 0)
                                {
                                    try
                                    {
                                        // Falls back to CSS_INLINE on a bad value; empty leaves it
                                        // unchanged.
                                        m_optionInfo.StyleSheetType = (HTMLStyleSheetType)Enum.Parse(typeof(HTMLStyleSheetType), value);
                                    }
                                    catch
                                    {
                                        m_optionInfo.StyleSheetType = HTMLStyleSheetType.CSS_INLINE;
                                    }
                                }
                            }
                            else if (tag.Equals("bTabsToTables", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.TabsToTables = true;
                                else
                                    m_optionInfo.TabsToTables = false;
                            }
                            else if (tag.Equals("bForceOutputCharSet", comp))
                            {
                                // Together with OutputCharSet this decides the encoding
                                // PrepareStyleMappings gives to style strings.
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.ForceOutputCharSet = true;
                                else
                                    m_optionInfo.ForceOutputCharSet = false;
                            }
                            else if (tag.Equals("bEnableEmptyRows", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.EnableEmptyRows = true;
                                else
                                    m_optionInfo.EnableEmptyRows = false;
                            }
                            else if (tag.Equals("cReplaceChar", comp))
                            {
                                if (value.Length == 0)
                                {
                                    m_optionInfo.ReplaceCharacter = 0;
                                }
                                else
                                {
                                    // Only the first byte of value encoded with Encoding.Default
                                    // is stored; for a character that needs several bytes, just
                                    // its first byte is kept. Empty stores 0.
                                    byte[] val = Encoding.Default.GetBytes(value);
                                    m_optionInfo.ReplaceCharacter = val[0];
                                }
                            }
                            else if (tag.Equals("cRedact", comp))
                            {
                                if (value.Length == 0)
                                {
                                    m_optionInfo.Redact = 0;
                                }
                                else
                                {
                                    byte[] val = Encoding.Default.GetBytes(value);
                                    // cRedact uses the same first-byte rule.
                                    m_optionInfo.Redact = val[0];
                                }
                            }
                            else if (tag.Equals("eSrcCharSet", comp))
                            {
                                try
                                {
                                    // Falls back to KVCS_UNKNOWN like OutputCharSet.
                                    m_optionInfo.SourceCharSet = (Charset)Enum.Parse(typeof(Charset), value);
                                }
                                catch
                                {
                                    m_optionInfo.SourceCharSet = Charset.KVCS_UNKNOWN;
                                }
                            }
                            else if (tag.Equals("bForceSrcCharSet", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.ForceSourceCharSet = true;
                                else
                                    m_optionInfo.ForceSourceCharSet = false;
                            }
                            else if (tag.Equals("nCompressionQuality", comp))
                            {
                                int quality;
                                Int32.TryParse(value, out quality);
                                // Unparsable quality stores 0.
                                m_optionInfo.CompressionQuality = quality;
                            }
                            else if (tag.Equals("bRemoveEmptyRows", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.RemoveEmptyRows = true;
                                else
                                    m_optionInfo.RemoveEmptyRows = false;
                            }
                            else if (tag.Equals("bNoPictures", comp))
                            {
                                // NoPictures is read from the options at each conversion and
                                // passed as the no-pictures flag.
                                if (value.Equals("TRUE", comp))
                                    m_optionInfo.NoPictures = true;
                                else
                                    m_optionInfo.NoPictures = false;
                            }
                            break;

                        // Each heading key holds up to six comma-separated values, one per heading
                        // level index 0 to 5, written into the HtmlHeadingInfo stored at that
                        // index.
                        case 3:
                            if (tag.Equals("minParaLen", comp))
                            {
                                if (value.Length != 0)
                                {
                                    string restStr = value;
                                    int pos = -1;
                                    int i;
                                    for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                    {
                                        pos = restStr.IndexOf(",");
                                        // GetHtmlHeadingInfo may return null; a new
                                        // HtmlHeadingInfo is used then and stored by
                                        // SetHtmlHeadingInfo.
                                        HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                        if (htmlHeading == null)
                                            htmlHeading = new HtmlHeadingInfo();
                                        if (pos != -1)
                                        {
                                            string subStr = restStr.Substring(0, pos);
                                            restStr = restStr.Substring(pos + 1);
                                            int minParLen;
                                            // An unparsable entry stores 0.
                                            Int32.TryParse(subStr, out minParLen);
                                            htmlHeading.MinParaLen = minParLen;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        }
                                        else
                                        {
                                            int minParLen;
                                            Int32.TryParse(restStr, out minParLen);
                                            htmlHeading.MinParaLen = minParLen;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                            // The last value ends the loop early with i at its
                                            // level.
                                            break;
                                        }
                                    }

                
                                    // Trace for 'minParaLen=5,10': level 0 gets 5, level 1 gets 10
                                    // and the loop breaks at i = 1; ++i makes 2, so levels 2 to 5
                                    // are set to null. Six values break at i = 5 and clear
                                    // nothing; a seventh is ignored.
                                    for (++i; i < 6; ++i)
                                    {
                                        m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                    }
                                }

                            }
                            else if (tag.Equals("maxParaLen", comp))
                            {
                                // Because each key nulls the levels after its own last value,
                                // 'minParaLen=1,2,3' followed by 'maxParaLen=4' leaves only level
                                // 0, holding min 1 and max 4; the order of keys in the file
                                // matters.
                                if (value.Length != 0)
                                {
                                    string restStr = value;
                                    int pos = -1;
                                    int i;
                                    for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                    {
                                        pos = restStr.IndexOf(",");
                                        HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                        if (htmlHeading == null)
                                            htmlHeading = new HtmlHeadingInfo();

                                        if (pos != -1)
                                        {
                                            string subStr = restStr.Substring(0, pos);
                                            restStr = restStr.Substring(pos + 1);
                                            int maxParLen;
                                            Int32.TryParse(subStr, out maxParLen);
                                            htmlHeading.MaxParaLen = maxParLen;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        }
                                        else
                                        {
                                            int maxParLen;
                                            Int32.TryParse(restStr, out maxParLen);
                                            htmlHeading.MaxParaLen = maxParLen;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                            break;
                                        }
                                    }

                            
                                    for (++i; i < 6; ++i)
                                    {
                                        m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                    }
                                }
                            }
                            else if (tag.Equals("fontSizeMin", comp))
                            {
                                // Font size bounds follow the same per-level rule; an empty value
                                // leaves all levels untouched.
                                if (value.Length != 0)
                                {
                                    string restStr = value;
                                    int pos = -1;
                                    int i;
                                    for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                    {
                                        pos = restStr.IndexOf(",");
                                        HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                        if (htmlHeading == null)
                                            htmlHeading = new HtmlHeadingInfo();
                                        if (pos != -1)
                                        {
                                            string subStr = restStr.Substring(0, pos);
                                            restStr = restStr.Substring(pos + 1);
                                            int fontSizeMin;
                                            Int32.TryParse(subStr, out fontSizeMin);
                                            htmlHeading.FontSizeMin = fontSizeMin;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        }
                                        else
                                        {
                                            int fontSizeMin;
                                            Int32.TryParse(restStr, out fontSizeMin);
                                            htmlHeading.FontSizeMin = fontSizeMin;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                            break;
                                        }
                                    }

                            
                                    for (++i; i < 6; ++i)
                                    {
                                        m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                    }
                                }
                            }
                            else if (tag.Equals("fontSizeMax", comp))
                            {
                                // Same as fontSizeMin, for the upper bound.
                                if (value.Length != 0)
                                {
                                    string restStr = value;
                                    int pos = -1;
                                    int i;
                                    for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                    {
                                        pos = restStr.IndexOf(",");
                                        HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                        if (htmlHeading == null)
                                            htmlHeading = new HtmlHeadingInfo();
                                        if (pos != -1)
                                        {
                                            string subStr = restStr.Substring(0, pos);
                                            restStr = restStr.Substring(pos + 1);
                                            int fontSizeMax;
                                            Int32.TryParse(subStr, out fontSizeMax);
                                            htmlHeading.FontSizeMax = fontSizeMax;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        }
                                        else
                                        {
                                            int fontSizeMax;
                                            Int32.TryParse(restStr, out fontSizeMax);
                                            htmlHeading.FontSizeMax = fontSizeMax;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                            break;
                                        }
                                    }

                            
                                    for (++i; i < 6; ++i)
                                    {
                                        m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                    }
                                }
                            }
                            else if (tag.Equals("bMustBeBold", comp))
                            {
                                // Unlike the numeric keys, the boolean lists have no empty-value
                                // check: an empty value has no comma, sets level 0 to false and
                                // clears levels 1 to 5.
                                string restStr = value;
                                int pos = -1;
                                int i;
                                for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                {
                                    pos = restStr.IndexOf(",");
                                    HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                    if (htmlHeading == null)
                                        htmlHeading = new HtmlHeadingInfo();
                                    if (pos != -1)
                                    {
                                        string subStr = restStr.Substring(0, pos);
                                        restStr = restStr.Substring(pos + 1);
                                        // Each entry is TRUE in any case, or false for anything
                                        // else.
                                        if (subStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.MustBeBold = true;
                                        }
                                        else
                                        {
                                            htmlHeading.MustBeBold = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                    }
                                    else
                                    {
                                        if (restStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.MustBeBold = true;
                                        }
                                        else
                                        {
                                            htmlHeading.MustBeBold = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        break;
                                    }
                                }

                        
                                for (++i; i < 6; ++i)
                                {
                                    m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                }

                            }
                            else if (tag.Equals("bMustBeItalic", comp))
                            {
                                // Same per-level boolean parsing as bMustBeBold.
                                string restStr = value;
                                int pos = -1;
                                int i;
                                for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                {
                                    pos = restStr.IndexOf(",");
                                    HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                    if (htmlHeading == null)
                                        htmlHeading = new HtmlHeadingInfo();
                                    if (pos != -1)
                                    {
                                        string subStr = restStr.Substring(0, pos);
                                        restStr = restStr.Substring(pos + 1);
                                        if (subStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.MustBeItalic = true;
                                        }
                                        else
                                        {
                                            htmlHeading.MustBeItalic = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                    }
                                    else
                                    {
                                        if (restStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.MustBeItalic = true;
                                        }
                                        else
                                        {
                                            htmlHeading.MustBeItalic = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        break;
                                    }
                                }

                            
                                for (++i; i < 6; ++i)
                                {
                                    m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                }
                            }
                            else if (tag.Equals("bMustBeUnderlined", comp))
                            {
                                // Same again for underlining, including the clearing of later
                                // levels.
                                string restStr = value;
                                int pos = -1;
                                int i;
                                for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                {
                                    pos = restStr.IndexOf(",");
                                    HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                    if (htmlHeading == null)
                                        htmlHeading = new HtmlHeadingInfo();
                                    if (pos != -1)
                                    {
                                        string subStr = restStr.Substring(0, pos);
                                        restStr = restStr.Substring(pos + 1);
                                        if (subStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.MustBeUnderlined = true;
                                        }
                                        else
                                        {
                                            htmlHeading.MustBeUnderlined = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                    }
                                    else
                                    {
                                        if (restStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.MustBeUnderlined = true;
                                        }
                                        else
                                        {
                                            htmlHeading.MustBeUnderlined = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        break;
                                    }
                                }

                            
                                for (++i; i < 6; ++i)
                                {
                                    m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                }
                            }
                            else if (tag.Equals("bNonZeroIndent", comp))
                            {
                                // Same per-level parsing; 'TRUE,false' sets level 0 true, level 1
                                // false and clears levels 2 to 5.
                                string restStr = value;
                                int pos = -1;
                                int i;
                                for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                {
                                    pos = restStr.IndexOf(",");
                                    HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                    if (htmlHeading == null)
                                        htmlHeading = new HtmlHeadingInfo();
                                    if (pos != -1)
                                    {
                                        string subStr = restStr.Substring(0, pos);
                                        restStr = restStr.Substring(pos + 1);
                                        if (subStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.NonZeroIndent = true;
                                        }
                                        else
                                        {
                                            htmlHeading.NonZeroIndent = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                    }
                                    else
                                    {
                                        if (restStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.NonZeroIndent = true;
                                        }
                                        else
                                        {
                                            htmlHeading.NonZeroIndent = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        break;
                                    }
                                }

                            
                                for (++i; i < 6; ++i)
                                {
                                    m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                }
                            }
                            else if (tag.Equals("bNoTabs", comp))
                            {
                                // Same per-level boolean parsing for the tab rule.
                                string restStr = value;
                                int pos = -1;
                                int i;
                                for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                {
                                    pos = restStr.IndexOf(",");
                                    HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                    if (htmlHeading == null)
                                        htmlHeading = new HtmlHeadingInfo();
                                    if (pos != -1)
                                    {
                                        string subStr = restStr.Substring(0, pos);
                                        restStr = restStr.Substring(pos + 1);
                                        if (subStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.NoTabs = true;
                                        }
                                        else
                                        {
                                            htmlHeading.NoTabs = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                    }
                                    else
                                    {
                                        if (restStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.NoTabs = true;
                                        }
                                        else
                                        {
                                            htmlHeading.NoTabs = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        break;
                                    }
                                }

                            
                                for (++i; i < 6; ++i)
                                {
                                    m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                }
                            }
                            else if (tag.Equals("bNoMultiSpaces", comp))
                            {
                                // Same per-level boolean parsing for the multiple-space rule.
                                string restStr = value;
                                int pos = -1;
                                int i;
                                for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                {
                                    pos = restStr.IndexOf(",");
                                    HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                    if (htmlHeading == null)
                                        htmlHeading = new HtmlHeadingInfo();
                                    if (pos != -1)
                                    {
                                        string subStr = restStr.Substring(0, pos);
                                        restStr = restStr.Substring(pos + 1);
                                        if (subStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.NoMultiSpaces = true;
                                        }
                                        else
                                        {
                                            htmlHeading.NoMultiSpaces = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                    }
                                    else
                                    {
                                        if (restStr.Equals("TRUE", comp))
                                        {
                                            htmlHeading.NoMultiSpaces = true;
                                        }
                                        else
                                        {
                                            htmlHeading.NoMultiSpaces = false;
                                        }
                                        m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        break;
                                    }
                                }

                            
                                for (++i; i < 6; ++i)
                                {
                                    m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                }
                            }
                            else if (tag.Equals("mSpaceBefore", comp))
                            {
                                // Numeric spacing before headings, parsed per level with 0 for
                                // unparsable entries.
                                if (value.Length != 0)
                                {
                                    string restStr = value;
                                    int pos = -1;
                                    int i;
                                    for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                    {
                                        pos = restStr.IndexOf(",");
                                        HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                        if (htmlHeading == null)
                                            htmlHeading = new HtmlHeadingInfo();
                                        if (pos != -1)
                                        {
                                            string subStr = restStr.Substring(0, pos);
                                            restStr = restStr.Substring(pos + 1);
                                            int spaceBefore;
                                            Int32.TryParse(subStr, out spaceBefore);
                                            htmlHeading.SpaceBefore = spaceBefore;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        }
                                        else
                                        {
                                            int spaceBefore;
                                            Int32.TryParse(restStr, out spaceBefore);
                                            htmlHeading.SpaceBefore = spaceBefore;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                            break;
                                        }
                                    }

                            
                                    for (++i; i < 6; ++i)
                                    {
                                        m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                    }
                                }
                            }
                            else if (tag.Equals("mSpaceAfter", comp))
                            {
                                // Spacing after headings, with the same parsing and clearing.
                                if (value.Length != 0)
                                {
                                    string restStr = value;
                                    int pos = -1;
                                    int i;
                                    for (i = 0; i < 6; ++i)     // there can be at most 6 values in this field
                                    {
                                        pos = restStr.IndexOf(",");
                                        HtmlHeadingInfo htmlHeading = m_tocOptionInfo.GetHtmlHeadingInfo(i);
                                        if (htmlHeading == null)
                                            htmlHeading = new HtmlHeadingInfo();
                                        if (pos != -1)
                                        {
                                            string subStr = restStr.Substring(0, pos);
                                            restStr = restStr.Substring(pos + 1);
                                            int spaceAfter;
                                            Int32.TryParse(subStr, out spaceAfter);
                                            htmlHeading.SpaceAfter = spaceAfter;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                        }
                                        else
                                        {
                                            int spaceAfter;
                                            Int32.TryParse(restStr, out spaceAfter);
                                            htmlHeading.SpaceAfter = spaceAfter;
                                            m_tocOptionInfo.SetHtmlHeadingInfo(htmlHeading, i);
                                            break;
                                        }
                                    }

                            
                                    for (++i; i < 6; ++i)
                                    {
                                        m_tocOptionInfo.SetHtmlHeadingInfo(null, i);
                                    }
                                }
                            }
                            break;
                        case 4:
                            // TOC options section: one boolean and one enum.
                            if (tag.Equals("bAllowHeadingsInTables", comp))
                            {
                                if (value.Equals("TRUE", comp))
                                    m_tocOptionInfo.AllowHeadingsInTables = true;
                                else
                                    m_tocOptionInfo.AllowHeadingsInTables = false;
                            }
                            else if (tag.Equals("headingCreateType", comp))
                            {
                                try
                                {
                                    m_tocOptionInfo.HeadingCreateType = (HeadingCreateOptions)Enum.Parse(typeof(HeadingCreateOptions), value);
                                }
                                catch
                                {
                                    // A bad value falls back to KVHC_DocHeadingsOnly.
                                    m_tocOptionInfo.HeadingCreateType = HeadingCreateOptions.KVHC_DocHeadingsOnly;
                                }
                            }
                            break;
                        case 5:
                            // NumStyles creates the array that the following style keys fill.
                            if (tag.Equals("NumStyles", comp))
                            {
                                if (value.Length != 0)
                                {
                                    Int32.TryParse(value, out numStyles);
                                    // Zero, negative or unparsable counts leave StyleMapping as it
                                    // was.
                                    if (numStyles > 0)
                                    {
                                        StyleMapping[] tempStyles = new StyleMapping[numStyles];

                                        for (int i = 0; i < numStyles; ++i)
                                            tempStyles[i] = new StyleMapping();

                                        // This replaces any mapping the caller set; every
                                        // conversion then sends these styles through
                                        // PrepareStyleMappings.
                                        this.StyleMapping = tempStyles;
                                    }
                                }
                            }
                            else if (tag.Equals("StyleName", comp))
                            {
                                // Writes go to the current slot; without an earlier NumStyles, or
                                // once styleIndex passes the end of the array, the access throws
                                // and the outer catch ends parsing silently.
                                this.StyleMapping[styleIndex].StyleName = value;
                            }
                            else if (tag.Equals("MarkUpStart", comp))
                            {
                                this.StyleMapping[styleIndex].MarkupStart = value;
                            }
                            else if (tag.Equals("MarkUpEnd", comp))
                            {
                                this.StyleMapping[styleIndex].MarkupEnd = value;
                            }
                            else if (tag.Equals("Flags", comp))
                            {
                                // An empty Flags value neither sets a flag nor advances
                                // styleIndex, so the next style's keys would land on the same
                                // slot.
                                if (value.Length != 0)
                                {
                                    // Handle the named styles first
                                    if (value.StartsWith("K"))
                                    {
                                        // Names starting with an uppercase K are matched exactly
                                        // and case-sensitively; any other such name maps to
                                        // KVSTYLEVALUE_DEFAULT.
                                        switch (value)
                                        {


                                            case "KVSTYLE_PRE":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_PRE;
                                                break;
                                            case "KVSTYLE_HEADING1":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING1;
                                                break;
                                            case "KVSTYLE_HEADING2":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING2;
                                                break;
                                            case "KVSTYLE_HEADING3":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING3;
                                                break;
                                            case "KVSTYLE_HEADING4":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING4;
                                                break;
                                            case "KVSTYLE_HEADING5":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING5;
                                                break;
                                            case "KVSTYLE_HEADING6":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING6;
                                                break;
                                            case "KVSTYLE_ORDERLIST":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_ORDERLIST;
                                                break;
                                            case "KVSTYLE_UNORDEREDLIST":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_UNORDEREDLIST;
                                                break;
                                            case "KVSTYLE_DELETECONTENT":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_DELETECONTENT;
                                                break;
                                            case "KVSTYLE_ONCONSECUTIVEPARAGRAPHS":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_ONCONSECUTIVEPARAGRAPHS;
                                                break;
                                            case "KVSTYLE_REDACT":
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_REDACT;
                                                break;

                                            default:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_DEFAULT;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // Convert the string to an int and see if it's one of the not-so-named static values
                                        int flagInt; Int32.TryParse(value, out flagInt);
                                        int flagTemp = flagInt;

                                        // Numbers are kept only when they equal one of the listed
                                        // KVSTYLEVALUE members; other numbers map to the default,
                                        // and text that fails to parse becomes 0 and is then
                                        // compared like any number.
                                        switch (flagInt)
                                        {
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_PRE:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_PRE;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING1:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING1;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING2:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING2;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING3:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING3;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING4:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING4;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING5:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING5;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING6:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_HEADING6;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_ORDERLIST:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_ORDERLIST;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_UNORDEREDLIST:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_UNORDEREDLIST;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_DELETECONTENT:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_DELETECONTENT;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_ONCONSECUTIVEPARAGRAPHS:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_ONCONSECUTIVEPARAGRAPHS;
                                                break;
                                            case (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_REDACT:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_REDACT;
                                                break;

                                            default:
                                                this.StyleMapping[styleIndex].ProcessFlag = (int)Lorrono.API.Export.StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_DEFAULT;
                                                break;
                                        }
                                    }

                                    // Advancing only here makes Flags the closing key of each
                                    // style block: StyleName, MarkUpStart and MarkUpEnd must come
                                    // before it.
                                    ++styleIndex;
                                }
                            }
                            break;
                    }
                }
                // The catch below swallows every exception from the loop, so a bad line ends
                // parsing and the settings read so far stay applied.
                ini.Close();
            }
            catch
            {
                // Do nothing.
            }
        }



        #endregion
   }
}
