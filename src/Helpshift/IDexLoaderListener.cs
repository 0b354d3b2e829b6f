/*
 * Listener with one callback for when dex code has loaded.
 */
namespace Helpshift {
    public interface IDexLoaderListener
    {
        void onDexLoaded();
    }
}
