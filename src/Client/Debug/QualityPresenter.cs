/*
 * Fills the debug window's quality page from the graphics quality database loaded from Resources.
 * It enables the Quality page when constructed and disables it when disposed. Each tick it checks
 * the database's current preset index. Only when that index changes does it rebuild the page model
 * and push it to the view model.
 */
using System;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Debug
{
	public sealed class QualityPresenter : ITickable, IDisposable
	{
		private readonly DebugWindow _debugWindow;
		private readonly QualityPageModel _qualityPageModel;
		private readonly QualityPageViewModel _qualityPageViewModel;

		private GraphicsQualityDb _graphicsQualityDb;
		/// <summary>
		/// Starts at -1, so the first tick refreshes the page unless the database reports -1.
		/// </summary>
		private int _qualityPresetIndex = -1;

		public QualityPresenter(
			DebugWindow debugWindow, 
			QualityPageModel qualityPageModel, 
			QualityPageViewModel qualityPageViewModel)
		{
			_debugWindow = debugWindow;
			_qualityPageModel = qualityPageModel;
			_qualityPageViewModel = qualityPageViewModel;

			// Loaded once; later preset changes are seen by reading QualityPresetIndex on this
			// same object.
			_graphicsQualityDb = Resources.Load<GraphicsQualityDb>("Graphics/GraphicsQualityDb");

			// Makes the Quality selector appear, and selects it if no page was selected.
			_debugWindow.SetPageState(DebugPageId.Quality, true);
		}

		private void UpdateQualityModel()
		{
			// The preset holds one index into each category array of the database, resolved below.
			var qualityPreset = _graphicsQualityDb.qualityPresets[_graphicsQualityDb.QualityPresetIndex];

			_qualityPageModel.TexturesQuality = _graphicsQualityDb.texturesQuality[qualityPreset.texturesQuality];
			_qualityPageModel.ShadersQuality = _graphicsQualityDb.shadersQuality[qualityPreset.shadersQuality];
			_qualityPageModel.ShadowsQuality = _graphicsQualityDb.shadowsQuality[qualityPreset.shadowsQuality];
			// Reflections settings are taken from the preset's lightFieldQuality index.
			_qualityPageModel.ReflectionsQuality = _graphicsQualityDb.reflectionsQuality[qualityPreset.lightFieldQuality];
			_qualityPageModel.PresentationQuality = _graphicsQualityDb.presentationQuality[qualityPreset.presentationQuality];

			_qualityPageViewModel.UpdateModel(_qualityPageModel);
		}

		void ITickable.Tick()
		{
			var preset = _graphicsQualityDb.QualityPresetIndex;

			// Rebuilds only on a change of preset index, not every frame.
			if (_qualityPresetIndex != preset)
			{
				_qualityPresetIndex = preset;
				UpdateQualityModel();
			}
		}

		void IDisposable.Dispose()
		{
			// Hides the Quality selector; if it was selected, DebugWindow moves to the first
			// enabled page or clears the selection.
			_debugWindow.SetPageState(DebugPageId.Quality, false);
		}
	}
}
