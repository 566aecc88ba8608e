using UnityEngine;
using UnityEngine.UI;

namespace AgentDestruct
{
    /// <summary>
    /// CCTV snow for the spy-cam overlay: a fixed black/white noise texture on its own
    /// overlay canvas whose UV rect jumps to a random offset every flicker interval. Point
    /// filtering keeps the noise reading as chunky pixels. The canvas and texture are
    /// destroyed together with this component.
    /// </summary>
    public sealed class SpyCamStatic : MonoBehaviour
    {
        const int SortOrder = 50;
        const int TextureSize = 256;

        GameObject canvasObject;
        RectTransform canvasRect;
        RawImage image;
        Texture2D noise;
        float timer;

        void OnEnable()
        {
            // Built lazily on the first enable. The canvas is a separate object, so it is shown
            // and hidden together with this component.
            if (canvasObject == null) Build();
            canvasObject.SetActive(true);
            timer = 0f;
        }

        void OnDisable()
        {
            if (canvasObject != null) canvasObject.SetActive(false);
        }

        void OnDestroy()
        {
            if (canvasObject != null) Destroy(canvasObject);
            if (noise != null) Destroy(noise);
        }

        void Build()
        {
            Canvas canvas = UiKit.CreateCanvas("SpyCamStaticCanvas", SortOrder);
            canvasObject = canvas.gameObject;
            canvasRect = canvas.transform as RectTransform;

            var black = UiKit.C(PaletteRole.Black);
            var white = UiKit.C(PaletteRole.White);
            var pixels = new Color32[TextureSize * TextureSize];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = Color.Lerp(black, white, Random.value);

            noise = new Texture2D(TextureSize, TextureSize, TextureFormat.RGBA32, false)
            {
                filterMode = FilterMode.Point,
                wrapMode = TextureWrapMode.Repeat
            };
            noise.SetPixels32(pixels);
            // No mipmaps. The CPU copy is released, so the pixels cannot be read or rewritten
            // afterwards.
            noise.Apply(false, true);

            RectTransform staticRect = UiKit.NewRect("Static", canvasRect);
            UiKit.Stretch(staticRect);
            image = staticRect.gameObject.AddComponent<RawImage>();
            image.texture = noise;
            // The overlay never blocks clicks on UI underneath.
            image.raycastTarget = false;
        }

        void LateUpdate()
        {
            if (image == null) return;
            UiSettings ui = UiSettings.Instance;

            // The tint's alpha follows the screen transition's multiplier.
            Color c = UiKit.C(PaletteRole.SpyCamNoiseTint);
            c.a *= ScreenTransition.Multiplier;
            image.color = c;

            timer -= Time.unscaledDeltaTime;
            if (timer > 0f) return;
            // A zero or negative interval is raised to 0.01 s.
            timer = Mathf.Max(0.01f, ui.spyCamStaticFlickerSeconds);

            // Grain shrinks the sampled UV rect relative to the screen, so the fixed
            // 256x256 buffer reads as fewer, chunkier blocks.
            float grain = Mathf.Max(1f, ui.spyCamStaticGrain) * TextureSize;
            Rect rect = canvasRect.rect;
            image.uvRect = new Rect(Random.value, Random.value,
                                     rect.width / grain, rect.height / grain);
        }
    }
}
