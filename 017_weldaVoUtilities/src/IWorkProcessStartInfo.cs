/*
 * Wraps a ProcessStartInfo and forwards reads and writes of its file name, arguments, verb,
 * shell-execute flag and window style. Settings are made on the wrapper, and the wrapped object is
 * then handed on through Object, for example to IWorkProcess.StartWithStartInfo. The two factories
 * create a fresh ProcessStartInfo, either empty or with a file name.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkProcessStartInfo : IfIWorkProcessStartInfo
    {
        public ProcessStartInfo ProcessStartInfo { get; set; }

        public IWorkProcessStartInfo(ProcessStartInfo psi)
        {
            ProcessStartInfo = psi;
        }

        #region IfIWorkProcessStartInfo Members

        public string Arguments
        {
            get => ProcessStartInfo.Arguments;
            set => ProcessStartInfo.Arguments = value;
        }

        public bool UseShellExecute
        {
            get => ProcessStartInfo.UseShellExecute;
            set => ProcessStartInfo.UseShellExecute = value;
        }

        public string FileName
        {
            get => ProcessStartInfo.FileName;
            set => ProcessStartInfo.FileName = value;
        }

        public string Verb
        {
            get => ProcessStartInfo.Verb;
            set => ProcessStartInfo.Verb = value;
        }

        /// <summary>
        /// Verbs lists the verbs registered for the extension of FileName, so FileName must be set
        /// first. The list is rebuilt on each read.
        /// </summary>
        public string[] Verbs => ProcessStartInfo.Verbs;

        public ProcessStartInfo Object =>
            ProcessStartInfo;

        public ProcessWindowStyle WindowStyle
        {
            get => ProcessStartInfo.WindowStyle;
            set => ProcessStartInfo.WindowStyle = value;
        }

        public static Func<IfIWorkProcessStartInfo>
            CreateInstance = () => new IWorkProcessStartInfo(new ProcessStartInfo());

        public static Func<string, IfIWorkProcessStartInfo>
            CreateInstanceWithFileName = fileName => new IWorkProcessStartInfo(new ProcessStartInfo(fileName));

        #endregion
    }
}
