/*
 * Writes messages to the Windows event log under a log name and event source, and skips every
 * write while debug mode is off. Errors are always written, warnings only at level 0 or 1, and
 * information only below level 1. Empty names fall back to "WorkSite" and to the calling
 * assembly's name. All three public methods go through LoggingEvent, which registers the source if
 * needed and, if a write fails, offers to clear the log.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteLib
{
	/// <summary>
	/// Summary description for LogEvent.
	/// </summary>
	public class LogEvent
	{
		private string _logName;
		private string _eventSource;
		private int _logLevel;
		private bool _debugMode = true;

		public  LogEvent()
		{
			_logLevel = 0;
			_logName = "WorkSite";
			// GetCallingAssembly runs here, so the source is the assembly that built this object.
			_eventSource = Assembly.GetCallingAssembly().GetName().Name;
		}
		public bool DebugMode
		{
			set
			{
				_debugMode = value;
			}
		}

		public int LogLevel
		{
			set
			{
				_logLevel = value;
			}
		}

		public  LogEvent(string logName)
		{
			_logName = logName;
			if(_logName == null || _logName.Length == 0)
			{
				_logName = "WorkSite";
			}

			_eventSource = Assembly.GetCallingAssembly().GetName().Name; 
		}

		public LogEvent(string logName, string eventSource)
		{
			_logName = logName;
			_eventSource = eventSource;
			if(_logName == null || _logName.Length == 0)
			{
				_logName = "WorkSite";
			}

			if(_eventSource == null || _eventSource.Length == 0)
			{
				_eventSource = Assembly.GetCallingAssembly().GetName().Name;
			}

		}

		public void LogErrorEvent(string log)
		{
			LoggingEvent(log,EventLogEntryType.Error);
		}

		public void LogWarningEvent(string log)
		{
			if(_logLevel <= 1)
			{
				LoggingEvent(log,EventLogEntryType.Warning);
			}

		}
		public void LogInformationEvent(string log)
		{
			// Example: at level 1, warnings are written but information is dropped.
			if(_logLevel < 1)
			{
				LoggingEvent(log,EventLogEntryType.Information);
			}

		}
		internal void LoggingEvent(string log, EventLogEntryType logType)
		{
			EventLog logEvent = null;
			try
			{
				if(_debugMode == false)
				{
					return;
				}
				// If source setup throws, the empty catch leaves logEvent null, so the write step
				// below does nothing.
				if(!EventLog.SourceExists(_eventSource))
				{
					EventLog.CreateEventSource(_eventSource,_logName);
				}
				logEvent = new EventLog();
				logEvent.Source = _eventSource;	
			}
			catch{}
			try
			{
				// Null, empty or whitespace-only messages are skipped without any error.
				if(log!= null && log.Trim().Length > 0 && logEvent != null)
				{
					logEvent.WriteEntry(log ,logType); 
				}
				if(logEvent != null)
				{
					logEvent.Close();
				}

			}
			catch(Exception ex)
			{
				if(logEvent != null)
				{
					MessageBoxButtons b = MessageBoxButtons.OKCancel;
					DialogResult d = MessageBox.Show(ex.Message + " Do you want to clear the event log?","WorkSite",b,MessageBoxIcon.Exclamation);
					if(d == DialogResult.OK)
					{
						// Clear empties the whole log, including entries from other sources.
						logEvent.Clear();
					}
				}				
			}

		}

	}
}
