/*
 * Adapts a PowerPoint options form to the export options control interface. The constructor hands
 * the parameter object to the form. Write-only setters cache placement, size and presentation
 * until Show copies them into the form and displays it inside the given parent. Changes made after
 * Show take effect only on the next Show call, and OnOk is forwarded to the form.
 */
using iManExtInterfaces;
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;
using System.Windows.Forms;

namespace dortaLia
{
    public class PowerPointExportOptionsCntrl : IExportOptionsCntrl
    {
        /// <summary>
        /// The parameters are read back through the form's getter, so ExportFixedParams starts as
        /// whatever the form holds after the assignment.
        /// </summary>
        public PowerPointExportOptionsCntrl(ExportPowerPointParameters powerPointParam)
        {
            _optionsCntrl = new PPOptionsForm();
            _optionsCntrl.ExportParams = powerPointParam;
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

        private Presentation _ActiveDoc;
        public object ActiveDocument
        {
            set
            {
                // A non-null value that is not a Presentation makes this cast throw
                // InvalidCastException; null is accepted.
                _ActiveDoc = (Presentation)value;
            }
        }

        protected PPOptionsForm _optionsCntrl;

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
            // The as-cast gives the form null if ExportFixedParams was replaced by another
            // parameter type.
            _optionsCntrl.ExportParams = _ExportedParams as ExportPowerPointParameters;
            _optionsCntrl.Location = _Location;
            _optionsCntrl.Width = _nWidth;
            _optionsCntrl.Height = _nHeight;
            // objParent must be a Control or null, otherwise this cast throws before the form
            // appears.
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
