/*
 * Damage direction indicator: set its direction and alpha, show and hide it, and read its appear
 * and fade times.
 */
using UnityEngine;

namespace Aftermath.Client.Views {
    public interface IDamageDirectionView  {
        float AppearTime { get; }
        float FadeTime { get; }
        void SetDirection(Vector3 direction); 
        void SetTransparency(float a);
        void Show();
        void Hide();
    }
}
