/*
 * A dialog for saving a document as a fixed-format export. The constructor stores the title and
 * two option objects and wires the button and load handlers. On Load the form embeds a separately
 * supplied export-options control and copies the document fields and saved settings into its
 * controls. OK commits the control, then writes the user's choices into the export parameters and
 * the document options. The ExportOptionsCntrl setter must be called before the form loads,
 * because Load uses that control at once. Callers read the results through DocOptions and
 * ExportParams after the dialog closes.
 */
namespace obdaDex
{
using System;
using System.Drawing;

  using Com.Jaldenex.Worksite.iManExt;
  using Com.Jaldenex.WorkSite.weldaVo;
  public class SaveAsPortableDocForm : LocalizableSaveAsPortableDocForm
  {
      private string                     _strTitle;
      private ISaveAsDocumentOptions      _IDocOptions;
      private ICommonOptions              _ICommonExportOptions;
      private dortaLia.IExportOptionsCntrl  _ExportOptionsCntrl;
      /// <summary>
      /// Set from the export-options control during Load and set again in OnOk, so ExportParams
      /// returns null until the form has loaded.
      /// </summary>
      private iManExtInterfaces.IExportAsFixedFormatParams   _exportParameters;
      /// <summary>
      /// Both dispositions start enabled. Callers turn either one off through the write-only
      /// setters before the form loads.
      /// </summary>
      private bool                        _bEnableNewVersion                   = true;
      private bool                        _bEnableNewDocument                   = true;

    public SaveAsPortableDocForm(string strTitle, ISaveAsDocumentOptions docOptions,ICommonOptions commonExportOptions)
    {
      _strTitle             = strTitle;
      _IDocOptions          = docOptions;
      _ICommonExportOptions = commonExportOptions;
      // Help comes from a compiled help file under the install root. The keyword "2005" set here
      // is later used by OnHelp as a topic ID.
      string strHelpFile = (new RenreDex.ReadRegCustomClass()).InstallRootPath;
      helpSaveAsPDFProvider.HelpNamespace = strHelpFile + "iMan02K.chm";
      helpSaveAsPDFProvider.SetHelpKeyword(this, "2005");
      this.radioBtnNewDocument.CheckedChanged += new EventHandler(this.radioBtnNewDocument_CheckedChanged);
      this.btnnOk.Click              += new System.EventHandler(this.OnOk);
      this.btnCancel.Click           += new System.EventHandler(this.OnCancel);
      this.btnHelp.Click             += new System.EventHandler(this.OnHelp);
      this.Load                      += new System.EventHandler(this.SaveAsPortableDocForm_Load);  
    }

    public dortaLia.IExportOptionsCntrl ExportOptionsCntrl
    {
        set
        {
            _ExportOptionsCntrl    = value;
        }
    }

    public bool EnableNewVersion
    {
        set
        {
            _bEnableNewVersion = value;
        }
    }

    public bool EnableNewDocument
    {
        set
        {
            _bEnableNewDocument = value;
        }
    }

    public ISaveAsDocumentOptions DocOptions
    {
        get
        {
            return _IDocOptions;
        }
        set
        {
            _IDocOptions = value;
        }
    }

    public ICommonOptions CommonExportOptions
    {
        get
        {
            return _ICommonExportOptions;
        }
        set
        {
            _ICommonExportOptions = value;
        }
    }

    public  iManExtInterfaces.IExportAsFixedFormatParams ExportParams
    {
        get
        {
            return _exportParameters;
        }
    }

    /// <summary>
    /// Gives the external control the placeholder panel's location and size, so it covers the
    /// panel. It then captures the control's parameter object and shows the control, passing this
    /// form. SendToBack moves the panel to the bottom of the z-order, so the control is drawn above
    /// it.
    /// </summary>
    private void InitializeExportOptions()
    {
      _ExportOptionsCntrl.Location     = panelExportOptions.Location;
      _ExportOptionsCntrl.Width        = panelExportOptions.Width;
      _ExportOptionsCntrl.Height       = panelExportOptions.Height;
      _exportParameters                = _ExportOptionsCntrl.ExportFixedParams;
      _ExportOptionsCntrl.Show(this);
      panelExportOptions.SendToBack();
    }

    /// <summary>
    /// An Icon is redrawn at the system small-icon size and converted to a bitmap. Any other
    /// non-null object is cast to Bitmap, which throws InvalidCastException for other types, and is
    /// made transparent in place. A null input returns null.
    /// </summary>
    public static System.Drawing.Bitmap GetBitmapFromResource(System.Object Image)
    {
        System.Object tmpImage      = Image;
        System.Drawing.Bitmap tmpBitmap = null;
        if (tmpImage != null)
        {
            if (tmpImage is System.Drawing.Icon)
                tmpBitmap = new System.Drawing.Icon((System.Drawing.Icon)tmpImage, System.Windows.Forms.SystemInformation.SmallIconSize).ToBitmap();
            else
            {
                System.Drawing.Bitmap tempBitmap = (System.Drawing.Bitmap)tmpImage;
                tempBitmap.MakeTransparent();
                tmpBitmap = tempBitmap;
            }
        }
        return tmpBitmap;
    }

    private void SaveAsPortableDocForm_Load(object sender, System.EventArgs e)
    {
      Text                       = _strTitle;
      // The export control is embedded before the text boxes are filled, so ExportParams is
      // available from this point on.
      InitializeExportOptions();

      textBoxDatabase.Text       = _IDocOptions.Database;
      textBoxDescription.Text    = _IDocOptions.Description;
      textBoxNumber.Text         = _IDocOptions.Number;
      textBoxVersion.Text        = _IDocOptions.Version;
      // Turning off new documents also disables Relate, while turning off new versions hides
      // Relate entirely.
      if (!_bEnableNewDocument)
      {
          radioBtnNewDocument.Enabled = false;
          checkBoxRelate.Enabled = false;
      }
      if (!_bEnableNewVersion)
      {
          radioBtnNewVersion.Enabled = false;
          checkBoxRelate.Visible = false;
      }
      chkBxViewDocAfterPublish.Checked = _ICommonExportOptions.ViewDocumentAfterPublish;

      // Setting Checked here raises radioBtnNewDocument_CheckedChanged, which sets Relate's
      // Enabled state from the radio button as well. If the disposition matches neither branch,
      // both radio buttons keep their designer state.
      if (_IDocOptions.SaveAsOption == SaveAsDisposition.saveasNewDoc)
      {  
          radioBtnNewDocument.Checked   = true;
          checkBoxRelate.Enabled      = true;
      }
      else if (_IDocOptions.SaveAsOption == SaveAsDisposition.saveasNewVersion)
      {
          radioBtnNewVersion.Checked    = true;
      }

      // On-screen maps to the minimum-size button and print maps to the standard button. Any other
      // value leaves both buttons unchanged.
      if (_ICommonExportOptions.OptimizeFor == obdaDex.OptimizeFor.exportOptimizeForOnScreen)
          radioBtnMinimumSize.Checked = true;
      else if (_ICommonExportOptions.OptimizeFor == obdaDex.OptimizeFor.exportOptimizeForPrint)
          radioBtnStandard.Checked = true;

      groupBoxDocumentOptions.Focus();


      ShowIcon = false;

      System.Drawing.Bitmap tmpBmp = SaveAsPortableDocForm.GetBitmapFromResource(iManExtPublishLocalizableResources.impnewver);
      radioBtnNewVersion.Image = tmpBmp;

      tmpBmp = SaveAsPortableDocForm.GetBitmapFromResource(iManExtPublishLocalizableResources.import);
      radioBtnNewDocument.Image = tmpBmp;
    }

    /// <summary>
    /// The control's OnOk runs first so it can commit its own settings. OpenAfterExport is written
    /// to the parameter object captured at load, and the field is then refreshed from the control
    /// before the optimization choice is applied.
    /// </summary>
    private void OnOk(object sender, System.EventArgs e)
    {
      _ExportOptionsCntrl.OnOk();
      _exportParameters.OpenAfterExport = chkBxViewDocAfterPublish.Checked;
      _exportParameters                 = _ExportOptionsCntrl.ExportFixedParams;
      // Only the standard button maps to print. Every other state, including neither button
      // checked, produces on-screen. The common options object is only read by this form, so these
      // choices reach the caller through ExportParams.
      if (radioBtnStandard.Checked)
        _exportParameters.ExportOptimizeFor         = iManExtInterfaces.OptimizeFor.exportOptimizeForPrint;
      else
        _exportParameters.ExportOptimizeFor         = iManExtInterfaces.OptimizeFor.exportOptimizeForOnScreen;

      if (_IDocOptions != null)
      {
        if (radioBtnNewDocument.Checked)
        {
          _IDocOptions.SaveAsOption     = SaveAsDisposition.saveasNewDoc;
          // Relate is only ever set to true here and never cleared, so a true value supplied by
          // the caller survives an unchecked box.
          if (checkBoxRelate.Checked)
          {
            _IDocOptions.Relate         = true;
          }
        }
        else if (radioBtnNewVersion.Checked)
        {
          _IDocOptions.SaveAsOption     = SaveAsDisposition.saveasNewVersion;
        }
      }

      // Setting DialogResult closes a modally shown form and reports OK to the caller.
      DialogResult                      = System.Windows.Forms.DialogResult.OK;
    }

    private void OnCancel(object sender, System.EventArgs e)
    {
      // The disposition is set to -1 cast to the enum, which is how a cancel is recorded in the
      // document options before the form closes.
      _IDocOptions.SaveAsOption         = (Com.Jaldenex.Worksite.iManExt.SaveAsDisposition)(- 1);
      Close();
    }

    private void OnHelp(object sender, System.EventArgs e)
    {
      // Opens the help file at the topic whose ID is the keyword assigned in the constructor.
      System.Windows.Forms.Help.ShowHelp(this, helpSaveAsPDFProvider.HelpNamespace, System.Windows.Forms.HelpNavigator.TopicId,
                                             helpSaveAsPDFProvider.GetHelpKeyword(this));
    }

    private void radioBtnNewDocument_CheckedChanged(object sender, System.EventArgs e)
    {
        // Relate can only be changed while the new-document option is selected.
        checkBoxRelate.Enabled = radioBtnNewDocument.Checked;
    }

  }
}
