// The log levels of the add-in's other logging front ends, as the names their
// callers use: each maps to a LogType of the add-in's Debug log, so Add(int, text, source) files them there.
namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class Debug
    {
        public const int Error = (int)LogType.Error;
        public const int ERROR = (int)LogType.Error;
        public const int Trace = (int)LogType.Verbose;

        public int mts_Debug { get { return (int)LogType.Verbose; } }
        public int mts_Error { get { return (int)LogType.Error; } }

        public static class Model
        {
            public static class Level
            {
                public const int eError = (int)LogType.Error;
                public const int eUnused4 = (int)LogType.Error1;
                public const int eDebug = (int)LogType.Verbose;
            }
        }

        public static class LogLevel
        {
            public const int ERROR = (int)LogType.Error;
            public const int Error = (int)LogType.Error;
            public const int Debugging = (int)LogType.Verbose;
        }

        public static class DebugLevels
        {
            public const int FUNCTION = (int)LogType.Verbose;
            public const int TRACE = (int)LogType.Verbose;
        }

        public static class enumLogMessageTypes
        {
            public const int Error = (int)LogType.Error;
            public const int Information = (int)LogType.Info;
            public const int Trace = (int)LogType.Verbose;
        }

        public static class Constants
        {
            public const int TYPE_ERROR = (int)LogType.Error;
            public const int TYPE_INITIALIZE = (int)LogType.Info;
        }
    }

    public static class LogSeverity
    {
        public const int ERROR = (int)LogType.Error;
        public const int WARNING = (int)LogType.Warn;
        public const int INFO = (int)LogType.Info;
    }

}
