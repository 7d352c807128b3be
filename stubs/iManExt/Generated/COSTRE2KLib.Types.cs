// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System.Runtime.InteropServices;

namespace COSTRE2KLib
{
    [ComImport, Guid("D4ED866B-EF8E-3906-9B35-F7DB6592E0A1"), CoClass(typeof(CostRecoveryClass))]
    public interface CostRecovery : COSTRE2KLib.ICostRecovery
    {
    }

}
