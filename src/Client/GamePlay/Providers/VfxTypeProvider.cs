/*
 * Reports the effects quality type for the current graphics preset and follows preset changes
 * through a static event.
 */
using Aftermath.Common.Utils;
using Aftermath.Graphics;

namespace Aftermath.Client.GamePlay.Providers
{
  public sealed class VfxTypeProvider : IProvider<VfxQualityType>, System.IDisposable
  {
    private readonly GraphicsQualityDb _graphicsQualityDb;
    private int _currentQualitIndex;

    public VfxTypeProvider(GraphicsQualityDb graphicsQualityDb)
    {
      _graphicsQualityDb = graphicsQualityDb;
      GraphicsQualityDb.OnQualityChanged += GraphicsQualityDbOnOnQualityChanged;
      // Runs once here so the cached index is set before any Get call.
      GraphicsQualityDbOnOnQualityChanged();
    }

    private void GraphicsQualityDbOnOnQualityChanged() => _currentQualitIndex = _graphicsQualityDb.QualityPresetIndex;

    public VfxQualityType Get()
    {
      GraphicsQualityDb.QualityPreset qualityPreset = _graphicsQualityDb.qualityPresets[_currentQualitIndex];
      // The preset holds an index into the effects quality table, whose entry gives the type.
      return _graphicsQualityDb.vfxQuality[qualityPreset.vfxQuality].VfxQualityType;
    }
    
    public void Dispose()
    {
      // Needed because the static event keeps this instance referenced until it is unsubscribed.
      GraphicsQualityDb.OnQualityChanged -= GraphicsQualityDbOnOnQualityChanged;
    }
  }
}
