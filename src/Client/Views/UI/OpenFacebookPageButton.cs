/*
 * Opens a configured web page when the Button on the same object is clicked, and reports the click
 * to analytics first.
 */
namespace Aftermath.Client.Views.UI
{
    using Aftermath.Client.Analytics;
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;

    /// <summary>
    /// Класс для перехода на стрницу Facebook.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public sealed class OpenFacebookPageButton : MonoBehaviour
    {
        #region fields

        /// <summary>
        /// Filled by Zenject injection. The click handler uses it without a null check, so
        /// injection must happen before the first click.
        /// </summary>
        [Inject]
        public IClientAnalytics ClientAnalytics;
        [SerializeField]
        private string _url = "https://www.facebook.com/examplegamepage/";

        private Button _button;

        #endregion

        #region methods

        #region Unity API

        private void Awake()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnButtonClick);
        }

        #endregion

        private void OnButtonClick()
        {
            ClientAnalytics.TrackOpenFacebookPage();
            Application.OpenURL(_url);
        }
        #endregion
    }
}
