// Stand-in for the HOTween tween library: the callback delegate (Core) and the Plugins namespace, of which nothing is called.
namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween.Plugins
{
    // An empty namespace is not written into the assembly, so src's `using` of it would not compile
    // without a type in it.
    internal static class PluginsNamespace
    {
    }
}
