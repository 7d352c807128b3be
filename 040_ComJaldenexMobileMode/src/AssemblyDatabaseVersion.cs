using System;

// The offline database schema version this assembly works with; DBManager compares it with the Config table and
// DBUpgrade steps an older database up to it (8.5.0.7 -> 8.5.0.8 -> 8.5.0.9 -> 8.5.0.10 -> 9.0.0.0).
[assembly: Com.Jaldenex.MobileMode.AssemblyDatabaseVersion("9.0.0.0")]

namespace Com.Jaldenex.MobileMode
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AssemblyDatabaseVersionAttribute : Attribute
    {
        public AssemblyDatabaseVersionAttribute(string version)
        {
            AssemblyDatabaseVersion = version;
        }

        public string AssemblyDatabaseVersion { get; }
    }
}
