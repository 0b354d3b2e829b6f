/*
 * Shows the grenade damage radius. The view is hidden in Awake, and SetRadius activates it and
 * scales the marker to the diameter, so a radius of 2.5 gives a scale of 5 on each axis.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Grenades
{
    public class GrenadeDamageExplosingRadiusView : MonoBehaviour
    {
        [SerializeField]
        private Transform _radius;

        private void Awake()
        {
            gameObject.SetActive(false);
        }

        public void SetRadius(float radius)
        {
            gameObject.SetActive(true);
            float radiusView = radius * 2f;
            _radius.localScale = new Vector3(radiusView, radiusView, radiusView);
        }
    }
}
