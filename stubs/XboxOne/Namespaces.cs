// Stand-in for the Xbox One plug-in namespace Utils: the game imports it but uses nothing in it. A
// namespace reaches a referencing project only through a type, hence the anchor.
namespace Utils
{
    internal static class NamespaceAnchor { }
}
