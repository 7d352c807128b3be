namespace weldaVo.Work.SPM
{
    /// <summary>
    /// One user or group on an object's security list, as the host's trustee JSON and the editor page
    /// name it: the trustee's name and its access right (the DMS access-right value).
    /// </summary>
    public class Trustee
    {
        public string name = string.Empty;
        public int access;
    }
}
