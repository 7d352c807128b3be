namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwFileOpenForm : IfiwForm
#else
    public interface IfiwFileOpenForm : IfiwForm
#endif
    {
        bool Multiselect { get; set; }
        bool MultiVersionSelect { get; set; }

        /// <summary>
        /// A value identifying the type of the process from which the Open Form will be invoked.
        /// </summary>
        /// <returns>
        ///     A value of the <c>OpenFormCallerType</c> enumerator.
        /// </returns>
        OpenFormCallerType OpenCaller { get; set; }
    }
}
