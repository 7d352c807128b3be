// Namespaces that files of this part import by using lines while taking no type from them.
namespace weldaVo.IWInterfaces.UI.CustomView { }
namespace weldaVo.Utilities.WebUtility { }
namespace weldaVo.iwRestServices { }
namespace iwto { }
