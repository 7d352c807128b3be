/*
 * Acts as the options object for the fixed-format save-as flow, carrying document details, the
 * save disposition and the common export preferences. Show picks an application-specific options
 * control through GetOptionsCntrl. It passes this object to a form under both
 * ISaveAsDocumentOptions and ICommonOptions, and on OK copies the chosen export parameters and
 * preferences back into its fields. Callers set the inputs, call Show, then read SaveAsOption and
 * GetExportParameters. A value of saveAsOptionInvalid marks a cancelled or unsupported run.
 */
using System;
using Jaldenex.Worksite.Common;
using iManExtInterfaces;
using dortaLia;
using Com.Jaldenex.Worksite.iManExt;

namespace obdaDex
{
    public class SaveAsFixedFormatDlg : ISaveAsOptionsDlg
    {
        #region Constructors
        public SaveAsFixedFormatDlg()
        {

        }
        #endregion
        public bool EnableNewVersion
        {
            get
            {
                return _bEnableNewVersion;
            }
            set
            {
                _bEnableNewVersion = value;
            }
        }
        public bool EnableNewDocument
        {
            get
            {
                return _bEnableNewDocument;
            }
            set
            {
                _bEnableNewDocument = value;
            }
        }
        public string Title
        {
            set
            {
                _strTitle = value;			
            }
        }

        /// <summary>
        /// Each supported application type gets its own parameters object. The same instance is
        /// passed to the control's constructor and assigned to its ExportFixedParams, so control
        /// and caller share it. Word and Word 2007 map to one control, and the Excel and PowerPoint
        /// pairs likewise. Any other type, such as enUNDEFINED, returns null.
        /// </summary>
        public static IExportOptionsCntrl GetOptionsCntrl(ExportApplicationType appType)
        {
            IExportOptionsCntrl _OptionsCntrl = null;
            switch (appType)
            {
                case ExportApplicationType.enWORD:
                case ExportApplicationType.enWORD_2007:
                    ExportWordParameters exportWordParams = new ExportWordParameters();
                    _OptionsCntrl = new WordExportOptionsCntrl(exportWordParams);
                    _OptionsCntrl.ExportFixedParams = exportWordParams ; 
                    break ;

                case ExportApplicationType.enEXCEL:
                case ExportApplicationType.enEXCEL_2007:
                    ExportExcelParameters exportExcelParams = new ExportExcelParameters();
                    _OptionsCntrl = new ExcelExportOptionsCntrl(exportExcelParams);
                    _OptionsCntrl.ExportFixedParams = exportExcelParams;
                    break;

                case ExportApplicationType.enPOWERPOINT:
                case ExportApplicationType.enPOWERPOINT_2007:
                    ExportPowerPointParameters exportPptParams = new ExportPowerPointParameters();
                    _OptionsCntrl = new PowerPointExportOptionsCntrl(exportPptParams);
                    _OptionsCntrl.ExportFixedParams = exportPptParams;
                    break;

            }

            return _OptionsCntrl;
        }

        public void Show(Int64 hParentWindow)
        {
            // This object is handed to the form through two interfaces, so the form can read and
            // write its document values and preferences directly.
            ISaveAsDocumentOptions cmdSaveAsOption = this;
            ICommonOptions cmdCommonOption = this;

            SaveAsPortableDocForm frmPortableDoc = new SaveAsPortableDocForm(_strTitle, cmdSaveAsOption, cmdCommonOption);
            frmPortableDoc.EnableNewDocument = _bEnableNewDocument;
            frmPortableDoc.EnableNewVersion = _bEnableNewVersion;

            // For an application type without a control this returns null, and the dialog is
            // treated as cancelled.
            IExportOptionsCntrl optionsCntrl = GetOptionsCntrl(_applicationType);
            if (optionsCntrl == null)
            {
                cmdSaveAsOption.SaveAsOption = SaveAsDisposition.saveAsOptionInvalid;
                return;
            }
            frmPortableDoc.ExportOptionsCntrl = optionsCntrl;
            // The control receives the document being exported, which the caller set earlier
            // through ActiveDocument.
            optionsCntrl.ActiveDocument = _ActiveDocument;

            if (frmPortableDoc.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Parameters are kept only on OK, so GetExportParameters returns null if the
                // dialog was never accepted.
                _retExportParams = frmPortableDoc.ExportParams;
                ViewDocumentAfterPublish = _retExportParams.OpenAfterExport;
                // The form reports OptimizeFor in the iManExtInterfaces enum, so it is mapped by
                // hand. Onscreen stays onscreen, and any other value becomes print.
                this.OptimizeFor = obdaDex.OptimizeFor.exportOptimizeForPrint;
                if (_retExportParams.ExportOptimizeFor == iManExtInterfaces.OptimizeFor.exportOptimizeForOnScreen)
                    this.OptimizeFor = obdaDex.OptimizeFor.exportOptimizeForOnScreen; 
            }
            else
            {
                // Cancelling overwrites any SaveAsOption the form may have set, so callers see the
                // invalid value.
                cmdSaveAsOption.SaveAsOption = SaveAsDisposition.saveAsOptionInvalid;
                return;
            }
        }

        public IExportAsFixedFormatParams GetExportParameters()
        {
            return _retExportParams;
        }

        #region ISaveAsDocumentOptions 
        public object ActiveDocument
        {
            get
            {
                return _ActiveDocument;
            }
            set
            {
                _ActiveDocument = value;
            }
        }
        public string Database
        {
            get
            {
                return _strDatabase;
            }
            set
            {
                _strDatabase = value;
            }

        }
        public string Number
        {
            get
            {
                return _strNumber;
            }
            set
            {
                _strNumber = value;
            }
        }
        public string Version
        {
            get
            {
                return _strVersion;
            }
            set
            {
                _strVersion = value;
            }
        }
        public string Description
        {
            get
            {
                return _strDescription;
            }
            set
            {
                _strDescription = value;
            }
        }
        public SaveAsDisposition SaveAsOption
        {
            get
            {
                return _enSaveAsDisposition;
            }
            set
            {
                _enSaveAsDisposition = value;
            }
        }
        public bool Relate
        {
            get
            {
                return _bRelate;
            }
            set
            {
                _bRelate = value;
            }
        }
        #endregion

        #region ICommonOptions
        public bool ViewDocumentAfterPublish
        {
            get
            {
                return _bViewDocumentAfterPublish;
            }
            set
            {
                _bViewDocumentAfterPublish = value;
            }
        }
        public OptimizeFor OptimizeFor
        {
            get
            {
                return _enOptimizeForExport;
            }
            set
            {
                _enOptimizeForExport = value;
            }
        }
        #endregion

        /// <summary>
        /// This property is write-only. Show reads it to choose the options control, so it must be
        /// set before Show.
        /// </summary>
        public ExportApplicationType ApplicationType
        {
            set
            {
                _applicationType = value;
            }

        }


        #region Data Members 
        object _ActiveDocument;
        /// <summary>
        /// This stays null until the dialog is accepted.
        /// </summary>
        IExportAsFixedFormatParams _retExportParams;
        bool _bEnableNewVersion;
        bool _bEnableNewDocument;
        string _strTitle;
        bool _bViewDocumentAfterPublish;
        string _strDatabase;
        string _strNumber;
        string _strVersion;
        string _strDescription;
        SaveAsDisposition _enSaveAsDisposition;
        bool _bRelate;
        /// <summary>
        /// This is obdaDex.OptimizeFor, the enum that ExportCommonOptionsDataAccess stores in the
        /// registry, not the iManExtInterfaces one used by the export parameters.
        /// </summary>
        OptimizeFor _enOptimizeForExport;
        ExportApplicationType _applicationType;
        #endregion


    }
}
