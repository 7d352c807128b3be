// The message sensitivity values BulkMailItem.Sensitivity reports (PR_SENSITIVITY).
namespace BulkLoader
{
    public enum Sensitivity
    {
        olNormal = 0,
        olPersonal = 1,
        olPrivate = 2,
        olConfidential = 3
    }
}
