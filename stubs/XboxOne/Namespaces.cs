// Stand-in for the Xbox One plug-in namespaces Achievements and Utils: the game imports them but uses
// nothing in them. A namespace reaches a referencing project only through a type, hence the anchors.
namespace Achievements
{
    internal static class NamespaceAnchor { }
}

namespace Utils
{
    internal static class NamespaceAnchor { }
}
