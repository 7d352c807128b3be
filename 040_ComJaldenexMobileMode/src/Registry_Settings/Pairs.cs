namespace Com.Jaldenex.MobileMode.Registry_Settings
{
    /// <summary>A registry server name with its key path (OffSiteRegistry's server query).</summary>
    internal class br<TName, TPath>
    {
        internal br(TName name, TPath path)
        {
            this.name = name;
            this.path = path;
        }

        internal readonly TName name;
        internal readonly TPath path;
    }

    /// <summary>Accumulator of a comma-joined list: the text so far and whether the next item is the first.</summary>
    internal class bs<TBuilder, TFirst>
    {
        internal bs(TBuilder sb, TFirst first)
        {
            this.sb = sb;
            this.first = first;
        }

        internal readonly TBuilder sb;
        internal readonly TFirst first;
    }
}
