// Stand-in for the TextMeshPro package (TMPro): written from the game's calls.
// Text components keep their text and every property set on them; no glyphs are laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomRight }

    public enum TextWrappingModes { NoWrap, Normal }

    public enum TextOverflowModes { Overflow }

    public static class ShaderUtilities
    {
        public static int ID_FaceDilate = Shader.PropertyToID("_FaceDilate");
    }

    public class TMP_FontAsset : ScriptableObject
    {
        internal Font m_SourceFont;

        public static TMP_FontAsset CreateFontAsset(Font font)
        {
            if (font == null) return null;
            var asset = CreateInstance<TMP_FontAsset>();
            asset.name = font.name + " SDF";
            asset.m_SourceFont = font;
            return asset;
        }
    }

    public class TMP_Settings : ScriptableObject
    {
        // Set by the game through reflection when no settings asset is imported.
#pragma warning disable 0649
        private static TMP_Settings s_Instance;
#pragma warning restore 0649

        static TMP_FontAsset s_DefaultFontAsset;
        TMP_FontAsset m_defaultFontAsset;

        // Kept on the settings instance when there is one, as the engine keeps it in the asset.
        public static TMP_FontAsset defaultFontAsset
        {
            get { return s_Instance != null ? s_Instance.m_defaultFontAsset : s_DefaultFontAsset; }
            set
            {
                if (s_Instance != null) s_Instance.m_defaultFontAsset = value;
                else s_DefaultFontAsset = value;
            }
        }
    }

    public abstract class TMP_Text : Graphic
    {
        string m_text = "";
        TMP_FontAsset m_fontAsset;
        float m_fontSize = 36f;
        TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        TextWrappingModes m_TextWrappingMode = TextWrappingModes.Normal;
        TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
        bool m_isRichText = true;
        Color32 m_outlineColor = new Color32(0, 0, 0, 255);
        float m_outlineWidth;
        [System.NonSerialized] Material m_fontMaterial;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set { m_fontAsset = value; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public TextAlignmentOptions alignment
        {
            get { return m_textAlignment; }
            set { m_textAlignment = value; }
        }

        public TextWrappingModes textWrappingMode
        {
            get { return m_TextWrappingMode; }
            set { m_TextWrappingMode = value; }
        }

        public TextOverflowModes overflowMode
        {
            get { return m_overflowMode; }
            set { m_overflowMode = value; }
        }

        public bool richText
        {
            get { return m_isRichText; }
            set { m_isRichText = value; }
        }

        public Color32 outlineColor
        {
            get { return m_outlineColor; }
            set { m_outlineColor = value; }
        }

        public float outlineWidth
        {
            get { return m_outlineWidth; }
            set { m_outlineWidth = value; }
        }

        // A material of this text's own, made on first use, so changes to it touch no other text.
        public virtual Material fontMaterial
        {
            get
            {
                if (m_fontMaterial == null) m_fontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field")) { name = (m_fontAsset != null ? m_fontAsset.name : "TMP") + " Material (Instance)" };
                return m_fontMaterial;
            }
            set { m_fontMaterial = value; }
        }

        // A new text starts with the default font from the TMP settings.
        internal override void OnAttached()
        {
            base.OnAttached();
            if (m_fontAsset == null) m_fontAsset = TMP_Settings.defaultFontAsset;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
