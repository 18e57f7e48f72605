// Stand-in for Unity's Rect: a position and size.
namespace UnityEngine
{
    public struct Rect
    {
        internal float width;
        internal float height;

        public Rect(float left, float top, float width, float height)
        {
            x = left; y = top; this.width = width; this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
    }
}
