// Stand-in for Unity's StaticBatchingUtility: nothing is drawn, so there are no meshes to batch and
// Combine leaves the objects as they are.
namespace UnityEngine
{
    public sealed class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot)
        {
        }

        public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
        {
        }
    }
}
