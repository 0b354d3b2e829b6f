/*
 * Drives a capture point's visuals from its state. UpdateState tints the background, the ground
 * sprite and the radial fill, and sets how full the fill is. SetAreaRadius scales the ground
 * indicator. BeaconName is read from the BeaconMarker component that the view requires.
 */
using Aftermath.MapEditor.Markers;
using Assets.Aftermath.Code.Graphics;
using UnityEngine;
using UnityEngine.UI;

namespace Aftermath.Client.GamePlay.Views
{
    [RequireComponent(typeof(BeaconMarker))]
    public sealed class BeaconView : EntityView
    {
#pragma warning disable 0649

        [SerializeField] private Transform _groundIndicator;
        [SerializeField] private Image _background;
        [SerializeField] private Image _radialFilling;
        [SerializeField] private SpriteRenderer _ground;
        [SerializeField] private MeshRenderer _model;

#pragma warning restore 0649

        public string BeaconName { get { return GetComponent<BeaconMarker>().Name; } }

        public void UpdateState(Color teamColor, Color captureTeamColor, float captureProgress)
        {
            _background.color = teamColor;
            _radialFilling.color = captureTeamColor;
            _radialFilling.fillAmount = captureProgress;
            _ground.color = teamColor;

            // The model is optional. When it is set, its emission blends from the team colour to
            // the capturing colour by progress, so at 0.25 the colour sits a quarter of the way
            // along.
            if (_model)
            {
                MaterialUtils.SetEmissionColor(_model.material, Color.Lerp(teamColor, captureTeamColor, captureProgress));
            }
        }

        public void SetAreaRadius(float radius)
        {
            _groundIndicator.localScale = new Vector3(radius, radius, 1f);
        }
    }
}
