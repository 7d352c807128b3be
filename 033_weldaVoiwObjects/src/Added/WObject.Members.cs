using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// IWObject members a bare object id has: its type is unknown until the object is read, and
    /// its server is the one the server list gives for its id.
    /// </summary>
    public partial class WObject
    {
        public WSTypes ObjectType
        {
            get { return WSTypes.wstUnknown; }
        }

        public WSAccessRights EffectiveRights { get; set; }

        public IWWeldaVoServer Server
        {
            get { return WServerMgr.Instance.GetServer(this); }
        }
    }
}
