namespace weldaVo.Work.Tools
{
    /// <summary>
    /// Values of a server's last reachable status: 1 reachable, 0 not reachable, -1 not tested.
    /// </summary>
    public static class ReachableStatus
    {
        public const int None = 0;
    }
}
