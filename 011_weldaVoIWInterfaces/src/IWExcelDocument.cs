/*
 * Excel document contract that exposes only a check for whether the document is protected.
 */
namespace weldaVo.IWInterfaces
{
    public interface IWExcelDocument
    {
        bool IsProtected();
    }
}
