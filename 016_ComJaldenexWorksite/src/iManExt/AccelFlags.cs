/*
 * Distinct single-bit values, so they can be ORed: nrShift | nrControl gives 12.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    public enum AccelFlags
    {
        nrVirtual = 1,
        nrNoInvert = 2,
        nrShift = 4,
        nrControl = 8,
        nrAlter = 0x10
    }
}
