/*
 * Wraps a native document-extraction library so managed callers can open a container file or
 * stream, list and extract its embedded subfiles, and read their metadata. The first open fetches
 * a table of native function pointers once and keeps it, and every later call goes through that
 * table using the document handle returned by the open. Each method copies its managed arguments
 * into unmanaged blocks, calls the native function, copies any returned structure back into
 * managed objects, and then releases both its own blocks and the native result. Non-success return
 * codes become ExportException, raised only after that cleanup. Input stream contexts created at
 * open time live until ExtractCloseDocument releases them.
 */
namespace Lorrono.API.Export
{
    using System;
	using System.IO;
	using System.Text;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Holds per-session state across calls: the native function table, the initialization context,
	/// the stream helper, and a map from open documents to their input stream contexts.
	/// </summary>
	class Extract
	{
		/// <summary>
		/// Stays null until the first ExtractOpenDocument fills it through InitExtractSession;
		/// every other public method calls through it directly, so a document must have been opened
		/// on this instance before they are used.
		/// </summary>
		private KVExtractInterfaceRec m_KVExtractInterfaceRec = null;
		private Export m_exptParent;
		/// <summary>
		/// Context handle passed both to KVGetExtractInterface and to fpOpenFile.
		/// </summary>
		private HandleRef m_fpInitCtx;
        /// <summary>
        /// Creates and releases the native stream wrappers used for stream input and for stream
        /// output of extracted subfiles.
        /// </summary>
        private StreamIO m_streamIO;
		/// <summary>
		/// Maps a document context ID to the input stream context created when it was opened; a
		/// file-mode open stores 0. ExtractCloseDocument reads and removes the entry.
		/// </summary>
		private Dictionary<long, int> m_allExtStreamContexts = new Dictionary<long, int>();

		#region Intercommunication structures with KeyView Export library

		/// <summary>
		/// Sequential layout so the header is followed by the function-pointer fields in
		/// declaration order, which the native call fills in.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private class KVExtractInterfaceRec
		{
			/// <summary>
			/// The header is embedded by value at the start of the record, not referenced through a
			/// pointer.
			/// </summary>
			[MarshalAs(UnmanagedType.Struct)]
			public KVStructHeader   kvHead;
			/// <summary>
			/// Each delegate field receives a native function pointer, so its order and signature
			/// must match the native table it is filled from.
			/// </summary>
			[MarshalAs(UnmanagedType.FunctionPtr)]
			public del_fpOpenFile   fpOpenFile;
			[MarshalAs(UnmanagedType.FunctionPtr)]
			public del_fpCloseFile  fpCloseFile;

			[MarshalAs(UnmanagedType.FunctionPtr)]
			public del_fpGetMainFileInfo    fpGetMainFileInfo;
			[MarshalAs(UnmanagedType.FunctionPtr)]
			public del_fpGetSubFileInfo fpGetSubFileInfo;
			[MarshalAs(UnmanagedType.FunctionPtr)]
			public del_fpGetSubFileMetaData fpGetSubFileMetaData;
			[MarshalAs(UnmanagedType.FunctionPtr)]
			public del_fpExtractSubFile     fpExtractSubFile;

			[MarshalAs(UnmanagedType.FunctionPtr)]
			public del_fpFreeStruct fpFreeStruct;


			/// <summary>
			/// The header is stamped before the record is handed to KVGetExtractInterface; size
			/// comes from Marshal.SizeOf of this record, so it follows any change to the field
			/// list.
			/// </summary>
			public KVExtractInterfaceRec()
			{
				this.kvHead.version           = 12020;
				this.kvHead.size              = (System.UInt16)Marshal.SizeOf(this);
				this.kvHead.reserved          = 0;
				this.kvHead.internal_reserved = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Every out-parameter below is a one-element IntPtr array: the native side writes a handle
		/// or structure pointer into element 0, and callers check it for IntPtr.Zero.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate int del_fpOpenFile(HandleRef pContext, IntPtr openArg,
			                                [Out] IntPtr[] pFile);
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate int  del_fpCloseFile(IntPtr pFile);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate int del_fpGetMainFileInfo(IntPtr pFile, [Out] IntPtr[] fileInfo);
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate int del_fpGetSubFileInfo(IntPtr pFile, int index,
			                                      [Out] IntPtr[] subFileInfo);
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate int del_fpGetSubFileMetaData(IntPtr pFile, [In] IntPtr metaArg, [Out] IntPtr[] metaData);
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate int del_fpExtractSubFile(IntPtr pFile,
			                                      IntPtr extractArg,
			                                      [Out] IntPtr[] extractInfo);

		/// <summary>
		/// Releases a structure that one of the Get or Extract functions returned; called with the
		/// owning file handle.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate int del_fpFreeStruct(IntPtr pFile, IntPtr obj);



		/// <summary>
		/// Pairs each unmanaged name record with its kind so cleanup knows whether the record owns
		/// marshaled string memory that needs DestroyStructure.
		/// </summary>
		private struct MetaNameTypePair
		{
			public IntPtr ptr;
			public KVMetaNameType  type;

			public MetaNameTypePair(IntPtr p, KVMetaNameType t)
			{
				ptr = p;
				type = t;
			}
		}


		/// <summary>
		/// Fills the function-pointer fields of the passed record; the In, Out marshaling copies
		/// the pointers back into the managed object.
		/// </summary>
		[DllImport("kvxtract", EntryPoint="KVGetExtractInterface")]
		private static extern ErrorCode KVGetExtractInterface (HandleRef pContext,
			[In, Out]KVExtractInterfaceRec pIextract);

		#endregion

		/// <summary>
		/// Constructs an instance of Extract class.
		/// </summary>
		public Extract(Export exptParent, HandleRef ctx, StreamIO streams)
		{
			m_exptParent = exptParent;
			m_fpInitCtx  = ctx;
            m_streamIO   = streams;
		}

		/// <summary>
		/// Opens a file for extraction from a file.
		/// </summary>
		/// <param name="inFile">Input file path.</param>
		/// <param name="oExtConfig">Configurations for extraction session,
		///                          null if default configurations are used.</param>
		/// <returns>The document context ID identifying the opened document.</returns>
		public long ExtractOpenDocument(string inFile, ExtractOpenDocConfig oExtConfig)
		{
			// Routes to the private overload with no stream; FILE mode makes it marshal inFile as
			// the path.
			return ExtractOpenDocument(inFile, null, Export.KVExportMode.FILE, oExtConfig);
		}

		/// <summary>
		/// Opens a file for extraction from a stream.
		/// </summary>
		/// <param name="inStream">Input stream.</param>
		/// <param name="oExtConfig">Configurations for extraction session,
		///                          null if default configurations are used.</param>
		/// <returns>The document context ID identifying the opened document.</returns>
		public long ExtractOpenDocument(Stream inStream, ExtractOpenDocConfig oExtConfig)
		{
			// Routes to the private overload with no path; STREAM mode makes it wrap inStream in a
			// native input stream.
			return ExtractOpenDocument(null, inStream, Export.KVExportMode.STREAM, oExtConfig);
		}

		/// <summary>
		/// Closes a file under extraction.
		/// </summary>
		/// <param name="docContextID">Document context ID</param>		
		public void ExtractCloseDocument(long docContextID)
		{
			// The document context ID is the native file handle from fpOpenFile widened to long,
			// so it is turned back into a pointer here.
			IntPtr ptr = new IntPtr(docContextID);
			// The native file is closed before its input stream context is released, and the
			// stream context is released even when the close fails; only then is the error
			// reported.
			int retval = m_KVExtractInterfaceRec.fpCloseFile(ptr);
            if (m_allExtStreamContexts.ContainsKey(docContextID))
            {
                m_streamIO.KVStreamFree(m_allExtStreamContexts[docContextID]);
                m_allExtStreamContexts.Remove(docContextID);
            }

			if (retval != (int)ErrorCode.KVERR_Success)
			{
				throw new ExportException("ExtractCloseDocument Error: fpCloseFile failed. Error number " + retval + " .  " + (ErrorCode)retval, (ErrorCode)retval);
			}
		}

		/// <summary>
		/// Gets information about the extracted file.
		/// </summary>
		/// <param name="docContextID">Document context ID</param>
		public ExtractMainFileInfo ExtractGetMainFileInfo(long docContextID)
		{
			ExtractMainFileInfo mainFileInfo = null;
			int retVal = 0;
			IntPtr ptr = new IntPtr(docContextID);
			// Receives a pointer to a native main-file-info structure; Zero means nothing was
			// returned.
			IntPtr[] ret = new IntPtr[1] { IntPtr.Zero };
			try
			{
				retVal = m_KVExtractInterfaceRec.fpGetMainFileInfo(ptr, ret);
				if (ret[0] != IntPtr.Zero)
				{
					mainFileInfo = new ExtractMainFileInfo();
					// Copies the native fields into the managed object so the native structure can
					// be freed right after.
					Marshal.PtrToStructure(ret[0], mainFileInfo);
				}
			}
			finally
			{	
				// The returned structure is handed back to the native side whether or not copying
				// succeeded.
				if (ret[0] != IntPtr.Zero)
				{
					m_KVExtractInterfaceRec.fpFreeStruct(ptr, ret[0]);
				}

				// Even when the call fails, any structure it returned has already been freed by
				// this point.
				if (retVal != (int)ErrorCode.KVERR_Success)
				{
					throw new ExportException("ExtractGetMainFileInfo Error: fpGetMainFileInfo failed. Error number " + retVal + " .  " + (ErrorCode)retVal, (ErrorCode)retVal);
				}
			}
			return mainFileInfo;
		}

		/// <summary>
		/// Gets the information about the embedded file.
		/// </summary>
		/// <param name="docContextID">Document context ID</param>
		/// <param name="nSubFileIndex">Zero-based index of the embedded file.</param>
		/// <returns>Information about the embedded file.</returns>
		public ExtractSubFileInfo ExtractGetSubFileInfo(long docContextID, int nSubFileIndex)
		{
			KVSubFileInfoRec subFInfoRec = null;
			ExtractSubFileInfo pSubFInfo = null;
			int retVal = 0;

			IntPtr ptr = new IntPtr(docContextID);
			IntPtr[] ret = new IntPtr[1] { IntPtr.Zero };
			try
			{
				retVal = m_KVExtractInterfaceRec.fpGetSubFileInfo(ptr, nSubFileIndex, ret);
				if (ret[0] != IntPtr.Zero)
				{
					subFInfoRec = new KVSubFileInfoRec();
					// Copies the fixed fields; the child index list and the name are still native
					// pointers and are read separately below.
					Marshal.PtrToStructure(ret[0], subFInfoRec);

					// childArray points to childCount 32-bit ints read at 4-byte steps, so with
					// childCount 3 the reads come from offsets 0, 4 and 8.
					int[] childIndexArray = new int[subFInfoRec.childCount];
					int j = 0;

					for (int i = 0; i < subFInfoRec.childCount; i++)
					{
						childIndexArray[i] = Marshal.ReadInt32(subFInfoRec.childArray, j);
						j += 4;
					}

					UTF8StringMarshaler sMarshaler  = new UTF8StringMarshaler();
					// The subfile name is decoded from a UTF-8 native string.
					string fileName = (string)sMarshaler.MarshalNativeToManaged(subFInfoRec.subFileName);
					pSubFInfo = new ExtractSubFileInfo(fileName,
						subFInfoRec.subFileType,
						subFInfoRec.subFileSize,
						subFInfoRec.infoFlag,
						subFInfoRec.charset,
						subFInfoRec.isMSBLSB,
						subFInfoRec.fileTime, subFInfoRec.parentIndex, childIndexArray);
				}
			}
			finally
			{    
				// The subfile info structure is released after the child array and name have been
				// copied out, since both point into native memory.
				if (ret[0] != IntPtr.Zero)
				{
					m_KVExtractInterfaceRec.fpFreeStruct(ptr, ret[0]);
				}

				if (retVal != (int)ErrorCode.KVERR_Success)
				{
					throw new ExportException("ExtractGetSubFileInfo Error: fpGetSubFileInfo failed. Error number " + retVal + " .  " + (ErrorCode)retVal, (ErrorCode)retVal);
				}
			}
			return pSubFInfo;
		}

		/// <summary>
		/// Extracts the specified embedded file.
		/// </summary>
		/// <param name="docContextID">Document context ID</param>
		/// <param name="nSubFileIndex">Zero-based index of the embedded file.</param>
		/// <param name="extConfig">Configurations of this particular extraction.</param> 
		/// <returns>Information about the extraction result</returns>
		public ExtractSubFileExtractInfo ExtractSubFile(long docContextID, int nSubFileIndex, ExtractSubFileExtractConfig extConfig)
		{
			ExtractSubFileExtractInfo extractInfo = null;
			int retVal = 0;

			IntPtr ptr = new IntPtr(docContextID);
			IntPtr subExtractInfoPtr = IntPtr.Zero;
			IntPtr[] ret = new IntPtr[1] { IntPtr.Zero };
			IntPtr streamPtr = IntPtr.Zero;
			// Stays 0 when no output stream is given; it is only released when streamPtr was
			// allocated.
			int outputStreamContextID = 0;
			IntPtr extractDir = IntPtr.Zero, filePath = IntPtr.Zero;
			try
			{
				// With an output stream the native side gets a stream wrapper; otherwise the
				// stream field stays Zero and only the path and directory fields are set.
				if (extConfig.OutputStream != null)
				{
					KVOutputStream kvOutputStream = m_streamIO.KVOutputStreamCreate(extConfig.OutputStream, out outputStreamContextID);
					streamPtr = Marshal.AllocHGlobal(Marshal.SizeOf(kvOutputStream));
					Marshal.StructureToPtr(kvOutputStream, streamPtr, false);
				}
				// Prepare Extract Argument
				KVExtractSubFileArgRec subArgRec = new KVExtractSubFileArgRec();
                UTF8StringMarshaler sMarshaler = new UTF8StringMarshaler();
				// UTF-8 native copies of the directory and path; they must outlive the
				// fpExtractSubFile call and are freed in the finally block.
				extractDir = sMarshaler.MarshalManagedToNative(extConfig.ExtractDirectory);
				filePath = sMarshaler.MarshalManagedToNative(extConfig.FilePath);
				subArgRec.index = nSubFileIndex;
				subArgRec.filePath = filePath;
				subArgRec.extractDir = extractDir;
				subArgRec.extractionFlag = extConfig.ExtractFlag;
				subArgRec.srcCharset = extConfig.SourceCharset;
				subArgRec.trgCharset = extConfig.TargetCharset;
				// The native flag is the inverse of LittleEndian: true gives 0, false gives 1.
				subArgRec.isMSBLSB = extConfig.LittleEndian ? 0 : 1;
				subArgRec.stream = streamPtr;
				// The argument record is copied to unmanaged memory so its address can be passed
				// as extractArg.
				subExtractInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(subArgRec));
				Marshal.StructureToPtr(subArgRec, subExtractInfoPtr, false);

				retVal = m_KVExtractInterfaceRec.fpExtractSubFile(ptr, subExtractInfoPtr, ret);
				if (ret[0] != IntPtr.Zero)
				{
					KVSubFileExtractInfoRec subInfo = new KVSubFileExtractInfoRec();
					Marshal.PtrToStructure(ret[0], subInfo);

					// Both strings are copied out of the returned structure before it is freed in
					// the finally block.
					string strFileName = (string)sMarshaler.MarshalNativeToManaged(subInfo.fileName);
					string strFilePath = (string)sMarshaler.MarshalNativeToManaged(subInfo.filePath);
					extractInfo = new ExtractSubFileExtractInfo(strFilePath, strFileName, subInfo.infoFlag, subInfo.docInfo);
				}
			}
			finally
			{
				// Cleanup runs on both success and failure: the strings, the returned structure,
				// the argument block, then the output stream context and its wrapper block.
				if (filePath != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(filePath);
				}
				if (extractDir != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(extractDir);
				}
				if (ret[0] != IntPtr.Zero)
				{
					m_KVExtractInterfaceRec.fpFreeStruct(ptr, ret[0]);
				}
				if (subExtractInfoPtr != IntPtr.Zero)
				{
					// DestroyStructure releases any memory owned by marshaled fields inside the
					// argument block before the block itself is freed.
					Marshal.DestroyStructure(subExtractInfoPtr, typeof(KVExtractSubFileArgRec));
					Marshal.FreeHGlobal(subExtractInfoPtr);
				}
				if (streamPtr != IntPtr.Zero)
				{
					// The output stream context exists only for the length of this call, unlike
					// input stream contexts, which last until the document is closed.
					m_streamIO.KVStreamFree(outputStreamContextID);
					Marshal.FreeHGlobal(streamPtr);
				}

				if (retVal != (int)ErrorCode.KVERR_Success)
				{
					throw new ExportException("ExtractSubFile Error: fpExtractSubFile failed. Error number " + retVal + " .  " + (ErrorCode)retVal, (ErrorCode)retVal);
				}
			}
			return extractInfo;
		}

		/// <summary>
		/// Gets all of the specified subfile's metadata.
		/// </summary>
		/// <param name="docContextID">Document context ID</param>
		/// <param name="sIndex">Zero-based index of embedded file</param>
		/// <param name="metaConfig">Metadata extraction configuration.</param>
		/// <returns>Metadata contained in the specified file.</returns>
		public ExtractSubFileMetadata ExtractGetSubFileMetadata(long docContextID, int sIndex, ExtractSubFileMetaConfig metaConfig)
		{
			// Passing both name arrays as null sends a zero name count and a Zero name array to
			// the native call.
			return ExtractGetSubFileMetadata(docContextID, sIndex, null, null, metaConfig);
		}

		/// <summary>
		/// Gets the specified subfile's metadata for logical metadata id.
		/// </summary>
		/// <param name="docContextID">Document context ID</param>
		/// <param name="sIndex">Zero-based index of embedded file.</param>
		/// <param name="metadataID"> An array of metadata id. 
		///							If the array is null, feature of metadata extraction will get all of 
		///							the metadata elements of the subfile.</param> 
		/// <param name="metaConfig">Metadata extraction configuration.</param>
		/// <returns>Metadata contained in the specified file.</returns>
		public ExtractSubFileMetadata ExtractGetSubFileMetadata(long docContextID, int sIndex, int[] metadataID, ExtractSubFileMetaConfig metaConfig)
		{
			// Integer IDs only; the string name array is null.
			return ExtractGetSubFileMetadata(docContextID, sIndex, metadataID, null, metaConfig);
		}


		/// <summary>
		/// Gets the specified subfile's metadata for logical metadata name.
		/// </summary>
		/// <param name="docContextID">Document context ID</param>
		/// <param name="sIndex">Zero-based index of embedded file</param>
		/// <param name="metaDataName"> Array of metadata names.
		///							     If the array is null, feature of metadata extraction 
		///								 will get all of the metadata elements of the subfile.</param>
		/// <param name="metaConfig">Metadata extraction configuration.</param>
		/// <returns>Metadata contained in the specified file.</returns>
		public ExtractSubFileMetadata ExtractGetSubFileMetadata(long docContextID, int sIndex, string[] metaDataName, ExtractSubFileMetaConfig metaConfig)
		{
			// String names only; the integer ID array is null.
			return ExtractGetSubFileMetadata(docContextID, sIndex, null, metaDataName, metaConfig);
		}

		/// <summary>
		/// Create an Extract interface record.
		/// </summary>
		private void InitExtractSession()
		{
			// Only the first call fetches the table; later calls reuse it. If the fetch fails the
			// record stays assigned, so later calls skip the fetch.
			if (m_KVExtractInterfaceRec == null)
			{
				m_KVExtractInterfaceRec = new KVExtractInterfaceRec();
				if (KVGetExtractInterface(m_fpInitCtx, m_KVExtractInterfaceRec) != ErrorCode.KVERR_Success)
				{
					throw new ExportException("Error retrieving extract interface function.");
				}
			}
		}

		private long ExtractOpenDocument(string inFile, Stream inStream, Export.KVExportMode inMode, ExtractOpenDocConfig oExtConfig)
		{
			this.InitExtractSession();
			long documentContextID = 0;
			int ret = 0;
			IntPtr openArgPtr = IntPtr.Zero;
			// Element 0 receives the native file handle that becomes the document context ID.
			IntPtr[] ptrArray = new IntPtr[1] { IntPtr.Zero };
			IntPtr streamPtr = IntPtr.Zero;
			int inputStreamContextID = 0;
			// credentialCompArray holds pointers to marshaled credential component structs;
			// alloactedMemPointers holds the UTF-8 string copies those structs point to. Both are
			// freed in the finally block.
			List<IntPtr> credentialCompArray = new List<IntPtr>();
			List<IntPtr> alloactedMemPointers = new List<IntPtr>();
			IntPtr compArrayPtr = IntPtr.Zero;
			IntPtr credentialPtr = IntPtr.Zero;
			IntPtr pFilePath = IntPtr.Zero;
			IntPtr pExtractDir = IntPtr.Zero;
			try
			{
				if (null != oExtConfig)
				{
					// Each non-empty credential setting adds one component, in the order password,
					// user ID file, user name; setting only password and user name gives two
					// components.
					if (!String.IsNullOrEmpty(oExtConfig.Password))
					{
						KVCredentialComponent_string passwordComp = new KVCredentialComponent_string();
						UTF8StringMarshaler uMarshaler = new UTF8StringMarshaler();
						IntPtr pwdPtr = IntPtr.Zero;
						passwordComp.keytype = KVCredKeyType.KVCredKeyType_Password;
						passwordComp.keyobj_skey = uMarshaler.MarshalManagedToNative(oExtConfig.Password);
						alloactedMemPointers.Add(passwordComp.keyobj_skey);
						pwdPtr = Marshal.AllocHGlobal(Marshal.SizeOf(passwordComp));
						Marshal.StructureToPtr(passwordComp, pwdPtr, false);
						credentialCompArray.Add(pwdPtr);
					}
					if (!String.IsNullOrEmpty(oExtConfig.UserIDFile))
					{
						KVCredentialComponent_string userIdComp = new KVCredentialComponent_string();
						UTF8StringMarshaler uMarshaler = new UTF8StringMarshaler();
						IntPtr userIdFilePtr = IntPtr.Zero;
						userIdComp.keytype = KVCredKeyType.KVCredKeyType_UserIdFile;
						userIdComp.keyobj_skey = uMarshaler.MarshalManagedToNative(oExtConfig.UserIDFile);
						alloactedMemPointers.Add(userIdComp.keyobj_skey);
						userIdFilePtr = Marshal.AllocHGlobal(Marshal.SizeOf(userIdComp));
						Marshal.StructureToPtr(userIdComp, userIdFilePtr, false);
						credentialCompArray.Add(userIdFilePtr);
					}
					if (!String.IsNullOrEmpty(oExtConfig.UserName))
					{
						KVCredentialComponent_string userNameComp = new KVCredentialComponent_string();
						UTF8StringMarshaler uMarshaler = new UTF8StringMarshaler();
						IntPtr userNamePtr = IntPtr.Zero;
						userNameComp.keytype = KVCredKeyType.KVCredKeyType_UserName;
						userNameComp.keyobj_skey = uMarshaler.MarshalManagedToNative(oExtConfig.UserName);
						alloactedMemPointers.Add(userNameComp.keyobj_skey);
						userNamePtr = Marshal.AllocHGlobal(Marshal.SizeOf(userNameComp));
						Marshal.StructureToPtr(userNameComp, userNamePtr, false);
						credentialCompArray.Add(userNamePtr);
					}
				}
				if (credentialCompArray.Count > 0)
				{
					// Builds a native array of component pointers, one pointer-sized slot per
					// component; with two components on a 64-bit process that is 16 bytes, written
					// at offsets 0 and 8.
					compArrayPtr = Marshal.AllocHGlobal(Marshal.SizeOf(compArrayPtr) * credentialCompArray.Count);
					for (int i = 0; i < credentialCompArray.Count; i++)
					{
						Marshal.WriteIntPtr(compArrayPtr, i * Marshal.SizeOf(credentialCompArray[i]), credentialCompArray[i]);
					}
					// The credential record holds the component count and the array address; its
					// own unmanaged copy becomes oArgRec.cred.
					KVCredential credential = new KVCredential();
					credential.itemCount = credentialCompArray.Count;
					credential.items = compArrayPtr;
					credentialPtr = Marshal.AllocHGlobal(Marshal.SizeOf(credential));
					Marshal.StructureToPtr(credential, credentialPtr, false);
				}


				// Prepare Open File Arg
				KVOpenFileArg oArgRec = new KVOpenFileArg();
				// Without a config, the extract directory and open flag keep the default values of
				// a new KVOpenFileArg, and cred stays Zero.
				if (null != oExtConfig)
				{
					UTF8StringMarshaler sMarshaler = new UTF8StringMarshaler();
					pExtractDir = sMarshaler.MarshalManagedToNative(oExtConfig.ExtractDirectory);
					oArgRec.extractDir = pExtractDir;
					oArgRec.openFlag = oExtConfig.OpenFlag;
				}
				oArgRec.cred = credentialPtr;
				// In stream mode the path and extract directory are cleared, so a directory set in
				// the config is not passed to the native open.
				if (inMode == Export.KVExportMode.STREAM)
				{
					KVInputStream kvInputStream = m_streamIO.KVInputStreamCreate(inStream, out inputStreamContextID);
					streamPtr = Marshal.AllocHGlobal(Marshal.SizeOf(kvInputStream));
					Marshal.StructureToPtr(kvInputStream, streamPtr, false);
               
					// Only the wrapper struct's memory is freed after the call; the stream context
					// itself stays alive for the open document.
					oArgRec.stream = streamPtr;
					oArgRec.filePath = IntPtr.Zero;
					oArgRec.extractDir = IntPtr.Zero;
				}
				else if (inMode == Export.KVExportMode.FILE)
				{
					UTF8StringMarshaler uMarshaler = new UTF8StringMarshaler();
					pFilePath = uMarshaler.MarshalManagedToNative(inFile);
					oArgRec.filePath = pFilePath;
					oArgRec.stream = IntPtr.Zero;
				}


				openArgPtr = Marshal.AllocHGlobal(Marshal.SizeOf(oArgRec));
				Marshal.StructureToPtr(oArgRec, openArgPtr, false);

				// Opens through the same initialization context the function table was fetched
				// with; on success ptrArray[0] holds the file handle.
				ret = m_KVExtractInterfaceRec.fpOpenFile(m_fpInitCtx, openArgPtr, ptrArray);					
			}
			finally
			{
				// Every unmanaged argument block is released as soon as fpOpenFile returns, so
				// they exist only for the length of the call.
				if (pFilePath != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(pFilePath);
				}
				if (pExtractDir != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(pExtractDir);
				}
				if (openArgPtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(openArgPtr);
				}
				if (streamPtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(streamPtr);
				}
				if (credentialPtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(credentialPtr);
				}
				if (compArrayPtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(compArrayPtr);
				}
				// String copies are freed separately because StructureToPtr only stored their
				// addresses in the components.
				foreach(IntPtr p in alloactedMemPointers)
				{
					if (p != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(p);
					}
				}
				foreach(IntPtr p in credentialCompArray)
				{
					if (p != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(p);
					}
				}
				// On failure the input stream context is released here, since no document entry
				// will be recorded for it.
				if (ret != (int)ErrorCode.KVERR_Success)
				{
                    m_streamIO.KVStreamFree(inputStreamContextID);
					throw new ExportException("ExtractOpenDocument Error: fpOpenFile failed. Error number " + ret + " .  " + (ErrorCode)ret, (ErrorCode)ret);
				}
			}

			documentContextID = ptrArray[0].ToInt64();
			// Dictionary.Add throws if the same handle value is already recorded, for example when
			// a document is opened again without being closed.
			m_allExtStreamContexts.Add(documentContextID, inputStreamContextID);

			return documentContextID;
		}
		
		/// <summary>
		/// Shared path for all three public overloads; string names and integer IDs may both be
		/// supplied, and their records are placed into one name array.
		/// </summary>
		private ExtractSubFileMetadata ExtractGetSubFileMetadata(
			long docContextID, int nSubFileIndex, int[] metaNameIntArray,string[] metaNameStringArray,
			ExtractSubFileMetaConfig config)
		{
			IntPtr ptr = new IntPtr(docContextID);
			KVGetSubFileMetaArgRec subMetaArgRec = new KVGetSubFileMetaArgRec();
			KVSubFileMetaDataRec subMetaRec = null;
			int retVal = 0;
			IntPtr ptrSubMetaArg = IntPtr.Zero;
			IntPtr[] ret = new IntPtr[1] { IntPtr.Zero };
			IntPtr nameArrayPtr = IntPtr.Zero;
			List<IntPtr> allNamesList = new List<IntPtr>();
			List<MetaNameTypePair> nameTypePairList = new List<MetaNameTypePair>();
			// Returned even when the native call yields no structure; it is then empty apart from
			// its defaults.
			ExtractSubFileMetadata subFileMeta = new ExtractSubFileMetadata();

			try
			{
				// convert input metadata names to pointers to KVMetaNameRec_xxx
				if (null != metaNameStringArray)
				{
					for (int i = 0; i < metaNameStringArray.Length; i++)
					{
						// sname is a managed string inside the record, so StructureToPtr allocates
						// native memory for it, which DestroyStructure releases during cleanup.
						KVMetaNameRec_string nameRec = new KVMetaNameRec_string();
						nameRec.type = KVMetaNameType.KVMetaNameType_String;
						nameRec.sname = metaNameStringArray[i];

						IntPtr namePtr = Marshal.AllocHGlobal(Marshal.SizeOf(nameRec));

						Marshal.StructureToPtr(nameRec, namePtr, false);

						MetaNameTypePair pair = new MetaNameTypePair(namePtr, KVMetaNameType.KVMetaNameType_String);
						nameTypePairList.Add(pair);
					}
				}


				if (null != metaNameIntArray)
				{
					for (int i = 0; i < metaNameIntArray.Length; i++)
					{
						// The integer name record layout follows the process pointer size: the
						// 32-bit record on 4-byte pointers, the 64-bit record on 8-byte pointers.
						if (IntPtr.Size == 4)
						{
							KVMetaNameRec_int_32 nameRec = new KVMetaNameRec_int_32();
							nameRec.type = (Int32)KVMetaNameType.KVMetaNameType_Integer;
							nameRec.iname = metaNameIntArray[i];

							IntPtr namePtr = Marshal.AllocHGlobal(Marshal.SizeOf(nameRec));

							Marshal.StructureToPtr(nameRec, namePtr, false);

							MetaNameTypePair pair = new MetaNameTypePair(namePtr, KVMetaNameType.KVMetaNameType_Integer);
							nameTypePairList.Add(pair);
						}
						else if (IntPtr.Size == 8)
						{
							KVMetaNameRec_int_64 nameRec = new KVMetaNameRec_int_64();
							nameRec.type = (Int64)KVMetaNameType.KVMetaNameType_Integer;
							nameRec.iname = metaNameIntArray[i];

							IntPtr namePtr = Marshal.AllocHGlobal(Marshal.SizeOf(nameRec));

							Marshal.StructureToPtr(nameRec, namePtr, false);

							MetaNameTypePair pair = new MetaNameTypePair(namePtr, KVMetaNameType.KVMetaNameType_Integer);
							nameTypePairList.Add(pair);
						}
					}
				}
				

				if (nameTypePairList.Count > 0)
				{
					// One pointer slot per name record, string names first and then integer IDs,
					// each in input order; three names on a 64-bit process take 24 bytes.
					nameArrayPtr = Marshal.AllocHGlobal(IntPtr.Size * nameTypePairList.Count);
					for (int j = 0; j < nameTypePairList.Count; j++)
					{
						Marshal.WriteIntPtr(nameArrayPtr, j * IntPtr.Size, nameTypePairList[j].ptr);
					}
				}

				subMetaArgRec.index = nSubFileIndex;
				subMetaArgRec.metaNameCount = nameTypePairList.Count;
				subMetaArgRec.metaNameArray = nameArrayPtr;
				// config is dereferenced without a null check, so every public overload requires a
				// non-null metaConfig.
				subMetaArgRec.srcCharset = config.SourceCharset;
				subMetaArgRec.trgCharset = config.TargetCharset;
				// Same inverted endian flag as in ExtractSubFile; it is read again below to pick
				// the string decoder.
				subMetaArgRec.isMSBLSB = config.LittleEndian ? 0 : 1;
				ptrSubMetaArg = Marshal.AllocHGlobal(Marshal.SizeOf(subMetaArgRec));

				Marshal.StructureToPtr(subMetaArgRec, ptrSubMetaArg, false);

				// fpGetSubFileMetaData
				retVal = m_KVExtractInterfaceRec.fpGetSubFileMetaData(ptr, ptrSubMetaArg, ret);							
				if (ret[0] != IntPtr.Zero)
				{
					subMetaRec = new KVSubFileMetaDataRec();
					Marshal.PtrToStructure(ret[0], subMetaRec);

					subFileMeta.InfoFlag = subMetaRec.infoFlag;
					
					// ppElem is an array of nElem element pointers read at pointer-size steps;
					// null pointers and elements whose isDataValid is 0 are skipped and add
					// nothing.
					for (int i = 0; i < subMetaRec.nElem; i++)
					{
						//Get the specific metadata information
						IntPtr ptrMetaElem = Marshal.ReadIntPtr(subMetaRec.ppElem, i * Marshal.SizeOf(subMetaRec.ppElem));
						if (ptrMetaElem == IntPtr.Zero)
							continue;

						KVMetadataElem metaElement = new KVMetadataElem();
						Marshal.PtrToStructure(ptrMetaElem, metaElement);

						if (metaElement.isDataValid == 0)
							continue;

						byte[] byteRetArray = null;
						string strData = null;
						bool boolData = false;
						int intData = 0;
						DateTime dateTimeData = DateTime.MinValue;
						float floatData = 0.0F;
						double doubleData = 0.0D;

						// When data is Zero the element is still added, with a null byte array and
						// default typed values.
						if (metaElement.data != IntPtr.Zero)
						{
							switch (metaElement.dataType)
							{
								case MetadataType.KVMetadata_Unknown:
								{
									// Unknown types keep only the raw bytes; no typed value or
									// string is produced.
									if (metaElement.dataSize > 0 && metaElement.data != IntPtr.Zero)
									{
										byteRetArray = new byte[metaElement.dataSize];
										Marshal.Copy(metaElement.data, byteRetArray, 0, metaElement.dataSize);
									}
								}
									break;

								case MetadataType.KVMetadata_Bool:
								{
									byteRetArray = new Byte[1]; 
									// For booleans the value is carried in the data pointer
									// itself, not in memory it points to.
									byteRetArray[0] = metaElement.data == IntPtr.Zero ? (byte)0:(byte)1;
									boolData = metaElement.data == IntPtr.Zero ? false : true;
								}
									break;

								case MetadataType.KVMetadata_Binary:
								{
									if (metaElement.dataSize > 0)
									{
										byteRetArray = new byte[metaElement.dataSize];
										Marshal.Copy(metaElement.data, byteRetArray, 0, metaElement.dataSize);
									}
								}
									break;

								case MetadataType.KVMetadata_Int4:
								{
									// The integer is stored in the data pointer field itself; a
									// pointer value of 42 gives intData 42 and the bytes and
									// string of "42".
									intData	= (int)((IntPtr)(metaElement.data)).ToInt64();
									byteRetArray = Encoding.UTF8.GetBytes(intData.ToString());
									strData = intData.ToString();
								}
									break;

								case MetadataType.KVMetadata_DateTime:
								{
									// The data points to a 64-bit file time, which FromFileTime
									// turns into local time.
									Int64 longData = Marshal.ReadInt64(metaElement.data);
									dateTimeData = DateTime.FromFileTime(longData);
									// Formatted with en-US names so the string does not depend on
									// the machine culture.
									strData = dateTimeData.ToString("ddd MMM dd HH:mm:ss yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
								}
									break;
						
								case MetadataType.KVMetadata_String:
								{
									if (metaElement.dataSize > 0)
									{
										byteRetArray = new byte[metaElement.dataSize];
										Marshal.Copy(metaElement.data, byteRetArray, 0, metaElement.dataSize);
										// Decodes with the target charset requested for this call,
										// passing true for the second flag when LittleEndian was
										// false.
										Encoding encoding = ExportUtil.KeyviewToDotNetEncoding(subMetaArgRec.trgCharset, (subMetaArgRec.isMSBLSB == 1) ? true : false);

										strData = encoding.GetString(byteRetArray);
									}
								}
									break;
						
								case MetadataType.KVMetadata_Unicode:
								{
									if (metaElement.dataSize > 0)
									{
										byteRetArray = new byte[metaElement.dataSize];
										Marshal.Copy(metaElement.data, byteRetArray, 0, metaElement.dataSize);
										// Unicode elements are always decoded as UTF-16
										// little-endian, regardless of the requested charset or
										// byte order.
										Encoding encoding = Encoding.Unicode;

										strData = encoding.GetString(byteRetArray);
									}
								}
									break;

								case MetadataType.KVMetadata_Float:
								{
									byteRetArray = new byte[sizeof(float)];
									// Float and double bytes are copied from the data pointer and
									// read with BitConverter in machine byte order.
									Marshal.Copy(metaElement.data, byteRetArray, 0, sizeof(float));
									floatData = BitConverter.ToSingle(byteRetArray, 0);

									strData = floatData.ToString();
								}
									break;
						
								case MetadataType.KVMetadata_Double:
								{
									byteRetArray = new byte[sizeof(double)];
									Marshal.Copy(metaElement.data, byteRetArray, 0, sizeof(double));
									doubleData = BitConverter.ToDouble(byteRetArray, 0);

									strData = doubleData.ToString();
								}
									break;
							}
						}

						// isDataValid is always non-zero here, since invalid elements were skipped
						// above.
						MetadataInfo mInfo = new MetadataInfo(byteRetArray, 
							metaElement.dataID,
							metaElement.strType, strData, metaElement.dataType, metaElement.isDataValid == 0 ? false : true,
							boolData, intData, dateTimeData, floatData, doubleData);

						// Add the specific metadata information to list
						subFileMeta.AddMetaInfo(mInfo);
					}
				}
			}
			catch (Exception ex)
			{
				// Logs to the console and rethrows with throw, keeping the original stack trace.
				Console.WriteLine(ex.Message + "\n" + ex.StackTrace);
				throw;
			}
			finally
			{
				// The returned metadata structure is freed only after every element has been
				// copied into managed objects.
				if (ret[0] != IntPtr.Zero)
				{
					m_KVExtractInterfaceRec.fpFreeStruct(ptr, ret[0]);
				}

				// free memory in MetaNameRec list
				foreach (MetaNameTypePair pair in nameTypePairList)
				{
					if (pair.ptr != IntPtr.Zero)
					{
						if (pair.type == KVMetaNameType.KVMetaNameType_String)
						{
							// Integer name records own no separate native memory, so only string
							// records need DestroyStructure before their blocks are freed.
							Marshal.DestroyStructure(pair.ptr, typeof(KVMetaNameRec_string));
						}
						Marshal.FreeHGlobal(pair.ptr);
					}
				}

				if (ptrSubMetaArg != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(ptrSubMetaArg);
				}
				if (nameArrayPtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(nameArrayPtr);
				}
			}
			
			// A native failure is reported only after all unmanaged memory has been released, and
			// any partly filled result is discarded.
			if (retVal != (int)ErrorCode.KVERR_Success)
			{
				throw new ExportException("ExtractGetSubFileMetadata Error: return error number " + retVal + " .  " + "Detail Information: fpGetSubFileMetaData failed. " + (ErrorCode)retVal, (ErrorCode)retVal);
			}
			return subFileMeta;
		}
	}
}
