/*
 * Adapts a Word options form to the export options control interface. The constructor passes the
 * parameter object to the form. The write-only setters only cache placement, size and document.
 * Show copies them into the form, attaches it to the given parent and displays it, so later setter
 * calls need another Show to take effect. OnOk is forwarded to the form.
 */
using iManExtInterfaces;
using Microsoft.Office.Interop.Word;
using System.Drawing;
using System.Windows.Forms;

namespace dortaLia
{
    public class WordExportOptionsCntrl : IExportOptionsCntrl
    {
        /// <summary>
        /// The parameters are read back through the form's getter, so ExportFixedParams starts as
        /// whatever the form holds after the assignment.
        /// </summary>
        public WordExportOptionsCntrl(ExportWordParameters wordParam)
        {
            _optionsCntrl = new WordOptionsForm();
            _optionsCntrl.ExportParams = wordParam;
            _ExportedParams = _optionsCntrl.ExportParams;
        }

        private Point _Location;
        public Point Location
        {
            set
            {
                _Location = value;
            }
        }

        private int _nHeight;
        public int Height
        {
            set
            {
               _nHeight = value;
            }
        }

        private int _nWidth;
        public int Width
        {
            set
            {
                _nWidth = value;
            }
        }

        private Document _ActiveDoc;
        public object ActiveDocument
        {
            set
            {
                // A non-null value that is not a Document makes this cast throw
                // InvalidCastException; null passes through.
                _ActiveDoc = (Document)value;
            }
        }

        protected WordOptionsForm _optionsCntrl;

        protected IExportAsFixedFormatParams _ExportedParams;
        public IExportAsFixedFormatParams ExportFixedParams
        {
            get 
            {
                return _ExportedParams;
            }
            set
            {
                _ExportedParams = value;
            }
        }

        public void Show(object objParent)
        {
            _optionsCntrl.Doc2Convert = _ActiveDoc;
            // The as-cast yields null for the form if ExportFixedParams now holds a different
            // parameter type.
            _optionsCntrl.ExportParams = _ExportedParams as ExportWordParameters;
            _optionsCntrl.Location   = _Location;
            _optionsCntrl.Width = _nWidth;
            _optionsCntrl.Height = _nHeight;                
            // objParent must be a Control or null, otherwise this cast throws before the form is
            // shown.
            _optionsCntrl.Parent = (Control)objParent;
            _optionsCntrl.Visible = true;
            _optionsCntrl.Show();
        }

        public void OnOk()
        {
            _optionsCntrl.OnOk();        
        }
    }
}
