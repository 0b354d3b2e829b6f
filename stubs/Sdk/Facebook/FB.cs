// Stand-in for the Facebook SDK's Facebook.Unity.FB. There is no Facebook service here: Init
// completes at once and app activations are counted.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static int ActivationCount { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            if (IsInitialized)
            {
                ActivationCount++;
            }
        }
    }
}
