// Stand-in for Unity's Texture, Texture2D and Font: a texture holds its size and a Texture2D its pixels
// (nothing is drawn); a font is a placeholder object.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private readonly Color[] _Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _Pixels = new Color[width * height];
        }

        /// <summary>A pixel outside the texture is ignored.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height)
            {
                _Pixels[y * width + x] = color;
            }
        }

        /// <summary>Nothing to upload: nothing is drawn, and the pixels are already held.</summary>
        public void Apply()
        {
        }
    }

    public sealed class Font : Object
    {
    }
}
