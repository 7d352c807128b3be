using System.Collections.Generic;
using System.Windows.Forms;
using Debug = weldaVo.Worksite.Common.EmailAssist.Debug;
namespace weldaVo.Worksite.Common.EmailAssist
{
public class SettingsOption
{
    // static members that is referenced from Setup form for initialization
    static RegistryHandler registry = null;
    static Debug log=null;

    public SettingsOption()
    {
    }

    public void Run()
    {
    }

    public bool Active()
    {
        // Active is true only after the setup form has filled both static members through the
        // setters below.
        if (log == null || registry == null)
            return false;
        else
            return true;
    }

        //static members is used to pass objects to its instances
    internal static RegistryHandler Registry
    {
        // Write-only static setters; every instance shares the objects they receive.
        set
        {
            registry = value;
        }
    }

    internal static Debug Log
    {
        set
        {
            log = value;
        }
    }
 
}

public class _TheSession
{
    public string m_sServerName = null;
    public int m_nDupDetectionType = 0;
    public List<string> m_vDatabases = new List<string>();
}
}
