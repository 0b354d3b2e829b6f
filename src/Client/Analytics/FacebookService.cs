/*
 * Initializes the Facebook SDK if needed and calls ActivateApp, either immediately or from the
 * init callback once initialization has succeeded.
 */
using Facebook.Unity;

namespace Aftermath.Client.Analytics
{
    public sealed class FacebookService
    {
        public FacebookService()
        {
            if (!FB.IsInitialized)
            {
                FB.Init(OnInitCallback);
            }
            else
            {
                FB.ActivateApp();
            }
        }

        private void OnInitCallback()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
        }
    }
}
