// Stand-in for the PS4 plug-in namespaces PS4, Tus and UnityPlugin: the game imports them but uses
// nothing in them. A namespace reaches a referencing project only through a type, hence the anchors.
namespace PS4
{
    internal static class NamespaceAnchor { }
}

namespace Tus
{
    internal static class NamespaceAnchor { }
}

namespace UnityPlugin
{
    internal static class NamespaceAnchor { }
}
