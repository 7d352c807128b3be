using System.Runtime.InteropServices;
namespace Lorrono.API.Export
{
  /// <summary>Enumerated list of error codes that may be returned via an exception.</summary>
public enum ErrorCode
{
/// <summary>The conversion of the input stream completed successfully.</summary>
  KVERR_Success = 0,
/// <summary>A needed component was not found. Need to verify that the component files are installed.</summary>
  KVERR_DLLNotFound = 1,
/// <summary>Not enough memory or resources to perform specified operation.</summary>
  KVERR_OutOfCore = 2,
/// <summary>Callback returned a non-continue value. Operation was cancelled.</summary>
  KVERR_processCancelled = 3,
/// <summary>Problems reading the input stream.</summary>
  KVERR_badInputStream = 4,
/// <summary>Unrecognized output specifier.</summary>
  KVERR_badOutputType = 5,
/// <summary>Reserved.</summary>
  KVERR_General = 6,
/// <summary>A reader for the input data format was not found.</summary>
  KVERR_FormatNotSupported = 7,
/// <summary>The file that was submitted for conversion is password protected. In order to process that file
/// you must supply the password for it.</summary>
  KVERR_PasswordProtected = 8,
/// <summary>The Alternate Data Stream specified not found in the input file. (Only used in NTFS File System)</summary>
  KVERR_ADSNotFound = 9,
/// <summary>Could not determine the input file type.</summary>
  KVERR_AutoDetFail = 10,
/// <summary>Unable to do conversion on input file.</summary>
  KVERR_AutoDetNoFormat = 11,
/// <summary>Unable to initialize the reader DLL code.</summary>
  KVERR_ReaderInitError = 12,
/// <summary>Format of file could not be determined.</summary>
  KVERR_NoReader = 13,
/// <summary>Unable to open the output file.</summary>
  KVERR_CreateOutputFileFailed = 14,
/// <summary>Unable to create a temp file.</summary>
  KVERR_CreateTempFileFailed = 15,
/// <summary>Error writing the output file.</summary>
  KVERR_ErrorWritingToOutputFile = 16,
/// <summary>Unable to create the sub-process in 'out-of-process' mode.</summary>
  KVERR_CreateProcessFailed = 17,
/// <summary>Unable to figure out status of child process.</summary>
  KVERR_WaitForChildFailed = 18,
/// <summary>Child was taking too long to do the operation.</summary>
  KVERR_ChildTimeOut = 19,
/// <summary>Archived file not found.</summary>
  KVERR_ArchiveFileNotFound = 20,
/// <summary>Fatal error in sub-process in 'out-of-process' mode.</summary>
  KVERR_ArchiveFatalError = 21,
/// <summary>Unsupported input stream.</summary>
  KVError_OpenStreamFailure = 22,
/// <summary>A necessary interface function was not found in the DLL.</summary>
  KVError_InterfaceFunctionNotFound = 23,
/// <summary>Cannot open input file.</summary>
  KVError_InputFileNotFound = 24,
/// <summary>Cannot open output file.</summary>
  KVError_OpenOutputFileFailed = 25,
/// <summary>Internal data structures not released.</summary>
  KVError_MemoryLeak = 26,
/// <summary>Internal data structures overwritten.</summary>
  KVError_MemoryOverwrite = 27,
/// <summary>Invalid memory address used.</summary>
  KVError_GPF = 28,
/// <summary>Internal OopCore error.</summary>
  KVError_OopCore = 29,
/// <summary>Could not create an internal log file.</summary>
  KVError_KVoopLogFailed = 30,
/// <summary>Input file is too nested.</summary>
  KVError_OverNestedFileLimit = 31,
/// <summary>Could not access the Public folders in Outlook.</summary>
  KVError_PSTAccessFailed = 32,
/// <summary>Input file is password protected.</summary>
  KVError_PasswordRequired = 33,
/// <summary>One or more necessary export "property" values not set.</summary>
  KVError_InvalidArgs = 34,
/// <summary>Recognized input file is denied because this format is not licensed for use.</summary>
  KVError_ReaderUsageDenied = 35,
/// <summary>Internal out-of-process configuration error.</summary>
  KVError_OopBadConfig = 36,
/// <summary>Internal communication error.</summary>
  KVError_OopBrokenPipe = 37,
/// <summary>Internal end of file on communication pipe.</summary>
  KVError_OopPipeOEF = 38,
/// <summary>A lengthy operation timed out.</summary>
  KVError_IPCTimeOut = 39,
/// <summary>Signature field for driver's communication helper does not match driver's kind.</summary>
  KVError_InvalidOopDriverSignature = 40,
/// <summary>Signature field for the kvservice's communication helper does not match kvservice's kind.</summary>
  KVError_InvalidOopServiceSignature = 41,
/// <summary>File being read is of zero length.</summary>
  KVError_ZeroFile = 42,
/// <summary>The compression needed by the input file format is not available.</summary>
  KVError_CompressionNotSupported = 43,
/// <summary>The last unused value.</summary>
  KVError_Last = 44
}
}
