/*
 * Places the tutorial slide at an index under a mounting Transform.
 */
using UnityEngine;

namespace Aftermath.Client.Views.UI.Managers {
    public interface ITutorialSlideManager {
        void SetSlide(int slideIndex, Transform mountingPoint);
    }
}
