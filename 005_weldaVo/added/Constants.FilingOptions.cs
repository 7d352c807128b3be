// Constants of the filing pane that other files of the add-in name: the keys of the filing-suggestion database's
// input parameters (as zalneLio reads them) and the option values the pane keeps in the registry.
namespace DalvaVel
{
    partial class Constants
    {
        public static string LUGGAGE_TAG = "LuggageTag";
        public static string MSG_SUBJECT = "Subject";

        /// <summary>Bits of the available filing actions.</summary>
        [System.Flags]
        public enum DefaultFilingOptions
        {
            MoveOnFiling = 1,
            FileAsPrivate = 2,
            PrintOnFiling = 4,
            ApproveOnFiling = 8,
        }

        /// <summary>Values of RegistryHandler.EMailPrivate.</summary>
        public enum PROFILE
        {
            NORMAL = 0,
            PRIVATE = 1,
        }

        /// <summary>Values of RegistryHandler.AutoProfile().</summary>
        public enum SHOWDIALOG
        {
            SHOW = 0,
            DONTSHOW = 1,
        }
    }
}
