using System;
using System.Diagnostics;
using Com.Jaldenex.Worksite.iManLog;
using Microsoft.Win32;

namespace Com.weldaVo.WorkSiteLib
{
	/// <summary>
	/// Publish to various loggers (Windws Event Viewer, Log4Net etc) is encapsulated in this class. 
	/// Additional loggers can be added to this class
	/// </summary>
	public static partial class LogHelper
	{
		private static readonly IiManMsgLog log;

		///<summary>
		///   gets a value indicating whether output at the <c>Debug</c> level is enabled.
		///</summary>
		///<value>
		///  <c>true</c> if this instance is debug enabled; otherwise, <c>false</c>.
		///</value>
		public static readonly bool IsDebugEnabled;

		///<summary>
		///  gets a value indicating whether output at the <c>Error</c> level is enabled.
		///</summary>
		///<value></value>
		///<returns>
		///  <c>true</c> if this instance is error enabled; otherwise, <c>false</c>.
		///</returns>
		public static readonly bool IsErrorEnabled;

		///<summary>
		///  gets a value indicating whether output at the <c>Fatal</c> level is enabled.
		///</summary>
		///<value>
		///  <c>true</c> if this instance is fatal enabled; otherwise, <c>false</c>.
		///</value>
		public static readonly bool IsFatalEnabled;

		///<summary>
		///  gets a value indicating whether output at the <c>Warn</c> level is enabled.
		///</summary>
		///<value></value>
		///<returns>
		///  <c>true</c> if this instance is warn enabled; otherwise, <c>false</c>.
		///</returns>
		public static readonly bool IsWarnEnabled;

		///<summary>
		///  gets a value indicating whether output at the <c>Info</c> level is enabled.
		///</summary>
		///<value></value>
		///<returns>
		///  <c>true</c> if this instance is info enabled; otherwise, <c>false</c>.
		///</returns>
		public static readonly bool IsInfoEnabled;

		// Relevant DebugLog registry value names
		private const string KEYVAL_DEBUGLOG = "DebugLog";
		private const string KEYVAL_DEBUGLOGPATH = "DebugLogPath";

		// Log categories
		private const string LOGCATEGORY_GENERAL = "General";
		private const string LOGCATEGORY_APITRACE = "ApiTrace";


		#region Class Constructor
		/// <summary>
		/// <seealso cref="LogHelper"/>
		///</summary>
		static LogHelper()
		{
			
			// Define all variables before the try/catch block
			string strLogLocation = string.Empty;
			int intDebugLogEnabled = 0;
			// Marks that the current-user key held a DebugLog value, so the local-machine key is
			// not read.
			bool blnFoundDebugLog = false;
			
			// Try reading from current user and local machine
			try {
				// Relevant DebugLog registry key
				const string DAE_DEBUGLOG_SUBKEY = "Software\\Jaldenex\\WorkSite\\8.0\\integration\\";

				// Per-user settings win over machine settings; the path is taken from the same key
				// as the enable flag, and the two are never mixed across hives.
				using(RegistryKey rkCU = Registry.CurrentUser.OpenSubKey(DAE_DEBUGLOG_SUBKEY, false)) {
					if(rkCU != null) {
						// Determine if the debug log value is available
						object objDBValue = rkCU.GetValue(KEYVAL_DEBUGLOG);
						if(objDBValue != null) {
							// Debug log value was found, so use that value and path value
							intDebugLogEnabled = Convert.ToInt32(objDBValue);
							strLogLocation = rkCU.GetValue(KEYVAL_DEBUGLOGPATH) as string;
							blnFoundDebugLog = true;
						}
					}
				}
			
				// Search for values in local machine, iff no values were found in current user
				if(!blnFoundDebugLog) {
					using(RegistryKey rkLM = Registry.LocalMachine.OpenSubKey(DAE_DEBUGLOG_SUBKEY, false)) {
						if (rkLM != null) {
							// A missing DebugLog value under the local machine key counts as 0,
							// which means disabled.
							intDebugLogEnabled = Convert.ToInt32(rkLM.GetValue(KEYVAL_DEBUGLOG, 0));
							strLogLocation = rkLM.GetValue(KEYVAL_DEBUGLOGPATH) as string;
						}
					}
				}
			}
			catch(Exception) {
			    // Hide registry exceptions to keep things running
			}
			
			// If there isn't anywhere to log to, we can't log
			if(string.IsNullOrEmpty(strLogLocation)) {
				// An enabled flag without a log path still disables logging.
				intDebugLogEnabled = 0;
			}

			// Disable Debug Logging
			if(intDebugLogEnabled == 0) {
				// Setup all "read" properties to disable read methods
				IsDebugEnabled = false;
				// In this class all levels are switched on or off together, never one by one.
				IsErrorEnabled = false;
				IsFatalEnabled = false;
				IsWarnEnabled = false;
				IsInfoEnabled = false;
				
				// Set the log to null (for safety)
				log = null;
			}

			// Enable Debug Logging
			else {
				try
				{
					// Create the log object
					log = new iManMsgLogClass();
					// Make sure the log object is setup
					// to use the correct file/location
					if(!string.IsNullOrEmpty(strLogLocation)) {
						log.Location = strLogLocation;
						// Uninitialize is called right after setting Location, so every write must
						// call Initialize before writing and Uninitialize after.
						log.Uninitialize();
					}
					
					// Logging levels 1-4 are always on
					log.Severity = (short)MsgLogLevel.Default;
					
					// setting column to be ignored
					IiManMsgLogEx exclude = log as IiManMsgLogEx;
					if(exclude != null) {
						exclude.Exclude = Columns.Tid ;
					}
					
					// set the state of logging
					IsDebugEnabled = true;
					IsErrorEnabled = true;
					IsFatalEnabled = true;
					IsWarnEnabled = true;
					IsInfoEnabled = true;
				}
				catch(Exception ex)
				{
					// Show the users that has occurred
					Trace.WriteLine(ex.Message);
					Trace.WriteLine(ex.StackTrace);

					// set the state of logging
					IsDebugEnabled = false;
					IsErrorEnabled = false;
					IsFatalEnabled = false;
					IsWarnEnabled = false;
					IsInfoEnabled = false;
					
					// Set the log to null (to stop logging)
					log = null;
				}
			}
		}
		#endregion

		#region Helper methods
		/// <summary>
		///   Gets the name of the process.
		/// </summary>
		/// <returns></returns>
		private static string GetProcessName()
		{
			// The process name is upper-cased, for example "winword" becomes "WINWORD".
			return Process.GetCurrentProcess().ProcessName.ToUpper();
		}

		#endregion

		///<summary>
		///  Publish general debug message
		///</summary>
		///<param name="message"><see cref="System.String" /> message</param>
		public static void Debug(string message)
		{
		    Debug(message, LOGCATEGORY_GENERAL);
		}
		
		///<summary>
		/// Debug is obsolete, use log4net
		///</summary>
		///<param name="message"><see cref="System.String" /> message</param>		
		public static void DebugLog(string message)
		{
			Debug(message);
		}		
		
		/// <summary>
        /// Publish generic debug message in a category
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		/// <param name="category">A <see cref="System.String"/> message</param>
		public static void Debug(string message, string category)
		{
			if (IsDebugEnabled == true)
			{
				try
				{
					// Each write opens and closes the log around itself, so no state is kept open
					// between calls.
					log.Initialize();
					log.WriteMessageToLog2(message, category, (short)MsgLogLevel.Debug);
					log.Uninitialize();
				}
				catch(Exception ex)
				{
					// Write failures go only to trace listeners and are never rethrown to the
					// caller.
					Trace.WriteLine(ex.Message);
					Trace.WriteLine(ex.StackTrace);
				}
			}
		}

		///<summary>
		///  Publish API entry tracing message
		///</summary>
		public static void TraceEnter()
		{
			if (IsDebugEnabled == true)
			{
				try
				{
					log.Initialize();
					log.WriteMessageToLog2(string.Format("> {0}", GetCallerName()), LOGCATEGORY_APITRACE, (short)MsgLogLevel.APIEntry);
					log.Uninitialize();
				}
				catch(Exception ex)
				{
					Trace.WriteLine(ex.Message);
					Trace.WriteLine(ex.StackTrace);
				}
			}
		}

		///<summary>
		///  Publish API entry tracing message
		///</summary>
		///<param name="message"><see cref="System.String" /> message</param>
		public static void TraceEnter(string message)
		{
			if (IsDebugEnabled == true)
			{
				try
				{
					log.Initialize();
					log.WriteMessageToLog2(string.Format("> {0} : {1}", GetCallerName(), message), LOGCATEGORY_APITRACE, (short)MsgLogLevel.APIEntry);
					log.Uninitialize();
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
					Trace.WriteLine(ex.StackTrace);
				}
			}
		}

		///<summary>
		///  Publish API exit tracing message
		///</summary>
		public static void TraceExit()
		{
			if (IsDebugEnabled == true)
			{
				try
				{
					log.Initialize();
					log.WriteMessageToLog2(string.Format("< {0}", GetCallerName()), LOGCATEGORY_APITRACE, (short)MsgLogLevel.APIExit);
					log.Uninitialize();
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
					Trace.WriteLine(ex.StackTrace);
				}
			}
		}

		///<summary>
		///  Publish API exit tracing message
		///</summary>
		///<param name="message"><see cref="System.String" /> message</param>
		public static void TraceExit(string message)
		{
			if (IsDebugEnabled == true)
			{
				try
				{
					log.Initialize();
					log.WriteMessageToLog2(string.Format("< {0} : {1}" , GetCallerName() , message) , LOGCATEGORY_APITRACE, (short)MsgLogLevel.APIExit);
					log.Uninitialize();
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
					Trace.WriteLine(ex.StackTrace);
				}
			}
		}

		/// <summary>
        /// Publish general debug message with Exception details
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		/// <param name="exception">A <see cref="Exception"/> to publish</param>
		public static void Debug(string message, Exception exception)
		{
			Debug(message, exception, LOGCATEGORY_GENERAL);
		}

		/// <summary>
        /// Publish generic debug message  and Exception details in a category
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		/// <param name="exception">A <see cref="Exception"/> instance</param>
		/// <param name="category">A <see cref="System.String"/> message</param>
		public static void Debug(string message, Exception exception, string category)
		{
		    if (IsDebugEnabled == true)
		    {
		        try
		        {
                    log.Initialize();
                    log.WriteMessageToLog2(message, category, (short) MsgLogLevel.Exception);
		            // A null exception makes this line throw; the message line above is already
		            // written, and the failure goes to trace output.
		            log.WriteMessageToLog2(exception.Message, category, (short) MsgLogLevel.Exception);
		            log.WriteMessageToLog2(exception.StackTrace, category, (short) MsgLogLevel.Exception);
                    log.Uninitialize();
		        }
		        catch(Exception ex)
		        {
		            Trace.WriteLine(ex.Message);
		            Trace.WriteLine(ex.StackTrace);
		        }
		    }
		}

		///<summary>
		/// Gets the name of the caller from the current stack trace
		///</summary>
		///<returns>Name of the current caller</returns>
		private static string GetCallerName() 
        {
            // Frame 2 names the caller of the public trace method, since the write call here sits
            // one frame deeper.
            StackFrame callStack = new StackFrame(2, true);
			System.Reflection.MethodBase callerMethod = callStack.GetMethod();
			return callerMethod.DeclaringType.Name + "." +  callerMethod.Name;
		}

		/// <summary>
        /// Publish error message to the EFT using the default log category: General
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		public static void Error(string message)
		{
		    Error(message, LOGCATEGORY_GENERAL);
	    }

		/// <summary>
        /// Publish error message to the EFT using the specified category
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		/// <param name="category">A <see cref="System.String"/> message</param>
		public static void Error(string message, string category)
		{
            if (IsErrorEnabled == true)
            {
                try
                {
                    log.Initialize();
                    log.WriteMessageToLog2(message, category, (short)MsgLogLevel.Error);
                    log.Uninitialize();
                }
                catch(Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine(ex.StackTrace);
                }
            }
		}

		/// <summary>
        /// Publish error message and Exception details to the EFT 
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		/// <param name="exception">A <see cref="Exception"/> to publish</param>
		public static void Error(string message, Exception exception)
	    {
		    Error(message, exception, LOGCATEGORY_GENERAL);
	    }

		/// <summary>
		/// Publish error message and Exception details to the EFT using the specified category
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		/// <param name="category">A <see cref="System.String"/> message, defines logging category</param>
		/// <param name="exception">A <see cref="Exception"/> to publish</param>
		public static void Error(string message, Exception exception, string category)
		{
            if (IsErrorEnabled == true)
            {
                try
                {
                    log.Initialize();
                    log.WriteMessageToLog2(message, category, (short)MsgLogLevel.Error);
                    log.WriteMessageToLog2(exception.Message, category, (short)MsgLogLevel.Error);
                    log.WriteMessageToLog2(exception.StackTrace, category, (short)MsgLogLevel.Error);
                    log.Uninitialize();
                }
                catch(Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine(ex.StackTrace);
                }
            }
		}

		/// <summary>
        /// Publish fatal error message to the EFT using the default log category: General
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		public static void Fatal(string message)
		{
			Fatal(message, LOGCATEGORY_GENERAL);
		}

		/// <summary>
        /// Publish fatal error message to the EFT using the specified category
		/// </summary>
        /// <param name="category">A <see cref="System.String"/> message, defined logging category</param>
        /// <param name="message">A <see cref="System.String"/> message</param>
		public static void Fatal(string message, string category)
		{
            if (IsFatalEnabled == true)
            {
                try
                {
                    log.Initialize();
                    // Fatal messages are written at the Error severity; the Fatal flag only
                    // decides whether they are written.
                    log.WriteMessageToLog2(message, category, (short)MsgLogLevel.Error);
                    log.Uninitialize();
                }
                catch(Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine(ex.StackTrace);
                }
            }
		}

		/// <summary>
        /// Publish fatal error message and Exception details to the EFT
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		/// <param name="exception">A <see cref="Exception"/> to publish</param>
		public static void Fatal(string message, Exception exception)
	    {
		    Fatal(message, exception, LOGCATEGORY_GENERAL);
	    }

		/// <summary>
		/// Publish fatal error message and Exception details to the EFT using the specified category
		/// </summary>
        /// <param name="category">A <see cref="System.String"/> message, defined logging category</param>
        /// <param name="message">A <see cref="System.String"/> message</param>
        /// <param name="exception">A <see cref="Exception"/> to publish</param>
		public static void Fatal(string message, Exception exception, string category)
		{
            if (IsFatalEnabled == true)
            {
                try
                {
                    log.Initialize();
                    log.WriteMessageToLog2(message, category, (short)MsgLogLevel.Error);
                    log.WriteMessageToLog2(exception.Message, category, (short)MsgLogLevel.Error);
                    log.WriteMessageToLog2(exception.StackTrace, category, (short)MsgLogLevel.Error);
                    log.Uninitialize();
                }
                catch(Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine(ex.StackTrace);
                }
            }
		}

		/// <summary>
        /// Publish general information message to the EFT using the default log category: General
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		public static void Info(string message)
	    {
		    Info(message, LOGCATEGORY_GENERAL);
	    }

		/// <summary>
        /// Publish general information message to the EFT using the specified category
		/// </summary>
        /// <param name="category">A <see cref="System.String"/> message, defines logging category</param>
        /// <param name="message">A <see cref="System.String"/> message</param>
		public static void Info(string message, string category)
	    {
		    if (IsInfoEnabled == true)
		    {
		        try
		        {
		            log.Initialize();
                    // Info messages use the APIEntry severity, the same one TraceEnter uses.
                    log.WriteMessageToLog2(message, category, (short)MsgLogLevel.APIEntry);
                    log.Uninitialize();
		        }
		        catch(Exception ex)
		        {
		            Trace.WriteLine(ex.Message);
		            Trace.WriteLine(ex.StackTrace);
		        }
		    }
	    }

		/// <summary>
        /// Publish general information message and Exception details to the EFT
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
        /// <param name="exception">A <see cref="Exception"/> to publish</param>
		public static void Info(string message, Exception exception)
	    {
		    Info(message, exception, LOGCATEGORY_GENERAL);
	    }

		/// <summary>
		/// Publish general information message and Exception details to the EFT using the specified category
		/// </summary>
        /// <param name="message">A <see cref="System.String"/> message</param>
        /// <param name="exception">A <see cref="Exception"/> to publish</param>
        /// <param name="category">A <see cref="System.String"/> message, defines logging category</param>
		public static void Info(string message, Exception exception, string category)
	    {
		    if (IsInfoEnabled == true)
		    {
		        try
		        {
                    log.Initialize();
                    log.WriteMessageToLog2(message, category, (short)MsgLogLevel.APIEntry);
                    log.WriteMessageToLog2(exception.Message, category, (short)MsgLogLevel.APIEntry);
                    log.WriteMessageToLog2(exception.StackTrace, category, (short)MsgLogLevel.APIEntry);
                    log.Uninitialize();
		        }
		        catch(Exception ex)
		        {
		            Trace.WriteLine(ex.Message);
		            Trace.WriteLine(ex.StackTrace);
		        }
		    }
	    }

		/// <summary>
        /// Publish general waring message to the EFT using the default log category: General
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
		public static void Warn(string message)
	    {
		    Warn(message, LOGCATEGORY_GENERAL);
	    }

		/// <summary>
        /// Publish general waring message to the EFT using the specified category
		/// </summary>
        /// <param name="category">A <see cref="System.String"/> message, defines logging category</param>
        /// <param name="message">A <see cref="System.String"/> message</param>
		public static void Warn(string message, string category)
	    {
		    if (IsWarnEnabled == true)
		    {
		        try
		        {
		            log.Initialize();
                    log.WriteMessageToLog2(message, category, (short)MsgLogLevel.Warn);
                    log.Uninitialize();
		        }
		        catch (Exception ex)
		        {
		            Trace.WriteLine(ex.Message);
		            Trace.WriteLine(ex.StackTrace);
		        }
		    }
	    }

		/// <summary>
        /// Publish general waring message and Exception details to the EFT
		/// </summary>
		/// <param name="message">A <see cref="System.String"/> message</param>
        /// <param name="exception">A <see cref="Exception"/> to publish</param>
		public static void Warn(string message, Exception exception)
	    {
		    Warn(message, exception, LOGCATEGORY_GENERAL);
	    }

		/// <summary>
		/// Publish general waring message and Exception details to the EFT using the specified category
		/// </summary>
        /// <param name="message">A <see cref="System.String"/> message</param>
        /// <param name="exception">A <see cref="Exception"/> to publish</param>
        /// <param name="category">A <see cref="System.String"/> message, defines logging category</param>
		public static void Warn(string message, Exception exception, string category)
		{
		    if (IsWarnEnabled == true)
		    {
		        try
		        {
		            log.Initialize();
                    log.WriteMessageToLog2(message, category, (short)MsgLogLevel.Warn);
                    log.WriteMessageToLog2(exception.Message, category, (short)MsgLogLevel.Warn);
                    log.WriteMessageToLog2(exception.StackTrace, category, (short)MsgLogLevel.Warn);
                    log.Uninitialize();
		        }
		        catch(Exception ex)
		        {
		            Trace.WriteLine(ex.Message);
		            Trace.WriteLine(ex.StackTrace);
		        }
		    }
	    }

		/// <summary>
		///   Shuts down all active logs
		/// </summary>
		public static void Shutdown()
		{
		}

		/// <summary>
        /// Bottleneck method to publish various exceptions to the EFT
		/// </summary>
		/// <param name="logType">A <see cref="ExceptionType"/>, defines logging category, maps to EFT category</param>
		/// <param name="exception">A <see cref="Exception"/> object to publish</param>
		/// <param name="message">A <see cref="System.String"/> object message</param>
		public static void PublishException(ExceptionType logType, Exception exception, object message)
		{
		    // When logging is disabled, log is null and lock would throw, so this check returns
		    // early.
		    if (log != null)
		    {
		        // Locking the shared log object serialises exception publishing; a null message
		        // throws in ToString.
		        lock (log)
		        {
		            switch (logType)
		            {
		                case ExceptionType.Fatal:
		                    Fatal(message.ToString(), exception);
		                    break;
		                case ExceptionType.Errors:
		                    Error(message.ToString(), exception);
		                    break;
		                case ExceptionType.Warnings:
		                    Warn(message.ToString(), exception);
		                    break;
		                case ExceptionType.Information:
		                    Info(message.ToString(), exception);
		                    break;
		                case ExceptionType.Debug:
		                    Debug(message.ToString(), exception);
		                    break;
		            }
		        }
		    }
		}
	}
}
