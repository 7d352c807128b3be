namespace weldaVo.Utilities
{
    /// <summary>
    /// This enum starts at 1, and the later values count up from there, so 0 is not a defined
    /// value.
    /// </summary>
    public enum ControllerExceptions
    {
        WSException = 1,                    // controller has encountered a Worksite error
        DatabaseUnavailableException,        // controller has encountered a database error
        PrivilegeException,                // insufficient privileges
        NotEnoughPermissionException,        // no permission
        UnknownException,
        FormsRendererException
    }

    /// <summary>
    /// These are severity levels in increasing order, so they can be compared numerically. None is
    /// 0.
    /// </summary>
    public enum ExceptionType
    {
        None = 0,
        Debug = 1,
        Information = 2,
        Warnings = 3,
        Errors = 4,
        Fatal = 5,
        // Names the callers use for caught exceptions; each is logged at the level it names.
        Error = Errors,
        Exception = Errors,
        ApplicationExc = Errors,
        WorkGeneric = Errors,
        NET_REST = Errors,
        WEBEXCEPTION = Errors,
        SPECIFIED_EXCEPTION = Errors,
        UNEXPECTED = Errors,
        ExceptionFatalNoRetry = Fatal
    }
}
