/*
 * Stores graphics quality tiers for textures, shaders, shadows, reflections, presentation and VFX.
 * Named presets pick an integer level for each area, and per-platform entries give default preset
 * numbers. The selected preset number lives in PlayerPrefs under QualityPresetIndex and is clamped
 * to the preset array on every read and write. Setting QualityPresetIndex to a value that differs
 * after clamping saves it and raises the static OnQualityChanged event, which all listeners share
 * regardless of which asset instance changed.
 */
using UnityEngine;
using Aftermath.Graphics;
using static Assets.Aftermath.Code.Graphics.RenderingPipeline;

[CreateAssetMenu(fileName = "GraphicsQualityDb", menuName = "DB/GraphicsQualityDb")]
public class GraphicsQualityDb : ScriptableObject
{
    public delegate void QualityChangedHandler();

    /// <summary>
    /// Initialized with an empty delegate so it can be invoked without a null check even when
    /// nobody has subscribed.
    /// </summary>
    public static event QualityChangedHandler OnQualityChanged = delegate { };

    [System.Serializable]
    public class TexturesQuality
    {
        public int textureSizeReduction;
        public AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Enable;
    }

    [System.Serializable]
    public class ShadersQuality
    {
        public ShaderVariantCollection shaderVariants;
        public int globalMaximumLOD = 200;
        public bool stencilFillingEnabled = true;
        public bool depthOutlineEnabled = true;
    }

    [System.Serializable]
    public class ShadowsQuality
    {
        public bool enabled = true;
        public ShadowsRenderingPath shadowsRenderingPath = ShadowsRenderingPath.WorldSpacePCF;
        public int screenSpaceShadowBufferDownscale;
        public int shadowMapSize = 2048;
    }

    [System.Serializable]
    public class ReflectionsQuality
    {
        public bool enabled = true;
        public ReflectionsRenderingPath reflectionsRenderingPath = ReflectionsRenderingPath.FullReflections;
        public int trueReflectionMapResolution = 512;
        public int fakeReflectionMapRelativeResolution;
    }

    [System.Serializable]
    public class PresentationQuality
    {
        public int antiAliasing;
        public Vector2Int screenResolution = Vector2Int.one;
        public Vector2Int bufferResolution = Vector2Int.one;
    }

    [System.Serializable]
    public class VfxQuality
    {
        public VfxQualityType VfxQualityType = VfxQualityType.Hight;
    }

    [System.Serializable]
    public class QualityPreset
    {
        public string name;
        public int texturesQuality;
        public int shadersQuality;
        public int shadowsQuality;
        public int lightFieldQuality;
        public int presentationQuality;
        public int vfxQuality;

        /// <summary>
        /// New presets start with every level at 0.
        /// </summary>
        public QualityPreset()
        {
            name = "Unimaginable";
            texturesQuality = 0;
            shadersQuality = 0;
            shadowsQuality = 0;
            lightFieldQuality = 0;
            presentationQuality = 0;
            vfxQuality = 0;
        }

        /// <summary>
        /// Copies every field, name included, so edits to the copy leave the original unchanged.
        /// </summary>
        public QualityPreset(QualityPreset original)
        {
            name = original.name;
            texturesQuality = original.texturesQuality;
            shadersQuality = original.shadersQuality;
            shadowsQuality = original.shadowsQuality;
            lightFieldQuality = original.lightFieldQuality;
            presentationQuality = original.presentationQuality;
            vfxQuality = original.vfxQuality;
        }

        /// <summary>
        /// Integer division truncates: levels 1 and 2 average to 1, and levels 3 and 4 average to
        /// 3. The name is not changed.
        /// </summary>
        public void SetAverage(QualityPreset qualityPreset0, QualityPreset qualityPreset1)
        {
            texturesQuality = (qualityPreset0.texturesQuality + qualityPreset1.texturesQuality) / 2;
            shadersQuality = (qualityPreset0.shadersQuality + qualityPreset1.shadersQuality) / 2;
            shadowsQuality = (qualityPreset0.shadowsQuality + qualityPreset1.shadowsQuality) / 2;
            lightFieldQuality = (qualityPreset0.lightFieldQuality + qualityPreset1.lightFieldQuality) / 2;
            presentationQuality = (qualityPreset0.presentationQuality + qualityPreset1.presentationQuality) / 2;
            vfxQuality = (qualityPreset0.vfxQuality + qualityPreset1.vfxQuality) / 2;
        }
    }

    [System.Serializable]
    public class DefaultQuality
    {
        public string platform;
        public int qualityPreset;
    }

    public TexturesQuality[] texturesQuality = new TexturesQuality[0];
    public ShadersQuality[] shadersQuality = new ShadersQuality[0];
    public ShadowsQuality[] shadowsQuality = new ShadowsQuality[0];
    public ReflectionsQuality[] reflectionsQuality = new ReflectionsQuality[0];
    public PresentationQuality[] presentationQuality = new PresentationQuality[0];
    public VfxQuality[] vfxQuality  = new VfxQuality[0];

    public QualityPreset[] qualityPresets = new QualityPreset[0];

    public DefaultQuality[] defaultQuality = new DefaultQuality[0];

    /// <summary>
    /// True only when the texture, shader, shadow, reflection and presentation tiers each have at
    /// least one entry; the VFX array is not checked.
    /// </summary>
    public bool AreQualityPresetsManageable { get { return texturesQuality.Length > 0 && shadersQuality.Length > 0 && shadowsQuality.Length > 0 && reflectionsQuality.Length > 0 && presentationQuality.Length > 0; } }
    /// <summary>
    /// Default qualities additionally need at least one preset to refer to.
    /// </summary>
    public bool AreDefaultQualitiesManageable { get { return AreQualityPresetsManageable && qualityPresets.Length >0; } }

    private int GetQualityPresetIndex()
    {
        // A missing key yields preset 0. A stored value outside the preset range is clamped, so a
        // stored 7 with four presets reads as 3.
        return PlayerPrefs.HasKey("QualityPresetIndex")
            ? Mathf.Clamp(PlayerPrefs.GetInt("QualityPresetIndex"), 0, qualityPresets.Length - 1)
            : 0;
    }

    public int QualityPresetIndex
    {
        get
        {
            return GetQualityPresetIndex();
        }
        set
        {
            int oldIndex = GetQualityPresetIndex();
            // Uses the same clamp as the getter, so with four presets a request for 9 becomes 3.
            int newIndex = Mathf.Clamp(value, 0, qualityPresets.Length - 1);

            // Because the comparison happens after clamping, repeated or out-of-range requests
            // that land on the current preset neither write PlayerPrefs nor raise the event.
            if (newIndex != oldIndex)
            {
                PlayerPrefs.SetInt("QualityPresetIndex", newIndex);
                // Fires after the new index is stored, so handlers that read QualityPresetIndex
                // see the new value.
                OnQualityChanged();
            }
        }
    }
}
