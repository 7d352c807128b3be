using System.Reflection;

// The file version the About box shows when it is given no file of its own (AboutBox.FileVersion).
[assembly: AssemblyFileVersion("8.0.0.0")]
