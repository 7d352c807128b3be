/*
 * Exposes the Windows Forms list of open forms, wrapped as IWorkFormCollection, and message
 * pumping through DoEvents, both as reassignable static delegates.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    [ExcludeFromCodeCoverage]
    public class IWorkApplication
    {
        public static Func<IfIWorkFormCollection> GetOpenForms = () => new IWorkFormCollection(Application.OpenForms);
        public static Action DoEvents = () => Application.DoEvents();
    }
}
