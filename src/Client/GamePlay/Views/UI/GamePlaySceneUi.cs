/*
 * Gives access to the scene UI canvas and to two providers found among its children. Each provider
 * is looked up on first use and then cached.
 */
using Aftermath.Client.GamePlay.Views.Aiming;
using Aftermath.Client.GamePlay.Views.DamageViews;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.UI
{
    public sealed class GamePlaySceneUi : MonoBehaviour
    {
        [SerializeField]
        private Canvas _canvas;

        private DamageNumberViewProvider _damageNumberViewProvider;
        private CrosshairViewProvider _crosshairViewProvider;

        public DamageNumberViewProvider DamageNumberViewProvider
        {
            get
            {
                // Unity's object truth test is false for null and for destroyed objects, so a
                // missing or destroyed cache starts a new search, and the true argument includes
                // inactive children. If nothing is found, null is returned and the search runs
                // again next time.
                return _damageNumberViewProvider
                       ? _damageNumberViewProvider
                       : _damageNumberViewProvider = GetComponentInChildren<DamageNumberViewProvider>(true);
            }
        }

        public CrosshairViewProvider CrosshairViewProvider
        {
            get
            {
                return _crosshairViewProvider
                       ? _crosshairViewProvider
                       : _crosshairViewProvider = GetComponentInChildren<CrosshairViewProvider>(true);
            }
        }

        public Canvas Canvas
        {
            get
            {
                return _canvas;
            }
        }
    }
}
