namespace weldaVo.IWInterfaces
{
	/// <summary>
	/// server connectivity probe method
	/// </summary>
    public enum EServerProbeMethod
    {
		/// <summary>
		/// Server connectivity method is auto.
		/// </summary>
		Auto = 0,
		/// <summary>
		/// Server connectivity method is Http.
		/// </summary>
		Http = 1,
		/// <summary>
		/// Server connectivity method is Tcp.
		/// </summary>
		Tcp = 2,

        /// <summary>
        /// Probe method beyond Auto, Http and Tcp; the value 3 is part of the contract and must
        /// stay stable.
        /// </summary>
        External = 3
	}
}
