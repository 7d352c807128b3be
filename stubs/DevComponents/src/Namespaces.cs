// Stand-in for DevComponents namespaces that callers import but take no type from
// (DevComponents.UI.ContentManager, DevComponents.DotNetBar.SuperGrid,
// DevComponents.Tree, and DevComponents.DotNetBar.Command imported as a namespace).
namespace DevComponents.UI.ContentManager { internal static class NamespaceMarker { } }
namespace DevComponents.DotNetBar.SuperGrid { internal static class NamespaceMarker { } }
namespace DevComponents.Tree { internal static class NamespaceMarker { } }
namespace DevComponents.DotNetBar.Command { internal static class NamespaceMarker { } }
