/*
 * Open-form properties that extend the base form set with a list of document type filters and a
 * selected filter index.
 */
namespace weldaVo.IWInterfaces
{
    using System.Collections;

    public interface IWOpenFormProperties : IWBaseFormProperties
    {
        #region C++ Interfaces
        /* Interface required by C++ client OPEN_FORM_PROPERTIES */
        ArrayList DocumentTypeFilters { get; set; }

        int SelectedFilterIndex { get; set; }
        #endregion
    }
}
