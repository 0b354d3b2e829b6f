/*
 * Chooses between a high-quality and a low-quality effect object once, in Start, using the
 * injected VFX quality. Quality changes made later are not applied.
 */
using Aftermath.Common.Utils;
using Aftermath.Graphics;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class StaticQualityEffectSwitcher : MonoBehaviour
    {
        [SerializeField]
        private GameObject _hightQualityEffect;

        [SerializeField]
        private GameObject _lowQualityEffect;

        [Inject]
        public IProvider<VfxQualityType> QualityTypeProvider;

        private void Start()
        {
            // Any value other than Hight counts as low quality. An unassigned object is skipped,
            // so either one may be left empty.
            var isHightQuality = QualityTypeProvider.Get() == VfxQualityType.Hight;

            if (_hightQualityEffect != null)
            {
                _hightQualityEffect.SetActive(isHightQuality);
            }

            if (_lowQualityEffect != null)
            {
                _lowQualityEffect.SetActive(!isHightQuality);
            }
        }
    }
}
