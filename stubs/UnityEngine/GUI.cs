// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, GUIContent, GUISkin, TextAnchor,
// ScaleMode) and Gizmos: holders of what the code sets; nothing is drawn, so the drawing calls do nothing.
// GUIStyle.CalcSize estimates a single line of text: half the font size per character wide, 1.2 times the
// font size high (13 when fontSize is 0, the default).
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0
    }

    public enum ScaleMode
    {
        StretchToFill = 0
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIContent
    {
        internal readonly string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public sealed class GUIStyle
    {
        private const int DefaultFontSize = 13;

        public GUIStyle()
        {
        }

        public TextAnchor alignment { get; set; }

        public int fontSize { get; set; }

        public Font font { get; set; }

        public GUIStyleState normal { get; set; } = new GUIStyleState();

        public Vector2 CalcSize(GUIContent content)
        {
            float size = fontSize > 0 ? fontSize : DefaultFontSize;
            int characters = content == null || content.text == null ? 0 : content.text.Length;
            return new Vector2(characters * size * 0.5f, size * 1.2f);
        }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public class GUI
    {
        private static GUISkin _Skin;

        public static Color color { get; set; } = Color.white;

        public static GUISkin skin
        {
            get { return _Skin ?? (_Skin = new GUISkin()); }
            set { _Skin = value; }
        }

        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
        }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
