/*
 * Holds the graphics quality settings for the active preset.
 */
namespace Aftermath.Client.Debug
{
	public sealed class QualityPageModel
	{
		/// <summary>
		/// Filled by QualityPresenter from the quality database and flattened by
		/// QualityPageViewModel.
		/// </summary>
		public GraphicsQualityDb.TexturesQuality TexturesQuality;
		public GraphicsQualityDb.ShadersQuality ShadersQuality;
		public GraphicsQualityDb.ShadowsQuality ShadowsQuality;
		public GraphicsQualityDb.ReflectionsQuality ReflectionsQuality;
		public GraphicsQualityDb.PresentationQuality PresentationQuality;
	}
}
