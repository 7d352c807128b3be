/*
 * Collects help page paths as public string constants, each beginning with a slash, in a class
 * that cannot be instantiated from outside. Being const, the values are copied into calling
 * assemblies at compile time, so changing one requires recompiling those callers.
 */
namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class HelpTopics
    {
        public const string Configuring_Preferences = "/Configuring_preferences.htm";
        public const string Document_Preferences = "/Document_preferences.htm";
        public const string Email_Preferences = "/Email_preferences.htm";
        public const string Express_Search_Components = "/Express_Search_components.htm";
        public const string Express_Search_Preferences = "/Express_Search_preferences.htm";
        public const string Filtering_Search_Results = "/Filtering_search_results.htm";
        public const string General_Preferences = "/General_preferences.htm";
        public const string Grouping_Search_Results = "/Grouping_search_results.htm";
        /// <summary>
        /// The constant name ends in Preferences, but the path does not; callers get the
        /// Launching_Express_Search page.
        /// </summary>
        public const string Launching_Express_Search_Preferences = "/Launching_Express_Search.htm";
        public const string Miner_Preferences = "/Miner_preferences.htm";
        public const string Miner_Views = "/Miner_views.htm";
        public const string Overview = "/Overview.htm";
        public const string Query_Builder_Preferences = "/Query_Builder_preferences.htm";
        public const string Searching_Using_Query_Builder = "/Searching_Using_Query_Builder.htm";
        public const string Searching_Using_WorkSite_Miner = "/Searching_Using_WorkSite_Miner.htm";
        /// <summary>
        /// The name says Using while the path says with; the path is what callers receive.
        /// </summary>
        public const string Searching_Using_Express_Search = "/Searching_with_Express_Search.htm";
        public const string Sorting_Search_Results = "/Sorting_Search_Results.htm";
        public const string Using_Express_Search_and_Miner = "/Using_Express_Search_and_Miner.htm";
        public const string Using_Keyboard_Shortcuts = "/Using_Keyboard_Shortcuts.htm";
        /// <summary>
        /// The file name spells E_mail with an underscore, unlike the constant name.
        /// </summary>
        public const string Working_with_Document_and_Email_Results = "/Working_with_Document_and_E_mail_Results.htm";
        public const string Working_with_Search_Results = "/Working_with_Search_Results.htm";
        public const string Working_with_Workspace_Results = "/Working_with_Workspace_Results.htm";
        public const string Workspace_Preferences = "/Workspace_preferences.htm";
        public const string Document_Metadata_Preferences = "/Document_Metadata_Preferences.htm";
        public const string Email_Metadata_Preferences = "/Email_Metadata_Preferences.htm";
        /// <summary>
        /// These paths write MiniProfile as one word and add Preferences, unlike the constant
        /// names.
        /// </summary>
        public const string Email_Mini_Profile = "/Email_MiniProfile_Preferences.htm";
        public const string Document_Mini_Profile = "/Document_MiniProfile_Preferences.htm";
        
        /// <summary>
        /// This constructor is private because no access modifier is given; the class only serves
        /// its constants.
        /// </summary>
        HelpTopics() { }
    }
}
