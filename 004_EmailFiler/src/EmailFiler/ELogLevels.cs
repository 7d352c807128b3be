/*
 * Log severity levels, passed to the logger cast to int, and connection states, where Failed is
 * -1.
 */
namespace EmailFiler
{
    public enum imanErrorLevel
    {
        imanError,
        imanWarning,
        imanSuccess,
        imanPagesFaild,
        imanAll,
        imanNone,
    }


    public enum ConnectMode
    {
        Connected = 1,
        Offline = 2,
        Unknown = 0,
        Failed = -1
    }

}
