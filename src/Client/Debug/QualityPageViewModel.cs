/*
 * Turns a QualityPageModel into flat int and string properties for the debug window's quality
 * page. Enums and booleans become their ToString text, and resolutions become "WxH" strings.
 */
using Aftermath.IoC.View;
using UnityWeld.Binding;

namespace Aftermath.Client.Debug
{
	[Binding]
	public sealed class QualityPageViewModel : ViewModel<QualityPageModel>
	{
		[Binding]
		public int TextureSizeReduction { get; private set; }

		[Binding]
		public string AnisotropicFiltering { get; private set; }

		[Binding]
		public int GlobalMaximumLod { get; private set; }

		[Binding]
		public string ShadowsRenderingPath { get; private set; }

		[Binding]
		public int ShadowMapSize { get; private set; }

		[Binding]
		public int SreenSpaceShadowBufferDownscale { get; private set; }

		[Binding]
		public string ReflectionsEnabled { get; private set; }

		[Binding]
		public string ReflectionsRenderingPath { get; private set; }

		[Binding]
		public int TrueReflectionMapResolution { get; private set; }

		[Binding]
		public int FakeReflectionMapRelativeResolution { get; private set; }

		[Binding]
		public string ScreenResolution { get; private set; }

		[Binding]
		public string BufferResolution { get; private set; }

		[Binding]
		public int AntiAliasing { get; private set; }

		public override void UpdateModel(QualityPageModel model)
		{
			// Called first so that Model refers to the incoming model before the fields are read.
			base.UpdateModel(model);

			TextureSizeReduction = Model.TexturesQuality.textureSizeReduction;
			AnisotropicFiltering = Model.TexturesQuality.anisotropicFiltering.ToString();
			GlobalMaximumLod = Model.ShadersQuality.globalMaximumLOD;
			ShadowsRenderingPath = Model.ShadowsQuality.shadowsRenderingPath.ToString();
			ShadowMapSize = Model.ShadowsQuality.shadowMapSize;
			SreenSpaceShadowBufferDownscale = Model.ShadowsQuality.screenSpaceShadowBufferDownscale;
			ReflectionsEnabled = Model.ReflectionsQuality.enabled.ToString();
			ReflectionsRenderingPath = Model.ReflectionsQuality.reflectionsRenderingPath.ToString();
			TrueReflectionMapResolution = Model.ReflectionsQuality.trueReflectionMapResolution;
			FakeReflectionMapRelativeResolution = Model.ReflectionsQuality.fakeReflectionMapRelativeResolution;
			// For example, a screen resolution of x 1920 and y 1080 becomes "1920x1080".
			ScreenResolution = string.Format(
				"{0}x{1}",
				Model.PresentationQuality.screenResolution.x,
				Model.PresentationQuality.screenResolution.y);
			BufferResolution = string.Format(
				"{0}x{1}",
				Model.PresentationQuality.bufferResolution.x,
				Model.PresentationQuality.bufferResolution.y);
			AntiAliasing = Model.PresentationQuality.antiAliasing;
			// All thirteen properties are announced in one batch after every value is set.
			OnPropertiesChanged(
				"TextureSizeReduction",
				"AnisotropicFiltering",
				"GlobalMaximumLod",
				"ShadowsRenderingPath",
				"ShadowMapSize",
				"SreenSpaceShadowBufferDownscale",
				"ReflectionsEnabled",
				"ReflectionsRenderingPath",
				"TrueReflectionMapResolution",
				"FakeReflectionMapRelativeResolution",
				"ScreenResolution",
				"BufferResolution",
				"AntiAliasing");
		}
	}
}
