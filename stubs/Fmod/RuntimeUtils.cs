// Stand-in for FMOD's Unity integration FMODUnity.RuntimeUtils (only EnforceLibraryOrder).
namespace FMODUnity
{
    public static class RuntimeUtils
    {
        public static bool LibrariesLoaded { get; private set; }

        /// <summary>
        /// In Unity this loads the native FMOD libraries in order; the stand-in has none, so it
        /// only records that the libraries count as loaded.
        /// </summary>
        public static void EnforceLibraryOrder()
        {
            LibrariesLoaded = true;
        }
    }
}
