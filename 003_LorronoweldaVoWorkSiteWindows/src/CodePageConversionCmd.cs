/*
 * Exposes a COM-visible menu command that opens the code page conversion dialog for the documents
 * selected in the host. The host calls Initialize with its context first; Execute later reads the
 * selection from that same context, takes the source culture from the database's Locale
 * configuration value and the target culture from this instance's last choice, and shows Form1
 * modally. After the dialog closes, a dirty form makes Execute put a refresh flag back into the
 * context, and the chosen target culture is kept for the next run. The other members return fixed
 * values and ignore assignments.
 */
using System;
using System.Runtime.InteropServices;

using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    [Serializable]
    [ComVisible(true)]
    [Guid("81E68182-D6D4-4668-9D94-F7AAD4B33701")]
    [ProgId("Lorrono.weldaVo.WorkSite.Windows.CodePageConversionCmd")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CodePageConversionCmd : ICommand
    {
        /// <summary>
        /// Set by Initialize and used by Execute both to read the selection and to write the
        /// refresh flag. If Execute runs before Initialize, both lookups throw, the exceptions are
        /// swallowed, docs stays empty and nothing is shown.
        /// </summary>
        private ContextItems _context;
        /// <summary>
        /// Like every ICommand property below that has a setter, the setter discards the value, so
        /// the getter keeps returning its constant.
        /// </summary>
        int ICommand.Accelerator
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        object ICommand.Bitmap
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        ContextItems ICommand.Context
        {
            get
            {
                return this._context;
            }
        }

        void ICommand.Execute()
        {
            CultureInfo fromCulture = null;
            CultureInfo toCulture = CultureInfo.CurrentCulture;

            List<IManDocument> docs = new List<IManDocument>();
            try
            {
                // The multi-selection key is tried first. If it is missing or is not an object
                // array, the lookup or the foreach throws and control falls to the single-document
                // key. Items that are not IManDocument are added as null entries by the as cast.
                object[] docs2 = _context.Item("SelectedNRTDocuments") as object[];
                foreach (var item in docs2)
                {
                    docs.Add(item as IManDocument);
                }
            }
            catch
            {
                try
                {
                    object doc = _context.Item("NRTDocument");
                    if (doc != null)
                    {
                        docs.Add(doc as IManDocument);
                    }
                }
                catch
                {
                }
            }

            // With no documents found, Execute returns without showing a dialog.
            if (docs.Count > 0)
            {
                // Any exception from here on, including from the database, the culture constructor
                // or the dialog, is swallowed by the outer catch, and the rest of the run is
                // skipped.
                try
                {
                    IManDatabase2 db = docs[0].Database as IManDatabase2;
                    if (db.ConfigurationData.Count > 0)
                    {
                        string locale = db.ConfigurationData.ItemByName("Locale").Value;
                        int lcid = 0;
                        // If Locale does not parse as an integer, lcid stays 0 and is still passed
                        // to the constructor. With no configuration data at all, fromCulture stays
                        // null.
                        Int32.TryParse(locale.ToString(), out lcid);
                        fromCulture = new CultureInfo(lcid);
                    }

                    // On the first run in this instance the target defaults to the current UI
                    // thread culture.
                    if (_lastSelectedToCulture == null)
                    {
                        _lastSelectedToCulture = toCulture;
                    }

                    Form1 frmMain = new Form1();
                    frmMain.From = fromCulture;
                    frmMain.To = _lastSelectedToCulture;
                    frmMain.Documents = docs;

                    // Captions come from the database's attribute definitions. A failure partway
                    // keeps the captions already set; the labels not reached keep the form's own
                    // text.
                    try
                    {
                        IManAttributeDefinition def;
                        if ((def = db.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileDescription)) != null)
                        {
                            frmMain.DescrpitonLabel = def.Caption;
                        }
                        if ((def = db.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileComment)) != null)
                        {
                            frmMain.CommentsLabel = def.Caption;
                        }
                        if ((def = db.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileCustom13)) != null)
                        {
                            frmMain.C13Label = def.Caption;
                        }
                        if ((def = db.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileCustom14)) != null)
                        {
                            frmMain.C14Label = def.Caption;
                        }
                        if ((def = db.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileCustom15)) != null)
                        {
                            frmMain.C15Label = def.Caption;
                        }
                        if ((def = db.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileCustom16)) != null)
                        {
                            frmMain.C16Label = def.Caption;
                        }
                    }
                    catch
                    {
                    }

                    frmMain.ShowDialog();

                    if (frmMain.IsDirty)
                    {
                        // Remove clears any earlier value. Any failure there, for example an
                        // absent key, is ignored, and the finally block adds the flag either way,
                        // so the context ends with exactly one refresh entry.
                        try
                        {
                            _context.Remove("IManExt.Refresh");
                        }
                        catch
                        {
                        }
                        finally
                        {
                            _context.Add("IManExt.Refresh", true);
                        }
                    }

                    // The target is remembered whether or not anything was saved.
                    _lastSelectedToCulture = frmMain.To;
                }
                catch
                {
                }
            }
        }

        string ICommand.HelpFile
        {
            get
            {
                return "HelpFile";
            }
            set
            {
            }
        }

        int ICommand.HelpID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        string ICommand.HelpText
        {
            get
            {
                return "HelpText";
            }
            set
            {
            }
        }
        void ICommand.Initialize(ContextItems Context)
        {
            this._context = Context;
        }
        string ICommand.MenuText
        {
            get
            {
                return "CodePage Conversion";
            }
            set
            {
            }
        }

        string ICommand.Name
        {
            get
            {
                return "CodePageConversionCmd";
            }
            set
            {
            }
        }

        int ICommand.Options
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        int ICommand.Status
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        Commands ICommand.SubCommands
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        string ICommand.Title
        {
            get
            {
                return "CodePage Conversion";
            }
            set
            {
            }
        }

        CommandType ICommand.Type
        {
            get
            {
                return CommandType.nrStandardCommand;
            }
            set
            {
            }
        }

        void ICommand.Update()
        {
        }
        /// <summary>
        /// Lives as long as this command instance, so the target culture chosen in one Execute call
        /// preselects the target in the next.
        /// </summary>
        CultureInfo _lastSelectedToCulture;
    }
}
