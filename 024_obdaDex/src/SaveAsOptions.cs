/*
 * Declares the option contracts for the save-as dialog. One interface covers document identity and
 * the save disposition, one covers the shared publish settings, and a dialog interface combines
 * both. The dialog interface adds enable flags, a Show call that takes a parent window handle, and
 * a getter for the export parameters. A small enum gives the optimization choice.
 */
namespace obdaDex
{
  using System;
  using Com.Jaldenex.Worksite.iManExt;

  public interface ICommonOptions
  {
      bool ViewDocumentAfterPublish
      {
          get;
          set;
      }

      obdaDex.OptimizeFor OptimizeFor
      {
          get;
          set;
      }
  }
  public interface ISaveAsDocumentOptions
  {
    string           Database
    {
      get;
      set;
    }

    string           Number
    {
      get;
      set;
    }

    string           Version
    {
      get;
      set;
    }

    string           Description
    {
      get;
      set;
    }

    SaveAsDisposition     SaveAsOption
    {
      get;
      set;
    }

    bool                  Relate
    {
        get;
        set;
    }
  }

  public interface ISaveAsOptionsDlg : ISaveAsDocumentOptions, ICommonOptions
  {
    bool         EnableNewVersion
    {
        get;
        set;
    }

    bool         EnableNewDocument
    {
        get;
        set;
    }

    object       ActiveDocument
    {
      get;
      set;
    }

    void Show(long hParentWindow);

    string       Title
    {
      set;
    }

    iManExtInterfaces.ExportApplicationType ApplicationType
    {
      set;
    }

    iManExtInterfaces.IExportAsFixedFormatParams GetExportParameters();

  }

  /// <summary>
  /// The values are fixed at 0 and 1. The form compares saved settings against these members, while
  /// OnOk writes the separate iManExtInterfaces.OptimizeFor enum.
  /// </summary>
  public enum OptimizeFor : int
  {
    exportOptimizeForPrint    = 0,
    exportOptimizeForOnScreen = 1,
  }
}
