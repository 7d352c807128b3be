using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Repository;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace weldaVo.Utilities
{
    /// <summary>
    /// use the log4net and worklog.log4net.dll file to output the logging.<br/>
    /// when need to log something, you need to get the logger with GetLogger method, then call some method like logger.Error(message)<br/> 
    /// before the logger:Error... some method called, you can check the logger.IsErrorEnabled, all isxxxabled property is cached in the logger class.<br/>
    /// <br/>
    /// To avoid this problem, you need reference to weldaVo.Utilities.dll use class weldaVo.Utilities.Log.<br/>
    /// Log class has an internal log ins weldaVo.Utilities assembly, this log will hook all other log changes in worklog.log4net.dll. 
    /// because of this, when you call weldaVo.Utilities.Log.xxx method, all thing just like you want, no logging that should be output or something like this.<br/>
    /// <br/>
    /// Please put all shared logic about logging in this Log class.
    /// for example, if I want to log user name in every log, 
    /// all other projects could reference to weldaVo.Utilities.dll, so we could log the user name in this class, then other project could see it.
    /// If we log this in each project, each project need reference to some dll to get the user name, this is shared logic, 
    /// if I put this logic in Log class, other project has not this reference to that dll, this will cause some problems.
    /// </summary>
    public static class Log
    {
        //Same directory with the log file
        private const string DOWNLOADED_CONFIGURATION_FOLDER = @"weldaVo\Work\Configs";
        //File name of the downloaded configuration file
        private const string LOG_CONFIGURATION_FILE = @"LogConfig.xml";
        /// <summary>
        /// logger for this class. private, I don't wna other people see this instance, they need to use the Log class method 
        /// </summary>
        private static ILog log;
        /// <summary>
        /// initial the log info, all weldaVo.Utilities project will use this class to log, so all log will go to log4net.dll configured file
        /// </summary>
        static Log()
        {
            //Prepare for Logging.
            string exeName = Process.GetCurrentProcess().ProcessName;
            // Empty when the assembly file has no location on disk, so ExeName is then the bare
            // process name.
            string exeVersion = "";

            Assembly a = Assembly.GetExecutingAssembly();
            //Try to obtain the application version(e.g. WorkSite 10.x Hub client = 4.3.xxx)
            if (File.Exists(a.Location))
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(a.Location);
                // Leading dot keeps the name and version apart, e.g. "client" and "4.3.1" give
                // "client.4.3.1".
                exeVersion = "." + versionInfo.FileVersion;
            }

            //To Support log for different exe processes and different versions
            GlobalContext.Properties["ExeName"] = exeName + exeVersion;

            // CodeBase is a URI with escaped characters, so it is unescaped before being turned
            // into a folder path.
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            // The config next to this assembly is only the last fallback; the two checks below can
            // replace it.
            string debugFilePath = Path.Combine(Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path)), LOG_CONFIGURATION_FILE);
            string downloadedFile = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DOWNLOADED_CONFIGURATION_FOLDER),
                       LOG_CONFIGURATION_FILE);

            // Order of precedence: the downloaded config under local application data first, then
            // the config folder from SysWorkFolder, then the file beside the assembly.
            if (File.Exists(downloadedFile))
            {
                debugFilePath = downloadedFile;
            }
            else
            {
                string file = Path.Combine(SysWorkFolder.ConfigureFolder, LOG_CONFIGURATION_FILE);
                if (File.Exists(file))
                {
                    debugFilePath = file;
                }
            }

            // Watching the file makes log4net reload it when it changes, which raises
            // ConfigurationChanged and refreshes the cached level flags.
            XmlConfigurator.ConfigureAndWatch(new FileInfo(debugFilePath));

            // Runs after configuration so that the cleanup can use the configured logging.
            LogFileManager.CleanupOldLogFiles();

            // Every method in this class writes through this one named logger until setLogger
            // replaces it.
            log = LogManager.GetLogger("Worklog");
            // The flags must be filled before the first Debug or Trace call, or those calls see
            // false and write nothing.
            setAttributes();
            addEventListener();
        }

        /// <summary>
        /// set up the logger from other, for example, the client is log to a store tied to that client session
        /// this class will return an instance of the logger, you need to set up the logger to this
        /// </summary>
        /// <param name="logger"></param>
        public static void setLogger(ILog logger)
        {
            // The replacement must wrap a log4net logger, because addEventListener casts it to
            // ILoggerWrapper and throws otherwise.
            log = logger;
            // The level flags are re-read from the new logger, since the cached values belong to
            // the old one.
            setAttributes();
            addEventListener();
        }

        /// <summary>
        /// when configuration file is changed(not in this instance. in the log4net.xxx.config), the Log implement interface ILoggerRepository
        /// will raise the ConfigurationChanged， add the event, when we know this we redefine all attributes List in this class. like IsDebugEnabled, IsWarnEnabled
        /// </summary>
        private static void addEventListener()
        {
            // The event lives on the repository, not on the logger, so it is reached through the
            // wrapped logger.
            ILoggerRepository repository = ((log4net.Core.ILoggerWrapper)log).Logger.Repository;

            //remove it if it's exist
            repository.ConfigurationChanged -= new LoggerRepositoryConfigurationChangedEventHandler(OnConfigurationChanged);
            //add the event, when the config file is changed, the event will be fired
            repository.ConfigurationChanged += new LoggerRepositoryConfigurationChangedEventHandler(OnConfigurationChanged);
        }

        /// <summary>
        /// when configuration file is changed(not in this instance. in the log4net.xxx.config), will call this method. 
        /// in this method, the logger's attribute is reset.
        /// this method is the event handler for loggerRepository's configurationChange event.  
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        public static void OnConfigurationChanged(object sender, EventArgs e)
        {
            // Written before the flags are refreshed, so it shows up only if Info was already
            // enabled under the old settings.
            log.Info("Logging Configuration was changed");
            setAttributes();
        }

        /// <summary>
        /// this attribute list will set up just once when started. all don't update when configuration file is changed, so listen the configurationChanged event 
        /// change them if there is an update. The way to do so is reset this when configuration file is changed
        /// </summary>
        private static bool
                _isDebugEnabled,
                _isErrorEnabled,
                _isFatalEnabled,
                _isWarnEnabled,
                _isInfoEnabled;
        /// <summary>Returns true if you could write messages of the debug level.</summary>
        public static bool IsDebugEnabled
        {
            get
            {
                // Returns the cached flag rather than asking log4net each time, so the value is
                // only as fresh as the last setAttributes call.
                return _isDebugEnabled;
            }
        }


        /// <summary>Returns true if you could write messages of the error level.</summary>
        public static bool IsErrorEnabled
        {
            get
            {
                return _isErrorEnabled;
            }
        }

        /// <summary>Returns true if you could write messages of the fatal level.</summary>
        public static bool IsFatalEnabled
        {
            get
            {
                return _isFatalEnabled;
            }
        }

        /// <summary>Returns true if you could write messages of the warn level.</summary>
        public static bool IsWarnEnabled
        {
            get
            {
                return _isWarnEnabled;
            }
        }

        /// <summary>Returns true if you could write messages of the info level.</summary>
        public static bool IsInfoEnabled
        {
            get
            {
                return _isInfoEnabled;
            }
        }


        /// <summary>
        /// when configuration file is changed(not in this instance. in the log4net.config), this method will be used
        /// </summary>
        private static void setAttributes()
        {
            // Only these five flags are cached; the Debug and Trace methods check the cached debug
            // flag, while Error, Fatal, Info and Warn call log4net directly.
            _isDebugEnabled = log.IsDebugEnabled;
            _isErrorEnabled = log.IsErrorEnabled;
            _isFatalEnabled = log.IsFatalEnabled;
            _isWarnEnabled = log.IsWarnEnabled;
            _isInfoEnabled = log.IsInfoEnabled;

        }

        /// <summary>
        /// <para>Writes a message of the debug level.</para>
        /// <para>The message to write to the log.</para>
        ///  <para>callerStackFramePlus:0 is this method, 1 is the method call Log.Debug. so we should log the caller method name, if we call this method not directly by some other method, 
        /// we need to use callerStackFramePlus to set up which caller is the logging method.</para>
        /// </summary>
        /// <param name="message"></param>
        /// <param name="callerStackFramePlus"></param>
        public static void Debug(string message, int callerStackFramePlus = 0)
        {
            // The check comes before GetCallerName so a stack trace is never built when debug
            // logging is off.
            if (IsDebugEnabled)
            {
                log.Debug("> " + GetCallerName(callerStackFramePlus) + " : " + message);
            }
        }

        /// <summary>
        ///  <para>Writes a message of the debug level.</para>
        /// <para>The object to write to the log.</para>
        ///   <para>callerStackFramePlus:0 is this method, 1 is the method call Log.Debug. so we should log the caller method name, if we call this method not directly by some other method, 
        /// we need to use callerStackFramePlus to set up which caller is the logging method.</para>
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="callerStackFramePlus"></param>
        public static void Debug(object obj, int callerStackFramePlus = 0)
        {
            if (IsDebugEnabled)
            {
                // A null object is skipped silently rather than written as an empty message.
                if (obj != null)
                {
                    log.Debug("> " + GetCallerName(callerStackFramePlus) + " : " + obj.ToString());
                }
            }
        }

        /// <summary>
        /// <para>Writes log message: Enter Method_Name.</para>
        ///  <para>callerStackFramePlus:0 is this method, 1 is the method call Log.Debug. so we should log the caller method name, if we call this method not directly by some other method, 
        /// we need to use callerStackFramePlus to set up which caller is the logging method.</para>
        /// </summary>
        /// <param name="callerStackFramePlus"></param>
        public static void TraceEnter(int callerStackFramePlus = 0)
        {
            if (IsDebugEnabled)
            {
                log.Debug("Enter -> " + GetCallerName(callerStackFramePlus));
            }
        }

        /// <summary>
        /// Writes log message: Enter Method_Name --Message.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="callerStackFramePlus"></param>
        public static void TraceEnter(string message, int callerStackFramePlus = 0)
        {
            if (IsDebugEnabled)
            {
                log.Debug("Enter -> " + GetCallerName(callerStackFramePlus) + " : " + message);
            }
        }

        /// <summary>
        /// Writes log message: Exit Method_Name.
        /// </summary>
        /// <param name="callerStackFramePlus"></param>
        public static void TraceExit(int callerStackFramePlus = 0)
        {
            if (IsDebugEnabled)
            {
                log.Debug("Exit <- " + GetCallerName(callerStackFramePlus));
            }
        }

        /// <summary>
        /// Writes log message: Exit Method_Name --Message.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="callerStackFramePlus"></param>
        public static void TraceExit(string message, int callerStackFramePlus = 0)
        {
            if (IsDebugEnabled)
            {
                log.Debug("Exit <- " + GetCallerName(callerStackFramePlus) + " : " + message);
            }
        }

        /// <summary>
        ///  <para>Writes a message of the debug level.</para>
        /// <para>The message to write to the log.</para>
        /// <para>The exception to write to the log.</para>
        /// <para>callerStackFramePlus:0 is this method, 1 is the method call Log.Debug. so we should log the caller method name, if we call this method not directly by some other method, 
        /// we need to use callerStackFramePlus to set up which caller is the logging method.</para>
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        /// <param name="callerStackFramePlus"></param>
        public static void Debug(string message, Exception exception, int callerStackFramePlus = 0)
        {
            if (IsDebugEnabled)
            {
                // This overload writes ">" with no space after it, unlike the other Debug
                // overloads.
                log.Debug(">" + GetCallerName(callerStackFramePlus) + " : " + message, exception);
            }
        }

        /// <summary>
        /// return the caller (the name should be prefix with the class name)
        /// </summary>
        /// <param name="callerStackFramePlus"></param>
        /// <returns></returns>
        private static string GetCallerName(int callerStackFramePlus)
        {
            string callerName = "Unknown caller";
            try
            {
                // Frame 0 is GetCallerName, frame 1 is the public logging method and frame 2 is
                // its caller; callerStackFramePlus moves further out, e.g. 1 names the caller's
                // caller.
                StackTrace stackTrace = new StackTrace(true);
                StackFrame[] stackFrames = stackTrace.GetFrames();
                // When the stack is too shallow for the requested frame, "Unknown caller" is
                // returned instead.
                if (stackTrace.FrameCount > 2 + callerStackFramePlus)
                {

                    StackFrame stackFrame = stackFrames[2 + callerStackFramePlus];
                    // Methods with no declaring type throw here; the catch below turns that into
                    // "Unknown caller", so logging never fails because of the caller name.
                    callerName = stackFrame.GetMethod().DeclaringType.Name + "." + stackFrame.GetMethod().Name;
                }
            }
            catch
            {
            }
            return callerName;
        }


        /// <summary>
        /// writes a message of the error level. cannot set callerStackFramePlus as this has a static set attribute
        /// </summary>
        /// <param name="message"></param>
        public static void Error(string message)
        {
            // Not gated by a cached flag; log4net applies its own level check.
            log.Error(message);
        }


        /// <summary>
        /// writes a message of the error level. 
        /// cannot set callerStackFramePlus as this has a static set attribute
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public static void Error(string message, Exception exception)
        {
            log.Error(message, exception);
        }

        /// <summary>
        /// writes a message of the fatal level. cannot set callerStackFramePlus as this has a static set attribute
        /// </summary>
        /// <param name="message"></param>
        public static void Fatal(string message)
        {
            log.Fatal(message);
        }

        /// <summary>
        /// writes a message of the fatal level. cannot set callerStackFramePlus as this has a static set attribute
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public static void Fatal(string message, Exception exception)
        {
            log.Fatal(message, exception);
        }

        /// <summary>
        /// writes a message of the info level. cannot set callerStackFramePlus as this has a static set attribute
        /// </summary>
        /// <param name="message"></param>
        public static void Info(string message)
        {
            log.Info(message);
        }

        /// <summary>
        /// writes a message of the info level. cannot set callerStackFramePlus as this has a static set attribute
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public static void Info(string message, Exception exception)
        {
            log.Info(message, exception);
        }

        /// <summary>
        /// writes a message of the warn level.
        /// cannot set callerStackFramePlus as this has a static set attribute
        /// </summary>
        /// <param name="message"></param>
        public static void Warn(string message)
        {
            log.Warn(message);
        }

        /// <summary>
        /// writes a message of the warn level.
        /// cannot set callerStackFramePlus as this has a static set attribute
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public static void Warn(string message, Exception exception)
        {
            log.Warn(message, exception);
        }

        /// <summary>
        /// destroy the log
        /// </summary>
        public static void Shutdown()
        {
            try
            {
                // Exceptions are swallowed so that shutting down during application exit cannot
                // throw.
                LogManager.Shutdown();
            }
            catch { }
        }

        /// <summary>
        /// Publishes the caught exception with its own message as the log message.
        /// </summary>
        public static void PublishException(ExceptionType logType, Exception exception)
        {
            PublishException(logType, exception, exception?.Message, 1);
        }

        /// <summary>
        ///  <para>publish the exception that caught</para>
        /// <param name="logType">log's type:fatal, error, info, warn, debug</param>
        /// <param name="exception">the caught exception</param>
        /// <param name="message">the message you write to log, if null, we use the exception.Message</param>
        /// <param name="callerStackFramePlus"> callerStackFramePlus:0 is this method, 1 is the method call Log.Debug. so we should log the caller method name, if we call this method not directly by some other method, 
        /// we need to use callerStackFramePlus to set up which caller is the logging method.</param>
        /// </summary>
        public static void PublishException(ExceptionType logType, Exception exception, object message, int callerStackFramePlus = 0)
        {
            try
            {
                if (message == null)
                {
                    message = exception.Message;
                }
                // Every call takes the lock on the current logger instance, so callers are
                // serialized per logger.
                lock (log)
                {
                    switch (logType)
                    {
                        case ExceptionType.Fatal:
                            // A null message has already been replaced by the exception message.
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
                            // One extra frame is added because this method sits between the caller
                            // and Debug, so the logged name is still PublishException's caller.
                            Debug(message.ToString(), exception, callerStackFramePlus + 1);
                            break;

                        // Unknown types write nothing.
                        default:
                            break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Get the logger with worklog.log4net.dll's LogManager's GetLogger method
        /// </summary>
        /// <param name="name">logger's name</param>
        /// <returns></returns>
        private static ILog GetLogger(string name)
        {
            return LogManager.GetLogger(name);
        }
    }
}
