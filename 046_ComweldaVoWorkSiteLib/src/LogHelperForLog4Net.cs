using System;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using RenreDex;
using Com.Jaldenex.Worksite.iManLog;
using log4net;
using log4net.Config;
using System.IO;
using System.Reflection;

namespace Com.weldaVo.WorkSiteLib
{
	/// <summary>
	/// Publish to various loggers (Windws Event Viewer, Log4Net etc) is encapsulated in this class. 
	/// Additional loggers can be added to this class
	/// </summary>
	public static class LogHelperForLog4Net
	{
		private static readonly log4net.ILog log;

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

		///<summary>
		///  gets the config File path
		///</summary>
		///<value></value>
		public static string sConfigFilePath;

		//DebugLog is obsolete, use log4net.
		public static iManMsgLog msgDebugLog;
		public static iManMsgLog msgUserLog;

		#region Class Constructor
		/// <summary>
		/// <seealso cref="LogHelperForLog4Net"/>
		///</summary>
		static LogHelperForLog4Net()
		{
			//Set msgLogLocation for DebugLog
			string msgLogLocation = string.Empty;
			
			// The install root from the registry reader decides where log4net's LogConfig.xml is
			// looked for first and where the message-log files go.
			ReadRegCustom rreg = new ReadRegCustomClass();
			if (rreg != null)
			{
				msgLogLocation = rreg.InstallRootPath;
			}

			//Set Config File for log4Net
			string absolutPath = string.Empty;
			string path = msgLogLocation;
			if(!string.IsNullOrEmpty(path))
			{
				absolutPath = Path.Combine(path, "LogConfig.xml");
				// A missing LogConfig.xml under the install root falls back to the copy beside
				// this assembly.
				if(!File.Exists(absolutPath))
				{
					absolutPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "LogConfig.xml");
					
				}
			}
			else
			{
				absolutPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "LogConfig.xml");
			}
			if(!string.IsNullOrEmpty(absolutPath) && File.Exists(absolutPath))
				log4net.Config.XmlConfigurator.Configure(new FileInfo(absolutPath));
			else
			{
				// With no config file found, log4net reads its configuration from the application
				// config file.
				log4net.Config.XmlConfigurator.Configure();
			}

			log = log4net.LogManager.GetLogger("WS_Loggers");

			//set the state of logging
			IsDebugEnabled = log.IsDebugEnabled;
			IsErrorEnabled = log.IsErrorEnabled;
			IsFatalEnabled = log.IsFatalEnabled;
			IsWarnEnabled = log.IsWarnEnabled;
			IsInfoEnabled = log.IsInfoEnabled;

			// The registry reader is queried again here; msgDebugLog and msgUserLog stay null
			// unless their DWORD value equals 1.
			if(GetDebugLogKey())
			{
				//Set up DebugLog
				msgDebugLog = new iManMsgLogClass();
				//Override location to install root path
				string logPath = msgLogLocation;
				if (logPath != null && logPath.Length > 0)
				{
					// Adds a trailing backslash only when missing, for example "C:\App" becomes
					// "C:\App\iManExtDebug.log" and "C:\App\" gains only the file name.
					if (logPath.LastIndexOf('\\') != (logPath.Length - 1)) {
						logPath += "\\";
					}
					logPath += "iManExtDebug.log";
				}

				// With an empty install root the location is set to that empty string.
				msgDebugLog.LogFileLocation = logPath;
				msgDebugLog.Initialize();
			}
			if(GetUserLogKey())
			{
				//Set up UserLog
				msgUserLog = new iManMsgLogClass();
				//Override location to install root path
				string logPath = msgLogLocation;
				if (logPath != null && logPath.Length > 0)
				{
					if (logPath.LastIndexOf('\\') != (logPath.Length - 1)) {
						logPath += "\\";
					}
					logPath += "iManExtUser.log";
				}

				msgUserLog.LogFileLocation = logPath;
				msgUserLog.Initialize();
			}

		}


		#endregion

		#region Helper Methods

		/// <summary>
		///   Gets the name of the application.
		/// </summary>
		/// <returns></returns>
		private static string GetApplicationName()
		{
			StringBuilder sb = new StringBuilder(256);
			// Passing 0 asks for the executable of the current process, for example
			// "C:\Tools\App.exe" yields "App"; an empty string is returned when the call returns
			// 0.
			if (NativeMethods.GetModuleFileName(0, sb, sb.Capacity) > 0)
			{
				return System.IO.Path.GetFileNameWithoutExtension(sb.ToString());
			}
			return string.Empty;
		}
		/// <summary>
		/// </summary>
		///<returns></returns>
		public static bool GetDebugLogKey()
		{
			
			bool blnDebugLog = false;
			ReadRegCustom rreg = new ReadRegCustomClass();
			// A missing value reads as the default 0, so only an explicit 1 turns the debug log
			// on.
			if((rreg != null) && (rreg.QueryDWORDValue(@"INTEGRATION\DebugLog", 0) == 1u)) {
				blnDebugLog = true;
			}
			return blnDebugLog;
		}

		public static bool GetUserLogKey()
		{			
			bool blnUserLog = false;
			ReadRegCustom rreg = new ReadRegCustomClass();
			if((rreg != null) && (rreg.QueryDWORDValue(@"INTEGRATION\UserLog", 0) == 1u)) {
				blnUserLog = true;
			}
			return blnUserLog;
		}


		#endregion

		/// <summary>
		///   Publish Debug message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		public static void Debug(string message)
		{
			if (IsDebugEnabled == true)
			{
				log.Debug("> " + GetCallerName() + " : " + message);
			}
		}

		/// <summary>
		///   Publish API entry tracing message
		/// </summary>
		public static void TraceEnter()
		{
			if (IsDebugEnabled == true)
			{
				// Entry traces begin with "> " and exit traces with "< ", although TraceEnter with
				// a message also uses "< ".
				log.Debug("> " + GetCallerName());
			}
		}

		/// <summary>
		///   Publish API entry tracing message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		public static void TraceEnter(string message)
		{
			if (IsDebugEnabled == true)
			{
				log.Debug("< " + GetCallerName() + " : " + message);
			}
		}

		/// <summary>
		///   Publish API exit tracing message
		/// </summary>
		public static void TraceExit()
		{
			if (IsDebugEnabled == true)
			{
				log.Debug("< " + GetCallerName());
			}
		}

		/// <summary>
		///   Publish API exit tracing message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		public static void TraceExit(string message)
		{
			if (IsDebugEnabled == true)
			{
				log.Debug("< " + GetCallerName() + " : " + message);
			}
		}

		/// <summary>
		///   Publish Debug message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		/// <param name = "exception">
		///   A <see cref = "Exception" /> to publish
		/// </param>
		public static void Debug(string message, Exception exception)
		{
			if (IsDebugEnabled == true)
			{
				log.Debug(">" + GetCallerName() + " : " + message, exception);
			}
		}

		private static string GetCallerName() 
		{
			// Frame 2 skips this helper and the public logging method, so it names that method's
			// caller; when called through PublishException it names PublishException instead.
			StackFrame callStack = new StackFrame(2, true);
			MethodBase callerMethod = callStack.GetMethod();
			return callerMethod.DeclaringType.Name + "." +  callerMethod.Name;
		}

		private static string GetModuleName() 
		{
			StackFrame callStack = new StackFrame(2, true);
			return callStack.GetMethod().Module.Name;
		}

		/// <summary>
		///   Publish Error message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		public static void Error(string message)
		{
			log.Error(message);
		}

		/// <summary>
		///   Publish Error message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		/// <param name = "exception">
		///   A <see cref = "Exception" /> to publish
		/// </param>
		public static void Error(string message, Exception exception)
		{
			log.Error(message, exception);
		}

		/// <summary>
		///   Publish Fatal message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		public static void Fatal(string message)
		{
			log.Fatal(message);
		}

		/// <summary>
		///   Publish Fatal message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		/// <param name = "exception">
		///   A <see cref = "Exception" /> to publish
		/// </param>
		public static void Fatal(string message, Exception exception)
		{
			log.Fatal(message, exception);
		}

		/// <summary>
		///   Publish Info message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		public static void Info(string message)
		{
			log.Info(message);
		}

		/// <summary>
		/// DebugLog is obsolete, use log4net 
		/// </summary>
		/// <param name="message"></param>
		public static void DebugLog(string message)
		{
			if (msgDebugLog != null)
			{
				// The module name is reset on every call from the current process's executable.
				msgDebugLog.ModuleName = GetApplicationName();
				msgDebugLog.WriteMessageToLog3(message, GetCallerName());
			}
			if (msgUserLog != null)
			{
				msgUserLog.ModuleName = GetApplicationName();
				// The user log gets the message without the caller name, which only the debug log
				// records.
				msgUserLog.WriteMessageToLog3(message, "");
			}
		}

		/// <summary>
		///   Publish Info message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		/// <param name = "exception">
		///   A <see cref = "Exception" /> to publish
		/// </param>
		public static void Info(string message, Exception exception)
		{
			log.Info(message, exception);
		}

		/// <summary>
		///   Publish Warning message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		public static void Warn(string message)
		{
			log.Warn(message);
		}

		/// <summary>
		///   Publish Warning message
		/// </summary>
		/// <param name = "message">
		///   A <see cref = "System.String" /> message
		/// </param>
		/// <param name = "exception">
		///   A <see cref = "Exception" /> to publish
		/// </param>
		public static void Warn(string message, Exception exception)
		{
			log.Warn(message, exception);
		}

		/// <summary>
		///   Shuts down all active logs
		/// </summary>
		public static void Shutdown()
		{
			try
			{
				LogManager.Shutdown();
			}
			catch
			{
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="logType"> </param>
		/// <param name="exception"> </param>
		/// <param name="message"> </param>
		public static void PublishException(ExceptionType logType, Exception exception, object message)
		{
			// Locking the shared logger serialises concurrent PublishException calls, and a null
			// message throws here.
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
