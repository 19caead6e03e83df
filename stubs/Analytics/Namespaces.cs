// Stand-in for the Soomla store's and Unity UI's namespaces: the game has their usings and calls nothing in them.
// A namespace with no type is not seen from another assembly, so each holds an internal marker.
namespace Soomla.Store
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}
