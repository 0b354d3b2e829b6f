/*
 * Gives the sibling Image a random sprite from a serialized list each time the component is
 * enabled.
 */
namespace Aftermath.Client.Views.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Класс, устанавливающий случайный спрайт изображения UI при каждом включении
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class RandomSpriteImage : MonoBehaviour
    {
        private Image _image;

        [SerializeField]
        private List<Sprite> _sprites;

        private void Awake()
        {
            _image = GetComponent<Image>();
        }

        void OnEnable()
        {
            // The int overload of Random.Range excludes its upper bound, so with three sprites the
            // index is 0, 1 or 2.
            _image.sprite = _sprites[UnityEngine.Random.Range(0, _sprites.Count)];
        }
    }
}
