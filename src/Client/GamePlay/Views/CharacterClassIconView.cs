/*
 * Shows a class icon by swapping the sprite on the required Image. The Image is cached in Awake,
 * so SetClasIcon must not run before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Aftermath.Client.GamePlay.Views
{
    [RequireComponent(typeof(Image))]
    public sealed class CharacterClassIconView : MonoBehaviour
    {
        private Image _iconImage;

        private void Awake()
        {
            _iconImage = GetComponent<Image>();
        }

        public void SetClasIcon(Sprite sprite)
        {
            _iconImage.sprite = sprite;
        }
    }
}
