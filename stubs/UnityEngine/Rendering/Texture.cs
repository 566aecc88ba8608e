// Stand-in for the Unity engine (rendering: Texture, Texture2D, Sprite, Font): written from the game's calls.
// Plain: the sizes, modes and pixels set are stored; nothing is drawn.
namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public int width { get { return m_Width; } }

        public int height { get { return m_Height; } }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        Color32[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[width * height];
        }

        public void SetPixels32(Color32[] colors)
        {
            if (m_Pixels == null) { Debug.LogError("Texture '" + name + "' is not readable."); return; }
            m_Pixels = (Color32[])colors.Clone();
        }

        // makeNoLongerReadable drops the CPU copy, as the engine does.
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            if (makeNoLongerReadable) m_Pixels = null;
        }
    }

    public class Sprite : Object { }

    public class Font : Object
    {
        // No system fonts are read: the font is named after the first requested name.
        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size)
        {
            return new Font { name = fontnames != null && fontnames.Length > 0 ? fontnames[0] : "Font" };
        }
    }
}
