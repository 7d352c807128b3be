/*
 * Holds the profile text fields that InputParameters.Get fills from context items; each starts as
 * an empty string, so unread fields are never null.
 */
namespace weldaVo.Work.SPM
{
    public class Profile
    {
        public string name = string.Empty;
        public string author = string.Empty;
        public string author_description = string.Empty;
        public string Operator = string.Empty;
        public string operator_description = string.Empty;
        public string owner = string.Empty;
        public string owner_description = string.Empty;
        public string custom1 = string.Empty;
        public string custom2 = string.Empty;
        public string folder_type = string.Empty;
    }
}
