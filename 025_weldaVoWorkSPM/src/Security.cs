/*
 * Security settings read by InputParameters.Get; trustee arrays stay null when absent.
 */
namespace weldaVo.Work.SPM
{
    public class Security
    {
        public Trustee[] user_trustees;
        public Trustee[] group_trustees;
        public string default_security = string.Empty;
    }
}
