/*
 * Returns the available language types and captions as untyped out objects along with the default,
 * and gets and sets the selected key.
 */
namespace weldaVo.IWInterfaces
{
    public interface IWDOLLanguageKeys
    {
        void GetAllValues(out object idolTypes, out object idolCaptions, out string defaultType);
        string GetDefaultKey();
        string GetLastSelectedKey(out string caption);
        void SetSelectedKey(string langKey);
    }
}
