/*
 * COM-visible ordering test in which Less reports whether object1 sorts before object2.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("9D8EAF01-945A-4B17-8940-7D78E06CE878")]
    public interface IWObjectSort
    {
        bool Less(IWObject object1, IWObject object2);
    }
}
