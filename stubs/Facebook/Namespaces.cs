// Stand-in for the Facebook SDK's and SimpleJSON's namespaces: the game has their usings and calls nothing in them.
// A namespace with no type is not seen from another assembly, so each holds an internal marker.
namespace Facebook
{
    internal static class NamespaceMarker
    {
    }
}

namespace SimpleJSON
{
    internal static class NamespaceMarker
    {
    }
}
