/*
 * Wraps the FormCollection of open Windows Forms and gives its count and lookup by name or by
 * index.
 */
namespace weldaVo.Utilities
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    [ExcludeFromCodeCoverage]
    public class IWorkFormCollection : IfIWorkFormCollection
    {
        FormCollection FormCollection { get; set; }

        public IWorkFormCollection(FormCollection o)
        {
            FormCollection = o;
        }

        #region IfIWorkFormCollection Members

        public FormCollection Object => FormCollection;

        public int Count => FormCollection.Count;

        /// <summary>
        /// Each indexer call builds a new IWorkForm. A name that matches no open form yields a
        /// wrapper around null rather than null, and an index out of range throws.
        /// </summary>
        public IfIWorkForm this[string name] => new IWorkForm(FormCollection[name]);

        public IfIWorkForm this[int index] => new IWorkForm(FormCollection[index]);

        #endregion
    }
}
