/*
 * Shows and collects the options for exporting a PowerPoint presentation to PDF or XPS, using an
 * ExportPowerPointParameters object as the state shared between the dialog and its caller. When
 * the form loads, it fills the two combo boxes, creates a parameters object if the caller supplied
 * none, loads the stored user settings into it and copies them onto the controls. The change
 * handlers keep dependent controls in step: the ISO box locks two other options, the publish
 * choice enables the handout controls, and the slides-per-page choice writes the handout layout
 * straight into the parameters. OnOk copies the controls back into the parameters and persists
 * them, so the caller reads the final choices from ExportParams.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using iManExtInterfaces;
using System.Runtime.InteropServices;

namespace dortaLia
{
    /// <summary>
    /// Keeps this public form from being exposed to COM clients.
    /// </summary>
    [ComVisible(false)]
    public class PPOptionsForm : LocalizablePPOptionsForm
    {
        Presentation m_Doc2Convert;
        /// <summary>
        /// Shared with the caller through ExportParams. Load fills it, and the handlers and
        /// updateParams write into it, so every handler that touches it needs Load to have run
        /// first or the caller to have set it.
        /// </summary>
        ExportPowerPointParameters m_exportParameters;

        /// <summary>
        /// PPOptionsForm_Load runs only when the form is first shown, so the combo box items and
        /// stored settings do not exist until then.
        /// </summary>
        public PPOptionsForm()
        {
            this.comboBoxSlidesPerPage.SelectedIndexChanged += new System.EventHandler(this.comboBoxSlidesPerPage_SelectedIndexChanged);
            this.comboBoxPublishWhat.SelectedIndexChanged += new System.EventHandler(this.comboBoxPublishWhat_SelectedIndexChanged);
            this.checkBoxISO.CheckedChanged += new System.EventHandler(this.checkBoxISO_CheckedChanged);
            this.Load += new System.EventHandler(this.PPOptionsForm_Load);
        }

        /// <summary>
        /// PPTDocument for which conversion is being done.
        /// </summary>
        public Presentation Doc2Convert
        {
            get
            {
                return this.m_Doc2Convert;
            }

            set
            {
                this.m_Doc2Convert = value;
            }
        }

        /// <summary>
        /// A caller can set this before showing the form to supply the object to fill; if it is
        /// left null, Load creates a default one. After OnOk the same instance holds the user's
        /// choices.
        /// </summary>
        public ExportPowerPointParameters ExportParams
        {
            get
            {
                return this.m_exportParameters;
            }

            set
            {
                this.m_exportParameters = value;
            }
        }

        private void PPOptionsForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                if (this.m_exportParameters == null)
                {
                    this.m_exportParameters = new ExportPowerPointParameters();
                }

                #region "Publish What?"

                // Items must be added before the OutputType switch below, because assigning
                // SelectedItem only selects a value that is already in the list.
                this.comboBoxPublishWhat.Items.Add(dortaLiaLocalizableResources.PP_PUBLISH_SLIDES);
                this.comboBoxPublishWhat.Items.Add(dortaLiaLocalizableResources.PP_PUBLISH_HANDOUTS);
                this.comboBoxPublishWhat.Items.Add(dortaLiaLocalizableResources.PP_PUBLISH_NOTESPAGES);
                this.comboBoxPublishWhat.Items.Add(dortaLiaLocalizableResources.PP_PUBLISH_OUTLINEOVERVIEW);
                #endregion
                #region "Slides per page"

                // The items are boxed Int32 values, so SelectedItem = 4 below matches by value.
                // The slides-per-page handler parses the shown text, e.g. "4", back to 4. Only 1,
                // 2, 3, 4, 6 and 9 are offered, one per PowerPoint handout layout.
                this.comboBoxSlidesPerPage.Items.Add(1);
                this.comboBoxSlidesPerPage.Items.Add(2);
                this.comboBoxSlidesPerPage.Items.Add(3);
                this.comboBoxSlidesPerPage.Items.Add(4);
                this.comboBoxSlidesPerPage.Items.Add(6);
                this.comboBoxSlidesPerPage.Items.Add(9);
                #endregion
                #region "Load User settings from registry"

                // Reads the stored settings into the parameters object, whether the caller
                // supplied it or it was just created. Everything below copies from it, so this
                // call must come first.
                this.m_exportParameters.Load();

                this.checkBoxOpenOption.Checked = (this.m_exportParameters.OpenAfterExport) ? true : false;

                // Only the Screen and Print intents pick a radio button; any other value leaves
                // both buttons as the designer set them.
                switch (this.m_exportParameters.Intent)
                {
                    case PpFixedFormatIntent.ppFixedFormatIntentScreen:
                        {
                            this.radioButtonMinimumSize.Checked = true;
                            break;
                        }
                    case PpFixedFormatIntent.ppFixedFormatIntentPrint:
                        {
                            this.radioButtonStandard.Checked = true;
                            break;
                        }
                    default:
                        break;
                }

                // The tri-state is mapped strictly: only msoTrue checks the box, so msoFalse and
                // any other state, such as msoCTrue, leave it unchecked.
                this.checkBoxFrame.Checked = (this.m_exportParameters.FrameSlides == Microsoft.Office.Core.MsoTriState.msoTrue ? true : false);
                this.checkBoxHidden.Checked = (this.m_exportParameters.PrintHiddenSlides == Microsoft.Office.Core.MsoTriState.msoTrue ? true : false);
                this.checkBoxBitmapText.Checked = this.m_exportParameters.BitmapMissingFonts;

                // Each range enables and checks its own radio button, so a stored range turns on
                // that control even if the designer left it disabled. The named-show case also
                // restores the show name, which updateParams reads back from comboBoxCustom.Text.
                switch (this.m_exportParameters.RangeType)
                {

                    case PpPrintRangeType.ppPrintAll:
                        this.radioButtonAll.Enabled = true;
                        this.radioButtonAll.Checked = true;
                        break;

                    case PpPrintRangeType.ppPrintCurrent:
                        this.radioButtonCurrent.Enabled = true;
                        this.radioButtonCurrent.Checked = true;
                        break;

                    case PpPrintRangeType.ppPrintSelection:
                        this.radioButtonSelection.Enabled = true;
                        this.radioButtonSelection.Checked = true;
                        break;

                    case PpPrintRangeType.ppPrintNamedSlideShow:
                        this.radioButtonCustom.Enabled = true;
                        this.radioButtonCustom.Checked = true;
                        this.comboBoxCustom.Text = this.m_exportParameters.SlideShowName;
                        break;

                    // A slide range also enables the page-number control and both of its labels.
                    case PpPrintRangeType.ppPrintSlideRange:
                        this.radioButtonPages.Enabled = true;
                        this.radioButtonPages.Checked = true;
                        this.domainUpDown1.Enabled = true;
                        this.domainUpDown1.Enabled = true;
                        this.label3.Enabled = true;
                        this.label4.Enabled = true;
                        break;

                    default:
                        break;
                }

                // Assigning SelectedItem raises comboBoxPublishWhat_SelectedIndexChanged, which
                // turns the handout controls on or off. Build slides has no entry of its own and
                // is shown as Slides, so updateParams stores ppPrintOutputSlides for it on OK.
                switch (this.m_exportParameters.OutputType)
                {
                    case PpPrintOutputType.ppPrintOutputSlides:
                        this.comboBoxPublishWhat.SelectedItem = dortaLiaLocalizableResources.PP_PUBLISH_SLIDES;
                        break;
                    case PpPrintOutputType.ppPrintOutputOutline:
                        this.comboBoxPublishWhat.SelectedItem = dortaLiaLocalizableResources.PP_PUBLISH_OUTLINEOVERVIEW;
                        break;
                    case PpPrintOutputType.ppPrintOutputNotesPages:
                        this.comboBoxPublishWhat.SelectedItem = dortaLiaLocalizableResources.PP_PUBLISH_NOTESPAGES;
                        break;
                    case PpPrintOutputType.ppPrintOutputBuildSlides:
                        this.comboBoxPublishWhat.SelectedItem = dortaLiaLocalizableResources.PP_PUBLISH_SLIDES;
                        break;
                    // For handout types, the publish combo is set through Text and the count
                    // through SelectedItem. Setting the count raises
                    // comboBoxSlidesPerPage_SelectedIndexChanged, which writes the same OutputType
                    // back; for example, 3 gives ppPrintOutputThreeSlideHandouts.
                    case PpPrintOutputType.ppPrintOutputOneSlideHandouts:
                        this.comboBoxPublishWhat.Text = dortaLiaLocalizableResources.PP_PUBLISH_HANDOUTS;
                        this.comboBoxSlidesPerPage.SelectedItem = 1;
                        break;
                    case PpPrintOutputType.ppPrintOutputTwoSlideHandouts:
                        this.comboBoxPublishWhat.Text = dortaLiaLocalizableResources.PP_PUBLISH_HANDOUTS;
                        this.comboBoxSlidesPerPage.SelectedItem = 2;
                        break;
                    case PpPrintOutputType.ppPrintOutputThreeSlideHandouts:
                        this.comboBoxPublishWhat.Text = dortaLiaLocalizableResources.PP_PUBLISH_HANDOUTS;
                        this.comboBoxSlidesPerPage.SelectedItem = 3;
                        break;
                    case PpPrintOutputType.ppPrintOutputFourSlideHandouts:
                        this.comboBoxPublishWhat.Text = dortaLiaLocalizableResources.PP_PUBLISH_HANDOUTS;
                        this.comboBoxSlidesPerPage.SelectedItem = 4;
                        break;
                    case PpPrintOutputType.ppPrintOutputSixSlideHandouts:
                        this.comboBoxPublishWhat.Text = dortaLiaLocalizableResources.PP_PUBLISH_HANDOUTS;
                        this.comboBoxSlidesPerPage.SelectedItem = 6;
                        break;
                    case PpPrintOutputType.ppPrintOutputNineSlideHandouts:
                        this.comboBoxPublishWhat.Text = dortaLiaLocalizableResources.PP_PUBLISH_HANDOUTS;
                        this.comboBoxSlidesPerPage.SelectedItem = 9;
                        break;
                    default:
                        break;
                }

                this.checkBoxDocumentProperties.Checked = this.m_exportParameters.IncludeDocProperties;

                // Only a true value changes the box; when the value is false, the box keeps
                // whatever enabled and checked state the designer gave it.
                if (this.m_exportParameters.DocStructureTags)
                {
                    this.checkBoxDocumentStructureTags.Enabled = true;
                    this.checkBoxDocumentStructureTags.Checked = true;
                }

                // Only the group box for the chosen format is shown, so the PDF-only and XPS-only
                // options are hidden for the other format. An unrecognised format changes neither
                // box.
                switch (this.m_exportParameters.ExportFormat)
                {
                    case PpFixedFormatType.ppFixedFormatTypePDF:
                        {
                            this.groupBoxPDF.Visible = true;
                            this.groupBoxXPS.Visible = false;
                            // Checking the ISO box raises checkBoxISO_CheckedChanged, which forces
                            // document properties and bitmap text on and locks them, overriding
                            // the values copied above.
                            if (this.m_exportParameters.UseISO19005_1)
                            {
                                this.checkBoxISO.Checked = true;
                            }
                            if (this.m_exportParameters.BitmapMissingFonts)
                            {
                                this.checkBoxBitmapText.Checked = true;
                            }
                            break;
                        }

                    case PpFixedFormatType.ppFixedFormatTypeXPS:
                        {
                            this.groupBoxPDF.Visible = false;
                            this.groupBoxXPS.Visible = true;
                            // This enables the box and restores its checked state from the stored
                            // value.
                            if (this.m_exportParameters.KeepIRM)
                            {
                                this.checkBoxPreserve.Enabled = true;
                                this.checkBoxPreserve.Checked = true;
                            }
                            break;
                        }

                    default:
                        break;
                }
                #endregion
            }//end of try block...
            catch (System.Exception Ex)
            {
                throw Ex;
            }

            return;
        }//End of form load method...

        /// <summary>
        /// Turning ISO on forces document properties and bitmap text on and locks them. Turning it
        /// off only unlocks them, so both stay checked until the user clears them. updateParams
        /// reads the checked states, so the forced values are the ones that get stored.
        /// </summary>
        private void checkBoxISO_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.checkBoxISO.Checked)
            {
                this.checkBoxDocumentProperties.Checked = true;
                this.checkBoxDocumentProperties.Enabled = false;
                this.checkBoxBitmapText.Checked = true;
                this.checkBoxBitmapText.Enabled = false;
            }
            else
            {
                this.checkBoxDocumentProperties.Enabled = true;
                this.checkBoxBitmapText.Enabled = true;
            }
        }//End of checkBoxISO_CheckedChanged method...

        /// <summary>
        /// Runs both on user changes and when Load assigns SelectedItem. The string cast and ==
        /// compare the shown item with the handout resource by value. Choosing handouts enables the
        /// layout controls and restores the handout order from the parameters, so
        /// m_exportParameters must already exist. Any other choice disables those controls without
        /// changing the stored order.
        /// </summary>
        private void comboBoxPublishWhat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if ((string)this.comboBoxPublishWhat.SelectedItem == dortaLiaLocalizableResources.PP_PUBLISH_HANDOUTS)
            {
                this.label2.Enabled = true;
                this.comboBoxSlidesPerPage.Enabled = true;

                this.label5.Enabled = true;
                this.radioButtonHorizontal.Enabled = true;
                this.radioButtonVertical.Enabled = true;
                // Any order other than horizontal-first is shown as vertical.
                if (this.m_exportParameters.HandoutOrder == PpPrintHandoutOrder.ppPrintHandoutHorizontalFirst)
                {
                    this.radioButtonHorizontal.Checked = true;
                }
                else
                {
                    this.radioButtonVertical.Checked = true;
                }
            }
            else
            {
                this.label2.Enabled = false;
                this.comboBoxSlidesPerPage.Enabled = false;

                this.label5.Enabled = false;
                this.radioButtonHorizontal.Enabled = false;
                this.radioButtonVertical.Enabled = false;
            }
        }//End of comboBoxPublishWhat_SelectedIndexChanged method...

        /// <summary>
        /// The handout layout is recorded here as the user picks it; updateParams sets OutputType
        /// for handouts only when no value was picked.
        /// </summary>
        private void comboBoxSlidesPerPage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The shown text is parsed rather than SelectedItem being cast. Only the six listed
            // counts map to an OutputType; any other number leaves OutputType unchanged.
            switch (System.Int32.Parse(this.comboBoxSlidesPerPage.Text))
            {
                case 1:
                    this.m_exportParameters.OutputType = PpPrintOutputType.ppPrintOutputOneSlideHandouts;
                    break;
                case 2:
                    this.m_exportParameters.OutputType = PpPrintOutputType.ppPrintOutputTwoSlideHandouts;
                    break;
                case 3:
                    this.m_exportParameters.OutputType = PpPrintOutputType.ppPrintOutputThreeSlideHandouts;
                    break;
                case 4:
                    this.m_exportParameters.OutputType = PpPrintOutputType.ppPrintOutputFourSlideHandouts;
                    break;
                case 6:
                    this.m_exportParameters.OutputType = PpPrintOutputType.ppPrintOutputSixSlideHandouts;
                    break;
                case 9:
                    this.m_exportParameters.OutputType = PpPrintOutputType.ppPrintOutputNineSlideHandouts;
                    break;
                default:
                    break;
            }
        }//End of comboBoxSlidesPerPage_SelectedIndexChanged method..

        /// <summary>
        /// Copies the controls back into m_exportParameters and is called only from OnOk, before
        /// Persist. A value that no branch below sets, such as RangeType when no range button is
        /// checked, keeps what Load or the handlers set.
        /// </summary>
        private void updateParams()
        {
            //Record the user options...
            this.m_exportParameters.OpenAfterExport = (this.checkBoxOpenOption.Checked) ? true : false;

            // Anything other than the Standard button, including neither button being checked,
            // stores the Screen intent.
            this.m_exportParameters.Intent = (this.radioButtonStandard.Checked) ? PpFixedFormatIntent.ppFixedFormatIntentPrint : PpFixedFormatIntent.ppFixedFormatIntentScreen;
            this.m_exportParameters.FrameSlides = (this.checkBoxFrame.Checked) ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
            this.m_exportParameters.PrintHiddenSlides = (this.checkBoxHidden.Checked) ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;

            #region "From Which slides to export?"
            // The buttons are tested in this order and the first checked one sets RangeType; if
            // none is checked, RangeType keeps its loaded value.
            if (this.radioButtonAll.Checked == true)
            {
                this.m_exportParameters.RangeType = PpPrintRangeType.ppPrintAll;
            }
            else if (this.radioButtonCurrent.Checked == true)
            {
                this.m_exportParameters.RangeType = PpPrintRangeType.ppPrintCurrent;
            }
            else if (this.radioButtonSelection.Checked == true)
            {
                this.m_exportParameters.RangeType = PpPrintRangeType.ppPrintSelection;
            }
            else if (this.radioButtonPages.Checked == true)
            {
                this.m_exportParameters.RangeType = PpPrintRangeType.ppPrintSlideRange;
            }
            else if (this.radioButtonCustom.Checked == true)
            {
                this.m_exportParameters.RangeType = PpPrintRangeType.ppPrintNamedSlideShow;
                // Text holds the chosen or typed show name, matching what Load places there.
                this.m_exportParameters.SlideShowName = this.comboBoxCustom.Text;
            }
            #endregion

            #region "What to publish?"

            // string.Compare returns 0 only for equal text, case included, so the shown text must
            // exactly match one resource string. If it matches none, OutputType stays as Load or
            // the slides-per-page handler left it.
            if (string.Compare(this.comboBoxPublishWhat.Text, dortaLiaLocalizableResources.PP_PUBLISH_SLIDES) == 0)
            {
                this.m_exportParameters.OutputType = PpPrintOutputType.ppPrintOutputSlides;
            }
            else if (string.Compare(this.comboBoxPublishWhat.Text, dortaLiaLocalizableResources.PP_PUBLISH_OUTLINEOVERVIEW) == 0)
            {
                this.m_exportParameters.OutputType = PpPrintOutputType.ppPrintOutputOutline;
            }
            else if (string.Compare(this.comboBoxPublishWhat.Text, dortaLiaLocalizableResources.PP_PUBLISH_NOTESPAGES) == 0)
            {
                this.m_exportParameters.OutputType = PpPrintOutputType.ppPrintOutputNotesPages;
            }
            else if (string.Compare(this.comboBoxPublishWhat.Text, dortaLiaLocalizableResources.PP_PUBLISH_HANDOUTS) == 0)
            {
                // The slides-per-page OutputType was already set by
                // comboBoxSlidesPerPage_SelectedIndexChanged; with no value picked there, six
                // slides a page are exported.
                if (this.comboBoxSlidesPerPage.SelectedIndex < 0)
                {
                    this.m_exportParameters.OutputType = PpPrintOutputType.ppPrintOutputSixSlideHandouts;
                }
                // Vertical-first is stored whenever the horizontal button is not checked.
                if (radioButtonHorizontal.Checked)
                {
                    this.m_exportParameters.HandoutOrder = PpPrintHandoutOrder.ppPrintHandoutHorizontalFirst;
                }
                else
                {
                    this.m_exportParameters.HandoutOrder = PpPrintHandoutOrder.ppPrintHandoutVerticalFirst;
                }
            }
            #endregion

            // These values are copied last and without conditions, so with ISO checked, document
            // properties and bitmap text are stored as true.
            this.m_exportParameters.IncludeDocProperties = this.checkBoxDocumentProperties.Checked;
            this.m_exportParameters.DocStructureTags = this.checkBoxDocumentStructureTags.Checked;
            this.m_exportParameters.KeepIRM = this.checkBoxPreserve.Checked;
            this.m_exportParameters.UseISO19005_1 = this.checkBoxISO.Checked;
            this.m_exportParameters.BitmapMissingFonts = this.checkBoxBitmapText.Checked;
        }//End of updateParams method..

        /// <summary>
        /// The caller must call this to accept the dialog. It first writes the controls into the
        /// parameters and then persists them, so the stored settings match the object the caller
        /// reads. It neither closes the form nor sets a DialogResult.
        /// </summary>
        public void OnOk()
        {
            this.updateParams();
            this.m_exportParameters.Persist();
        }
    }//End of PPOptionsForm class...
}//End of namespace...
