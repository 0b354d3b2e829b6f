/*
 * Collects shader property IDs, keyword names and shader names for the project's uber shader, plus
 * helpers that copy or adjust uber material settings. A material counts as uber when it exposes
 * the _EmissionAnimationSpeed property, and most helpers return without effect for any other
 * material. CopyProperties transfers blend modes, textures, colors, lighting, transparency,
 * fresnel values and enabled keywords from one uber material to another. EnableTransparency,
 * SetTransparency, SetFresnel and SetEmissionColor each change a single aspect of one material in
 * place.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace Assets.Aftermath.Code.Graphics
{
	public static class MaterialUtils
	{
		/// <summary>
		/// Property IDs are resolved once through Shader.PropertyToID, so the setters avoid string
		/// lookups on each call.
		/// </summary>
		public static class Uniforms
		{
			internal static readonly int _SrcBlend = Shader.PropertyToID("_SrcBlend");
			internal static readonly int _DstBlend = Shader.PropertyToID("_DstBlend");

			internal static readonly int _Color = Shader.PropertyToID("_Color");
			internal static readonly int _MainTex = Shader.PropertyToID("_MainTex");
			internal static readonly int _NormalMap = Shader.PropertyToID("_NormalMap");
			internal static readonly int _EmissionMap = Shader.PropertyToID("_EmissionMap");
			internal static readonly int _EmissionColor = Shader.PropertyToID("_EmissionColor");
			internal static readonly int _PaintMask = Shader.PropertyToID("_PaintMask");
			internal static readonly int _PaintColor0 = Shader.PropertyToID("_PaintColor0");
			internal static readonly int _PaintColor1 = Shader.PropertyToID("_PaintColor1");
			internal static readonly int _EmissionAnimationRamp = Shader.PropertyToID("_EmissionAnimationRamp");
			internal static readonly int _EmissionAnimationSpeed = Shader.PropertyToID("_EmissionAnimationSpeed");

			internal static readonly int _DiffuseStrength = Shader.PropertyToID("_DiffuseStrength");
			internal static readonly int _SpecularStrength = Shader.PropertyToID("_SpecularStrength");
			internal static readonly int _SpecularPower = Shader.PropertyToID("_SpecularPower");
			internal static readonly int _ReflectionStrength = Shader.PropertyToID("_ReflectionStrength");

			internal static readonly int _Transparency = Shader.PropertyToID("_Transparency");
			internal static readonly int _TransparencyThresholdMap = Shader.PropertyToID("_TransparencyThresholdMap");

			internal static readonly int _FresnelColor = Shader.PropertyToID("_FresnelColor");
			internal static readonly int _FresnelPower = Shader.PropertyToID("_FresnelPower");
			internal static readonly int _FresnelStrenght = Shader.PropertyToID("_FresnelStrenght");
		}

		public static class MaterialKeywords
		{
			internal static readonly string _COLOR_MAPPING = "_COLOR_MAPPING";
			internal static readonly string _VERTEX_COLOR_MASK_MAPPING = "_VERTEX_COLOR_MASK_MAPPING";

			internal static readonly string _LIGHTING_DYNAMIC = "_LIGHTING_DYNAMIC";

			internal static readonly string _FRESNEL = "_FRESNEL";
			internal static readonly string _BUMPINESS = "_BUMPINESS";
			internal static readonly string _EMISSION_STATIC = "_EMISSION_STATIC";
			internal static readonly string _EMISSION_ANIMATED = "_EMISSION_ANIMATED";
			internal static readonly string _VERTEX_COLOR = "_VERTEX_COLOR";

			/// <summary>
			/// CopyProperties walks this array to mirror keywords, so a new keyword must be added
			/// here to be copied.
			/// </summary>
			public static readonly string[] Array = {
				 _COLOR_MAPPING,
				 _VERTEX_COLOR_MASK_MAPPING,
				 _LIGHTING_DYNAMIC,
				 _FRESNEL,
				 _BUMPINESS,
				 _EMISSION_STATIC,
				 _EMISSION_ANIMATED,
				 _VERTEX_COLOR };
		}

		public static class UberShader
		{
			internal static readonly string _COLOR_MAPPED_OPAQUE = "Aftermath/Uber/Color-Mapped Opaque";
			internal static readonly string _INVISIBILITY_TRANSITION = "Hidden/Invisibility transition";
		}

		public static bool IsUberMaterial(Material material)
		{
			// Unity's implicit bool conversion makes a null or destroyed material return false
			// before HasProperty is called.
			return material && material.HasProperty(Uniforms._EmissionAnimationSpeed);
		}

		public static void CopyProperties(Material src, Material dst)
		{
			// Both sides must be uber materials; otherwise nothing is copied.
			if (!IsUberMaterial(src) || !IsUberMaterial(dst))
			{
				return;
			}

			// Blend factors are copied as ints, so the destination renders with the same blend
			// mode as the source.
			dst.SetInt(Uniforms._SrcBlend, src.GetInt(Uniforms._SrcBlend));
			dst.SetInt(Uniforms._DstBlend, src.GetInt(Uniforms._DstBlend));

			dst.SetColor(Uniforms._Color, src.GetColor(Uniforms._Color));
			dst.SetTexture(Uniforms._MainTex, src.GetTexture(Uniforms._MainTex));
			dst.SetTexture(Uniforms._NormalMap, src.GetTexture(Uniforms._NormalMap));
			dst.SetTexture(Uniforms._EmissionMap, src.GetTexture(Uniforms._EmissionMap));
			dst.SetColor(Uniforms._EmissionColor, src.GetColor(Uniforms._EmissionColor));
			dst.SetTexture(Uniforms._PaintMask, src.GetTexture(Uniforms._PaintMask));
			dst.SetColor(Uniforms._PaintColor0, src.GetColor(Uniforms._PaintColor0));
			dst.SetColor(Uniforms._PaintColor1, src.GetColor(Uniforms._PaintColor1));
			dst.SetTexture(Uniforms._EmissionAnimationRamp, src.GetTexture(Uniforms._EmissionAnimationRamp));
			dst.SetFloat(Uniforms._EmissionAnimationSpeed, src.GetFloat(Uniforms._EmissionAnimationSpeed));

			dst.SetFloat(Uniforms._DiffuseStrength, src.GetFloat(Uniforms._DiffuseStrength));
			dst.SetFloat(Uniforms._SpecularStrength, src.GetFloat(Uniforms._SpecularStrength));
			dst.SetFloat(Uniforms._SpecularPower, src.GetFloat(Uniforms._SpecularPower));
			dst.SetFloat(Uniforms._ReflectionStrength, src.GetFloat(Uniforms._ReflectionStrength));

			dst.SetFloat(Uniforms._Transparency, src.GetFloat(Uniforms._Transparency));
			dst.SetColor(Uniforms._FresnelColor, src.GetColor(Uniforms._FresnelColor));
			dst.SetFloat(Uniforms._FresnelPower, src.GetFloat(Uniforms._FresnelPower));
			dst.SetFloat(Uniforms._FresnelStrenght, src.GetFloat(Uniforms._FresnelStrenght));

			// The threshold map is copied only when both materials declare it, unlike the
			// properties above, which are set unconditionally.
			if (dst.HasProperty(Uniforms._TransparencyThresholdMap) && src.HasProperty(Uniforms._TransparencyThresholdMap))
				dst.SetTexture(Uniforms._TransparencyThresholdMap, src.GetTexture(Uniforms._TransparencyThresholdMap));


			// Keywords are only enabled, never disabled: a keyword already enabled on dst stays
			// enabled even when src has it off.
			for (var i = 0; i < MaterialKeywords.Array.Length; ++i)
			{
				if (src.IsKeywordEnabled(MaterialKeywords.Array[i]))
				{
					dst.EnableKeyword(MaterialKeywords.Array[i]);
				}
			}
		}

		public static void SetTransparencyTresholdMap(Material material, Texture texture)
		{
			// No uber check here; any material that declares the threshold map property accepts
			// the texture.
			if (material.HasProperty(Uniforms._TransparencyThresholdMap))
				material.SetTexture(Uniforms._TransparencyThresholdMap, texture);
		}

		public static void EnableTransparency(this Material material, bool flag)
		{
			if (!IsUberMaterial(material))
			{
				return;
			}

			if (flag)
			{
				// Standard alpha blending, drawn 100 queue slots after the shader's own queue; for
				// a shader at queue 2000 the material goes to 2100.
				material.SetInt(Uniforms._SrcBlend, (int)BlendMode.SrcAlpha);
				material.SetInt(Uniforms._DstBlend, (int)BlendMode.OneMinusSrcAlpha);
				material.renderQueue = material.shader.renderQueue + 100;
			}
			else
			{
				material.SetInt(Uniforms._SrcBlend, (int)BlendMode.One);
				material.SetInt(Uniforms._DstBlend, (int)BlendMode.Zero);
				// One/Zero blending overwrites the destination, and a render queue of -1 makes the
				// material use its shader's queue again.
				material.renderQueue = -1;
			}
		}

		public static void SetTransparency(this Material material, float transparency)
		{
			if (!IsUberMaterial(material))
			{
				return;
			}

			// The value is written as given, with no clamping.
			material.SetFloat(Uniforms._Transparency, transparency);
		}

		public static void EnableFresnel(this Material material, bool flag)
		{
			// Unlike the other setters, this toggles the keyword on any material, uber or not.
			if (flag)
			{
				material.EnableKeyword(MaterialKeywords._FRESNEL);
			}
			else
			{
				material.DisableKeyword(MaterialKeywords._FRESNEL);
			}
		}

		public static void SetFresnel(this Material material, float strength, float power, Color color)
		{
			if (!IsUberMaterial(material))
			{
				return;
			}

			// Values are clamped before upload: a power of 8 becomes 5, and a strength of -0.2
			// becomes 0.
			power = Mathf.Clamp(power, 0.5f, 5.0f);
			strength = Mathf.Clamp(strength, 0.0f, 1.0f);

			material.SetFloat(Uniforms._FresnelStrenght, strength);
			material.SetFloat(Uniforms._FresnelPower, power);
			material.SetColor(Uniforms._FresnelColor, color);
		}

		public static void SetEmissionColor(this Material material, Color color)
		{
			if (!IsUberMaterial(material))
			{
				return;
			}

			// Replaces only the emission color; the emission map and keywords are left untouched.
			material.SetColor(Uniforms._EmissionColor, color);
		}
	}

	/// <summary>
	/// Pairs a renderer with an array of materials.
	/// </summary>
	public struct RenderMaterialKeyValue
	{
		public Renderer Key;
		public Material[] Value;

		public RenderMaterialKeyValue(Renderer key, Material[] value)
		{
			Key = key;
			Value = value;
		}
	}
}
